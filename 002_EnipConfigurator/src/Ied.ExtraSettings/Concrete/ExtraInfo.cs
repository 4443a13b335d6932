using System;
using System.Collections.Generic;
using System.Text;

namespace Ied.ExtraSettings
{
    /// <summary>
    /// 257 bytes: a length byte, then up to 256 text bytes in code page 1251.
    /// </summary>
    [Serializable()]
    public class ExtraInfo : IExtraSetting
    {
        /// <summary>
        /// Размер экстра-настройки в байтах
        /// </summary>
        public int BytesCount { get { return 257; } }

        /// <summary>
        /// Имя в ini-файле
        /// </summary>
        public String IniName { get; private set; }

        /// <summary>
        /// Признак доступности redonly-параметра
        /// </summary>
        public Boolean Enabled { get { return true; } set { } }
        public String Text { get; set; }

        public ExtraInfo()
        {
            IniName = "Info";
            Text = "object №xx, setup at xx.xx.xx";
        }

        public void SetValue(String s)
        {
            // Strips the quotes that GetIniString puts around the text.
            Text = s.Replace("\"", String.Empty);
        }

        /// <summary>
        /// Установить параметры данной экстра-настройки на основе данных конфигурации
        /// </summary>
        /// <param name="data">Массив байтов конфигурации</param>
        /// <param name="index">Индекс, с которого начитываются значения</param>
        public void SetValue(Byte[] data, Int32 index)
        {
            // The first byte is the text length, and the text follows it.
            Text = Encoding.GetEncoding(1251).GetString(data, index + 1, (int)data[index]);
        }

        /// <summary>
        /// Получить строку ini-файла для данной экстра-настройки
        /// </summary>
        /// <returns></returns>
        public String GetIniString()
        {
            return IniName + "Length=" + Text.Length.ToString() + Environment.NewLine + IniName +
            "=\"" + Text + "\"";
        }

        /// <summary>
        /// Получить массив битов для данной экстра-настройки
        /// </summary>
        /// <returns></returns>
        public Byte[] GetBytes()
        {
            Byte[] bytes = new Byte[BytesCount];
            // Code page 1251 is single-byte, so the character count equals the byte count.
            // Example: "abc" gives 3, 'a', 'b', 'c', then zeros up to 257 bytes.
            bytes[0] = (Byte)Text.Length;
            Encoding.GetEncoding(1251).GetBytes(Text).CopyTo(bytes, 1);
            return bytes;
        }
    }
}
