/*
 * Direction of a discrete signal: none, input or output.
 */
namespace Ied
{
	public enum DiscreteType
	{
		None = 0,
		Input = 1,
		Output = 2
	}
}
