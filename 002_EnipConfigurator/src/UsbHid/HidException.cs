using System;

namespace UsbHid
{
	/// <summary>Выбрасывается при сбое обмена с устройством USB HID (например, по истечении времени ожидания).</summary>
	public class HidException : Exception
	{
		public HidException(String message)
			: base(message)
		{
		}
	}
}
