/*
 * Decodes a device description from raw byte buffers and derives rated values, resolution and
 * scaling coefficients from them. RestoreFromBinaryData reads model, rated-value code, clock and
 * discrete flags, software version and serial number from fixed offsets. SetResolution and
 * SetCoefficients then refine the rated values and coefficients, reading either with BitConverter
 * or with ModbusBitConverter. SetCoefficients scales by RatedCurrent and RatedVoltage, so it must
 * run after SetResolution or RestoreFromBinaryData has set them. Name stays empty until
 * SetRatedValues or SetResolution marks the description as set, and Reset brings everything back
 * to defaults.
 */
using System;
using Ied.Protocols.Modbus;

namespace Ied
{
    public class EnipDescription
    {
        /// <summary>
        /// Gates Name. It is set by SetRatedValues and SetResolution and cleared only by Reset.
        /// </summary>
        bool descriptionSet;
        private EnipDiscreteType discreteType = EnipDiscreteType.Input3Output4;

        public uint SerialNumber { get; private set; }
        public int SoftVersion { get; private set; }
        public int RatedCurrent { get; private set; }
        public int RatedVoltage { get; private set; }
        public ushort CurrentCoefficient { get; private set; }
        public ushort VoltageCoefficient { get; private set; }
        public EnipResolution Resolution { get; private set; }

        public int WireCount {get ; private set;}
        public bool RealTimeClock { get; private set; }

        public bool CanChangeProtocol
        {
            // The Base model can always change protocol; the Extended model can only when its
            // software version is above 1. Any other model never can.
            get { return this.Model == EnipModel.Base || (this.Model == EnipModel.Extended && SoftVersion > 1); }
        }

        public bool SynchronizationAvailable
        {
            get { return this.SoftVersion > 2; }
        }

        public string Name
        {
            // For example, WireCount 4, RatedCurrent 5 and RatedVoltage 380 give the suffix
            // "45/380". A WireCount of 0 prints "x" in place of the wire digit.
            get { return this.descriptionSet ? string.Format( "ЭНИП-2-{0}{1}/{2}", WireCount != 0 ? WireCount.ToString() : "x", RatedCurrent, RatedVoltage) : string.Empty; }
        }

        public EnipModel Model { get; internal set;}

        public EnipDescription()
        {
            this.Reset();
        }

        internal void RestoreFromBinaryData(byte[] data)
        {
            // Needs at least 14 bytes. Byte 6 is the model, the high nibble of byte 7 is the
            // rated-value code, bits 7 and 6 of byte 8 are flags, byte 9 is the version, and bytes
            // 10–13 hold the serial.
            this.Model = (EnipModel)data[6];
            // Takes the high nibble. For example, 0x57 masks to 0x50, which divides to 5 and
            // selects the 5 A / 380 V case.
            this.SetRatedValues((int)(data[7] & 0xF0) / 0x10);
            this.RealTimeClock = (data[8] & 0x80) == 0x80;
            // Bit 6 is shifted down, so the enum value is always 0 or 1.
            this.discreteType = (EnipDiscreteType)((data[8] & 0x40) >> 6);
            this.SoftVersion = data[9];

            uint sn = BitConverter.ToUInt32(data, 10);
            // A serial of all ones means "not programmed" and is stored as 0.
            if (sn != 0xFFFFFFFF)
                this.SerialNumber = sn;
            else
                this.SerialNumber = 0;
        }

        internal void SetResolution(byte[] data, int index)
        {
            SetResolution(data, index, false);
        }

        internal void SetResolution(byte[] data, int index, bool modbus)
        {
            // A Modbus read forces SoftVersion to 5, which makes SynchronizationAvailable true and
            // lets an Extended model change protocol.
            if (modbus)
                SoftVersion = 5;

            // Overwrites the current value from bytes index..index+1 and the voltage value from
            // index+2..index+3 in place. This is why Reset stores a clone, not the shared table
            // entry.
            this.Resolution.RestoreFromBinaryData(data, index, modbus);
            // Integer division: a raw 1000 gives 5 A, 200 gives 1 A, and a value such as 300 also
            // gives 1.
            this.RatedCurrent = this.Resolution.Current.Value / 200;
            // A raw 40 maps to 380 V and 20 to 220 V. Every other value, including 10, falls
            // through to 100 V.
            if (this.Resolution.Voltage == 40)
                this.RatedVoltage = 380;
            else if (this.Resolution.Voltage == 20)
                this.RatedVoltage = 220;
            else
                this.RatedVoltage = 100;

            this.descriptionSet = true;
        }

