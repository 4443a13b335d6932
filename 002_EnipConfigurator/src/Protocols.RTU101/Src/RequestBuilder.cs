/*
 * Builds FT12 request frames: a variable-length frame wrapping an Iec101 ASDU, or a short
 * fixed-length frame, each ending with a checksum from ByteSum.CalcSum and an end byte. The frame
 * is assembled once in the constructor, and GetBytes returns that array.
 */
using System;
using SolvoZa;

namespace Ied.Protocols.FT12
{
    public class RequestBuilder : IRequestBuilder
    {
        private const byte VariableLengthPacketHeader = 0x68;
        private const byte FixedLengthPacketHeader = 0x10;
        private const byte EndOfPacket = 0x16;

        private byte[] packet;

        public RequestBuilder(Iec101.Asdu asdu)
        {
            // l counts the two fixed bytes at indices 4 and 5 plus the ASDU. Example: a 10-byte
            // ASDU gives l = 12 and an 18-byte frame, with the ASDU at 6..15, checksum at 16 and
            // end at 17. The ASDU must be at most 253 bytes for l to fit in a byte.
            byte l = (byte)(asdu.Length + 2);
            packet = new byte[l + 6];
            packet[0] = VariableLengthPacketHeader;
            packet[1] = l;
            packet[2] = l;
            packet[3] = VariableLengthPacketHeader;
            packet[4] = 0x43;
            packet[5] = 0x01;
            asdu.GetBytes().CopyTo(packet, 6);
            // Start 4 and count l span the two fixed bytes and the ASDU, leaving out the four
            // header bytes.
            packet[packet.Length - 2] = ByteSum.CalcSum(packet, 4, l);
            packet[packet.Length - 1] = EndOfPacket;
        }

        public RequestBuilder(Iec101.FixedLengthAsdu fixedAsdu)
        {
            // Header, the fixed ASDU's bytes at indices 1 and 2, their checksum at 3, end byte.
            packet = new byte[5];
            packet[0] = FixedLengthPacketHeader;
            fixedAsdu.GetBytes().CopyTo(packet, 1);
            packet[3] = ByteSum.CalcSum(packet, 1, 2);
            packet[4] = EndOfPacket;
        }

        #region IRequestBuilder Members

        /// <summary>
        /// Returns the internal array itself, so a caller's changes also show in later calls.
        /// </summary>
        public byte[] GetBytes()
        {
            return packet;
        }

        #endregion
    }
}
