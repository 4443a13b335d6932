/*
 * Electrical phase codes: none, single phases A–C, or two-phase pairs.
 */
namespace Ied
{
	public enum Phase
	{
		None = 0,
		A = 1,
		B = 2,
		C = 3,
		AB = 4,
		AC = 5,
		BC = 6
	}
}
