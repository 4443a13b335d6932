/*
 * Model codes reported by USB HID devices, with zero meaning no model.
 */
namespace UsbHid
{
	public enum EnipHidModel
	{
		None = 0,

		SchM120 = 0x1201
	}
}
