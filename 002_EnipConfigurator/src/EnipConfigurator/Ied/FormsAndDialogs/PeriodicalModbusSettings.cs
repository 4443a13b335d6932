/*
 * Holds the settings for a periodic Modbus register request: a start address, a register count and
 * an interval, plus an enabled flag. It writes them out as a three-word configuration array and
 * reads them back from raw device bytes.
 */
using Ied.Protocols.Modbus;

namespace Ied
{
    public class PeriodicalModbusSettings
    {
        public bool Enabled { get; set; }

        public ushort StartingAddress { get; set; }

        /// <summary>
        /// Derived from the count with 16-bit wraparound. For example, start 100 and count 10 give
        /// 109; setting 109 restores count 10.
        /// </summary>
        public ushort EndingAddress
        {
            get { return (ushort)(this.StartingAddress + this.Count - 1); }
            set { this.Count = (ushort)(value - this.StartingAddress + 1); }
        }

        public ushort Count { get; set; }

        public ushort Interval { get; set; }

        public ushort[] GetConfigurationDataArray()
        {
            // Элементы массива располагаются в следующем порядке:
            // - Число запрашиваемых регистров;
            // - Начальный адрес регистров;
            // - Интервал запроса.
            var result = new ushort[3];
            result[0] = this.Count;
            result[1] = this.StartingAddress;
            // A disabled setting is sent with interval 0, while the count and start are still
            // sent.
            if (this.Enabled)
                result[2] = this.Interval;

            return result;
        }

        /// <summary>
        /// Reads count, start address and interval as consecutive 16-bit values at index, index+2
        /// and index+4. A zero count or interval keeps the previous property value but marks the
        /// setting disabled.
        /// </summary>
        internal void RestoreFromBinaryData(byte[] data, int index)
        {
            ushort count = ModbusBitConverter.ToUInt16(data, index);
            index += 2;
            this.StartingAddress = ModbusBitConverter.ToUInt16(data, index);
            index += 2;
            ushort interval = ModbusBitConverter.ToUInt16(data, index);
            index += 2;

            if (count > 0)
                this.Count = count;
            if (interval > 0)
                this.Interval = interval;

            this.Enabled = (count > 0) && (interval > 0);
        }
    }
}
