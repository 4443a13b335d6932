/*
 * Base for settings stored as an ordered array of BitSetting flags packed into a 16-bit mask.
 * Subclasses fill the array either through the length constructor and the protected indexer, or by
 * passing a finished array to SetArray. The parameterless constructor leaves the array null until
 * SetArray is called.
 */
using System;
using System.Collections;
using System.Text;

namespace Ied.ExtraSettings
{
    [Serializable()]
    public abstract class BitArraySetting : IExtraSetting, IEnumerable
    {
        private BitSetting[] _settings;

        public abstract Int32 BytesCount { get; }

        public BitSetting this[Int32 index]
        {
            get { return _settings[index]; }
            protected set { _settings[index] = value; }
        }

        public Int32 Length { get { return _settings.Length; } }

        public Boolean Enabled { get { return true; } set { } }

        public BitArraySetting() { }

        public BitArraySetting(Int32 length)
        {
            _settings = new BitSetting[length];
        }

        protected void SetArray(BitSetting[] settings)
        {
            _settings = settings;
        }

        public String GetIniString()
        {
            // Always throws, because this kind of setting has no ini line of its own.
            throw new ExtraSettingConvertException("Вызов метода GetIniString() для данного класса невозможен");
        }

        /// <summary>
        /// Получить представление данного экземпляра ExtraSetting в виде байтового массива
        /// </summary>
        /// <returns></returns>
        public virtual Byte[] GetBytes()
        {
            UInt16 s = 0;
            UInt16 value = 1;

            // Element j becomes bit j, and at most 16 elements are packed; for example, flags
            // true, false, true give 5, returned as {5, 0} on a little-endian host.
            for (Int32 i = 0, j = 0; i < 16 && j < _settings.Length; i++, j++)
            {
                if (_settings[j].Value)
                    s |= value;
                value *= 2;
            }

            return BitConverter.GetBytes(s);
        }

        public IEnumerator GetEnumerator()
        {
            return _settings.GetEnumerator();
        }
    }
}
