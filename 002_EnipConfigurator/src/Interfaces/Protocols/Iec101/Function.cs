namespace Ied.Protocols.Iec101
{
	public enum COT
	{
		None = 0,
		Periodical = 1, // периодически/циклически
		BackgroundScan = 2, // фоновое сканирование
		Sporadic = 3, // спорадически
		Initialization = 4, // инициализация
		RequestOrAnswer = 5, // запрос или ответ
		Activation = 6, // активация
		ActivationConfirm = 7, // подтверждение активации
		Deactivation = 8, // деактивация
		DeactivationConfirm = 9, // подтверждение деактивации
		ActivationTerminate = 10, // завершение активации
		/// <summary>
		/// 0x47 is ActivationConfirm (7) with the IEC 60870-5-101 negative-confirm bit 0x40 set.
		/// </summary>
		Error = 0x47,
	}

	/// <summary>
	/// No value 3: ClearMemory follows WriteConfiguration (2) as 4. Its memory-area codes are
	/// powers of two, so 3 would be 1 | 2.
	/// </summary>
	public enum SubFunction
	{
		None = 0,

		// Чтение настроек
		ReadConfiguration = 1,

		// Запись настроек
		WriteConfiguration = 2,

		// Очистка памяти:
		//  1 - журнала событий
		//  2 - журнала ошибок
		//  4 - уставок основной группы
		//  8 - цифровых регистров
		// 16 - сброс статистики ktq
		ClearMemory = 4,

		// Запрос кодов ошибок
		RequestErrorCode = 5,

		// Сбросить контроллер
		ResetController = 6,

		// Чтение серийного номера
		ReadSerialNumber = 7,

		// Запись серийного номера
		WriteSerialNumber = 8,

		// Запись MAC-адреса
		WriteMacAddress = 9,
		
		// Чтение MAC-адреса
		ReadMacAddress = 10,

		// Чтение информации об устройстве
		ReadInfo = 11,
		
		// Запись информации об устройстве
		WriteInfo = 12,

		// Возврат устройства в первоначальный режим - Modbus
		RevertToModbus = 13
	}
}
