/*
 * Wraps a System.IO.Ports serial port for a device at a one-byte address, and leaves the handling
 * of received data to subclasses. SetConnection must run before Connect, Disconnect,
 * DiscardInBuffer or Send, because its first call creates the port. That call also wires
 * DataReceived so that every pending byte is read and passed to ProcessData. Send records each
 * packet so that Resend can repeat it.
 */
using System.IO.Ports;

namespace IED
{
    public abstract class EnipSerialBase
    {
        SerialPort port;
        protected byte _address;

        public string PortName { get { return port.PortName; } }
        public int BaudRate { get { return port.BaudRate; } }
        public byte Address { get { return _address; } }
        protected byte[] LastPacketSent { get; private set; }

        protected abstract void ProcessData(byte[] data);
        protected bool IsPortOpen { get {return (port != null && port.IsOpen);} }

        /// <summary>
        /// Keeps the port's current parity when reconfiguring; the first call, with no port yet,
        /// uses Parity.None.
        /// </summary>
        public virtual void SetConnection(string portName, int baudRate, byte address)
        {
            var p = Parity.None;
            if (port != null) { p = port.Parity; }
            SetConnection(portName, baudRate, address, p);
        }

        /// <summary>
        /// An open port is closed before its name changes, since SerialPort rejects a PortName
        /// change while open; the caller must Connect again. The baud rate is applied without
        /// closing.
        /// </summary>
        protected void SetConnection(string portName, int baudRate, byte address, Parity parity)
        {
            _address = address;
            if (port != null)
            {
                if (portName != port.PortName)
                {
                    if (port.IsOpen) { port.Close(); }
                    port.PortName = portName;
                }
                if (parity != port.Parity)
                {
                    if (port.IsOpen) { port.Close(); }
                    port.Parity = parity;
                }
                port.BaudRate = baudRate;
            }
            else { InitializePort(portName, baudRate, parity); }
        }


        public virtual void Connect()
        {
            if (!port.IsOpen) { port.Open(); }
        }

        public virtual void Disconnect()
        {
            if (port.IsOpen) { port.Close(); }
        }

        public void DiscardInBuffer()
        {
            port.DiscardInBuffer();
        }

        void InitializePort(string portName, int baudRate, Parity parity)
        {
            port = new SerialPort(portName, baudRate, parity);
            port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);
        }

        /// <summary>
        /// Runs on the serial port's event thread; any read error is swallowed, so ProcessData may
        /// receive null or an unfilled buffer.
        /// </summary>
        void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            byte[] buffer = null;
            try
            {
                var count = port.BytesToRead;
                buffer = new byte[count];
                port.Read(buffer, 0, count);
            }
            catch { }
            ProcessData(buffer);
        }

        protected virtual void Resend()
        {
            if (LastPacketSent != null)
            {
                Send(LastPacketSent);
            }
        }

        protected virtual void Send(byte[] data)
        {
            // The packet is stored even when the port is closed, so a later Resend after Connect
            // can still send it.
            LastPacketSent = data;
            if (port.IsOpen) { port.Write(data, 0, data.Length); }
        }
    }
}
