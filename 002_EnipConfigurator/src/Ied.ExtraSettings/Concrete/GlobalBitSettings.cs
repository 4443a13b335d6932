/*
 * Three device-wide flags packed by the base class into a two-byte mask, with local time as bit 0,
 * local-time synchronization as bit 1 and Ethernet port reservation as bit 2.
 */
using System;

namespace Ied.ExtraSettings
{
    [Serializable()]
    public class GlobalBitSettings : BitArraySetting, IExtraSetting
    {
        public BitSetting UseLocalTime { get; private set; }
        public BitSetting UseLocalTimeSynchronization { get; private set; }
        public BitSetting EnableEthernetPortReservation { get; private set; }
        public override Int32 BytesCount { get { return 2; } }

        public GlobalBitSettings()
            : base(3)
        {
            // Local time starts enabled and the other two flags start cleared; none of the three
            // is read-only.
            UseLocalTime = new BitSetting("Локальное время (с учетом перехода на летнее время)", "LocalTime", true, false);
            UseLocalTimeSynchronization = new BitSetting("Синхронизация локальным временем", "LocalTimeSynchronization", false, false);
            EnableEthernetPortReservation = new BitSetting("Резервирование Ethernet-порта", "EthernetPortReservation", false, false);

            this[0] = UseLocalTime;
            this[1] = UseLocalTimeSynchronization;
            this[2] = EnableEthernetPortReservation;
        }

        /// <summary>
        /// Reads only the byte at index, so the second byte written by GetBytes is not examined.
        /// </summary>
        public void SetValue(Byte[] value, Int32 index)
        {
            UseLocalTime.Value = (value[index] & 0x01) == 0x01;
            UseLocalTimeSynchronization.Value = (value[index] & 0x02) == 0x02;
            EnableEthernetPortReservation.Value = (value[index] & 0x4) == 0x4;
        }
    }
}
