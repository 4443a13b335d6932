/*
 * Bit flags for measurement kinds; FixedFast is 4 | 1 = 5, and FixedSlow is 4 | 2 = 6.
 */
using System;


namespace IED
{
    [Flags]
    public enum MeasurementType
    {
        None = 0,
        Fast = 1 << 0,
        Slow = 1 << 1,
        Fixed = 1 << 2,
        FixedFast = Fixed | Fast,
        FixedSlow = Fixed | Slow
    }
}
