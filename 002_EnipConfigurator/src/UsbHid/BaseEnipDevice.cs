/*
 * Drives a device reached over HID. Connect opens the Hid, checks vendor and product ids, and
 * reads a display name and serial number. It then asks the device to leave boot mode. Payloads
 * travel in numbered output reports, and the first report carries a 16-bit total length;
 * ReadReport rebuilds replies the same way. Read and Write share one failure counter and retry
 * each timed-out transfer until three consecutive failures raise a HidException.
 */
using System;
using System.Threading;
using Ied.Protocols;

namespace UsbHid
{
	public abstract class EnipHidBase : IDisposable
	{
		#region Constants

		private const int EnipVendorId = 9822;
		
		private const byte ReportOutput = 1;
		private const byte ReportInput = 2;
		private const byte ServiceCommand = 255;
		
		private const ushort Secret = 21317;
		
		private const int Timeout = 2500;

		#endregion Constants
		
		#region Nested types
		
		protected enum Mode : int
		{
			Boot = 0x55,
			Operation = 170,
		}
		
		protected enum ServiceRequest : byte
		{
			None = 0,
			GetSerialNumber = 1,
			GetCurrentMode = 2,
			ExitBootMode = 3,
			ForceRearrival = 4,
		}
		
		#endregion Nested types

		#region Fields
		
		/// <summary>
		/// Connect passes this to Hid.Open, which is why IsAsync refuses changes while the device
		/// is open.
		/// </summary>
		private bool async = true;
		
		private string name;
		private Hid hid;
		/// <summary>
		/// Count of consecutive timeouts, shared by Read and Write; it is reset to zero on success
		/// and just before the timeout exception is thrown.
		/// </summary>
		private int failures;
		
		private int packetIndex;

		#endregion Fields

		#region Constructors

		public EnipHidBase()
		{
			hid = new Hid();
		}
		
		public EnipHidBase(string path) : this()
		{
			this.Path = path;
		}

		#endregion Constructors

		#region Properties
		
		public string Path
		{
			get { return hid.Path; }
			set { hid.Path = value; }
		}
		
		public string Name
		{
			get { return this.name; }
		}
		
		public EnipHidModel Model
		{
			get { return (EnipHidModel)hid.ProductId; }
		}

		public UInt64 SerialNumber { get; private set; }
		
		public bool IsConnected { get; private set; }
		
		public bool IsAsync
		{
			get { return this.async; }
			set
			{
				if (hid.IsOpen)
					throw new InvalidOperationException("Stream is already open");
				this.async = value;
			}
		}
		
		public UInt64 BytesWritten
		{
			get { return hid.BytesWritten; }
		}
		
		public UInt64 BytesReceived
		{
			get { return hid.BytesReceived; }
		}

		#endregion Properties
		
		#region Methods

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		protected virtual void Dispose(bool disposing)
		{
			hid.Dispose();
		}
		
		public override string ToString()
		{
			// Falls back to the default label when GetDisplayName found no match for the product
			// name.
			return string.Format("{0} №{1}", string.IsNullOrEmpty(Name) ? "ЭНИП" : Name, SerialNumber);
		}
		
		/// <summary>
		/// If Recognize rejects the device, the Hid stays open and false is returned. Hid.Open
		/// throws when already open, so Disconnect must run before the next Connect. A device still
		/// in boot mode is told to exit and also yields false.
		/// </summary>
		public virtual bool Connect()
		{
			bool succeeded = false;
			IsConnected = false;

			hid.Open(async);
			if (Recognize(hid))
			{
				name = GetDisplayName(hid.ProductName);
				
				SerialNumber = GetSerialNumber();
				succeeded = EnsureBootModeExited();
			}

			IsConnected = succeeded;
			return succeeded;
		}
		
		public void Disconnect()
		{
			IsConnected = false;
			if (hid.IsOpen)
				hid.Close();
		}
		
		protected void Send(IRequestBuilder requestBuilder)
		{
			Send(requestBuilder.GetBytes());
		}
		
		/// <summary>
		/// Example with 64-byte output reports and 100 payload bytes: report 0 holds the id, index
		/// 0, the length 100 and 60 bytes. Report 1 holds the id, index 1 and the remaining 40
		/// bytes, and the rest of it stays zero. An empty payload still sends one report that
		/// carries length 0.
		/// </summary>
		protected void Send(byte[] bytes)
		{
			bool succeeded = false;
			int length = 0;
			int index = 0;
			while (!succeeded)
			{
			    byte[] report = new byte[hid.OutputReportByteLength];
				int reportIndex = 0;
			    
			    report[reportIndex++] = ReportOutput;
				report[reportIndex++] = (byte)index;
				if (index == 0)
				{
					BitConverter.GetBytes((UInt16)bytes.Length).CopyTo(report, reportIndex);
					reportIndex += 2;
				}
				int copied = Math.Min(report.Length - reportIndex, bytes.Length - length);
				Array.Copy(bytes, length, report, reportIndex, copied);
				this.Write(report);
				index++;
				length += copied;
				succeeded = length == bytes.Length;
			}
		}
		
