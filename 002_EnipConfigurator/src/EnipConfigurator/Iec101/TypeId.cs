/*
 * Parses and rebuilds a two-byte fixed-length ASDU, a command byte then an address byte,
 * defaulting to 0x4A and 0x01.
 */
namespace Ied.Protocols.Iec101
{
    public class FixedLengthAsdu
    {
        private byte _command = 0x4A;

        private byte _address = 0x01;

        public byte Command
        {
            get
            {
                return _command;
            }
        }

        public FixedLengthAsdu()
        {
        }

        /// <summary>
        /// Reads both bytes at index and index + 1.
        /// </summary>
        public FixedLengthAsdu(byte[] data, int index)
        {
            _command = data[index];
            _address = data[index + 1];
        }

        public byte[] GetBytes()
        {
            return new[] { _command, _address };
        }
    }
}
