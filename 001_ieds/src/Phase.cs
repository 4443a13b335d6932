/*
 * Names a single phase A, B or C, or a pair of phases; None is zero.
 */
namespace IED
{
    public enum Phase
    {
        None,
        A,
        B,
        C,
        AB,
        AC,
        BC
    }
}
