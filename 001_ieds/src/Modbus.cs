/*
 * Computes the Modbus RTU CRC-16: start at 0xFFFF, XOR in each byte, then shift right eight times,
 * XORing 40961 (0xA001) whenever the bit shifted out is 1.
 */
using System;
using System.Text;

namespace IED.Protocols.Modbus
{
    public class Modbus
    {
        public static byte[] CRC(byte[] buffer)
        {
            return CRC(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// endIndex is exclusive. BitConverter writes the result in host byte order, which on a
        /// little-endian host puts the low byte first.
        /// </summary>
        public static byte[] CRC(byte[] buffer, int startIndex, int endIndex)
        {
            int crc = 0xFFFF;
            int one = 1;
            for (int i = startIndex; i < endIndex; i++)
            {
                crc ^= buffer[i];
                for (int j = 0; j < 8; j++)
                {
                    int lowBit = crc % 2;
                    crc = crc >> 1;
                    if (lowBit == one)
                    {
                        crc = crc ^ 40961;
                    }
                }
            }
            return BitConverter.GetBytes((ushort)crc);
        }

        private static ushort RotateBitsLeft(ushort x, short n)
        {
            return (ushort)((x << n) | (x >> n));
        }
    }
}
