/*
 * Declares the Win32 calls used to reach USB HID devices. The setupapi functions list the device
 * interfaces of the class GUID from HidD_GetHidGuid and give each interface's path, CreateFile
 * opens that path, and the hid.dll functions read identity and report capabilities through the
 * open handle. ReadFile, WriteFile and CancelIo carry the reports, and RegisterDeviceNotification
 * makes Windows send a window WM_DEVICECHANGE messages as devices come and go.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace UsbHid
{
	/// <summary>Функции Windows (hid.dll, setupapi.dll, user32.dll, kernel32.dll), через которые идёт работа с USB HID.</summary>
	internal static class NativeMethods
	{
		#region hid.dll

		[DllImport("hid.dll")]
		internal static extern void HidD_GetHidGuid(out Guid hidGuid);

		/// <summary>
		/// Windows checks attributes.Size, so HidAttributes.ResetSize has to run before this call.
		/// </summary>
		[DllImport("hid.dll", SetLastError = true)]
		internal static extern bool HidD_GetAttributes(SafeFileHandle hidDeviceObject, ref HidAttributes attributes);

		[DllImport("hid.dll", SetLastError = true)]
		internal static extern bool HidD_GetPreparsedData(SafeFileHandle hidDeviceObject, out IntPtr preparsedData);

		/// <summary>
		/// The report lengths in these capabilities are the buffer sizes ReadFile and WriteFile
		/// need for one report.
		/// </summary>
		[DllImport("hid.dll", SetLastError = true)]
		internal static extern bool HidP_GetCaps(IntPtr preparsedData, out HidCapabilitites capabilities);

		/// <summary>
		/// The buffer gets a zero-terminated UTF-16 string, and bufferLength counts bytes, not
		/// characters; the same holds for the serial number string below.
		/// </summary>
		[DllImport("hid.dll", SetLastError = true)]
		internal static extern bool HidD_GetProductString(SafeFileHandle hidDeviceObject, byte[] buffer, uint bufferLength);

		[DllImport("hid.dll", SetLastError = true)]
		internal static extern bool HidD_GetSerialNumberString(SafeFileHandle hidDeviceObject, byte[] buffer, uint bufferLength);

		#endregion hid.dll

		#region setupapi.dll

		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern SafeInfoSetHandle SetupDiGetClassDevs(ref Guid classGuid, IntPtr enumerator, IntPtr hwndParent, uint flags);

		/// <summary>
		/// memberIndex counts from 0; past the last interface the call returns false with
		/// ERROR_NO_MORE_ITEMS as the last error. Size must be set with DeviceInterface.ResetSize
		/// first.
		/// </summary>
		[DllImport("setupapi.dll", SetLastError = true)]
		internal static extern bool SetupDiEnumDeviceInterfaces(SafeInfoSetHandle deviceInfoSet, IntPtr deviceInfoData, ref Guid interfaceClassGuid, uint memberIndex, ref DeviceInterface deviceInterfaceData);

		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern bool SetupDiGetDeviceInterfaceDetail(SafeInfoSetHandle deviceInfoSet, ref DeviceInterface deviceInterfaceData, ref DeviceInterfaceDetail deviceInterfaceDetailData, uint deviceInterfaceDetailDataSize, IntPtr requiredSize, IntPtr deviceInfoData);

		/// <summary>
		/// With a zero buffer and size this overload only reports in requiredSize how many bytes
		/// the detail needs; the overload above fills a DeviceInterfaceDetail, whose Size must come
		/// from its ResetSize.
		/// </summary>
		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern bool SetupDiGetDeviceInterfaceDetail(SafeInfoSetHandle deviceInfoSet, ref DeviceInterface deviceInterfaceData, IntPtr deviceInterfaceDetailData, uint deviceInterfaceDetailDataSize, ref uint requiredSize, IntPtr deviceInfoData);

		[DllImport("setupapi.dll", SetLastError = true)]
		internal static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

		#endregion setupapi.dll

		#region user32.dll

		/// <summary>
		/// Returns IntPtr.Zero on failure; a handle it returns must later be passed to
		/// UnregisterDeviceNotification.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern IntPtr RegisterDeviceNotification(IntPtr recipient, ref DeviceBroadcastInterface notificationFilter, int flags);

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern bool UnregisterDeviceNotification(IntPtr handle);

		#endregion user32.dll

		#region kernel32.dll

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern SafeFileHandle CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool WriteFile(SafeFileHandle file, byte[] buffer, uint numberOfBytesToWrite, out uint numberOfBytesWritten, IntPtr overlapped);

		/// <summary>
		/// The NativeOverlapped overloads are for handles opened with FILE_FLAG_OVERLAPPED: false
		/// with ERROR_IO_PENDING means the transfer is still running, and the buffer and the
		/// OVERLAPPED must stay at the same address until it ends.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool WriteFile(SafeFileHandle file, byte[] buffer, uint numberOfBytesToWrite, out uint numberOfBytesWritten, ref NativeOverlapped overlapped);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool ReadFile(SafeFileHandle file, byte[] buffer, uint numberOfBytesToRead, out uint numberOfBytesRead, IntPtr overlapped);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool ReadFile(SafeFileHandle file, byte[] buffer, uint numberOfBytesToRead, out uint numberOfBytesRead, ref NativeOverlapped overlapped);

		/// <summary>
		/// CancelIo cancels only the operations the calling thread started on this handle.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool CancelIo(SafeFileHandle file);

		#endregion kernel32.dll
	}
}
