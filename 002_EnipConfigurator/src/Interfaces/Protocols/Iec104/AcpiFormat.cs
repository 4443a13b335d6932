/*
 * IEC 104 APCI frame formats, valued as the low two control-field bits (I=0, S=01, U=11). Unknown
 * lies outside that range.
 */
namespace Ied.Protocols.Iec104
{
	public enum AcpiFormat
	{
		FormatI = 0,
		FormatS = 1,
		FormatU = 3,
		Unknown = 4 // не распознан
	}

	/// <summary>
	/// U-frame function bits of the first control octet. Each activation bit has its confirmation
	/// one bit higher.
	/// </summary>
	public enum AcpiFormatUCommand
	{
		StartDTActivate = 0x04,
		StartDTConfirm = 0x08,
		StopDTActivate = 0x10,
		StopDTConfirm = 0x20,
		TestActivate = 0x40,
		TestConfirm = 0x80
	}
}
