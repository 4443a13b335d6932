using System;

namespace Ied.Protocols.Iec104
{
    public abstract class Acpi
    {
        public const byte Length = 4;
        private byte[] packet = new byte[Length];
        public abstract AcpiFormat Format { get; }

        protected byte[] Packet { get { return packet; } }

        protected Acpi() { }

        public byte[] GetBytes()
        {
            // Returns the internal array, not a copy, so changes by the caller alter this object.
            return packet;
        }

        /// <summary>
        /// A clear bit 0 means format I. Otherwise the low two bits are cast to AcpiFormat.
        /// </summary>
        public static AcpiFormat GetFormat(byte[] data, int index)
        {
            if ((data[index] & 0x01) == 0x00)
                return AcpiFormat.FormatI;

            return (AcpiFormat)(data[index] & 0x03);
        }

        // Порядковые номера передаются 15 битами, младший бит первого байта — признак формата
        protected ushort GetNumber(int index)
        {
            // Bit 0 of the first byte is left for the format flag. For example, SetNumber(0, 300)
            // stores 88 and 2, and GetNumber reads (88>>1) | (2<<7) = 300.
            return (ushort)((Packet[index] >> 1) | (Packet[index + 1] << 7));
        }

        protected void SetNumber(int index, int number)
        {
            Packet[index] = (byte)(number << 1);
            Packet[index + 1] = (byte)(number >> 7);
        }
    }
    public class AcpiFormatI : Acpi
    {
        public override AcpiFormat Format
        {
            get
            {
                return AcpiFormat.FormatI;
            }
        }

        public ushort SentNumber
        {
            get
            {
                return GetNumber(0);
            }
        }

        public ushort ReceivedNumber
        {
            get
            {
                return GetNumber(2);
            }
        }

        public AcpiFormatI(byte[] data, int index)
        {
            if (Acpi.GetFormat(data, index) != Format)
                throw new InvalidOperationException("Неверный формат ACPI");
            Array.Copy(data, index, Packet, 0, Packet.Length);
        }

        public AcpiFormatI(int sentNumber, int receivedNumber)
        {
            // SetNumber leaves bit 0 of byte 0 clear, which is what marks format I.
            SetNumber(0, sentNumber);
            SetNumber(2, receivedNumber);
        }
    }
    public class AcpiFormatS : Acpi
    {
        public override AcpiFormat Format
        {
            get
            {
                return AcpiFormat.FormatS;
            }
        }

        public ushort ReceivedNumber
        {
            get
            {
                return GetNumber(2);
            }
        }

        public AcpiFormatS(byte[] data, int index)
        {
            if (Acpi.GetFormat(data, index) != Format)
                throw new InvalidOperationException("Неверный формат ACPI");
            Array.Copy(data, index, Packet, 0, Packet.Length);
        }

        public AcpiFormatS(ushort receivedNumber)
        {
            // The FormatS enum value itself is written as the first byte, and byte 1 stays zero.
            Packet[0] = (byte)Format;
            SetNumber(2, receivedNumber);
        }
    }
    public class AcpiFormatU : Acpi
    {
        AcpiFormatUCommand _command;

        public override AcpiFormat Format
        {
            get
            {
                return AcpiFormat.FormatU;
            }
        }

        public AcpiFormatUCommand Command
        {
            get
            {
                return _command;
            }
        }

        public AcpiFormatU(byte[] data, int index)
        {
            if (Acpi.GetFormat(data, index) != Format)
                throw new InvalidOperationException("Неверный формат ACPI");
            for (int i = 0; i < Packet.Length; i++)
            {
                Packet[i] = data[index + i];
            }
            // Masking with 0xFC removes the two format bits, leaving only the command bits.
            _command = (AcpiFormatUCommand)(Packet[0] & 0xFC);
        }

        public AcpiFormatU(AcpiFormatUCommand command)
        {
            SetCommand(command);
        }

        void SetCommand(AcpiFormatUCommand value)
        {
            _command = value;
            Packet[0] = (byte)_command;
            // The command is written first, and then the format bits are ORed in.
            Packet[0] = (byte)(Packet[0] | (byte)Format);
        }
    }
}
