/*
 * Device link kinds with fixed values: serial port or LAN.
 */
namespace Ied
{
	public enum ConnectionType
	{
		Serial = 0,
		Lan = 1
	}
}