        internal void SetWireCount(int wireCount)
        {
            WireCount = wireCount;
        }

        internal void SetCoefficients(byte[] data, int index)
        {
            SetCoefficients(data, index, false);
        }

        internal void SetCoefficients(byte[] data, int index, bool modbus)
        {
            // A 1 A device multiplies the current coefficient by 5, and a 380 V device divides the
            // voltage coefficient by 4. For example, raw 300 becomes 1500 and raw 400 becomes 100.
            int ic = this.RatedCurrent == 1 ? 5 : 1;
            int vc = this.RatedVoltage == 380 ? 4 : 1;

            ushort iCoefficient, uCoefficient;
            // Reads two consecutive 16-bit values, current first and then voltage. The index
            // advance stays local to this call.
            if (modbus)
            {
                iCoefficient = ModbusBitConverter.ToUInt16(data, index);
                index += 2;
                uCoefficient = ModbusBitConverter.ToUInt16(data, index);
                index += 2;
            }
            else
            {
                iCoefficient = BitConverter.ToUInt16(data, index);
                index += 2;
                uCoefficient = BitConverter.ToUInt16(data, index);
                index += 2;
            }

            // The product is cast back to ushort, so a result above 65535 wraps. For example,
            // 14000 × 5 = 70000 is stored as 4464.
            this.CurrentCoefficient = (ushort)(iCoefficient * ic);
            this.VoltageCoefficient = (ushort)(uCoefficient / vc);
        }

        internal void Reset()
        {
            this.descriptionSet = false;
            this.discreteType = EnipDiscreteType.Input3Output4;
            this.SerialNumber = 0;
            this.SoftVersion = 0;
            // Defaults come from EnipResolution's float constants cast to int: 5 A and 100 V.
            this.RatedCurrent = (int)EnipResolution.RatedCurrent;
            this.RatedVoltage = (int)EnipResolution.LineRatedVoltage;
            this.CurrentCoefficient = 1;
            this.VoltageCoefficient = 1;
            // A clone keeps later in-place RestoreFromBinaryData writes from altering the shared
            // static table entry (1000/10).
            this.Resolution = EnipResolution.Resolutions[0].Clone();
            this.WireCount = 0;
            this.RealTimeClock = false;
        }

        private void SetRatedValues(int ratedValuesType)
        {
            // Only codes 1, 2, 4 and 5 are explicit. Any other code, including 0 and 3, gets the
            // default of 4 wires, 100 V and 5 A.
            switch (ratedValuesType)
            {
                case 1: // 1-; 100;
                    this.WireCount = 4;
                    this.RatedVoltage = 100;
                    this.RatedCurrent = 1;
                    this.Resolution = new EnipResolution(200, 10);
                    break;

                case 2: // 1-; 220;
                    this.WireCount = 3;
                    this.RatedVoltage = 220;
                    this.RatedCurrent = 1;
                    this.Resolution = new EnipResolution(200, 20);
                    break;

                case 4: // 5-; 220;
                    this.WireCount = 3;
                    this.RatedVoltage = 220;
                    this.RatedCurrent = 5;
                    this.Resolution = new EnipResolution(1000, 20);
                    break;

                case 5: // 5-; 380;
                    this.WireCount = 4;
                    this.RatedVoltage = 380;
                    this.RatedCurrent = 5;
                    this.Resolution = new EnipResolution(1000, 40);
                    break;

                // default: 5-; 100;
                default:
                    this.WireCount = 4;
                    this.RatedVoltage = 100;
                    this.RatedCurrent = 5;
                    this.Resolution = new EnipResolution(1000, 10);
                    break;
            }

            this.descriptionSet = true;
        }
    }
}
