/*
 * Ethernet protocol choice with explicit integer codes for IEC 104, Modbus and IEC 61850.
 */
namespace Ied.ExtraSettings
{
	public enum EthernetProtocol : int
	{
		Iec104 = 0,
		Modbus = 1,
		Iec61850 = 2
	}
}
