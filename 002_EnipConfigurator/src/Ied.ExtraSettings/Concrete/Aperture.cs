using System;
using System.Text;

namespace Ied.ExtraSettings
{
    /// <summary>
    /// A two-byte aperture value. For PhysicalMeaning.Discrete it is fixed at 20 and always
    /// enabled, and all setters are ignored.
    /// </summary>
    [Serializable()]
    public class Aperture : IExtraSetting
    {
        private UInt16 _realValue;
        private Single scaledValue;
        private Boolean enabled;

        /// <summary>
        /// Размер экстра-настройки в байтах
        /// </summary>
        public Int32 BytesCount { get { return 2; } }

        /// <summary>
        /// Коэффицент нормализации
        /// </summary>
        public Single Multiplier { get; private set; }

        /// <summary>
        /// Физическое значение
        /// </summary>
        public PhysicalMeaning PhysicalMeaning { get; private set; }

        /// <summary>
        /// Имя в ini-файле
        /// </summary>
        public String IniName { get; set; }

        public Boolean Enabled
        {
            get { return (PhysicalMeaning == PhysicalMeaning.Discrete ? true : enabled); }
            set
            {
                if (PhysicalMeaning != PhysicalMeaning.Discrete)
                {
                    enabled = value;
                    // Enabling with a zero value restores the default 20, so re-enabling does not
                    // output 0.
                    if (value && _realValue == 0)
                        RealValue = 20;
                }
            }
        }

        /// <summary>
        /// Реальное значение
        /// </summary>
        public UInt16 RealValue
        {
            get { return PhysicalMeaning == PhysicalMeaning.Discrete ? (UInt16)20 : _realValue; }
            set
            {
                if (PhysicalMeaning != PhysicalMeaning.Discrete)
                {
                    _realValue = value;
                    // The scaled value is rounded to three decimals.
                    scaledValue = (Single)Math.Round(_realValue * Multiplier, 3);
                }
            }
        }

        /// <summary>
        /// Масштабное значение
        /// </summary>
        public Single ScaledValue
        {
            get { return PhysicalMeaning == PhysicalMeaning.Discrete ? 20 : scaledValue; }
            set
            {
                if (PhysicalMeaning != PhysicalMeaning.Discrete)
                {
                    scaledValue = value;
                    // Rounds up to the next whole real unit.
                    _realValue = (UInt16)Math.Ceiling(scaledValue / Multiplier);
                }
            }
        }

        /// <summary>
        /// Входной диапазон
        /// </summary>
        /// <param name="iniName">Имя в ini-файле</param>
        /// <param name="physicalMeaning">Физическое значение</param>
        /// <param name="realValue">Заначение</param>
        public Aperture(String iniName, PhysicalMeaning physicalMeaning, UInt16 realValue)
        {
            enabled = true;
            IniName = iniName;
            PhysicalMeaning = physicalMeaning;
            // The first matching coefficient wins. With no match, Multiplier stays 0.
            foreach (Normalization normal in Normalization.Coefficients)
                if (normal.PhysicalMeaning == physicalMeaning)
                {
                    Multiplier = normal.Multiplier;
                    break;
                }
            // Must come after the Multiplier lookup, since the setter scales with it.
            RealValue = realValue;
        }

        /// <summary>
        /// Получить строку ini-файла для данной экстра-настройки
        /// </summary>
        /// <returns></returns>
        public String GetIniString()
        {
            // A disabled aperture writes 0 before the S suffix.
            return String.Format("{0}={1}S", IniName, (Enabled ? RealValue : (UInt16)0));
        }

        /// <summary>
        /// Получить массив битов для данной экстра-настройки
        /// </summary>
        /// <returns></returns>
        public Byte[] GetBytes()
        {
            return Enabled ? BitConverter.GetBytes(RealValue) : new Byte[2];
        }

        /// <summary>
        /// Установить параметры данной экстра-настройки на основе строки ini-файла
        /// </summary>
        /// <param name="value">Строка ini-файла</param>
        public void SetValue(String value)
        {
            // RealValue is set before Enabled, so a parsed 0 disables the aperture instead of
            // being replaced by 20.
            RealValue = UInt16.Parse(value);
            Enabled = (RealValue != 0);
        }

        /// <summary>
        /// Установить параметры данной экстра-настройки на основе данных конфигурации
        /// </summary>
        /// <param name="data">Массив байтов конфигурации</param>
        /// <param name="index">Индекс, с которого начитываются значения</param>
        public void SetValue(Byte[] data, Int32 index)
        {
            RealValue = BitConverter.ToUInt16(data, index);
            Enabled = (RealValue != 0);
        }

        public override string ToString()
        {
            return IniName;
        }
    }
}
