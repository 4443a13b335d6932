using System;

namespace Ied.ExtraSettings
{
    [Serializable]
    public class ModbusSettings : IExtraSetting
    {
        /// <summary>
        /// The 11 bytes are Address, Periodical and LineVoltage (1 each), BaudRate (4), then the
        /// voltage and current coefficients (2 each). SchM120 adds two bytes after the three flag
        /// bytes, giving 13.
        /// </summary>
        public const int BytesCountConstant = 11;
        public const int BytesCountConstantSchM120 = 13;

        public int BytesCount
        {
            get
            {
                return this.Version == EnipTopBoardVersion.SchM120
                    ? ModbusSettings.BytesCountConstantSchM120
                    : ModbusSettings.BytesCountConstant;
            }
        }

        /// <summary>
        /// Включена ли поддержка Modbus
        /// </summary>
        public bool Enabled
        {
            // Support is always reported as on, and assignments are ignored.
            get { return true; }
            set { }
        }

        /// <summary>
        /// Наименование ini-файла, хранящее данный параметр
        /// </summary>
        public string IniName { get; private set; }

        /// <summary>
        /// Скорость обмена с устройствами по протоколу Modbus
        /// </summary>
        public int BaudRate { get; set; }

        /// <summary>
        /// Адрес устройства по протоколу Modbus
        /// </summary>
        public byte Address { get; set; }
        
        /// <summary>
        /// Производственный коэффициент для значения тока
        /// </summary>
        /// <remarks>
        /// Значимая часть слова, беззнаковое.
        /// Диапазон значений - 1…65535,
        /// в этом случае информация о показаниях физической величины
        /// формируется умножением этого коэффициента с масштабным
        /// коэффициентом для тока из протокола Modbus для данного
        /// семейства устройств.
        /// </remarks>
        public ushort CurrentCoefficient { get; set; }

        /// <summary>
        /// Производственный коэффициент для значения напряжения
        /// </summary>
        /// <remarks>
        /// Значимая часть слова, беззнаковое.
        /// Диапазон значений - 1…65535,
        /// в этом случае информация о показаниях физической величины
        /// формируется умножением этого коэффициента с масштабным
        /// коэффициентом для напряжения из протокола Modbus для данного
        /// семейства устройств.
        /// </remarks>
        public ushort VoltageCoefficient { get; set; }

        /// <summary>
        /// Включена ли поддержка цикла для обмена данными по протоколу Modbus
        /// </summary>
        public bool Periodical { get; set; }

        /// <summary>
        /// Линейное или силовое значение напряжения
        /// </summary>
        /// <remarks>
        /// True - линейное
        /// False - силовое
        /// </remarks>
        public bool LineVoltage { get; set; }

        /// <summary>
        /// Разрешение на передачу значений тока и напряжения
        /// </summary>
        public EnipResolution Resolution { get; set; }

