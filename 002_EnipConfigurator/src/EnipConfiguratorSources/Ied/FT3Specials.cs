/*
 * Settable holder for a measurement mask order, a fixation period byte and a synchronization port;
 * Count is 3, one per property.
 */
namespace Ied
{
    public class FT3Specials
    {
        public const int Count = 3;

        public MeasurementMaskOrder MeasurementMaskOrder { get; set; }
        public byte FixationPeriod { get; set; }
        public SynchronizationPort SynchronizationPort { get; set; }
    }
}
