using System;

namespace Ied.ExtraSettings
{
    /// <summary>
    /// A single flag. Only an owning bit array turns it into bytes, so BytesCount and GetBytes
    /// throw.
    /// </summary>
    [Serializable()]
    public class BitSetting : IExtraSetting
    {
        private Boolean _value;
        private Boolean _isReadOnly;

        /// <summary>
        /// Отображаемое имя
        /// </summary>
        public String Name { get; private set; }

        /// <summary>
        /// Имя в ini-файле
        /// </summary>
        public String IniName { get; private set; }

        /// <summary>
        /// Признак доступности redonly-параметра
        /// </summary>
        public Boolean Enabled { get { return true; } set { } }

        /// <summary>
        /// Writes to a read-only flag are silently ignored, so only the constructor sets its value.
        /// </summary>
        public Boolean Value { get { return _value; } set { if (!_isReadOnly) _value = value; } }

        public Int32 BytesCount { get { throw new ExtraSettingConvertException("Вызов свойства BytesCount для данного класса невозможен"); } }

        /// <summary>
        /// Leaves IniName null, so GetIniString throws for flags built this way.
        /// </summary>
        public BitSetting(String name, Boolean value, Boolean isReadonly)
        {
            Name = name;
            _value = value;
            _isReadOnly = isReadonly;
        }

        public BitSetting(String name, String iniName, Boolean value, Boolean isReadonly)
        {
            Name = name;
            IniName = iniName;
            _value = value;
            _isReadOnly = isReadonly;
        }

        /// <summary>
        /// Получить строку ini-файла для данной экстра-настройки
        /// </summary>
        /// <returns></returns>
        public String GetIniString()
        {
            if(String.IsNullOrEmpty(IniName))
                throw new ExtraSettingConvertException("Невозможно создать строку ini-файла, так как неуказано имя элемента");
            return String.Format("{0}={1}", IniName, (Value ? 1 : 0));
        }

        /// <summary>
        /// Получить массив битов для данной экстра-настройки
        /// </summary>
        /// <returns></returns>
        public byte[] GetBytes()
        {
            throw new ExtraSettingConvertException("Вызов метода GetBytes() для данного класса невозможен");
        }

        /// <summary>
        /// Установить параметры данной экстра-настройки на основе строки ini-файла
        /// </summary>
        /// <param name="value">Строка ini-файла</param>
        public void SetValue(String value)
        {
            // Any non-zero number gives true. A non-numeric string throws from UInt16.Parse.
            // Read-only flags ignore the input.
            if (!_isReadOnly)
                _value = (UInt16.Parse(value)) > 0;
        }
    }
}
