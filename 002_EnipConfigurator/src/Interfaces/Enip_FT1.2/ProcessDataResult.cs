namespace Ied.Protocols
{
	/// <summary>
	/// None is 0, the state before any byte has been examined.
	/// </summary>
	public enum DataProcessResult
	{
		/// <summary>
		/// Данные еще не начали рассматриваться
		/// </summary>
		None,

		/// <summary>
		/// Данных недостаточно для определения типа и длины
		/// </summary>
		Part,

		/// <summary>
		/// Данных достаточно для определения типа и длины
		/// </summary>
		Full,

		/// <summary>
		/// Данные противоречат ФТ1.2
		/// </summary>
		Fail
	}
}
