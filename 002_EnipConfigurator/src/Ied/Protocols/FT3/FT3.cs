/*
 * Reassembles framed replies that arrive in chunks. After OnRequest, each Process call buffers
 * short chunks, looks for the header (0x05, 0x64, nonzero length, optionally preceded by 0xFF) and
 * sizes Response from the length byte. It then copies chunks into Response until it is full. Check
 * splits the full frame into 14-byte blocks, each followed by a 2-byte CRC, verifies them with Crc
 * and fills Data and CrcCheck. GetTime converts seconds counted from the reference moment parsed
 * in the static constructor.
 */
using System;

namespace Ied.Protocols.FT3
{
    public class FT3 : DataProcessor
    {
        private static readonly DateTime Year2000;

        /// <summary>
        /// Обрабатывает данные, привязывая их к запросу OnRequest(...)
        /// </summary>
        /// <param name="data">Блок данных</param>
        /// <returns></returns>
        public override DataProcessResult Process(byte[] data)
        {
            int dataLength = data.Length;

            if (dataLength == 0)
                return DataProcessResult.None;

            // ничего не получено, ожидаем ответ
            if (Response == null)
            {
                // предыдущая итерация - пакетные данные
                if (dataLength < 3 + (data[0] == 0xFF ? 1 : 0) || Buffer != null)
                {
                    // The first short chunk is kept only if it starts with 0x05, or with 0xFF
                    // followed by 0x05, and the 0xFF is stripped. Any other short chunk is
                    // dropped, but Part is still returned.
                    if (Buffer == null)
                    {
                        if (data[0] == 0xFF && dataLength > 1 && data[1] == 0x05)
                        {
                            Buffer = new byte[dataLength - 1];
                            Array.Copy(data, 1, Buffer, 0, Buffer.Length);
                        }
                        else if (data[0] == 0x05)
                        {
                            Buffer = data;
                        }

                        return DataProcessResult.Part;
                    }
                    var alldata = new byte[Buffer.Length + dataLength]; // совмещаем кусочек с остальными
                    Buffer.CopyTo(alldata, 0);
                    data.CopyTo(alldata, Buffer.Length);

                    // Fewer than three merged bytes cannot hold the header yet, so buffering
                    // continues.
                    if (alldata.Length < 3)
                    {
                        Buffer = alldata;

                        return DataProcessResult.Part;
                    }

                    Buffer = null;
                    data = alldata;
                    dataLength = data.Length;
                }
                var index = data[0] == 0xFF ? 1 : 0;
                if (data[index] == 0x05 && data[1 + index] == 0x64 && data[2 + index] > 0) // 64
                {
                    // For example, a length byte of 30 with no 0xFF prefix gives ceil(30/14) = 3
                    // blocks and ResponseLength = 30 + 2 + 0 + 2*3 = 38.
                    DataBlocksCount = (byte)Math.Ceiling(data[2 + index] / 14d);
                    ResponseLength = data[2 + index] + 2 + index + 2 * DataBlocksCount;
                    Response = new byte[ResponseLength];
                }                
                else
                    return DataProcessResult.Part;
            }

            // ответ получен, собираем
            if (Response != null) // ответ
            {
                // The chunk that carried the header is copied too, so Response starts with the
                // header bytes.
                if (dataLength + ReceivedLength <= ResponseLength)
                {
                    Array.Copy(data, 0, Response, ReceivedLength, data.Length);
                    ReceivedLength += dataLength;

                    if (ReceivedLength == ResponseLength)
                    {
                        Check(Response);

                        return DataProcessResult.Full;
                    }

                    return DataProcessResult.Part;
                }
                else
                {
                    // Bytes beyond ResponseLength are ignored and the frame is treated as
                    // complete.
                    var length = ResponseLength - ReceivedLength;
                    Array.Copy(data, 0, Response, ReceivedLength, length);

                    Check(Response);

                    return DataProcessResult.Full;
                }
            }

            return DataProcessResult.None;
        }

        #region [ check ]

        /// <summary>
        /// Tracing the 38-byte frame: blocks start at pos 2, 18 and 34 with CRCs at 16, 32 and 36.
        /// The last block is cut to 2 bytes, and Data gets 38-2-6 = 30 bytes. Checking stops at the
        /// first CRC mismatch, and then Data is null and CrcCheck false.
        /// </summary>
        private void Check(byte[] data)
        {
            var valid = true;
            var count = 0;
            var pos = data[0] == 0xFF ? 3 : 2;
            var length = 14;

            Data = new byte[data.Length - pos - DataBlocksCount * 2];

            for (var i = 0; i < DataBlocksCount; i++)
            {
                var data_len = pos + 14;
                if (data_len >= ResponseLength)
                {
                    data_len = ResponseLength - 2;
                    length = data_len - pos;
                }

                // The stored CRC is read in platform byte order and compared with Crc's
                // byte-swapped result.
                var crc = BitConverter.ToUInt16(data, data_len);

                for (var j = 0; j < length; j++)
                    Data[count*14 + j] = data[pos + j];

                if (crc != Crc(data, pos, length))
                {
                    valid = false;
                    break;
                }
                pos += 16;
                count += 1;
            }

            if (!valid)
                Data = null;

            CrcCheck = valid;
        }
        #endregion

        static FT3()
        {
            Year2000 = DateTime.Parse("01.01.2000 00:00:00");
        }

        /// <summary>
        /// Converts a value relative to the year 2000 to DateTime
        /// </summary>
        /// <param name="secondsSinceYear2000">Seconds since 2000</param>        
        public static DateTime GetTime(int secondsSinceYear2000)
        {
            // For example, 3600 yields one hour after the reference moment.
            return new DateTime(Year2000.Ticks + secondsSinceYear2000*TimeSpan.TicksPerSecond);
        }

        #region ENIP CRC16
        /// <summary>
        /// Processes each byte most-significant bit first, folding 0x9EB2 in whenever bit 15 is
        /// set. The end is clamped to buffer.Length-2 so the trailing CRC bytes are never summed.
        /// </summary>
        public static UInt16 Crc(byte[] buffer, int startIndex, int length)
        {
            UInt16 result = 0;
            int endCrc = length + startIndex;

            if (endCrc > buffer.Length - 2) endCrc = buffer.Length - 2;
            for (int index = startIndex; index < endCrc; index++)
            {
                byte temp = buffer[index];
                for (var cycle = 0; cycle < 8; cycle++)
                {
                    result ^= (UInt16)((temp & 0x80) * 0x100);
                    if ((result & 0x8000) == 0x8000)
                    {
                        result = (UInt16)((result << 1) | 1);
                        result ^= 0x9EB2;
                    }
                    else result <<= 1;
                    temp <<= 1;
                }
            }
            // With n = 8 on a 16-bit value, the rotation swaps the two bytes.
            return (RotateBitsLeft(result, 8));
        }

        private static ushort RotateBitsLeft(ushort x, short n)
        {
            return (ushort)((x << n) | (x >> n));
        }
        #endregion
    }
}
