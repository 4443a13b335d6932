/*
 * Lists the physical quantity a value stands for; None is zero and the default, and Discrete is
 * last, with the value 15.
 */
namespace IED
{
    public enum PhysicalMeaning
    {
        None,
        Frequency,
        Current,
        Voltage,
        ActivePower,
        ReactivePower,
        TotalPower,
        ActiveEnergy,
        ReactiveEnergy,
        TotalEnergy,
        Angle,
        Temperature,
        Cosine,
        TimeStamp,
        TimeStampIncludingMilliseconds,
        Discrete
    }
}
