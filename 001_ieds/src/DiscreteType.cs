/*
 * Classifies a discrete signal; None is zero, so it is the default value.
 */
namespace IED
{
    public enum DiscreteType
    {
        None,
        TU,
        TS
    }
}
