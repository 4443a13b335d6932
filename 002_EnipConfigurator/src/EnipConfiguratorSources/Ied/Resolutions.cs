/*
 * Keeps a raw resolution value clamped to 1..1000 at construction, with Normalization equal to
 * Value divided by BaseValue, rounded to three decimals. CurrentResolution uses base 1000 and
 * VoltageResolution base 10, deriving rated values and default names when constructed.
 * RestoreFromBinaryData replaces Value from two bytes in either byte order and recomputes only
 * Normalization. Operator == compares Value, while Equals stays reference-based.
 */
using System;

namespace Ied
{
    [Serializable]
    public class Resolution : IComparable<Resolution>
    {
        internal Resolution(string name, ushort value, ushort baseValue)
            : this(value, baseValue)
        {
            this.Name = name;
        }

        internal Resolution(ushort value, ushort baseValue)
        {
            // The value is a ushort, so "<= 0" means 0, which becomes 1. A value of 1500 is capped
            // at 1000.
            if (value <= 0)
                this.Value = 1;
            else if (value > 1000)
                this.Value = 1000;
            else
                this.Value = value;

            this.BaseValue = baseValue;
            this.UpdateNormalization();
        }

        public string Name { get; protected set; }
        public ushort Value { get; private set; }
        public float Normalization { get; private set; }
        protected ushort BaseValue { get; private set;}

        private void UpdateNormalization()
        {
            // For example, 200 / 1000 gives 0.2 and 40 / 10 gives 4.
            this.Normalization = (float)Math.Round((double)this.Value / this.BaseValue, 3);
        }

        public void RestoreFromBinaryData(byte[] data, int index)
        {
            RestoreFromBinaryData(data, index, false);
        }

        /// <summary>
        /// No clamping happens here, and derived RatedValue, PhaseRatedValue and Name are not
        /// recomputed. A current resolution built at 1000 and restored to 200 still reports
        /// RatedValue 5.
        /// </summary>
        public void RestoreFromBinaryData(byte[] data, int index, bool modbus)
        {
            if (!modbus)
            {
                this.Value = BitConverter.ToUInt16(data, index);
                index += 2;
            }
            else
            {
                this.Value = Ied.Protocols.Modbus.ModbusBitConverter.ToUInt16(data, index);
                index += 2;
            }

            this.UpdateNormalization();
        }

        #region IComparable<Resolution> Members

        public int CompareTo(Resolution other)
        {
            // The ushort difference always fits in an int, so its sign orders the values.
            return this.Value - other.Value;
        }

        #endregion

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(Resolution r1, Resolution r2)
        {
            if ((object)r1 == null)
                return (object)r2 == null;
            else if ((object)r2 == null)
                return false;

            return r1.Value == r2.Value;
        }

        public static bool operator !=(Resolution r1, Resolution r2)
        {
            return !(r1 == r2);
        }

        public static bool operator ==(Resolution r1, ushort r2)
        {
            // A null resolution is never equal to a number, so null != 5 is true.
            if ((object)r1 == null)
                return false;

            return r1.Value == r2;
        }

        public static bool operator !=(Resolution r1, ushort r2)
        {
            return !(r1 == r2);
        }
    }

    [Serializable]
    public class CurrentResolution : Resolution
    {
        internal const int CurrentBaseValue = 1000;

        internal CurrentResolution(ushort value) : base(value, CurrentBaseValue)
        {
            // A raw 200 normalizes to 0.2, and 5 × 0.2 rounds to 1, naming it "1А". A raw 1000
            // gives 5.
            this.RatedValue = (int)Math.Round(EnipResolution.RatedCurrent * this.Normalization); ;
            this.Name = this.RatedValue.ToString() + "А";
        }

        internal CurrentResolution(string name, ushort value) : this(value)
        {
            this.Name = name;
        }

        public int RatedValue { get; private set; }
    }

    [Serializable]
    public class VoltageResolution : Resolution
    {
        internal const int VoltageBaseValue = 10;

        internal VoltageResolution(ushort value) : base(value, VoltageBaseValue)
        {
            this.LineRatedValue = (int)Math.Round(EnipResolution.LineRatedVoltage * this.Normalization);
            this.PhaseRatedValue = (int)Math.Round(EnipResolution.PhaseRatedVoltage * this.Normalization);

            this.Name = this.PhaseRatedValue.ToString() + "В";
        }

        internal VoltageResolution(string name, string lineVoltageLabel, ushort value)
            : this(value)
        {
            // Replaces the automatic name. Only this constructor sets LineVoltageLabel.
            this.Name = name;
            this.LineVoltageLabel = lineVoltageLabel;
        }

        public int LineRatedValue { get; private set; }
        public int PhaseRatedValue { get; private set; }
        public string LineVoltageLabel { get; private set; }
    }
}