		protected void Send(ServiceRequest request)
		{
			if (!hid.IsOpen)
				throw new InvalidOperationException();
				
		    byte[] report = new byte[hid.OutputReportByteLength];
			var reportIndex = 0;
		    
		    report[reportIndex++] = ReportOutput;
		    report[reportIndex++] = ServiceCommand;
		    report[reportIndex++] = (byte)request;
		    
		    // Only ForceRearrival appends Secret after the request code, in BitConverter's machine
		    // byte order.
		    if (request == ServiceRequest.ForceRearrival)
		    {
		    	BitConverter.GetBytes(Secret).CopyTo(report, reportIndex);
		    	reportIndex += 2;
		    }
		    
			Write(report);
		}
		
		/// <summary>
		/// Mirror of Send(byte[]): each input report must start with ReportInput and the expected
		/// packet index. The two bytes after those in the first report give the total length, and
		/// payload is gathered until that length is reached. A length of zero returns an empty
		/// array.
		/// </summary>
		protected byte[] ReadReport()
		{
			if (!hid.IsOpen)
				throw new InvalidOperationException();

			bool finished = false;
			int length = 0;
			packetIndex = 0;
			byte[] input = null;

			while (!finished)
			{
				bool error = false;
				var report = Read();
				var reportIndex = 0;

				error |= report[reportIndex++] != ReportInput;
				error |= report[reportIndex++] != packetIndex;
				
				if (error)
				{
					// In async mode this discards incoming reports and ends only when Read gives
					// up with its timeout exception.
					while (hid.IsAsync)
						Read();
					throw new HidException("Write operation timed out");
				}
				
				if (input == null)
				{
					input = new byte[BitConverter.ToUInt16(report, reportIndex)];
					reportIndex += 2;
				}
				var count = Math.Min(report.Length - reportIndex, input.Length - length);
				Array.Copy(report, reportIndex, input, length, count);
				packetIndex++;
				length += count;
				finished = length == input.Length;
			}

			return input;
		}
		
		private bool EnsureBootModeExited()
		{
			Send(ServiceRequest.GetCurrentMode);
			var report = Read();
			// Byte 3 of the reply holds the mode. A boot-mode device is sent ExitBootMode, and the
			// connection is reported as failed.
			if (report[3] == (byte)Mode.Boot)
			{
				Send(ServiceRequest.ExitBootMode);
				return false;
			}
			return true;
		}
		
		private UInt64 GetSerialNumber()
		{
			Send(ServiceRequest.GetSerialNumber);
			var report = Read();
			// The serial number is the eight bytes starting at offset 3 of the reply.
			return BitConverter.ToUInt64(report, 3);
		}
		
		private void Write(byte[] report)
		{
			// Trace: three failed writes raise failures to 3 through recursion, and the fourth
			// call throws. A success inside the recursion clears the counter.
			if (failures > 2)
			{
				failures = 0;
				throw new HidException("Write operation timed out");
			}
			
			if (!hid.Write(report, Timeout))
			{
				failures++;
				Write(report);
			}
			failures = 0;
		}

		private byte[] Read()
		{
			if (failures > 2)
			{
				failures = 0;
				throw new HidException("Read operation timed out");
			}

			byte[] report;
			if (!hid.Read(out report, Timeout))
			{
				failures++;
				return Read();
			}
			failures = 0;
			return report;
		}

		private bool Recognize(Hid hid)
		{
			bool supported = true;

			supported &= RecognizeVendorId(hid.VendorId);
			supported &= RecognizeProductId(hid.ProductId);
			
			return supported;
		}
		
		private bool RecognizeVendorId(int vendorId)
		{
			return vendorId == EnipVendorId || vendorId == 0;
		}
		
		private bool RecognizeProductId(int productId)
		{
			EnipHidModel model = (EnipHidModel)productId;
			
			// default(EnipHidModel) is the enum value 0, so a product id of 0 also passes.
			return model == default(EnipHidModel) || model == EnipHidModel.SchM120;
		}
		
		private string GetDisplayName(string productName)
		{
			string display = null;
			switch (productName)
			{
				case "ENIP-2 (V1)":
					display = "ЭНИП-2";
					break;
				case "ENIP-2 (V2)":
					display = "ЭНИП-2 (v.2)";
					break;
				case "SHM120":
				case "CHM120":
					display = "ЩМ-120";
					break;
			}
			return display;
		}

		#endregion Methods
	}
}
