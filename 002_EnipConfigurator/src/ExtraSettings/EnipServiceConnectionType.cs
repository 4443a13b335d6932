/*
 * Physical link kinds for the service connection; None is zero.
 */
namespace Ied
{
	public enum EnipServiceConnectionType
	{
		None,
		RS232,
		RS485,
		Ethernet,
		Usb,
	}
}
