/*
 * Four per-client flags packed into the low bits of a two-byte mask: bit 0 denies synchronization,
 * bit 1 denies remote control, and bits 2 and 3 select the protocol. The two protocol bits are
 * private and reached only through Protocol, which treats them as a choice of none, Modbus or IEC
 * 61850.
 */
using System;

namespace Ied.ExtraSettings
{
    [Serializable()]
    public class ClientBitSettings : BitArraySetting, IExtraSetting
    {
        private BitSetting ModbusProtocolBit;
        private BitSetting Iec61850ProtocolBit;

        public BitSetting DenySynchronization { get; private set; }
        public BitSetting DenyDiscreteControl { get; private set; }

        public EthernetProtocol Protocol
        {
            get
            {
                // Modbus wins when both bits are set, so the getter yields 1, 2 or 0, cast to
                // EthernetProtocol.
                int protocol = 0;
                if (ModbusProtocolBit.Value)
                    protocol = 1;
                else if (Iec61850ProtocolBit.Value)
                    protocol = 2;
                return (EthernetProtocol)protocol;
            }
            set
            {
                // 0 clears both bits; a value matching neither named protocol leaves the bits
                // unchanged.
                if ((int)value == 0)
                {
                    ModbusProtocolBit.Value = false;
                    Iec61850ProtocolBit.Value = false;
                }
                else if (value == EthernetProtocol.Modbus)
                {
                    ModbusProtocolBit.Value = true;
                    Iec61850ProtocolBit.Value = false;
                }
                else if (value == EthernetProtocol.Iec61850)
                {
                    ModbusProtocolBit.Value = false;
                    Iec61850ProtocolBit.Value = true;
                }
            }
        }

        public override Int32 BytesCount { get { return 2; } }

        public ClientBitSettings()
            : base(4)
        {
            ModbusProtocolBit = new BitSetting("Протокол", false, false);
            Iec61850ProtocolBit = new BitSetting("Протокол", false, false);
            DenySynchronization = new BitSetting("Запрет синхронизации", "SyncBan", false, false);
            DenyDiscreteControl = new BitSetting("Запрет телеуправления", "TuBan", false, false);

            // This order fixes the bit positions used by the base GetBytes.
            this[0] = DenySynchronization;
            this[1] = DenyDiscreteControl;
            this[2] = ModbusProtocolBit;
            this[3] = Iec61850ProtocolBit;
        }

        public void SetValue(Byte[] value, Int32 index)
        {
            DenySynchronization.Value = (value[index] & 0x1) == 0x1;
            DenyDiscreteControl.Value = (value[index] & 0x2) == 0x2;
            ModbusProtocolBit.Value = (value[index] & 0x4) == 0x4;
            // The IEC 61850 bit is read only when the Modbus bit is clear, so at most one protocol
            // bit ends up set; for example, 0x0D sets DenySynchronization and Modbus only.
            Iec61850ProtocolBit.Value = !ModbusProtocolBit.Value && ((value[index] & 0x8) == 0x8);
        }
    }
}
