namespace Ied
{
	public enum MeasurementMaskOrder : byte
	{
		FastFirst = 0, // мгновенные значения, затем интегральные
		SlowFirst = 1 // интегральные значения, затем мгновенные
	}
}
