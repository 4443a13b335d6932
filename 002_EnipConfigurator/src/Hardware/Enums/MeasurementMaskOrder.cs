namespace Ied
{
	public enum MeasurementMaskOrder : byte
	{
		FastFirst = 0, // мгновенные значения, затем интегральные
		SlowFirst = 1, // интегральные значения, затем мгновенные
		/// <summary>
		/// This alias shares value 1, so it cannot be told apart from SlowFirst at run time.
		/// </summary>
		KP_KI = SlowFirst // маска мгновенных значений - во втором слове запроса данных
	}
}
