/*
 * Holds port settings that travel as a four-byte block: a 16-bit address, an index into a fixed
 * baud-rate table and a protocol byte. RestoreFromBinaryData and GetBytes share that layout, while
 * the Address and BaudRate setters silently ignore values they do not accept.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.ObjectModel;

namespace Ied
{
    public class EnipPortConfiguration
    {
        /// <summary>
        /// The index order matters because the index, not the rate, is stored. Index 0 is 38400,
        /// and the default index 1 is 19200.
        /// </summary>
        private static ReadOnlyCollection<int> baudRates = new ReadOnlyCollection<int>(new int[]{ 38400, 19200, 9600, 4800, 2400, 1200 });
        private ushort address = 1;
        private byte baudRateIndex = 1;
        private byte protocol;

        public ushort Address
        {
            get { return this.address; }
            set
            {
                // Only addresses 1..253 are accepted; anything else leaves the old address
                // unchanged.
                if (value > 0 && value < 254)
                    this.address = value;
            }
        }

        public int BaudRate
        {
            get { return EnipPortConfiguration.baudRates[this.baudRateIndex]; }
            set
            {
                // A rate not in the table is ignored and the index stays as it was.
                for (byte i = 0; i < EnipPortConfiguration.baudRates.Count; i++)
                {
                    if (EnipPortConfiguration.baudRates[i] == value)
                    {
                        this.baudRateIndex = i;
                        return;
                    }
                }
            }
        }

        public ProtocolType Protocol
        {
            get { return (ProtocolType)this.protocol; }
            set { this.protocol = (byte)value; }
        }

        public void RestoreFromBinaryData(byte[] data, int index)
        {
            // Assigns the fields directly, bypassing the setter checks. A baud index of 6 or more
            // makes the BaudRate getter throw.
            this.address = BitConverter.ToUInt16(data, index);
            index += 2;

            this.baudRateIndex = data[index];
            index++;

            this.protocol = data[index];
            index++;
        }

        public byte[] GetBytes()
        {
            // Bytes 0–1 hold the address in machine byte order, byte 2 the baud index and byte 3
            // the protocol.
            byte[] res = new byte[4];

            int index = 0;
            BitConverter.GetBytes(this.address).CopyTo(res, index);
            index += 2;

            res[2] = this.baudRateIndex;
            index++;

            res[3] = this.protocol;
            index++;

            return res;
        }
    }
}
