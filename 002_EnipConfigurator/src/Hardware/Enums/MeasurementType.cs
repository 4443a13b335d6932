/*
 * Bit flags for measurement kinds. FixedFast is Fixed|Fast (4|1=5), and FixedSlow is Fixed|Slow
 * (4|2=6).
 */
using System;

namespace Ied
{
	[Flags]
	public enum MeasurementType
	{
		None = 0,
		Fast = 1,
		Slow = 2,
		Fixed = 4,
		FixedFast = 5,
		FixedSlow = 6
	}
}
