namespace Ied.ExtraSettings
{
	/// <summary>
	/// Explicit values from 0; None is 4, not 0, so a default value means FirstHarmonic.
	/// </summary>
	public enum AlgorithmGroup : int
	{
		/// <summary>
		/// Первая гармоника
		/// </summary>
		FirstHarmonic = 0,

		/// <summary>
		/// Действующее значение
		/// </summary>
		RMS = 1,

		/// <summary>
		/// Цифровые входа\выхода
		/// </summary>
		Discrete = 2,
		
		/// <summary>
		/// Энергии
		/// </summary>
		Energy = 3,

		/// <summary>
		/// Нет, например, групповые уставки доб. МТЗ
		/// </summary>
		None = 4
	}
}
