/*
 * Holds a fixed table of 30 measurement groups, each built from an array of two or four
 * measurement ids, plus six discrete signals. The indexers, enumeration and id lookup all walk the
 * same groups array. SetMeasurementValue, NormalizeValues and RoundValues change the Value of the
 * Measurement objects in that array in place, so callers that hold those objects see the changes.
 * NormalizeValues multiplies on every call, so repeated calls compound.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace IED
{
    public class MeasurementData : IEnumerable
    {
        /// <summary>
        /// Number of measurements across all groups. It is counted once in the constructor and
        /// stays correct only because nothing in this class reassigns groups.
        /// </summary>
        int count = 0;

        /// <summary>
        /// Returns a whole group. An index outside 0..29 throws IndexOutOfRangeException.
        /// </summary>
        public MeasurementGroup this[int index]
        {
            get { return groups[index]; }
        }

        /// <summary>
        /// The first index picks the group, and the second is passed to that group's own indexer.
        /// </summary>
        public Measurement this[int groupIndex, int measurementIndex]
        {
            get { return groups[groupIndex][measurementIndex]; }
        }
        
        public Discrete[] Discretes
        {
            get { return discretes; }
        }

        public int Count
        {
            get { return count; }
        }
        
        MeasurementGroup[] groups = new MeasurementGroup[]
        {
            new MeasurementGroup(new int[] { 30, 134 }),
            new MeasurementGroup(new int[] { 12, 116, 3, 107 }),
            new MeasurementGroup(new int[] { 13, 117, 4, 108 }),
            new MeasurementGroup(new int[] { 14, 118, 5, 109 }),
            new MeasurementGroup(new int[] { 95, 147, 93, 145 }),
            new MeasurementGroup(new int[] { 9, 113, 0, 104 }),
            new MeasurementGroup(new int[] { 10, 114, 1, 105 }),
            new MeasurementGroup(new int[] { 11, 115, 2, 106 }),
            new MeasurementGroup(new int[] { 94, 146, 92, 144 }),
            new MeasurementGroup(new int[] { 83, 135 }),
            new MeasurementGroup(new int[] { 84, 136 }),
            new MeasurementGroup(new int[] { 85, 137 }),
            new MeasurementGroup(new int[] { 96, 148 }),
            new MeasurementGroup(new int[] { 24, 128, 18, 122 }),
            new MeasurementGroup(new int[] { 25, 129, 19, 123 }),
            new MeasurementGroup(new int[] { 26, 130, 20, 124 }),
            new MeasurementGroup(new int[] { 86, 138, 88, 140 }),
            new MeasurementGroup(new int[] { 27, 131, 21, 125 }),
            new MeasurementGroup(new int[] { 28, 132, 22, 126 }),
            new MeasurementGroup(new int[] { 29, 133, 23, 127 }),
            new MeasurementGroup(new int[] { 87, 139, 89, 141 }),
            new MeasurementGroup(new int[] { 15, 119, 6, 110 }),
            new MeasurementGroup(new int[] { 16, 120, 7, 111 }),
            new MeasurementGroup(new int[] { 17, 121, 8, 112 }),
            new MeasurementGroup(new int[] { 90, 142, 91, 143 }),
            new MeasurementGroup(new int[] { 76, 160 }),
            new MeasurementGroup(new int[] { 77, 161 }),
            new MeasurementGroup(new int[] { 78, 162 }),
            new MeasurementGroup(new int[] { 79, 163 }),
            new MeasurementGroup(new int[] { 81, 165 }),
        };

        /// <summary>
        /// Six TS discretes numbered 1 to 6. Discretes returns this same array, so callers set each
        /// Value directly on these objects.
        /// </summary>
        Discrete[] discretes = new Discrete[]
        {
            new Discrete(DiscreteType.TS, 1),
            new Discrete(DiscreteType.TS, 2),
            new Discrete(DiscreteType.TS, 3),
            new Discrete(DiscreteType.TS, 4),
            new Discrete(DiscreteType.TS, 5),
            new Discrete(DiscreteType.TS, 6),
        };

        public MeasurementData()
        {
            // Counts by enumerating every group. The cast throws InvalidCastException if a group
            // yields anything other than a Measurement.
            foreach (MeasurementGroup group in groups)
                foreach (Object item in group)
                {
                    Measurement m = (Measurement)item;
                    count++;
                }
        }

        /// <summary>
        /// Yields groups, not single measurements; reach measurements through nested loops or the
        /// two-index indexer.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return groups.GetEnumerator();
        }

        /// <summary>
        /// Linear search in group order that returns the first match, or null when no measurement
        /// has the id.
        /// </summary>
        public Measurement GetMeasurementById(int id)
        {
            foreach (MeasurementGroup group in groups)
                foreach (Measurement measurement in group)
                    if (measurement.Id == id)
                        return measurement;
            return null;
        }

        /// <summary>
        /// Does not stop at the first match: every measurement with the id receives the value, and
        /// an unknown id changes nothing.
        /// </summary>
        public void SetMeasurementValue(int id, float value)
        {
            foreach (MeasurementGroup group in groups)
                foreach (Measurement measurement in group)
                {
                    if (measurement.Id == id)
                        measurement.Value = value;
                }
        }

        /// <summary>
        /// Multiplies each value by the factor for its physical meaning; the three power kinds
        /// share powerMultiplier, and any other meaning is left as it is. For example, a current of
        /// 2.5 with currentMultiplier 40 becomes 100.
        /// </summary>
        public void NormalizeValues(float frequencyMultiplier, float currentMultiplier, float voltageMultiplier, float powerMultiplier, float cosineMultiplier, float temperatureMultiplier)
        {
            foreach (MeasurementGroup group in groups)
                foreach (Measurement measurement in group)
                {
                    // Every measurement needs a Definition here. A measurement whose id matched no
                    // register has a null Definition, and reading it throws
                    // NullReferenceException.
                    switch(measurement.Definition.PhysicalMeaning)
                    {
                        case PhysicalMeaning.Frequency:
                            measurement.Value *= frequencyMultiplier;
                            break;
                        case PhysicalMeaning.Current:
                            measurement.Value *= currentMultiplier;
                            break;
                        case PhysicalMeaning.Voltage:
                            measurement.Value *= voltageMultiplier;
                            break;
                        case PhysicalMeaning.ActivePower:
                        case PhysicalMeaning.ReactivePower:
                        case PhysicalMeaning.TotalPower:
                            measurement.Value *= powerMultiplier;
                            break;
                        case PhysicalMeaning.Cosine:
                            measurement.Value *= cosineMultiplier;
                            break;
                        case PhysicalMeaning.Temperature:
                            measurement.Value *= temperatureMultiplier;
                            break;
                    }
                }
        }

        public void RoundValues(int decimals)
        {
            foreach (MeasurementGroup group in groups)
                foreach (Measurement measurement in group)
                {
                        // The value is widened to double, rounded with Math.Round's default
                        // round-half-to-even rule, and cast back to float, so 2.5 with 0 decimals
                        // gives 2 and 3.5 gives 4. A decimals value outside 0..15 throws
                        // ArgumentOutOfRangeException.
                        measurement.Value = (float)Math.Round(measurement.Value, decimals);
                }
        }
    }
}
