/*
 * Converts between .NET values and the byte layout of Modbus registers, where each 16-bit register
 * holds its high byte first. A 32-bit value spans two registers, and WordOrder decides which
 * register comes first. The overloads without a WordOrder use LowFirst. Every To method reverses
 * the byte order produced by the matching GetBytes call, so converting a value to bytes and back
 * returns the original. The byte swaps assume BitConverter produces little-endian bytes, which is
 * the host's native order on little-endian machines.
 */
using System;
using System.Text;


namespace Ied.Protocols.Modbus
{
    /// <summary>
    /// Converts base data types to an array of bytes and an array of bytes to base data types
    /// for devices with Modbus protocol (with word order LowFirst)
    /// </summary>
    public class ModbusBitConverter
    {
        #region Convert BytesToBytype

        /// <summary>
        /// Reads only the second, low byte of the register and ignores the first; only the value
        /// exactly 1 counts as true, so 2 reads as false.
        /// </summary>
        public static bool ToBool(byte[] value, int startIndex)
        {
            return (value[startIndex + 1] == 1) ? true : false;
        }

        /// <summary>
        /// Takes the low byte of the register and discards the high byte; for example, {0x01, 0x05}
        /// returns 5.
        /// </summary>
        public static byte ToByte(byte[] value, int startIndex)
        {
            return value[startIndex + 1];

        }

        /// <summary>
        /// The register bytes are swapped into BitConverter's little-endian order; for example,
        /// {0x12, 0x34} returns 0x1234.
        /// </summary>
        public static ushort ToUInt16(byte[] value, int startIndex)
        {
            return BitConverter.ToUInt16(new byte[] { value[startIndex + 1], value[startIndex] }, 0);
        }

        public static short ToInt16(byte[] value, int startIndex)
        {
            return BitConverter.ToInt16(new byte[] { value[startIndex + 1], value[startIndex] }, 0);
        }

        /// <summary>
        /// The value reads four bytes starting at startIndex. With LowFirst, the first register
        /// holds the low word: {0x56, 0x78, 0x12, 0x34} gives 0x12345678. Otherwise the first
        /// register holds the high word, so {0x12, 0x34, 0x56, 0x78} gives the same result.
        /// </summary>
        public static uint ToUInt32(byte[] value, int startIndex, WordOrder wordOrder)
        {
            if (wordOrder == WordOrder.LowFirst)
                return BitConverter.ToUInt32(new byte[] { value[startIndex + 1], value[startIndex], value[startIndex + 3], value[startIndex + 2] }, 0);
            else
                return BitConverter.ToUInt32(new byte[] { value[startIndex + 3], value[startIndex + 2], value[startIndex + 1], value[startIndex] }, 0);
        }

        public static uint ToUInt32(byte[] value, int startIndex)
        {            
            return ModbusBitConverter.ToUInt32(value, startIndex, WordOrder.LowFirst);
        }

        public static int ToInt32(byte[] value, int startIndex, WordOrder wordOrder)
        {
            if (wordOrder == WordOrder.LowFirst)
                return BitConverter.ToInt32(new byte[] { value[startIndex + 1], value[startIndex], value[startIndex + 3], value[startIndex + 2] }, 0);
            else
                return  BitConverter.ToInt32(new byte[] { value[startIndex + 3], value[startIndex + 2], value[startIndex + 1], value[startIndex] }, 0);
        }

        public static int ToInt32(byte[] value, int startIndex)
        {
            return ModbusBitConverter.ToInt32(value, startIndex, WordOrder.LowFirst);
        }

        /// <summary>
        /// This reads the IEEE float's bits with the same register and word arrangement as
        /// ToUInt32.
        /// </summary>
        public static float ToSingle(byte[] value, int startIndex, WordOrder wordOrder)
        {
            if (wordOrder == WordOrder.LowFirst)
                return BitConverter.ToSingle(new byte[] { value[startIndex + 1], value[startIndex], value[startIndex + 3], value[startIndex + 2] }, 0);
            else
                return BitConverter.ToSingle(new byte[] { value[startIndex + 3], value[startIndex + 2], value[startIndex + 1], value[startIndex] }, 0);
        }

        public static float ToSingle(byte[] value, int startIndex)
        {
            return ModbusBitConverter.ToSingle(value, startIndex, WordOrder.LowFirst);
        }

        #endregion

        #region Convert bytypeToBytes

        /// <summary>
        /// The value fills one whole register, with the flag in the second byte and the first byte
        /// left at zero, which is the layout ToBool reads.
        /// </summary>
        public static byte[] GetBytes(bool value)
        {
            var modbusBytes = new byte[2];
            modbusBytes[1] = value ? (byte)1 : (byte)0;
            return modbusBytes;
        }

        public static byte[] GetBytes(byte value)
        {
            var modbusBytes = new byte[2];
            modbusBytes[1] = value;
            return modbusBytes;
        }

        public static byte[] GetBytes(Int16 value)
        {
            // The two bytes are swapped so the high byte comes first, matching what ToInt16 and
            // ToUInt16 expect.
            var bytes = BitConverter.GetBytes(value);
            return new byte[] { bytes[1], bytes[0] };
        }

        public static byte[] GetBytes(UInt16 value)
        {
            var bytes = BitConverter.GetBytes(value);
            return new byte[] { bytes[1], bytes[0] };
        }

        /// <summary>
        /// For 0x12345678, BitConverter gives 78 56 34 12. LowFirst returns {56, 78, 12, 34}, with
        /// the low word first; the other order returns {12, 34, 56, 78}.
        /// </summary>
        public static byte[] GetBytes(UInt32 value, WordOrder wordOrder)
        {
            var bytes = BitConverter.GetBytes(value);
            if (wordOrder == WordOrder.LowFirst)
                return new byte[] { bytes[1], bytes[0], bytes[3], bytes[2] };
            else
                return new byte[] { bytes[3], bytes[2], bytes[1], bytes[0] };
        }

        public static byte[] GetBytes(Int32 value, WordOrder wordOrder)
        {
            var bytes = BitConverter.GetBytes(value);
            if (wordOrder == WordOrder.LowFirst)
                return new byte[] { bytes[1], bytes[0], bytes[3], bytes[2] };
            else
                return new byte[] { bytes[3], bytes[2], bytes[1], bytes[0] };
        }

        public static byte[] GetBytes(float value, WordOrder wordOrder)
        {
            var bytes = BitConverter.GetBytes(value);
            if (wordOrder == WordOrder.LowFirst)
                return new byte[] { bytes[1], bytes[0], bytes[3], bytes[2] };
            else
                return new byte[] { bytes[3], bytes[2], bytes[1], bytes[0] };
        }

        #endregion

    }
  
}
