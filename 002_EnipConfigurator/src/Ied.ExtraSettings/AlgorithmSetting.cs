/*
 * Holds one measured value's transmission settings (address, ASDU type code, sampling period,
 * deadband and group bits) and converts them to and from an ini line and a six-byte record. Every
 * constructor goes through Initialize. Initialize derives the default ASDU code, measurement type
 * and period from address ranges, and creates the Aperture, Period and AlgorithmBitSettings
 * objects that the other members read. UseFloat and TimeStamp are views over AsduCode that rewrite
 * the code within the same family, so after construction the code changes only through the
 * AsduCode setter. GetIniString and GetBytes emit zeros for everything but the name when Enabled
 * is false, and both SetValue overloads set Enabled from whether the address is zero.
 */
using System;
using System.Text;
using System.Collections.ObjectModel;

namespace Ied.ExtraSettings
{
    [Serializable()]
    public class AlgorithmSetting : IExtraSetting
    {
        /// <summary>
        /// Display names for the four algorithm groups, exposed only through the
        /// AlgorithmGroupNames wrapper.
        /// </summary>
        private static readonly string[] algorithmGroupNames = { "ТИ (осн. гармоника)", "ТИ (действ.)", "Дискретные сигналы", "Энергия" };

        /// <summary>
        /// Backing field written directly only by Initialize; afterwards every change goes through
        /// the AsduCode setter's family check. It stays 0 when the address falls in none of
        /// Initialize's ranges.
        /// </summary>
        private byte asduCode;

        #region Properties

        public static ReadOnlyCollection<String> AlgorithmGroupNames
        {
            // Array.AsReadOnly wraps the shared static array on each call; the wrapper has no
            // setter, so callers cannot replace names through it.
            get { return Array.AsReadOnly(algorithmGroupNames); }
        }

        /// <summary>
        /// Размер экстра-настройки в байтах
        /// </summary>
        public int BytesCount { get { return 6; } }

        /// <summary>
        /// Отображаемое имя
        /// </summary>
        public String Name { get; private set; }

        /// <summary>
        /// Имя в ini-файле
        /// </summary>
        public String IniName { get; private set; }

        /// <summary>
        /// Имя в xml-файле
        /// </summary>
        public String XmlName { get; private set; }

        /// <summary>
        /// Свойство, отвечающее за ASDU-код
        /// </summary>
        public Byte AsduCode
        {
            get { return asduCode; }
            internal set
            {
                // A new code is taken only if the current code is in the same family: {1, 30},
                // {11, 13, 35, 36} or {15, 37}. Any other value, or a switch across families, is
                // ignored without error. For example, 35 to 13 is accepted, 35 to 30 is not, and
                // while the current code is 0 nothing is accepted.
                if (value == 1 || value == 30)
                {
                    if (asduCode == 1 || asduCode == 30)
                        asduCode = value;
                }
                else if (value == 11 || value == 13 || value == 35 || value == 36)
                {
                    if (asduCode == 11 || asduCode == 13 || asduCode == 35 || asduCode == 36)
                        asduCode = value;
                }
                else if (value == 15 || value == 37)
                {
                    if (asduCode == 15 || asduCode == 37)
                        asduCode = value;
                }
            }
        }

        /// <summary>
        /// Главный адрес (отображается в ПАС)
        /// </summary>
        public Boolean IsAddressUnique { get; internal set; }

        /// <summary>
        /// Признак, сконфигурирован ли данный адрес
        /// </summary>
        public Boolean Enabled { get; set; }

        /// <summary>
        /// Свойство, отвечающее за адрес
        /// </summary>
        public UInt16 Address { get; set; }

        /// <summary>
        /// Свойство, отвечающее за выбор типа измерения: с плавающей точкой или масштабное измерение
        /// </summary>
        public Boolean UseFloat
        {
            // Codes 13 and 36 are the floating-point forms of 11 and 35; codes from the other
            // families read as false.
            get { return (AsduCode == 36 || AsduCode == 13); }
            set
            {
                // Only the 11/13 and 35/36 pairs are switched, keeping the time-stamp state; codes
                // in other families are left as they are.
                if (value)
                {
                    if (AsduCode == 35) AsduCode = 36;
                    else if (AsduCode == 11) AsduCode = 13;
                }
                else
                {
                    if (AsduCode == 36) AsduCode = 35;
                    else if (AsduCode == 13) AsduCode = 11;
                }
            }
        }

