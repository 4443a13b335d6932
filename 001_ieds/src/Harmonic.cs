/*
 * Selects the harmonic a value refers to; None is zero, so it is the default.
 */
namespace IED
{
    public enum Harmonic
    {
        None,
        RMS,
        First
    }
}
