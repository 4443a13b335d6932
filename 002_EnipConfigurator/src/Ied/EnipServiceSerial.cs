/*
 * Serial-port transport for device packets that owns one SerialPort with 8 data bits and one stop
 * bit. It opens the port on demand when sending and reports the connection outcome and incoming
 * bytes through events. The port stays null when the constructor gets an empty name; then BitRate
 * reports 19200, Connect raises ConnectionFailed and Send writes nothing. Send remembers its
 * packet so Resend can repeat it.
 */
using System;
using System.IO.Ports;

namespace Ied
{
	public class EnipServiceSerial : IEnipServicePhysical
	{
		private SerialPort port;
		private byte[] LastPacketSent;

		public event EventHandler<EnipServicePhysicalEventArgs> Connected;

		public event EventHandler<EnipServicePhysicalEventArgs> ConnectionFailed;

		public event EventHandler<EnipServicePhysicalEventArgs> DataReceived;

		public int BitRate
		{
			get
			{
				if (port == null)
					return 19200;
				else
					return port.BaudRate;
			}
		}

		public bool IsConnected
		{
			get
			{
				return (port != null) && port.IsOpen;
			}
		}

		public string PortName
		{
			get
			{
				return port == null? null : port.PortName;
			}
		}

		public EnipServiceSerial(string portName, int baudRate, Parity parity)
		{
			if (!string.IsNullOrEmpty(portName))
			{
				port = new SerialPort(portName, baudRate, parity, 8, StopBits.One);
				port.DataReceived += port_DataReceived;
			}
		}

		public void Connect()
		{
			// Open is not wrapped, so its exceptions reach the caller and neither event fires.
			if ((port != null) && !port.IsOpen)
			{
				port.Open();
			}

			if ((port != null) && port.IsOpen)
			{
				if (Connected != null)
				{
					Connected(this, EnipServicePhysicalEventArgs.Empty);
				}
			}
			else
			{
				if (ConnectionFailed != null)
				{
					ConnectionFailed(this, EnipServicePhysicalEventArgs.Empty);
				}
			}
		}

		public void Disconnect()
		{
			if ((port != null) && port.IsOpen)
			{
				port.Close();
			}
		}

		/// <summary>
		/// Reconfiguring closes an open port and does not reopen it; the next Send reopens it with
		/// the new settings.
		/// </summary>
		public void SetConnection(string portName, int baudRate, Parity parity)
		{
			if (port == null)
			{
				port = new SerialPort(portName, baudRate, parity, 8, StopBits.One);
				port.DataReceived += port_DataReceived;
				return;
			}

			if (port.IsOpen)
				port.Close();
			
			port.PortName = portName; 
			port.BaudRate = baudRate;
			port.Parity = parity;
		}

		public void Resend()
		{
			if(null != LastPacketSent)
				this.Send(LastPacketSent);
		}

		public void Send(byte[] data)
		{
			LastPacketSent = data;
			if (!IsConnected)
			{
				Connect();
			}

			if (IsConnected)
			{
				port.Write(data, 0, data.Length);
			}
		}

		/// <summary>
		/// SerialPort raises this on a background thread. Each call forwards only the bytes
		/// available at that moment, so one reply can arrive across several events. A read failure
		/// drops the bytes silently.
		/// </summary>
		private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			byte[] buf = null;

			try
			{
				int byteCount = port.BytesToRead;
				buf = new byte[byteCount];
				port.Read(buf, 0, byteCount);
			}
			catch
			{
				return;
			}

			
			if (DataReceived != null)
			{
				DataReceived(this, new EnipServicePhysicalEventArgs(buf));
			}
		}
	}
}
