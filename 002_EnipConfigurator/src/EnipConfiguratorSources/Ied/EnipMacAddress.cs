/*
 * Builds and parses a six-byte MAC address made of a zero byte, a fixed type byte, the production
 * month, a two-digit year and the low 16 bits of a serial number. A serial of all ones means
 * unset: ToString prints "??" for the serial bytes, and GetBytes throws. RestoreFromBinaryData
 * checks the first two bytes and reads the same positions back.
 */
using System;

namespace Ied
{
    public class EnipMacAddress
    {
        private const byte Type = 0xe1;

        public int ProductionMonth { get; set; }
        public int ProductionYear { get; set; }
        public uint SerialNumber { get; set; }

        public DateTime ProductionDate
        {
            // The day is always 1. A month outside 1..12 makes the DateTime constructor throw.
            get { return new DateTime(this.ProductionYear, this.ProductionMonth, 1); }
            set
            {
                this.ProductionYear = value.Year;
                this.ProductionMonth = value.Month;
            }
        }

        public EnipMacAddress()
        {
            this.ProductionMonth = DateTime.Now.Month;
            this.ProductionYear = DateTime.Now.Year;
            // All ones marks the serial as not yet known, which ToString and GetBytes test for.
            this.SerialNumber = 0xFFFFFFFF;
        }

        public override string ToString()
        {
            string mm = MakeHexString(this.ProductionMonth);
            // The month and year are printed in hex. For example, 2011 gives 11, printed "0B", and
            // month 12 prints "0C".
            string yy = MakeHexString(0xFF & (this.ProductionYear % 100));

            if (this.SerialNumber != 0xFFFFFFFF)
            {
                byte[] bytes = BitConverter.GetBytes(this.SerialNumber);
                // On a little-endian machine bytes[0] is the lowest byte, so serial 0x12345678
                // ends the string with "56.78".
                string hh = MakeHexString(bytes[1]);
                string ll = MakeHexString(bytes[0]);

                return string.Format( "00.E1.{0}.{1}.{2}.{3}", mm, yy, hh, ll);
            }
            else
            {
                return string.Format( "00.E1.{0}.{1}.??.??", mm, yy );
            }
        }

        public byte[] GetBytes()
        {
            if (this.SerialNumber == 0xFFFFFFFF)
                throw new InvalidOperationException("Нельзя записать MAC-адрес, если не задан серийный номер ЭНИП");

            // Byte 0 is left at zero, which RestoreFromBinaryData requires.
            byte[] macAddress = new byte[6];

            byte[] sn = BitConverter.GetBytes(this.SerialNumber);
            macAddress[1] = EnipMacAddress.Type;
            macAddress[2] = (byte)this.ProductionMonth;
            // Year 2011 stores 11, and RestoreFromBinaryData adds 2000 back when reading.
            macAddress[3] = (byte)(0xFF & (this.ProductionYear % 1000));
            macAddress[4] = sn[1];
            macAddress[5] = sn[0];

            return macAddress;
        }

        public void RestoreFromBinaryData(byte[] value, int index)
        {
            // Rejects any buffer whose first two bytes are not 0x00 and 0xE1.
            if (value[index] != 0x00 || value[index + 1] != 0xE1)
                throw new InvalidOperationException("Массив данных не соответствует формату MAC-адреса ЭНИП");
            
            index += 2;
            this.ProductionMonth = value[index];
            index++;

            this.ProductionYear = 2000 + value[index];
            index++;

            // Reads only bytes 4–5 with BitConverter, so the upper 16 bits of the serial become
            // zero.
            this.SerialNumber = BitConverter.ToUInt16(value, index);
        }

        private static string MakeHexString(int value)
        {
            // Uppercase hex is padded to two digits. Values above 255 yield more than two digits.
            return Convert.ToString(value, 16).ToUpper().PadLeft(2, '0');
        }
    }
}
