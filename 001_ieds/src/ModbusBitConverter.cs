/*
 * Converts between .NET values and Modbus register bytes, where each 16-bit register is sent high
 * byte first. The readers swap the two bytes of each register into the little-endian order
 * BitConverter expects, and the writers do the reverse, so the code assumes a little-endian host.
 * For 32-bit values, WordOrder chooses whether the low or the high register comes first. The
 * readers and writers use matching layouts, so a value reads back correctly only with the word
 * order it was written with.
 */
using System;
using System.Text;

namespace IED.Protocols.Modbus
{
    public class ModbusBitConverter
    {
        public static bool ToBool(byte[] value, int startIndex)
        {
            // Reads only the low byte and tests for exactly 1. The high byte is ignored, and any
            // other low byte, such as 0xFF, reads as false.
            return value[startIndex + 1] == 1;
        }

        public static byte ToByte(byte[] value, int startIndex)
        {
            return value[startIndex + 1];
        }

        public static ushort ToUInt16(byte[] value, int startIndex)
        {
            // For example, the bytes 0x12, 0x34 become {0x34, 0x12}, which BitConverter reads as
            // 0x1234.
            byte[] iv = new byte[2] { value[startIndex + 1], value[startIndex] };
            return BitConverter.ToUInt16(iv, 0);
        }

        public static short ToInt16(byte[] value, int startIndex)
        {
            byte[] iv = new byte[2] { value[startIndex + 1], value[startIndex] };
            return BitConverter.ToInt16(iv, 0);
        }

        public static uint ToUInt32(byte[] value, int startIndex, WordOrder wordOrder)
        {
            byte[] iv;
            if (wordOrder == WordOrder.LowFirst)
            {
                // LowFirst: the register at startIndex is the low word. The bytes 00 01 00 02
                // become {01,00,02,00}, which reads as 0x00020001.
                iv = new byte[4] { value[startIndex + 1], value[startIndex], value[startIndex + 3], value[startIndex + 2] };
                return BitConverter.ToUInt32(iv, 0);
            }
            else
            {
                // High word first: all four bytes are reversed, so the same input 00 01 00 02
                // reads as 0x00010002.
                iv = new byte[4] { value[startIndex + 3], value[startIndex + 2], value[startIndex + 1], value[startIndex] };
                return BitConverter.ToUInt32(iv, 0);
            }
        }

        public static uint ToUInt32(byte[] value, int startIndex)
        {
            // The two-argument readers default to LowFirst.
            return ToUInt32(value, startIndex, WordOrder.LowFirst);
        }

        public static int ToInt32(byte[] value, int startIndex, WordOrder wordOrder)
        {
            byte[] iv;
            if (wordOrder == WordOrder.LowFirst)
            {
                iv = new byte[4] { value[startIndex + 1], value[startIndex], value[startIndex + 3], value[startIndex + 2] };
                return BitConverter.ToInt32(iv, 0);
            }
            else
            {
                iv = new byte[4] { value[startIndex + 3], value[startIndex + 2], value[startIndex + 1], value[startIndex] };
                return BitConverter.ToInt32(iv, 0);
            }
        }

        public static int ToInt32(byte[] value, int startIndex)
        {
            return ToInt32(value, startIndex, WordOrder.LowFirst);
        }

        public static float ToSingle(byte[] value, int startIndex, WordOrder wordOrder)
        {
            byte[] iv;
            if (wordOrder == WordOrder.LowFirst)
            {
                // A float is decoded from the same byte layouts as the integers, so a word order
                // that does not match the device yields an unrelated number.
                iv = new byte[4] { value[startIndex + 1], value[startIndex], value[startIndex + 3], value[startIndex + 2] };
                return BitConverter.ToSingle(iv, 0);
            }
            else
            {
                iv = new byte[4] { value[startIndex + 3], value[startIndex + 2], value[startIndex + 1], value[startIndex] };
                return BitConverter.ToSingle(iv, 0);
            }
        }

        public static float ToSingle(byte[] value, int startIndex)
        {
            return ToSingle(value, startIndex, WordOrder.LowFirst);
        }

        public static byte[] GetBytes(bool value)
        {
            // Fills a whole register with high byte 0 and low byte 1 or 0, the layout that ToBool
            // reads back.
            return new byte[] { 0, (byte)(value ? 1 : 0) };
        }

        public static byte[] GetBytes(byte value)
        {
            return new byte[] { 0, value };
        }

        public static byte[] GetBytes(short value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            // Swaps BitConverter's little-endian pair into high-byte-first order, so 0x1234
            // becomes 0x12, 0x34.
            return new byte[] { bytes[1], bytes[0] };
        }

        public static byte[] GetBytes(ushort value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            return new byte[] { bytes[1], bytes[0] };
        }

        public static byte[] GetBytes(uint value, WordOrder wordOrder)
        {

            byte[] bytes = BitConverter.GetBytes(value);
            // Inverse of the ToUInt32 layouts: 0x00020001 with LowFirst gives 00 01 00 02.
            if(wordOrder == WordOrder.LowFirst)
                return new byte[] { bytes[1], bytes[0], bytes[3], bytes[2] };
            else
                return new byte[] { bytes[3], bytes[2], bytes[1], bytes[0] };
        }

        public static byte[] GetBytes(int value, WordOrder wordOrder)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (wordOrder == WordOrder.LowFirst)
                return new byte[] { bytes[1], bytes[0], bytes[3], bytes[2] };
            else
                return new byte[] { bytes[3], bytes[2], bytes[1], bytes[0] };
        }

        public static byte[] GetBytes(float value, WordOrder wordOrder)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (wordOrder == WordOrder.LowFirst)
                return new byte[] { bytes[1], bytes[0], bytes[3], bytes[2] };
            else
                return new byte[] { bytes[3], bytes[2], bytes[1], bytes[0] };
        }
    }
}