        /// <summary>
        /// Свойство, отвечающее за режим меток времени: простой и с меткой времени
        /// </summary>
        public Boolean TimeStamp
        {
            get
            {
                // 30, 35, 36 and 37 are the time-stamped counterparts of 1, 11, 13 and 15.
                switch (AsduCode)
                {
                    case 30:
                    case 35:
                    case 36:
                    case 37:
                        return true;
                    default:
                        return false;
                }
            }
            set
            {
                // Each mapping keeps the family and the float choice, so the AsduCode setter's
                // family check accepts it; for example, 13 becomes 36 when TimeStamp is set and
                // returns to 13 when it is cleared.
                if (value)
                {
                    switch (AsduCode)
                    {
                        case 1:
                            AsduCode = 30;
                            break;
                        case 11:
                            AsduCode = 35;
                            break;
                        case 13:
                            AsduCode = 36;
                            break;
                        case 15:
                            AsduCode = 37;
                            break;
                    }
                }
                else
                {
                    switch (AsduCode)
                    {
                        case 30:
                            AsduCode = 1;
                            break;
                        case 35:
                            AsduCode = 11;
                            break;
                        case 36:
                            AsduCode = 13;
                            break;
                        case 37:
                            AsduCode = 15;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Тип измерения
        /// </summary>
        public MeasurementType MeasurementType
        {
            // Delegates to Period, which Initialize assigns in every branch, so this is not null
            // after construction.
            get { return Period.MeasurementType; }
        }

        /// <summary>
        /// Физическое значение
        /// </summary>
        public PhysicalMeaning PhysicalMeaning
        {
            get { return Aperture.PhysicalMeaning; }
        }

        public Period Period { get; private set; }

        public Aperture Aperture { get; private set; }

        public AlgorithmGroup AlgorithmGroup { get; private set; }

        public AlgorithmBitSettings BitSettings { get; private set; }

        #endregion

        #region Constructors

        public AlgorithmSetting(String name, String xmlName, UInt16 address, PhysicalMeaning physicalMeaning, AlgorithmGroup algorithmGroup)
        {
            // The display name doubles as the ini name here.
            Initialize(name, xmlName, name, address, physicalMeaning, algorithmGroup);
        }

        public AlgorithmSetting(String name, String xmlName, UInt16 address, PhysicalMeaning physicalMeaning)
        {
            // Without an explicit group, active and reactive energy map to Energy, Discrete maps
            // to Discrete, and every other meaning maps to RMS.
            Initialize(name, xmlName, name, address, physicalMeaning, (physicalMeaning == PhysicalMeaning.ActiveEnergy || physicalMeaning == PhysicalMeaning.ReactiveEnergy) ? AlgorithmGroup.Energy : ((physicalMeaning == PhysicalMeaning.Discrete) ? AlgorithmGroup.Discrete : AlgorithmGroup.RMS));
        }

        public AlgorithmSetting(String name, String xmlName, String iniName, UInt16 address, PhysicalMeaning physicalMeaning)
        {
            Initialize(name, xmlName, iniName, address, physicalMeaning, (physicalMeaning == PhysicalMeaning.ActiveEnergy || physicalMeaning == PhysicalMeaning.ReactiveEnergy) ? AlgorithmGroup.Energy : ((physicalMeaning == PhysicalMeaning.Discrete) ? AlgorithmGroup.Discrete : AlgorithmGroup.RMS));
        }

        public AlgorithmSetting(String name, String xmlName, String iniName, UInt16 address, PhysicalMeaning physicalMeaning, AlgorithmGroup algorithmGroup)
        {
            Initialize(name, xmlName, iniName, address, physicalMeaning, algorithmGroup);
        }

        private void Initialize(String name, String xmlName, String iniName, UInt16 address, PhysicalMeaning physicalMeaning, AlgorithmGroup algorithmGroup)
        {
            Name = name;
            IniName = iniName;
            XmlName = xmlName;

            Enabled = true;
            Address = address;
            // Starts with a raw deadband value of 20, which Aperture scales by the normalization
            // multiplier for the physical meaning.
            Aperture = new Aperture(iniName, physicalMeaning, 20);
            AlgorithmGroup = algorithmGroup;
            // AlgorithmBitSettings makes the C100 bits read-only for the Energy group and the C101
            // bits read-only otherwise, so only the writable general bit is set below; a write to
            // the other one would be ignored.
            BitSettings = new AlgorithmBitSettings(algorithmGroup);

            if (AlgorithmGroup == AlgorithmGroup.Energy)
                BitSettings.GeneralC101.Value = true;
            else
                BitSettings.GeneralC100.Value = true;

            // The tests run in order, so earlier ranges win: 0x0005 and 0x0900 give 30, 0x0100 and
            // 0x0A10 give 35, 0x0300 and 0x0C05 give 37. Addresses matching none, such as 0x0500
            // or 0x0B00, leave asduCode at 0.
            if (Address <= 0x0010 || (Address >= 0x0801 && Address <= 0x0A00)) //Диапазоны адресов
                asduCode = 30;
            else if (Address <= 0x0232 || (Address >= 0x0601 && Address <= 0x0A32) || Address >= 0x0E01)
                asduCode = 35;
            else if (Address <= 0x0408 || (Address >= 0x0C01 && Address <= 0x0C08))
                asduCode = 37;

            //Тип измерения
            Ied.MeasurementType measurementType = Ied.MeasurementType.Fast;
            // Fast is the default. Because the branches are checked in order, addresses 0x0D9D to
            // 0x0E00 are already FixedFast, so FixedSlow applies only from 0x0E01 up.
            if (Address >= 0x0601 && Address <= 0x0800)
                measurementType = Ied.MeasurementType.Slow;
            else if (Address >= 0x0801 && Address <= 0x0E00)
                measurementType = Ied.MeasurementType.FixedFast;
            else if (Address > 0x0D9C)
                measurementType = Ied.MeasurementType.FixedSlow;
            // Default raw period by address. For example, 0x0402 gives 80, and being Fast it
            // scales to 80 × 0.2 = 16.0. 0x0700 gives 50, and being Slow it scales to 12.8. 0x0610
            // gives 100.
            if (Address <= 0x0400 || (Address >= 0x062E && Address <= 0x0800))
                this.Period = new Period(measurementType, 50);
            else if (Address <= 0x0404)
                this.Period = new Period(measurementType, 80);
            else if (Address <= 0x05FF)
                this.Period = new Period(measurementType, 512);
            else if (Address <= 0x062D)
                this.Period = new Period(measurementType, 100);
            else
                this.Period = new Period(measurementType, 35);
        }

        #endregion

        /// <summary>
        /// Получить строку ini-файла для данной экстра-настройки
        /// </summary>
        /// <returns></returns>
        public String GetIniString()
        {
            // Writes the name, then the address and the period each with an S suffix, the ASDU
            // code, and the eight group bits as 0 or 1 in the order GeneralC100, Group1 to Group5
            // C100, GeneralC101, Group1C101. A disabled setting writes zeros for every value.
            return String.Format(
                "{0}={1}S,{2},{3}S,{4},{5},{6},{7},{8},{9},{10},{11}",
                IniName,
                Enabled ? Address : (UInt16)0,
                Enabled ? asduCode : (Byte)0,
                Enabled ? Period.RealValue : (UInt16)0,
                (Enabled && BitSettings.GeneralC100.Value ? 1 : 0),
                (Enabled && BitSettings.Group1C100.Value ? 1 : 0),
                (Enabled && BitSettings.Group2C100.Value ? 1 : 0),
                (Enabled && BitSettings.Group3C100.Value ? 1 : 0),
                (Enabled && BitSettings.Group4C100.Value ? 1 : 0),
                (Enabled && BitSettings.Group5C100.Value ? 1 : 0),
                (Enabled && BitSettings.GeneralC101.Value ? 1 : 0),
                (Enabled && BitSettings.Group1C101.Value ? 1 : 0));
        }

        /// <summary>
        /// Получить массив битов для данной экстра-настройки
        /// </summary>
        /// <returns></returns>
        public Byte[] GetBytes()
        {
            // Bytes 0–1 hold the address and bytes 4–5 the raw period, both in BitConverter's host
            // byte order; byte 2 is the ASDU code and byte 3 the group-bit mask with GeneralC100
            // as bit 0. A disabled setting yields six zero bytes, matching BytesCount.
            Byte[] bytes = new Byte[6];
            if (Enabled)
            {
                BitConverter.GetBytes(Address).CopyTo(bytes, 0);
                bytes[2] = asduCode;
                bytes[3] = BitSettings.ToByte();
                BitConverter.GetBytes(Period.RealValue).CopyTo(bytes, 4);
            }
            return bytes;
        }

        /// <summary>
        /// Установить параметры данной экстра-настройки на основе строки ini-файла
        /// </summary>
        /// <param name="value">Строка ini-файла</param>
        public void SetValue(String value)
        {
            String[] parameters = value.Split(',');
            // Accepts either the address, ASDU code and period alone, or those three followed by
            // eight group-bit values; any other count throws ArgumentException.
            if (parameters.Length != 3 && parameters.Length != 11)
                throw new ArgumentException("Неверное число параметров", "value");
            Address = UInt16.Parse(parameters[0]);
            // The assignment inside the condition sets Enabled from the address. Address 0
            // disables the setting and skips the ASDU code, yet the period and bits are still
            // read. The code passes through the AsduCode setter, so a value from another family is
            // ignored.
            if (Enabled = (Address != 0))
                AsduCode = Byte.Parse(parameters[1]);
            Period.RealValue = UInt16.Parse(parameters[2]);
            // Parameters 3 to 10 go to the bits in array order. Each BitSetting parses its text as
            // an unsigned number, treats anything above 0 as set, and ignores the write when it is
            // read-only.
            if (parameters.Length == 11)
                for (int i = 0; i < 8; i++)
                    BitSettings[i].SetValue(parameters[i + 3]);
        }

        /// <summary>
        /// Установить параметры данной экстра-настройки на основе данных конфигурации
        /// </summary>
        /// <param name="data">Массив байтов конфигурации</param>
        /// <param name="index">Индекс, с которого начитываются значения</param>
        public void SetValue(Byte[] data, Int32 index)
        {
            // Reads the same six-byte layout that GetBytes writes, starting at index; data must
            // hold at least index + 6 bytes.
            Address = BitConverter.ToUInt16(data, index);
            if (Enabled = (Address != 0))
                AsduCode = data[index + 2];
            // Bits and period are loaded even when the address is 0.
            BitSettings.SetValue(data, index + 3);
            Period.RealValue = BitConverter.ToUInt16(data, index + 4);
        }
    }
}
