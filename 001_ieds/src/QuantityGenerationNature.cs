/*
 * Says whether a quantity is generated, measured, or both; the combined case is zero.
 */
namespace IED
{
    public enum QuantityGenerationNature
    {
        GenerationAndMeasurement,
        GenerationOnly,
        MeasurementOnly
    }
}
