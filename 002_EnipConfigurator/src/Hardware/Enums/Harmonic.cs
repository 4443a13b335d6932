/*
 * Measurement basis: none, RMS value, or first harmonic.
 */
namespace Ied
{
	public enum Harmonic
	{
		None = 0,
		RMS = 1,
		First = 2
	}
}
