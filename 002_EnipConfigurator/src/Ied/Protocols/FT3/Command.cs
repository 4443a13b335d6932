/*
 * Catalog of FT3 command codes, each paired with a readable description and created once in the
 * static constructor as a shared instance. RequestBuilder accepts a Command and copies its Code
 * into the request packet, so these instances are what callers normally pass in. Every property
 * setter is private, so the catalog cannot be changed after the static constructor runs. The
 * public constructor still lets callers make a Command with any code. The codes listed here are
 * distinct, but they are not declared in numeric order.
 */
namespace Ied.Protocols.FT3
{
	public class Command
	{
		public string Description { get; private set; }
		public byte Code { get; private set; }

		public static Command AllowWrite { get; private set; }
        public static Command SetAddress { get; private set; }
        public static Command GetAddress { get; private set; }
        public static Command SetPasswords { get; private set; }
        public static Command SetRemoteControlState { get; private set; }
        public static Command AllowWriteSettings { get; private set; }
        public static Command GetData { get; private set; }
        public static Command GetDescription { get; private set; }
        public static Command WriteSettings { get; private set; }
        public static Command ResetEnergyCounters { get; private set; }
        public static Command ResetImpulseCounters { get; private set; }
        public static Command SetBaudRate { get; private set; }
        public static Command FixData { get; private set; }
        public static Command SetDateTime { get; private set; }
        public static Command GetDateTime { get; private set; }
        public static Command AutoFixData { get; private set; }
		public static Command GetCalibrationData { get; private set; }
        public static Command WriteEnipSpecialOptions { get; private set; }
        public static Command ReadEnipSpecialOptions { get; private set; }
        public static Command GetOrSetCoefficients { get; private set; }
        public static Command GetOrSetEnipResolution { get; private set; }
        
        /// <summary>
        /// Runs once, before the first access to any static member, so no property is null when
        /// read.
        /// </summary>
        static Command()
		{
			AllowWrite                  = new Command(0x01, "Подготовить датчик к записи во флеш-память");
			SetAddress                  = new Command(0x02, "Изменить адрес датчика");
			GetAddress                  = new Command(0x03, "Получить адрес датчика");
			SetPasswords                = new Command(0x04, "Изменить пароли");
			SetRemoteControlState       = new Command(0x05, "Телеуправление");
			AllowWriteSettings          = new Command(0x06, "Разрешить запись уставок");
			GetData                     = new Command(0x07, "Получить данные");
			GetDescription              = new Command(0x08, "Считать информацию о датчике");
			WriteSettings               = new Command(0x12, "Записать уставки");
			ResetEnergyCounters         = new Command(0x13, "Сбросить счетчики энергии");
			ResetImpulseCounters        = new Command(0x14, "Сбросить счетчики импульсов");
			SetBaudRate                 = new Command(0x15, "Установить скорость обмена данными");
			FixData                     = new Command(0x16, "Зафиксировать данные");
			SetDateTime                 = new Command(0x1A, "Установить дату и время");
			GetDateTime                 = new Command(0x1C, "Получить дату и время");
			AutoFixData                 = new Command(0x26, "Фиксировать данные через заданный интервал");
			// Code 0x19 is declared out of sequence, after 0x26.
			GetCalibrationData			= new Command(0x19, "Считать калибровочные коэффициенты");

			// Codes 0x22–0x25 form a group; 0x24 and 0x25 each read or set values, according to
			// their descriptions.
			WriteEnipSpecialOptions     = new Command(0x22, "Записать конфигурацию особых функций");
			ReadEnipSpecialOptions      = new Command(0x23, "Считать конфигурацию особых функций");
			GetOrSetCoefficients        = new Command(0x24, "Считать или установить коэффициенты по току и напряжению");
			GetOrSetEnipResolution      = new Command(0x25, "Считать или установить разрешение по току и напряжению");
		}

		/// <summary>
		/// The constructor does not check the code against the catalog, so duplicate codes can be
		/// created.
		/// </summary>
		public Command(byte code, string description)
		{
			Code        = code;
			Description = description;
		}
	}
}
