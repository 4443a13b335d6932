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
            return packet;
        }

        public static AcpiFormat GetFormat(byte[] data, int index)
        {
            if ((data[index] & 0x01) == 0x00)
                return AcpiFormat.FormatI;

            return (AcpiFormat)(data[index] & 0x03);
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
            Packet[0] = (byte)(Packet[0] | (byte)Format);
        }
    }
}
