/*
 * Reassembles Modbus RTU responses that arrive in arbitrary chunks and verifies their CRC. The
 * expected length is derived from the function code and quantity of the pending Request, bytes are
 * copied into Response until that length is reached, and Check then sets CrcCheck and Data for the
 * device's Process method. Exception responses, mismatched function codes and unsupported
 * functions are reported as None.
 */
namespace Ied.Protocols.Modbus
{
    using System;
    using System.Collections.Generic;

    public class Modbus : DataProcessor
    {
        public static ushort Crc(byte[] buffer)
        {
            return Crc(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Standard CRC-16/Modbus, with initial value 0xFFFF and reflected polynomial 0xA001.
        /// endIndex is exclusive, so Crc(frame, 0, frame.Length - 2) covers everything except the
        /// trailing CRC bytes.
        /// </summary>
        public static ushort Crc(byte[] buffer, int startIndex, int endIndex)
        {
            const int InitialValue = 0xFFFF;
            const int PolynomialValue = 0xA001;

            int CRC = InitialValue;

            for (int I = startIndex; I < endIndex; I++)
            {
                CRC ^= buffer[I];
                for (int J = 0; J < 8; J++)
                {
                    int LSB = CRC % 2;
                    CRC /= 2;
                    if (LSB == 1)
                    {
                        CRC ^= PolynomialValue;
                    }
                }
            }

            return (ushort)CRC;
        }

        private static ushort RotateBitsLeft(ushort x, short n)
        {
            return (ushort)((x << n) | (x >> n));
        }

        /// <summary>
        /// Returns Part while more bytes are expected, Full once Response holds ResponseLength
        /// bytes, and None for empty input or a reply that cannot match the request.
        /// </summary>
        public override DataProcessResult Process(byte[] data)
        {
            int dataLength = data.Length;
            if (dataLength == 0)
            {
                return DataProcessResult.None;
            }

            if (this.Response == null)
            {
                // Tiny chunks are buffered until more than four bytes are available, enough to
                // read the function code and byte count. For example, chunks of 1, 2 and 2 bytes
                // buffer 1, then 3, and then proceed with 5.
                if (dataLength <= 2 || this.Buffer != null)
                {
                    if (this.Buffer == null)
                    {
                        // A first chunk of two bytes whose second byte is 0 is not kept, though
                        // Part is still returned.
                        if (data.Length < 2 || data[1] != 0)
                        {
                            this.Buffer = data;
                        }

                        return DataProcessResult.Part;
                    }

                    byte[] buffer = new byte[this.Buffer.Length + dataLength];

                    this.Buffer.CopyTo(buffer, 0);
                    data.CopyTo(buffer, this.Buffer.Length);

                    if (buffer.Length > 4)
                    {
                        this.Buffer = null;
                        data = buffer;
                        dataLength = data.Length;
                    }
                    else
                    {
                        this.Buffer = buffer;

                        return DataProcessResult.Part;
                    }
                }

                // A set high bit in the function code marks a Modbus exception reply. Like a
                // function code that differs from the request, it leaves ResponseLength 0 and
                // yields None.
                if (dataLength > 2 && (data[1] & 0x80) == 0)
                {
                    this.ResponseLength = 0;

                    if (this.Request[1] == data[1])
                    {
                        switch (this.Request[1])
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                                {
                                    // Request[5] is the low byte of the requested quantity.
                                    // Registers take 2 bytes each and coils or inputs 1 bit each.
                                    // For example, 10 registers give size 20 and a frame of 25
                                    // bytes (address, function, count, data, 2 CRC), while 10
                                    // coils give ceil(10/8) = 2 and a frame of 7.
                                    int size = this.Request[5] * 2;
                                    if (this.Request[1] == 1 || this.Request[1] == 2)
                                    {
                                        size = (int)Math.Ceiling(this.Request[5] / 8.0);
                                    }

                                    // A byte count that differs from the expected one leaves
                                    // ResponseLength 0, so the reply is rejected.
                                    if (data[2] != size)
                                    {
                                        break;
                                    }

                                    this.ResponseLength = size + 5;
                                    break;
                                }

                            case 5:
                            case 6:
                                {
                                    // Single-write replies echo the request, so they have its
                                    // length.
                                    this.ResponseLength = this.Request.Length;
                                    break;
                                }

                            case 16:
                                {
                                    // A multiple-register write reply has address, function,
                                    // start, quantity and CRC: 8 bytes.
                                    this.ResponseLength = 8;
                                    break;
                                }
                        }
                    }

                    if (this.ResponseLength == 0)
                    {
                        return DataProcessResult.None;
                    }

                    this.Response = new byte[this.ResponseLength];
                }
                else
                {
                    return DataProcessResult.None;
                }
            }

            if (this.Response != null)
            {
                // The chunk fits, so it is appended at ReceivedLength and the frame completes when
                // the counts are equal.
                if ((dataLength + this.ReceivedLength) <= this.ResponseLength)
                {
                    Array.Copy(data, 0, this.Response, this.ReceivedLength, dataLength);
                    this.ReceivedLength += dataLength;

                    if (this.ReceivedLength == this.ResponseLength)
                    {
                        this.Check(this.Response);
                        return DataProcessResult.Full;
                    }

                    return DataProcessResult.Part;
                }
                else
                {
                    // The chunk overruns the frame. Only the bytes still missing are copied and
                    // the surplus is dropped.
                    int len = this.ResponseLength - this.ReceivedLength;
                    Array.Copy(data, 0, this.Response, this.ReceivedLength, len);

                    this.Check(this.Response);

                    return DataProcessResult.Full;
                }
            }

            return DataProcessResult.None;
        }

        /// <summary>
        /// The last two bytes are read with BitConverter, which on little-endian machines matches
        /// the low-byte-first order of the Modbus CRC. Data is set only when the CRC matches, so a
        /// bad frame never replaces the previous Data.
        /// </summary>
        private void Check(byte[] data)
        {
            int len = data.Length - 2;
            this.CrcCheck = BitConverter.ToUInt16(data, len) == Crc(data, 0, len);

            if (this.CrcCheck)
            {
                this.Data = data;
            }
        }
    }
}
