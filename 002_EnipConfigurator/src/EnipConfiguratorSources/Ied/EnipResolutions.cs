/*
 * Pairs a current resolution with a voltage resolution and builds the static table of valid pairs.
 * The static constructor crosses two current entries with two voltage entries, so Resolutions
 * holds four pairs in the order 1000/10, 1000/40, 200/10, 200/40. The IndexOf overloads locate
 * entries by raw Value alone and ignore names. RestoreFromBinaryData overwrites the Current and
 * Voltage objects in place, so table entries must be cloned before being restored into. Operator
 * == compares values, while Equals and GetHashCode keep reference identity, so two clones are ==
 * but not Equals.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.ObjectModel;

namespace Ied
{
    [Serializable]
    public class EnipResolution
    {
        /// <summary>
        /// These constants act as the rated bases that Normalization is multiplied by in
        /// CurrentResolution and VoltageResolution.
        /// </summary>
        public const float RatedCurrent = 5.0f;
        public const float PhaseRatedVoltage = 57.7f;
        public const float LineRatedVoltage = 100.0f;

        public string Name { get; private set; }
        public CurrentResolution Current { get; private set; }
        public VoltageResolution Voltage { get; private set; }
        public static ReadOnlyCollection<EnipResolution> Resolutions { get; private set; }
        public static ReadOnlyCollection<CurrentResolution> CurrentResolutions { get; private set; }
        public static ReadOnlyCollection<VoltageResolution> VoltageResolutions { get; private set; }

        static EnipResolution()
        {
            /* доступные разрешения для обработки аналоговых вх-в */
            CurrentResolutions = new ReadOnlyCollection<CurrentResolution>(new CurrentResolution[] { new CurrentResolution("5А", 1000), new CurrentResolution("1А",200), });
            // With a voltage base of 10, the raw values 10 and 40 normalize to 1 and 4.
            VoltageResolutions = new ReadOnlyCollection<VoltageResolution>(
                new VoltageResolution[]{ 
                        new VoltageResolution("57,7В", "100В", 10),
                        new VoltageResolution("220В", "380В", 40)
                } 
            );

            // The outer loop runs over currents, so index 0 is 1000/10, the entry Reset clones.
            List<EnipResolution> rs = new List<EnipResolution>();
            foreach (CurrentResolution cr in CurrentResolutions)
                foreach (VoltageResolution vr in VoltageResolutions)
                    rs.Add(new EnipResolution(cr, vr));

            Resolutions = new ReadOnlyCollection<EnipResolution>(rs);
        }

        public static int IndexOf(CurrentResolution resolution)
        {
            for (int i = 0; i < CurrentResolutions.Count; i++)
                if (resolution.Value == CurrentResolutions[i].Value)
                    return i;

            return -1;
        }

        public static int IndexOf(VoltageResolution resolution)
        {
            for (int i = 0; i < VoltageResolutions.Count; i++)
                if (resolution.Value == VoltageResolutions[i].Value)
                    return i;

            return -1;
        }

        /// <summary>
        /// A match needs both raw values equal. A pair such as 1000/20 returns -1.
        /// </summary>
        public static int IndexOf(EnipResolution resolution)
        {
            for (int i = 0; i < Resolutions.Count; i++)
                if (resolution.Current.Value == Resolutions[i].Current.Value
                    && resolution.Voltage.Value == Resolutions[i].Voltage.Value)
                    return i;

            return -1;
        }

        /// <summary>
        /// The pair Name stays null here, although the parts get automatic names from their own
        /// constructors.
        /// </summary>
        public EnipResolution(ushort current, ushort voltage)
        {
            this.Current = new CurrentResolution(current);
            this.Voltage = new VoltageResolution(voltage);
        }

        public EnipResolution(CurrentResolution current, VoltageResolution voltage)
        {
            // A pair is named only when both parts carry names. A clone of 1000/10 gets the
            // automatic names "5А" and "58В", not the table's "57,7В", and its LineVoltageLabel is
            // null.
            if (!string.IsNullOrEmpty(current.Name) && !string.IsNullOrEmpty(voltage.Name))
                this.Name = current.Name + "; " + voltage.Name;

            this.Current = current;
            this.Voltage = voltage;
        }

        public void RestoreFromBinaryData(byte[] data, int index)
        {
            this.RestoreFromBinaryData(data, index, false);
        }

        public void RestoreFromBinaryData(byte[] data, int index, bool modbus)
        {
            // The current value is read at index and the voltage value at index+2, two bytes each.
            this.Current.RestoreFromBinaryData(data, index, modbus);
            index += 2;
            this.Voltage.RestoreFromBinaryData(data, index, modbus);
            index += 2;
        }

        public byte[] GetBytes()
        {
            byte[] res = new byte[4];

            int index = 0;
            // Always written in machine byte order; no Modbus variant exists for writing.
            BitConverter.GetBytes(this.Current.Value).CopyTo(res, 0);
            index += 2;

            BitConverter.GetBytes(this.Voltage.Value).CopyTo(res, 2);
            index += 2;

            return res;
        }

        public EnipResolution Clone()
        {
            return new EnipResolution(
                new CurrentResolution(this.Current.Value),
                new VoltageResolution(this.Voltage.Value)
            );
        }

        public override bool Equals(object obj)
        {
            // Reference equality, so Equals and == can disagree for equal-valued distinct objects.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(EnipResolution r1, EnipResolution r2)
        {
            if ((object)r1 == null)
                return (object)r2 == null;
            else if ((object)r2 == null)
                return false;

            // The casts select Resolution's operator ==, which compares Value rather than
            // references.
            if ((Resolution)r1.Current != (Resolution)r2.Current)
                return false;
            return (Resolution)r1.Voltage == (Resolution)r2.Voltage;
        }

        public static bool operator !=(EnipResolution r1, EnipResolution r2)
        {
            return !(r1 == r2);
        }
    }
}
