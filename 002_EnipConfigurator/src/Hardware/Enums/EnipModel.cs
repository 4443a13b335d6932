/*
 * Device model variants. Unknown is zero, so an unset value reads as Unknown.
 */
namespace Ied
{
	public enum EnipModel
	{
		Unknown,
		Base,
		BaseWithRTC,
		Extended
	}
}
