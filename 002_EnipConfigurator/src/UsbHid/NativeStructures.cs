/*
 * Sequential layouts of the SetupAPI, device-broadcast and HID structures passed to the calls in
 * NativeMethods; the ResetSize methods fill in the size field that Windows checks before it writes
 * into a structure.
 */
using System;
using System.Runtime.InteropServices;

namespace UsbHid
{
	/// <summary>SP_DEVICE_INTERFACE_DATA</summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct DeviceInterface
	{
		public uint Size;
		public Guid InterfaceClassGuid;
		public uint Flags;
		public IntPtr Reserved;

		public void ResetSize()
		{
			// 28 bytes in a 32-bit process and 32 in a 64-bit one, where Reserved takes 8 bytes.
			Size = (uint)Marshal.SizeOf(typeof(DeviceInterface));
		}
	}

	/// <summary>SP_DEVICE_INTERFACE_DETAIL_DATA с путём устройства до 256 символов</summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	internal struct DeviceInterfaceDetail
	{
		public uint Size;
		/// <summary>
		/// The 256 characters include the terminating zero, so a path can be at most 255 characters
		/// long.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string Path;

		/// <summary>cbSize — размер заголовка структуры без пути (8 в 64-разрядном процессе, 4 + символ в 32-разрядном)</summary>
		public void ResetSize()
		{
			Size = IntPtr.Size == 8 ? 8 : (uint)(4 + Marshal.SystemDefaultCharSize);
		}
	}

	/// <summary>DEV_BROADCAST_HDR</summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct DeviceBroadcastHeader
	{
		public uint Size;
		/// <summary>
		/// DeviceType tells which structure follows the header; 5 means
		/// DEV_BROADCAST_DEVICEINTERFACE.
		/// </summary>
		public uint DeviceType;
		public uint Reserved;
	}

	/// <summary>DEV_BROADCAST_DEVICEINTERFACE</summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	internal struct DeviceBroadcastInterface
	{
		public uint Size;
		public uint DeviceType;
		public uint Reserved;
		public Guid ClassGuid;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
		public string Name;
	}

	/// <summary>HIDD_ATTRIBUTES</summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct HidAttributes
	{
		public uint Size;
		public ushort VendorId;
		public ushort ProductId;
		public ushort VersionNumber;

		public void ResetSize()
		{
			// 4 + 3 × 2 bytes, padded to 12.
			Size = (uint)Marshal.SizeOf(typeof(HidAttributes));
		}
	}
}
