namespace Ied.Protocols.Modbus
{
	/// <summary>
	/// LowFirst is 0, so a default value means low bytes first.
	/// </summary>
	public enum WordOrder
	{
		// младшие байты регистров забиты первыми
		LowFirst = 0,

		// старшие байты регистров забиты первыми (сразу порядок байтов младший-старший)
		HighFirst = 1
	}
}