        /// <summary>
        /// Версия платы
        /// </summary>
        public EnipTopBoardVersion Version { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public ModbusSettings()
        {
            this.IniName = "Modbus";
            this.BaudRate = 19200;
            this.Address = 1;
            this.CurrentCoefficient = 1;
            this.VoltageCoefficient = 1;
        }

        /// <summary>
        /// Takes the coefficients as they are, with no rescaling, and keeps its own clone of the
        /// resolution.
        /// </summary>
        internal void Sync(EnipServiceConfiguration serviceConfiguration)
        {
            this.CurrentCoefficient =
                serviceConfiguration.CurrentCoefficient;
            this.VoltageCoefficient =
                serviceConfiguration.VoltageCoefficient;
            this.Resolution = serviceConfiguration.Resolution.Clone();
        }

        /// <summary>
        /// When a previous resolution is known, each coefficient is rescaled so that coefficient ×
        /// normalization stays the same: new = old × oldNorm / newNorm, rounded and clamped to
        /// 1…65535. For example, 100 at normalization 10 moving to 4 gives 250. Without a previous
        /// resolution, the coefficients stay and only the resolution is taken.
        /// </summary>
        internal void Sync(EnipResolution resolution)
        {
            if (this.Resolution != null)
            {
                var current =
                    Convert.ToDouble(this.CurrentCoefficient)
                    * Convert.ToDouble(this.Resolution.Current.Normalization)
                    / resolution.Current.Normalization;

                var voltage =
                    Convert.ToDouble(this.VoltageCoefficient)
                    * Convert.ToDouble(this.Resolution.Voltage.Normalization)
                    / resolution.Voltage.Normalization;

                this.CurrentCoefficient =
                    Convert.ToUInt16(
                                Math.Max(1, 
                                    Math.Min(
                                        Math.Round(current), ushort.MaxValue)));
                this.VoltageCoefficient =
                    Convert.ToUInt16(
                                Math.Max(1,
                                    Math.Min(
                                        Math.Round(voltage), ushort.MaxValue))); 
            }

            this.Resolution = resolution.Clone();
        }

        /// <summary>
        /// Получение строки в формате ini-файла
        /// </summary>
        /// <returns>Строка в формате ini-файла</returns>
        public string GetIniString()
        {
            // With the constructor defaults this gives "Modbus=1,00,00,19200L,1S,1S".
            return string.Format(
                "{0}={1},{2},{3},{4}L,{5}S,{6}S",
                this.IniName,
                this.Address,
                this.Periodical ? "01" : "00",
                this.LineVoltage ? "01" : "00",
                this.BaudRate,
                this.CurrentCoefficient,
                this.VoltageCoefficient);
        }

        public byte[] GetBytes()
        {
            var bytes = new byte[this.BytesCount];

            int number = 0;
            bytes[number++] = this.Address;
            bytes[number++] = (byte) (this.Periodical ? 1 : 0);
            bytes[number++] = (byte) (this.LineVoltage ? 1 : 0);

            // On SchM120, two extra bytes follow the flags and stay zero. SetValue(byte[], int)
            // skips the same two, so both must change together.
            if (this.Version == EnipTopBoardVersion.SchM120)
            {
                number += 2;
            }

            // Voltage is written before current, the reverse of the ini string. BitConverter uses
            // the machine's byte order.
            BitConverter.GetBytes(this.BaudRate).CopyTo(bytes, number);
            number += 4;
            // A coefficient of 0 is sent as 1, keeping the 1…65535 range.
            BitConverter.GetBytes(
                Math.Max(this.VoltageCoefficient, (ushort) 1)).CopyTo(bytes, number);
            number += 2;
            BitConverter.GetBytes(
                Math.Max(this.CurrentCoefficient, (ushort) 1)).CopyTo(bytes, number);
            number += 2;

            return bytes;
        }

        /// <summary>
        /// Expects six comma-separated integers: address, periodical, line voltage, baud rate,
        /// current coefficient and voltage coefficient. Any flag above 0 means true, and a wrong
        /// count throws ArgumentException. Clearing Resolution makes the next Sync(EnipResolution)
        /// adopt the new resolution without rescaling.
        /// </summary>
        public void SetValue(string value)
        {
            var numbers = value.Split(',');
            if (numbers.Length != 6)
            {
                throw new ArgumentException("Неверное число параметров");
            }

            this.Address = byte.Parse(numbers[0]);
            this.Periodical = int.Parse(numbers[1]) > 0;
            this.LineVoltage = int.Parse(numbers[2]) > 0;
            this.BaudRate = int.Parse(numbers[3]);
            this.CurrentCoefficient = ushort.Parse(numbers[4]);
            this.VoltageCoefficient = ushort.Parse(numbers[5]);
            this.Resolution = null;
        }
        /// <summary>
        /// Mirrors GetBytes, so Version must be set before calling, and data needs BytesCount bytes
        /// from index. The index is a value parameter, so the caller's position does not advance.
        /// </summary>
        public void SetValue(byte[] data, int index)
        {
            this.Resolution = null;
            this.Address = data[index++];
            this.Periodical = data[index++] > 0;
            this.LineVoltage = data[index++] > 0;

            if (this.Version == EnipTopBoardVersion.SchM120)
            {
                index += 2;
            }

            this.BaudRate = BitConverter.ToInt32(data, index);
            index += 4;
            this.VoltageCoefficient = BitConverter.ToUInt16(data, index);
            index += 2;
            this.CurrentCoefficient = BitConverter.ToUInt16(data, index);
            index += 2;
        }
    }
}
