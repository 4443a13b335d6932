/*
 * Eight group flags for one algorithm setting, packed into one byte with GeneralC100 as bit 0 and
 * Group1C101 as bit 7. The constructor makes the six C100 flags read-only for the Energy group and
 * the two C101 flags read-only for every other group. BitSetting ignores writes to read-only
 * flags, so both SetValue overloads leave those flags at their starting value of false.
 */
using System;
using System.Collections;

namespace Ied.ExtraSettings
{
    [Serializable()]
    public class AlgorithmBitSettings : BitArraySetting, IExtraSetting, IEnumerable
    {
        private const Int32 BitCount = 8;

        public BitSetting GeneralC100 { get; private set; }
        public BitSetting Group1C100 { get; private set; }
        public BitSetting Group2C100 { get; private set; }
        public BitSetting Group3C100 { get; private set; }
        public BitSetting Group4C100 { get; private set; }
        public BitSetting Group5C100 { get; private set; }
        public BitSetting GeneralC101 { get; private set; }
        public BitSetting Group1C101 { get; private set; }

        public override Int32 BytesCount { get { return 1; } }

        public AlgorithmBitSettings(AlgorithmGroup algorithmGroup)
            : base(BitCount)
        {
            Boolean isEnergy = algorithmGroup == AlgorithmGroup.Energy;
            Boolean isNotEnergy = algorithmGroup != AlgorithmGroup.Energy;

            GeneralC100 = new BitSetting("Общий", false, isEnergy);
            Group1C100 = new BitSetting("Группа 1", false, isEnergy);
            Group2C100 = new BitSetting("Группа 2", false, isEnergy);
            Group3C100 = new BitSetting("Группа 3", false, isEnergy);
            Group4C100 = new BitSetting("Группа 4", false, isEnergy);
            Group5C100 = new BitSetting("Группа 5", false, isEnergy);
            GeneralC101 = new BitSetting("Общий", false, isNotEnergy);
            Group1C101 = new BitSetting("Группа 1", false, isNotEnergy);
            
            SetArray(new BitSetting[] { GeneralC100, Group1C100, Group2C100, Group3C100, Group4C100, Group5C100, GeneralC101, Group1C101 });
        }

        public Byte ToByte()
        {
            // Takes the low byte of the base class's 16-bit mask; with eight flags the high byte
            // is always 0.
            return base.GetBytes()[0];
        }

        /// <summary>
        /// Установить параметры данной экстра-настройки на основе данных конфигурации
        /// </summary>
        /// <param name="value">Массив байтов конфигурации</param>
        /// <param name="index">Индекс, с которого начитываются значения</param>
        public void SetValue(Byte[] value, Int32 index)
        {
            // b doubles on each pass, testing bits 0x01 to 0x80 of the single byte at index; for
            // example, 0x41 sets GeneralC100 and GeneralC101 where they are writable.
            for (Int32 j = 0, b = 1; j < BitCount; j++, b *= 2)
                this[j].Value = (value[index] & b) == b;
        }

        public void SetValue(String value)
        {
            // Position i maps to flag i, so the string lists GeneralC100 first; for example,
            // "10000010" sets GeneralC100 and GeneralC101.
            if (value.Length != 8)
                throw new ArgumentException("Строка должна содержать 8 символов", value);
            for (int i = 0; i < BitCount; i++)
            {
                // Characters are checked one at a time, so a bad character throws after the
                // earlier positions have already been applied.
                if (value[i] != '0' && value[i] != '1')
                    throw new FormatException("Неверный формат строки");
                this[i].Value = (value[i] == '1');
            }
        }

        /// <summary>
        /// Получить представление данного экземпляра ExtraSetting в виде байтового массива
        /// </summary>
        /// <returns></returns>
        public override Byte[] GetBytes()
        {
            // Returns a single byte in place of the base two-byte result, matching a BytesCount of
            // 1.
            return new Byte[] { ToByte() };
        }
    }
}
