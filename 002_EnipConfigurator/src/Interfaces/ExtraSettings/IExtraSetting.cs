/*
 * One optional setting that can be written both as an INI string and as raw bytes.
 */
namespace Ied.ExtraSettings
{
	public interface IExtraSetting
	{
		bool Enabled { get; set; }
		int BytesCount { get; }

		string GetIniString();
		byte[] GetBytes();
	}
}
