/*
 * Holds a fixed-length byte sequence and converts it to and from text: ini lines join the bytes
 * with commas, while ToString joins them with dots. SetValue writes into the existing Value array,
 * so the array keeps the length set by the constructor.
 */
using System;
using System.Globalization;

namespace Ied.ExtraSettings
{
    [Serializable()]
    public class ConnectionSetting : IExtraSetting
    {
        /// <summary>
        /// Имя в ini-файле
        /// </summary>
        public String IniName { get; private set; }

        /// <summary>
        /// Имя в xml-файле
        /// </summary>
        public String XmlName { get; private set; }

        /// <summary>
        /// Признак доступности redonly-параметра
        /// </summary>
        public Boolean Enabled { get { return true; } set { } }
        /// <summary>
        /// GetBytes returns this array itself, so changes to the returned array change the setting.
        /// </summary>
        public Byte[] Value { get; set; }

        public Int32 BytesCount { get { return Value.Length; } }

        public ConnectionSetting(String iniName, String xmlName, Int32 length)
        {
            IniName = iniName;
            XmlName = xmlName;
            Value = new Byte[length];
        }

        public ConnectionSetting(String iniName, String xmlName, Byte[] value)
        {
            IniName = iniName;
            XmlName = xmlName;
            Value = value;
        }

        private void SetValue(String[] value)
        {
            // Parts are parsed into a temporary array first, and Value is updated only when every
            // part is a valid byte; one bad part leaves the setting unchanged.
            Boolean success = true;
            Byte[] val = new byte[value.Length];
            for (int i = 0; (success &= success) && (i < value.Length) && success != false; i++)
                success = Byte.TryParse(value[i], out val[i]);
            if (success)
                for (int i = 0; i < val.Length; i++)
                    Value[i] = val[i] < 255 ? val[i] : (Byte)255;
        }

        public void SetValue(String s)
        {
            Char separator = ',';
            foreach (Char c in s)
                if (!Char.IsDigit(c))
                {
                    separator = c;
                    break;
                }
            SetValue(s, separator);
        }

        public void SetValue(String s, Char delimeter)
        {
            SetValue(s.Split(delimeter));
        }

        public static Boolean TryParse(String[] strings)
        {
            Boolean success = true;
            Byte value;
            // Stops at the first part that is not a valid byte; an empty array returns true.
            for (int i = 0; success && i < strings.Length && success != false; i++)
                success = Byte.TryParse(strings[i], out value);
            return success;
        }

        public String GetIniString()
        {
            String str = String.Empty;
            for (int i = 0; i < Value.Length; i++)
            {
                // Invariant culture keeps the ini text independent of the user's locale.
                str += Value[i].ToString(CultureInfo.InvariantCulture);
                if (i < Value.Length - 1)
                    str += ',';
            }
            return IniName + "=" + str;
        }

        public Byte[] GetBytes()
        {
            return Value;
        }

        public override string ToString()
        {
            String str = String.Empty;
            for (int i = 0; i < Value.Length; i++)
            {
                str += Value[i].ToString();
                if (i != Value.Length - 1)
                    str += '.';
            }
            return str;
        }
    }
}
