namespace Ied
{
	/// <summary>
	/// Stored as a byte; Port2 is 0, so it is the default port.
	/// </summary>
	public enum SynchronizationPort : byte
	{
		Port2 = 0, // PPS в ENIP000
		Can = 1,
	}
}
