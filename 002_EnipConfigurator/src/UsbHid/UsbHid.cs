/*
 * Wraps a Windows HID device through SetupAPI, hid.dll and Win32 file calls. The static side lists
 * present HID interface paths and registers a form's window for device-interface notifications. It
 * also turns forwarded WM_DEVICECHANGE messages into DeviceArrived and DeviceRemoveComplete events
 * that carry the device path. An instance parses vendor and product ids from its path; Open then
 * creates the file handle and caches attributes, capabilities and product name. Write and Read
 * move whole reports, blocking or overlapped with a millisecond timeout, and add the transferred
 * byte counts to running totals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32.SafeHandles;

namespace UsbHid
{
	public sealed class Hid : IDisposable
	{		
		private const uint DIGCF_DEVICEINTERFACE = 0x00000010;
		private const uint DIGCF_PRESENT         = 0x00000002;
		
		private const int WM_DEVICECHANGE      = 0x0219;
		private const int DBT_DEVICEARRIVAL    = 0x8000;
		private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
		private const int DBT_DEVNODES_CHANGED = 0x0007;
		private const int DBT_DEVTYP_DEVICEINTERFACE = 0x00000005;
	
		private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000;
		
		private const uint OPEN_EXISTING = 3;
		private const uint FILE_FLAG_OVERLAPPED   =  0x40000000;
		private const uint FILE_FLAG_NO_BUFFERING =  0x20000000;
		
		private const uint GENERIC_WRITE = 0x40000000;
		private const uint GENERIC_READ  = 0x80000000;
		
		private const int ERROR_SUCCESS             = 0;
		private const int ERROR_IO_PENDING          = 997;
		private const int ERROR_NO_TOKEN            = 1008;
		private const int ERROR_DEVICE_NOT_CONNECTED = 1167;
		/// <summary>
		/// GetLastErrorException compares Marshal.GetHRForLastWin32Error against this value and
		/// treats a match as no error.
		/// </summary>
		private const int HRESULT_SUCCESS = unchecked((int)0x80070000);
		
		private static readonly IntPtr InvalidHandle = new IntPtr(-1);
		
		#region Events.
		
		public static event EventHandler<HidEventArgs> DeviceArrived;
		public static event EventHandler<HidEventArgs> DeviceRemoveComplete;
		
		#endregion Events.
		
		#region Event Invocation.
		
		/// <summary>
		/// The events are static and have no instance, so handlers receive a null sender.
		/// </summary>
		private static void OnDeviceArrived(HidEventArgs e)
		{
			EventHandler<HidEventArgs> handler = DeviceArrived;
			if (handler != null)
				handler(null, e);
		}
		
		private static void OnDeviceRemoveComplete(HidEventArgs e)
		{
			EventHandler<HidEventArgs> handler = DeviceRemoveComplete;
			if (handler != null)
				handler(null, e);
		}
		
		#endregion Event Invocation.
		
		public static string[] GetDevicePaths()
		{
			return GetDevicePaths(GetHidGuid());
		}
		
		/// <summary>
		/// The lambdas capture the local notification variable. So the FormClosed handler
		/// unregisters whatever handle HandleCreated stored, even when registration happens later.
		/// </summary>
		public static void RegisterDeviceNotification(Form form)
		{
			IntPtr notification = IntPtr.Zero;
			if (form.IsHandleCreated)
				notification = RegisterDeviceNotification(form.Handle, GetHidGuid());
			else
				form.HandleCreated += (sender, e) => notification = RegisterDeviceNotification(form.Handle, GetHidGuid());
			form.FormClosed += (sender, e) => UnregisterDeviceNotification(notification);
		}
		
		/// <summary>
		/// Other messages, and other WM_DEVICECHANGE codes such as DBT_DEVNODES_CHANGED, are
		/// ignored. The event path is null when the broadcast is not a device interface.
		/// </summary>
		public static void WndProc(ref Message msg)
		{
			if (msg.Msg == WM_DEVICECHANGE)
			{
				switch (msg.WParam.ToInt32())
				{
					case DBT_DEVICEARRIVAL:
						OnDeviceArrived(new HidEventArgs(GetPath(msg.LParam)));
						break;
					case DBT_DEVICEREMOVECOMPLETE:
						OnDeviceRemoveComplete(new HidEventArgs(GetPath(msg.LParam)));
						break;
				}
			}
		}
		
		private static string GetPath(IntPtr lParam)
		{
			string path = null;
			// The header is read first because only a DBT_DEVTYP_DEVICEINTERFACE broadcast may be
			// read as the larger interface structure.
			if (GetStructure<DeviceBroadcastHeader>(lParam).DeviceType == DBT_DEVTYP_DEVICEINTERFACE)
				path = GetStructure<DeviceBroadcastInterface>(lParam).Name;
			return path;
		}
		
		private static T GetStructure<T>(IntPtr handle) where T : struct
		{
			return (T)Marshal.PtrToStructure(handle, typeof(T));
		}
		
		private static Guid GetHidGuid()
		{
			Guid guid;
			NativeMethods.HidD_GetHidGuid(out guid);
			return guid;
		}
		
		/// <summary>
		/// Enumerates interfaces by index from 0 until SetupDiEnumDeviceInterfaces returns false.
		/// For each one it asks the needed size, then reads the detail; interfaces whose detail
		/// call fails are skipped. The info set handle is released when the using block ends.
		/// </summary>
		private static string[] GetDevicePaths(Guid guid)
		{
			List<string> devicePaths = new List<string>();
			uint index = 0;
			
			using (SafeInfoSetHandle deviceInfoSet = GetDeviceInfoSet(guid))
			{
				DeviceInterface deviceInterface = new DeviceInterface();
				DeviceInterfaceDetail deviceInterfaceDetail = new DeviceInterfaceDetail();
				
				deviceInterface.ResetSize();
				deviceInterfaceDetail.ResetSize();
				
				while (NativeMethods.SetupDiEnumDeviceInterfaces(
					deviceInfoSet, 
					IntPtr.Zero, 
					ref guid,
					index,
					ref deviceInterface))
				{
					index++;
					uint requiredSize = GetRequiredSize(deviceInfoSet, deviceInterface);
				
					if (NativeMethods.SetupDiGetDeviceInterfaceDetail(
						deviceInfoSet,
						ref deviceInterface,
						ref deviceInterfaceDetail,
						requiredSize,
						IntPtr.Zero,
						IntPtr.Zero))
					{
						devicePaths.Add(deviceInterfaceDetail.Path);
					}
				}
			}
			
			return devicePaths.ToArray();
		}
		
		private static SafeInfoSetHandle GetDeviceInfoSet(Guid guid)
		{
			// DIGCF_PRESENT limits the set to devices that are currently present and expose the
			// given interface class.
			uint flags = DIGCF_DEVICEINTERFACE | DIGCF_PRESENT;
			SafeInfoSetHandle infoSet = NativeMethods.SetupDiGetClassDevs(
				ref guid, IntPtr.Zero, IntPtr.Zero, flags);
			
			if (infoSet.IsInvalid)
				throw new Win32Exception("Could not get device information set");
				
			return infoSet;
		}
		
		/// <summary>
		/// Called with no buffer and size 0 only so that the required size is written to size; the
		/// call's return value is not used.
		/// </summary>
		private static uint GetRequiredSize(SafeInfoSetHandle infoSet, DeviceInterface deviceInterface)
		{
			uint size = 0;
			NativeMethods.SetupDiGetDeviceInterfaceDetail(infoSet, ref deviceInterface, IntPtr.Zero, 0, ref size, IntPtr.Zero);
			return size;
		}
		
		private static IntPtr RegisterDeviceNotification(IntPtr handle, Guid classGuid)
		{
			DeviceBroadcastInterface devBroadcastDeviceInterface = new DeviceBroadcastInterface();
			devBroadcastDeviceInterface.ClassGuid = classGuid;
			devBroadcastDeviceInterface.DeviceType = DBT_DEVTYP_DEVICEINTERFACE;
			// Size must be the structure's marshalled size for the call to accept it, and the
			// class GUID limits notifications to HID interfaces.
			devBroadcastDeviceInterface.Size = (uint)Marshal.SizeOf(typeof(DeviceBroadcastInterface));
			return NativeMethods.RegisterDeviceNotification(handle, ref devBroadcastDeviceInterface, DEVICE_NOTIFY_WINDOW_HANDLE);
		}
		
		private static bool UnregisterDeviceNotification(IntPtr handle)
		{
			return NativeMethods.UnregisterDeviceNotification(handle);
		}
		
		/// <summary>
		/// Always opens for read and write with share mode 0, which denies other opens while this
		/// handle exists. FILE_FLAG_OVERLAPPED is added only for async use.
		/// </summary>
		public static SafeFileHandle CreateFile(string path, bool async)
		{
			uint flags = FILE_FLAG_NO_BUFFERING;
			if (async)
				flags |= FILE_FLAG_OVERLAPPED;
			
			SafeFileHandle handle = NativeMethods.CreateFile(
				path, GENERIC_READ | GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, flags, IntPtr.Zero);
			
			if (handle.IsInvalid)
				throw new Win32Exception("Error creating file", GetLastErrorException());
			
			return handle;
		}
		
		private static HidAttributes GetAttributes(SafeFileHandle deviceHandle)
		{
			HidAttributes attributes = new HidAttributes();
			attributes.ResetSize();
			
			if (!NativeMethods.HidD_GetAttributes(deviceHandle, ref attributes))
				throw new Win32Exception("Could not get HID attributes", GetLastErrorException());
			
			return attributes;
		}
		
		private static HidCapabilitites GetCapabilities(SafeFileHandle deviceHandle)
		{
			HidCapabilitites capabilities;
			Exception exception = null;
			IntPtr preparsedData;
			
			if (!NativeMethods.HidD_GetPreparsedData(deviceHandle, out preparsedData))
				throw new Win32Exception("Could not get HID preparsed data", GetLastErrorException());
			
			if (!NativeMethods.HidP_GetCaps(preparsedData, out capabilities))
				exception = new Win32Exception("Could not get HID capabilities", GetLastErrorException());
			
			if (exception != null)
				throw exception;
			return capabilities;
		}
		
		private static string GetProductName(SafeFileHandle deviceHandle)
		{
			// The product string arrives as UTF-16 in a fixed 256-byte buffer and is decoded by
			// GetString.
			byte[] data = new byte[256];
			
			if (!NativeMethods.HidD_GetProductString(deviceHandle, data, (uint)data.Length))
				throw new Win32Exception("Could not get HID product string", GetLastErrorException());
			return GetString(data);
		}
		
		private static string GetSerialNumber(SafeFileHandle deviceHandle)
		{
			byte[] data = new byte[256];
			
			if (!NativeMethods.HidD_GetSerialNumberString(deviceHandle, data, (uint)data.Length))
				throw new Win32Exception("Could not get HID serial number string", GetLastErrorException());
			return GetString(data);
		}
		
		/// <summary>
		/// Finds the first 16-bit zero unit and decodes the bytes before it. For 41 00 42 00 00 00
		/// the length stops at 4 and the result is AB. Without a terminator, all 256 bytes are
		/// decoded.
		/// </summary>
		private static string GetString(byte[] data)
		{
			int length = 0;
			for (length = 0; length < data.Length; length += 2)
			{
				if (BitConverter.ToUInt16(data, length) == 0)
					break;
			}
			return System.Text.Encoding.Unicode.GetString(data, 0, length);
		}
		
		private static Exception GetLastErrorException()
		{
			// Returns null when no error was recorded, so the Win32Exception then has no inner
			// exception.
			int error = Marshal.GetHRForLastWin32Error();
			if (error != HRESULT_SUCCESS)
				return Marshal.GetExceptionForHR(error);
			return null;
		}
		
		/// <summary>
		/// Both stay -1 until a path is parsed; OnPathChanged fills them from the path text.
		/// </summary>
		private int vendorId = -1;
		private int productId = -1;
		
		private string path;
		/// <summary>
		/// Set only by Open, after attributes, capabilities and product name are read, and cleared
		/// only by a path change. So Close leaves the cached values readable.
		/// </summary>
		private bool accessible;
		
		private SafeFileHandle handle;
		private HidAttributes attributes;
		private HidCapabilitites capabilities;
		private string productName;
		
		public Hid()
		{
		}
		
		public Hid(string path) : this()
		{
			this.Path = path;
		}
		
		~Hid()
		{
			Dispose(false);
		}
		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Shared by Dispose and the finalizer. It closes the handle if one was created and marks
		/// the stream closed, so Close followed by Open reopens the same path.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (handle != null)
				handle.Close();
			IsAsync = false;
			IsOpen = false;
		}
		
		public bool Accessible
		{
			get { return accessible; }
		}
		
		/// <summary>
		/// Before Open this is the id parsed from the path; afterwards it is the id the device
		/// reports.
		/// </summary>
		public int VendorId
		{
			get
			{
				if (!accessible)
					return vendorId;
				return attributes.VendorId;
			}
		}
		
		public int ProductId
		{
			get
			{
				if (!accessible)
					return productId;
				return attributes.ProductId;
			}
		}
		
		public int VersionNumber
		{
			get
			{
				if (!accessible)
					return -1;
				return attributes.VersionNumber;
			}
		}
		
		public string ProductName
		{
			get
			{
				if (!accessible)
					return string.Empty;
				return productName;
			}
		}
		
		public int OutputReportByteLength
		{
			get
			{
				if (!accessible)
					return -1;
				return capabilities.OutputReportByteLength;
			}
		}
		
		public int InputReportByteLength
		{
			get
			{
				if (!accessible)
					return -1;
				return capabilities.InputReportByteLength;
			}
		}
		
		public bool IsAsync { get; private set; }
		
		public bool IsOpen { get; private set; }
		
		public ulong BytesWritten { get; private set; }
		
		public ulong BytesReceived { get; private set; }
		
		public string Path
		{
			get
			{
				return this.path;
			}
			set
			{
				// Changing the path while open is refused because the handle and cached data
				// belong to the current path.
				if (IsOpen)
					throw new InvalidOperationException("Stream is opened");
				
				this.path = value;
				OnPathChanged();
			}
		}
		
		public void Open()
		{
			Open(false);
		}
		
		public void Open(bool async)
		{
			if (string.IsNullOrEmpty(this.Path))
				throw new InvalidOperationException("Path is not set");

			if (IsOpen)
				throw new InvalidOperationException("Stream is already opened");
			
			// IsOpen is set before the attribute queries, so if one of them throws, the stream
			// stays open with accessible false until Close.
			handle = CreateFile(path, async);
			IsOpen = true;
			IsAsync = async;
			
			attributes = GetAttributes(handle);
			capabilities = GetCapabilities(handle);
			productName = GetProductName(handle);
			accessible = true;
			
			// Byte counters restart at zero for each Open.
			BytesReceived = 0;
			BytesWritten = 0;
		}
		
		public void Close()
		{
			Dispose();
		}
		
		public bool Write(byte[] bytes, int delay)
		{
			if (bytes == null)
				throw new ArgumentNullException("bytes");
			
			if (!IsOpen)
				throw new InvalidOperationException("Stream is closed");

			bool succeeded = false;
			uint written = 0;
			// The buffer is resized to the device's output report length; in sync mode delay is
			// not used.
			byte[] output = GetOutput(bytes);
			
			if (IsAsync)
				succeeded = WriteAsync(output, delay, out written);
			else
				succeeded = Write(output, delay, out written);
			BytesWritten += written;
			return succeeded;
		}
		
		public bool Read(out byte[] bytes, int delay)
		{
			if (!IsOpen)
				throw new InvalidOperationException("Stream is closed");

			bool succeeded = false;
			uint read = 0;
			
			if (IsAsync)
				succeeded = ReadAsync(out bytes, delay, out read);
			else
				succeeded = Read(out bytes, delay, out read);
			BytesReceived += read;
			
			return succeeded;
		}
		
		/// <summary>
		/// Example with an output report length of 65: a 10-byte array is copied into 65 zeroed
		/// bytes, a 70-byte array is cut to 65, and a 65-byte array is used as is.
		/// </summary>
		private byte[] GetOutput(byte[] bytes)
		{
			int length = capabilities.OutputReportByteLength;
			byte[] output;
			
			if (bytes.Length != length)
			{
				output = new byte[length];
				Array.Copy(bytes, output, Math.Min(bytes.Length, output.Length));
			}
			else
				output = bytes;
			return output;
		}

		private NativeOverlapped GetOverlapped(WaitHandle waitHandle)
		{
			// The event handle lets the pending operation signal the ManualResetEvent that
			// EndPendingAsyncOperation waits on.
			return new NativeOverlapped() { EventHandle = waitHandle.SafeWaitHandle.DangerousGetHandle() };
		}
		
		private bool Write(byte[] output, int delay, out uint bytesWritten)
		{
			// The return value of WriteFile is not read; success is judged from the last Win32
			// error code.
			NativeMethods.WriteFile(handle, output, (uint)output.Length, out bytesWritten, IntPtr.Zero);
			return CheckLastError();
		}
		
		private bool WriteAsync(byte[] output, int delay, out uint bytesWritten)
		{
			bool succeeded = false;
			using (ManualResetEvent writeEvent = new ManualResetEvent(false))
			{
				NativeOverlapped overlapped = GetOverlapped(writeEvent);
				NativeMethods.WriteFile(handle, output, (uint)output.Length, out bytesWritten, ref overlapped);
				succeeded =  EndWrite(writeEvent, delay);
				// InternalHigh of the overlapped structure holds the transferred byte count once
				// the operation completes.
				bytesWritten = (uint)overlapped.InternalHigh.ToInt32();
			}
			return succeeded;
		}
		
		private bool EndWrite(WaitHandle waitHandle, int delay)
		{
			return EndPendingAsyncOperation(waitHandle, delay);
		}
		
		private bool Read(out byte[] input, int delay, out uint bytesRead)
		{
			// Each read fills one buffer sized to the device's input report length.
			input = new byte[capabilities.InputReportByteLength];
			NativeMethods.ReadFile(handle, input, (uint)input.Length, out bytesRead, IntPtr.Zero);
			return CheckLastError();
		}
		
		private bool ReadAsync(out byte[] input, int delay, out uint bytesRead)
		{
			input = new byte[capabilities.InputReportByteLength];
	
			bool succeeded;
			using (ManualResetEvent writeEvent = new ManualResetEvent(false))
			{
				NativeOverlapped overlapped = GetOverlapped(writeEvent);
				NativeMethods.ReadFile(handle, input, (uint)input.Length, out bytesRead, ref overlapped);
				succeeded = EndRead(writeEvent, delay);
				bytesRead = (uint)overlapped.InternalHigh.ToInt32();
			}
			return succeeded;
		}
		
		private bool EndRead(WaitHandle waitHandle, int delay)
		{
			return EndPendingAsyncOperation(waitHandle, delay);
		}
		
		/// <summary>
		/// Fails when the issuing call left an error other than success or pending, or when the
		/// event is not signalled within delay milliseconds (2500 when called through EnipHidBase).
		/// In both cases the outstanding I/O is cancelled first.
		/// </summary>
		private bool EndPendingAsyncOperation(WaitHandle waitHandle, int delay)
		{
			bool succeeded = true;
			if (!CheckLastError() || !waitHandle.WaitOne(delay, true))
			{
				CancelIo(waitHandle);
				succeeded = false;
			}
			return succeeded;
		}
		
		private bool CheckLastError()
		{
			bool succeeded = false;
			int error = Marshal.GetLastWin32Error();
			// ERROR_IO_PENDING counts as success only for an overlapped handle. Two codes throw
			// IOException, and any other code returns false.
			switch (error)
			{
				case ERROR_NO_TOKEN:
					throw new System.IO.IOException("No token");
				case ERROR_DEVICE_NOT_CONNECTED:
					throw new System.IO.IOException("Device not connected");
				case ERROR_SUCCESS:
					succeeded = true;
					break;
				case ERROR_IO_PENDING:
					succeeded = this.IsAsync;
					break;
				default:
					succeeded = false;
					break;
			}
			return succeeded;
		}
		
		private void CancelIo(WaitHandle waitHandle)
		{
			if (!handle.IsClosed)
			{
				NativeMethods.CancelIo(handle);
				int error = Marshal.GetLastWin32Error();
				switch (error)
				{
					case ERROR_DEVICE_NOT_CONNECTED:
						throw new System.IO.IOException("Device not connected");
				}
				// Waiting on the event after CancelIo lets the cancelled operation finish before
				// the caller releases the event and buffer.
				waitHandle.WaitOne();
			}
		}
		
		/// <summary>
		/// Example: for a path containing vid_1234&amp;pid_abcd, the four characters after each tag
		/// parse as hex to 4660 and 43981. A tag is read only if eight characters from its start
		/// fit in the path, and a failed TryParse leaves 0 rather than -1.
		/// </summary>
		private void OnPathChanged()
		{
			accessible = false;
			vendorId = -1;
			productId = -1;
			if (!string.IsNullOrEmpty(path))
			{
				int vidIndex = path.IndexOf("vid", StringComparison.OrdinalIgnoreCase);
				int pidIndex = path.IndexOf("pid", StringComparison.OrdinalIgnoreCase);
				string vendor = (vidIndex >= 0 && vidIndex + 8 <= path.Length) ? path.Substring(vidIndex + 4, 4) : null;
				string product = (pidIndex >= 0 && pidIndex + 8 <= path.Length) ? path.Substring(pidIndex + 4, 4) : null;
				if (vendor != null)
					int.TryParse(vendor, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out vendorId);
				if (product != null)
					int.TryParse(product, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out productId);
			}
		}
	}
}
