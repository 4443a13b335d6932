namespace Ied
{
	/// <summary>
	/// Values are implicit, so FT3 is 0 and Modbus is 1.
	/// </summary>
	public enum ProtocolType
	{
		FT3, // для приборов с USB
		Modbus
	}
}
