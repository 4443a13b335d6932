/*
 * Discrete I/O layout variants, named by their input and output counts.
 */
namespace Ied
{
	public enum EnipDiscreteType
	{
		Input3Output4 = 0, // ENIP001
		Input0Output8 = 1, // ENIP000
	}
}
