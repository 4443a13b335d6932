/*
 * Holds one set of a device's measured values as a fixed group of Quantity objects, each tied to
 * its QuantityDefinition, plus a fixed list of numbered discrete inputs and outputs.
 * MeasurementData creates every Quantity in its constructor and also gathers them into the
 * inherited items array. NormalizeValues walks that array and scales raw float readings by a
 * multiplier chosen from each definition's physical meaning. IsThreeWire checks the current and
 * voltage values to decide whether the readings fit a three-wire pattern. Quantity pairs a
 * definition with a boxed value, formats that value for display, and compares by physical meaning
 * and value through its operators.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ied
{
    /// <summary>
    /// Every Quantity property is created once in the constructor and, with private setters, is
    /// never replaced afterwards. Only the Value inside each Quantity changes, so code holding a
    /// reference to a property such as PhaseACurrent keeps seeing later updates.
    /// </summary>
    public class MeasurementData : QuantityCollection
    {
        public Quantity Frequency { get; private set; }
        public Quantity PhaseACurrent { get; private set; }
        public Quantity PhaseBCurrent { get; private set; }
        public Quantity PhaseCCurrent { get; private set; }
        public Quantity PhaseAVoltage { get; private set; }
        public Quantity PhaseBVoltage { get; private set; }
        public Quantity PhaseCVoltage { get; private set; }
        public Quantity LineVoltageAB { get; private set; }
        public Quantity LineVoltageAC { get; private set; }
        public Quantity LineVoltageBC { get; private set; }
        public Quantity PhaseAActivePower { get; private set; }
        public Quantity PhaseAReactivePower { get; private set; }
        public Quantity PhaseATotalPower { get; private set; }
        public Quantity PhaseBActivePower { get; private set; }
        public Quantity PhaseBReactivePower { get; private set; }
        public Quantity PhaseBTotalPower { get; private set; }
        public Quantity PhaseCActivePower { get; private set; }
        public Quantity PhaseCReactivePower { get; private set; }
        public Quantity PhaseCTotalPower { get; private set; }
        public Quantity AverageVoltage { get; private set; }
        public Quantity AverageCurrent { get; private set; }
        public Quantity AverageLinearVoltage { get; private set; }
        public Quantity ActivePower { get; private set; }
        public Quantity ReactivePower { get; private set; }
        public Quantity TotalPower { get; private set; }
        public Quantity Temperature { get; private set; }
        public Quantity PhaseAPowerFactor { get; private set; }
        public Quantity PhaseBPowerFactor { get; private set; }
        public Quantity PhaseCPowerFactor { get; private set; }
        public Quantity PowerFactor { get; private set; }
        public Quantity ActiveEnergyConsumed { get; private set; }
        public Quantity ActiveEnergyReturned { get; private set; }
        public Quantity ReactiveEnergyInductive { get; private set; }
        public Quantity ReactiveEnergyCapacitive { get; private set; }
        public Quantity FirstHarmonicPhaseACurrent { get; private set; }
        public Quantity FirstHarmonicPhaseBCurrent { get; private set; }
        public Quantity FirstHarmonicPhaseCCurrent { get; private set; }
        public Quantity FirstHarmonicPhaseAVoltage { get; private set; }
        public Quantity FirstHarmonicPhaseBVoltage { get; private set; }
        public Quantity FirstHarmonicPhaseCVoltage { get; private set; }
        public Quantity FirstHarmonicPhaseAActivePower { get; private set; }
        public Quantity FirstHarmonicPhaseAReactivePower { get; private set; }
        public Quantity FirstHarmonicPhaseATotalPower { get; private set; }
        public Quantity FirstHarmonicPhaseBActivePower { get; private set; }
        public Quantity FirstHarmonicPhaseBReactivePower { get; private set; }
        public Quantity FirstHarmonicPhaseBTotalPower { get; private set; }
        public Quantity FirstHarmonicPhaseCActivePower { get; private set; }
        public Quantity FirstHarmonicPhaseCReactivePower { get; private set; }
        public Quantity FirstHarmonicPhaseCTotalPower { get; private set; }
        public Quantity FirstHarmonicAverageVoltage { get; private set; }
        public Quantity FirstHarmonicAverageCurrent { get; private set; }
        public Quantity FirstHarmonicActivePower { get; private set; }
        public Quantity FirstHarmonicReactivePower { get; private set; }
        public Quantity FirstHarmonicTotalPower { get; private set; }
        public Quantity HalfAnHourActiveEnergyConsumed { get; private set; }
        public Quantity HalfAnHourActiveEnergyReturned { get; private set; }
        public Quantity HalfAnHourReactiveEnergyInductive { get; private set; }
        public Quantity HalfAnHourReactiveEnergyCapacitive { get; private set; }
        public Quantity TimeStamp { get; private set; }
        public Quantity TimeStampEnergy { get; private set; }
        /// <summary>
        /// The discretes are not part of the items array, so NormalizeValues and anything else that
        /// walks items never touches them.
        /// </summary>
        public ReadOnlyCollection<Discrete> Discretes { get; private set; }

        /// <summary>
        /// All properties must be assigned before the items array is built, because that array
        /// captures the references as they stand at that moment; building it first would fill it
        /// with nulls.
        /// </summary>
        public MeasurementData()
        {
            // Each Quantity starts with a null Value, except those whose definition type is
            // DateTime, which the Quantity constructor sets to the default DateTime.
            this.Frequency = new Quantity(QuantityDefinition.Frequency);
            this.PhaseACurrent = new Quantity(QuantityDefinition.PhaseACurrent);
            this.PhaseBCurrent = new Quantity(QuantityDefinition.PhaseBCurrent);
            this.PhaseCCurrent = new Quantity(QuantityDefinition.PhaseCCurrent);
            this.PhaseAVoltage = new Quantity(QuantityDefinition.PhaseAVoltage);
            this.PhaseBVoltage = new Quantity(QuantityDefinition.PhaseBVoltage);
            this.PhaseCVoltage = new Quantity(QuantityDefinition.PhaseCVoltage);
            this.LineVoltageAB = new Quantity(QuantityDefinition.LineVoltageAB);
            this.LineVoltageAC = new Quantity(QuantityDefinition.LineVoltageAC);
            this.LineVoltageBC = new Quantity(QuantityDefinition.LineVoltageBC);
            this.PhaseAActivePower = new Quantity(QuantityDefinition.PhaseAActivePower);
            this.PhaseAReactivePower = new Quantity(QuantityDefinition.PhaseAReactivePower);
            this.PhaseATotalPower = new Quantity(QuantityDefinition.PhaseATotalPower);
            this.PhaseBActivePower = new Quantity(QuantityDefinition.PhaseBActivePower);
            this.PhaseBReactivePower = new Quantity(QuantityDefinition.PhaseBReactivePower);
            this.PhaseBTotalPower = new Quantity(QuantityDefinition.PhaseBTotalPower);
            this.PhaseCActivePower = new Quantity(QuantityDefinition.PhaseCActivePower);
            this.PhaseCReactivePower = new Quantity(QuantityDefinition.PhaseCReactivePower);
            this.PhaseCTotalPower = new Quantity(QuantityDefinition.PhaseCTotalPower);
            this.AverageVoltage = new Quantity(QuantityDefinition.AverageVoltage);
            this.AverageCurrent = new Quantity(QuantityDefinition.AverageCurrent);
            this.AverageLinearVoltage = new Quantity(QuantityDefinition.AverageLinearVoltage);
            this.ActivePower = new Quantity(QuantityDefinition.ActivePower);
            this.ReactivePower = new Quantity(QuantityDefinition.ReactivePower);
            this.TotalPower = new Quantity(QuantityDefinition.TotalPower);
            this.Temperature = new Quantity(QuantityDefinition.Temperature);
            this.PhaseAPowerFactor = new Quantity(QuantityDefinition.PhaseAPowerFactor);
            this.PhaseBPowerFactor = new Quantity(QuantityDefinition.PhaseBPowerFactor);
            this.PhaseCPowerFactor = new Quantity(QuantityDefinition.PhaseCPowerFactor);
            this.PowerFactor = new Quantity(QuantityDefinition.PowerFactor);
            this.ActiveEnergyConsumed = new Quantity(QuantityDefinition.ActiveEnergyConsumed);
            this.ActiveEnergyReturned = new Quantity(QuantityDefinition.ActiveEnergyReturned);
            this.ReactiveEnergyInductive = new Quantity(QuantityDefinition.ReactiveEnergyInductive);
            this.ReactiveEnergyCapacitive = new Quantity(QuantityDefinition.ReactiveEnergyCapacitive);
            this.FirstHarmonicPhaseACurrent = new Quantity(QuantityDefinition.FirstHarmonicPhaseACurrent);
            this.FirstHarmonicPhaseBCurrent = new Quantity(QuantityDefinition.FirstHarmonicPhaseBCurrent);
            this.FirstHarmonicPhaseCCurrent = new Quantity(QuantityDefinition.FirstHarmonicPhaseCCurrent);
            this.FirstHarmonicPhaseAVoltage = new Quantity(QuantityDefinition.FirstHarmonicPhaseAVoltage);
            this.FirstHarmonicPhaseBVoltage = new Quantity(QuantityDefinition.FirstHarmonicPhaseBVoltage);
            this.FirstHarmonicPhaseCVoltage = new Quantity(QuantityDefinition.FirstHarmonicPhaseCVoltage);
            this.FirstHarmonicPhaseAActivePower = new Quantity(QuantityDefinition.FirstHarmonicPhaseAActivePower);
            this.FirstHarmonicPhaseAReactivePower = new Quantity(QuantityDefinition.FirstHarmonicPhaseAReactivePower);
            this.FirstHarmonicPhaseATotalPower = new Quantity(QuantityDefinition.FirstHarmonicPhaseATotalPower);
            this.FirstHarmonicPhaseBActivePower = new Quantity(QuantityDefinition.FirstHarmonicPhaseBActivePower);
            this.FirstHarmonicPhaseBReactivePower = new Quantity(QuantityDefinition.FirstHarmonicPhaseBReactivePower);
            this.FirstHarmonicPhaseBTotalPower = new Quantity(QuantityDefinition.FirstHarmonicPhaseBTotalPower);
            this.FirstHarmonicPhaseCActivePower = new Quantity(QuantityDefinition.FirstHarmonicPhaseCActivePower);
            this.FirstHarmonicPhaseCReactivePower = new Quantity(QuantityDefinition.FirstHarmonicPhaseCReactivePower);
            this.FirstHarmonicPhaseCTotalPower = new Quantity(QuantityDefinition.FirstHarmonicPhaseCTotalPower);
            this.FirstHarmonicAverageVoltage = new Quantity(QuantityDefinition.FirstHarmonicAverageVoltage);
            this.FirstHarmonicAverageCurrent = new Quantity(QuantityDefinition.FirstHarmonicAverageCurrent);
            this.FirstHarmonicActivePower = new Quantity(QuantityDefinition.FirstHarmonicActivePower);
            this.FirstHarmonicReactivePower = new Quantity(QuantityDefinition.FirstHarmonicReactivePower);
            this.FirstHarmonicTotalPower = new Quantity(QuantityDefinition.FirstHarmonicTotalPower);
            this.HalfAnHourActiveEnergyConsumed = new Quantity(QuantityDefinition.HalfAnHourActiveEnergyConsumed);
            this.HalfAnHourActiveEnergyReturned = new Quantity(QuantityDefinition.HalfAnHourActiveEnergyReturned);
            this.HalfAnHourReactiveEnergyInductive = new Quantity(QuantityDefinition.HalfAnHourReactiveEnergyInductive);
            this.HalfAnHourReactiveEnergyCapacitive = new Quantity(QuantityDefinition.HalfAnHourReactiveEnergyCapacitive);
            this.TimeStamp = new Quantity(QuantityDefinition.TimeStamp);
            this.TimeStampEnergy = new Quantity(QuantityDefinition.TimeStampEnergy);

            // Thirteen discretes: inputs numbered 1 to 5 and outputs numbered 1 to 8, wrapped
            // read-only so callers cannot add or remove entries.
            this.Discretes = new ReadOnlyCollection<Discrete>(new List<Discrete> { 
                new Discrete(DiscreteType.Input, 1), 
                new Discrete(DiscreteType.Input, 2), 
                new Discrete(DiscreteType.Input, 3), 
                new Discrete(DiscreteType.Input, 4),
                new Discrete(DiscreteType.Input, 5), 
                new Discrete(DiscreteType.Output, 1), 
                new Discrete(DiscreteType.Output, 2),
                new Discrete(DiscreteType.Output, 3), 
                new Discrete(DiscreteType.Output, 4), 
                new Discrete(DiscreteType.Output, 5), 
                new Discrete(DiscreteType.Output, 6), 
                new Discrete(DiscreteType.Output, 7), 
                new Discrete(DiscreteType.Output, 8)
            });

            // All sixty Quantity properties appear here exactly once, but not in declaration
            // order. Phase powers are grouped by kind across phases (A, B, C active, then
            // reactive, then total), AverageCurrent comes before AverageVoltage, and each
            // timestamp follows the group it goes with. Any code that walks items sees this order,
            // and a new property left out of this array is skipped by NormalizeValues.
            this.items = new Quantity[]
            {
                this.Frequency, 
                this.PhaseACurrent, 
                this.PhaseBCurrent, 
                this.PhaseCCurrent, 
                this.PhaseAVoltage, 
                this.PhaseBVoltage, 
                this.PhaseCVoltage,
                this.LineVoltageAB, 
                this.LineVoltageAC, 
                this.LineVoltageBC,
                this.PhaseAActivePower, 
                this.PhaseBActivePower, 
                this.PhaseCActivePower, 
                this.PhaseAReactivePower, 
                this.PhaseBReactivePower, 
                this.PhaseCReactivePower,
                this.PhaseATotalPower, 
                this.PhaseBTotalPower, 
                this.PhaseCTotalPower,
                this.AverageCurrent, 
                this.AverageVoltage, 
                this.AverageLinearVoltage, 
                this.ActivePower, 
                this.ReactivePower, 
                this.TotalPower, 
                this.PhaseAPowerFactor, 
                this.PhaseBPowerFactor, 
                this.PhaseCPowerFactor, 
                this.PowerFactor, 
                this.TimeStamp,
                this.ActiveEnergyConsumed, 
                this.ActiveEnergyReturned, 
                this.ReactiveEnergyInductive, 
                this.ReactiveEnergyCapacitive, 
                this.TimeStampEnergy, 
                this.HalfAnHourActiveEnergyConsumed, 
                this.HalfAnHourActiveEnergyReturned, 
                this.HalfAnHourReactiveEnergyInductive, 
                this.HalfAnHourReactiveEnergyCapacitive,
                this.Temperature,
                this.FirstHarmonicPhaseACurrent,
                this.FirstHarmonicPhaseBCurrent,
                this.FirstHarmonicPhaseCCurrent,
                this.FirstHarmonicPhaseAVoltage,
                this.FirstHarmonicPhaseBVoltage,
                this.FirstHarmonicPhaseCVoltage,
                this.FirstHarmonicPhaseAActivePower,
                this.FirstHarmonicPhaseBActivePower,
                this.FirstHarmonicPhaseCActivePower,
                this.FirstHarmonicPhaseAReactivePower,
                this.FirstHarmonicPhaseBReactivePower,
                this.FirstHarmonicPhaseCReactivePower,
                this.FirstHarmonicPhaseATotalPower,
                this.FirstHarmonicPhaseBTotalPower,
                this.FirstHarmonicPhaseCTotalPower,
                this.FirstHarmonicAverageCurrent,
                this.FirstHarmonicAverageVoltage, 
                this.FirstHarmonicActivePower, 
                this.FirstHarmonicReactivePower, 
                this.FirstHarmonicTotalPower
            };
        }

        /// <summary>
        /// Multiplies each float value in place by the factor for its physical meaning; for
        /// example, a voltage read as 2304 with voltageMultiplier 0.1 becomes about 230.4. Nothing
        /// records that scaling has happened, so a second call on the same readings applies each
        /// factor again. Call it once per fresh set of raw values.
        /// </summary>
        public void NormalizeValues(float frequencyMultiplier, float currentMultiplier,
            float voltageMultiplier, float powerMultiplier, float energyMultiplier, 
            float cosineMultiplier, float temperatureMultiplier)
        {
            float f;

            // Iterates only the items array, so the Discretes keep their state.
            foreach (var item in this.items)
            {
                // Null values and non-float types, such as the DateTime timestamps, are skipped.
                // The unboxing cast below needs the stored object to be a boxed float; a boxed
                // double or int would throw InvalidCastException.
                if (item.ValueType == typeof(float) && item.Value != null)
                {
                    f = (float)item.Value;

                    // All three power meanings share one factor and all three energy meanings
                    // share another. Any meaning not listed here leaves the value unchanged, and a
                    // NaN value stays NaN after multiplying.
                    switch (item.Definition.PhysicalMeaning)
                    {
                        case PhysicalMeaning.ActivePower:
                        case PhysicalMeaning.ReactivePower:
                        case PhysicalMeaning.TotalPower:
                            item.Value = f * powerMultiplier;
                            break;
                        case PhysicalMeaning.ActiveEnergy:
                        case PhysicalMeaning.ReactiveEnergy:
                        case PhysicalMeaning.TotalEnergy:
                            item.Value = f * energyMultiplier;
                            break;
                        case PhysicalMeaning.Voltage:
                            item.Value = f * voltageMultiplier;
                            break;
                        case PhysicalMeaning.Current:
                            item.Value = f * currentMultiplier;
                            break;
                        case PhysicalMeaning.Cosine:
                            item.Value = f * cosineMultiplier;
                            break;
                        case PhysicalMeaning.Frequency:
                            item.Value = f * frequencyMultiplier;
                            break;
                        case PhysicalMeaning.Temperature:
                            item.Value = f * temperatureMultiplier;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Decides from current and voltage readings whether the measurements fit the three-wire
        /// pattern. Exact float equality is used throughout, so values that differ only by rounding
        /// give false.
        /// </summary>
        public bool IsThreeWire()
        {
            // Each null reading becomes 0, so an unset value cannot be told apart from a measured
            // zero; any other non-null type throws on the cast.
            float PhaseBCurrent = (this.PhaseBCurrent.Value != null) ? (float)this.PhaseBCurrent.Value : 0;
            float PhaseAVoltage = (this.PhaseAVoltage.Value != null) ? (float)this.PhaseAVoltage.Value : 0;
            float PhaseBVoltage = (this.PhaseBVoltage.Value != null) ? (float)this.PhaseBVoltage.Value : 0;
            float PhaseCVoltage = (this.PhaseCVoltage.Value != null) ? (float)this.PhaseCVoltage.Value : 0;
            float LineVoltageAB = (this.LineVoltageAB.Value != null) ? (float)this.LineVoltageAB.Value : 0;
            float LineVoltageBC = (this.LineVoltageBC.Value != null) ? (float)this.LineVoltageBC.Value : 0;
            float LineVoltageAC = (this.LineVoltageAC.Value != null) ? (float)this.LineVoltageAC.Value : 0;

            // Any nonzero phase B current rules out the pattern at once.
            if (PhaseBCurrent != 0) return false;
            // When all six voltages are zero there is nothing to compare. Without this check the
            // equality test below would return true for an idle or unread device.
            if (PhaseAVoltage == 0 && LineVoltageAB == 0 && PhaseBVoltage == 0 && LineVoltageAC == 0 && PhaseCVoltage == 0 && LineVoltageBC == 0) return false;
            // Pairs phase A with line AB, phase B with line AC and phase C with line BC. Example:
            // phase B current 0, phase voltages 400, 400, 400 and line voltages AB 400, AC 400, BC
            // 400 give true; if phase C reads 0 while BC reads 400, the result is false.
            return (PhaseAVoltage == LineVoltageAB && PhaseBVoltage == LineVoltageAC && PhaseCVoltage == LineVoltageBC);
       }
    }

    /// <summary>
    /// Pairs a fixed QuantityDefinition with a value stored as object. The value's runtime type
    /// must match Definition.ValueType for the casts in DisplayValue, NormalizeValues and the
    /// comparison operators to succeed.
    /// </summary>
    public class Quantity
    {
        public QuantityDefinition Definition { get; private set; }
        /// <summary>
        /// Boxed reading whose type should match ValueType; null means no reading is set.
        /// </summary>
        public object Value { get; set; }
        /// <summary>
        /// Comes from the definition, so it is known even while Value is null.
        /// </summary>
        public Type ValueType { get { return this.Definition.ValueType; } }
        /// <summary>
        /// Produces display text: floats through ToString in the current culture, DateTimes in
        /// day.month.year order, bools as True or False, and an em dash in every other case.
        /// </summary>
        public string DisplayValue
        {
            get
            {
                if (this.Value != null)
                {
                    // A NaN float is shown as the dash rather than as NaN.
                    if (this.ValueType == typeof(float) && !float.IsNaN((float)this.Value))
                        return this.Value.ToString();
                    // The default DateTime set by the constructor counts as no reading and shows
                    // the dash. The millisecond format, which adds three digits after the seconds,
                    // is used only when the meaning is TimeStampWMilliseconds.
                    if (this.ValueType == typeof(DateTime) && (DateTime)this.Value != default(DateTime))
                    {
                        if (Definition.PhysicalMeaning == PhysicalMeaning.TimeStampWMilliseconds)
                        {
                            DateTime timeStamp = (DateTime)this.Value;
                            return timeStamp.ToString("dd.MM.yy HH:mm:ss.fff");
                        }
                        return ((DateTime)this.Value).ToString("dd.MM.yy HH:mm:ss");
                    }
                    // Any other value type, such as an int, falls through to the dash even when a
                    // value is set.
                    if (this.ValueType == typeof(bool)) return this.Value.ToString();
                }
                return "—";
            }
        }

        /// <summary>
        /// The definition is fixed here and cannot change later, so ValueType stays the same for
        /// the object's lifetime.
        /// </summary>
        public Quantity(QuantityDefinition definition)
        {
            this.Definition = definition;
            // DateTime quantities start at the default DateTime rather than null, and DisplayValue
            // treats that default as no reading.
            if (this.ValueType == typeof(DateTime)) Value = new DateTime();
        }

        /// <summary>
        /// Equals and GetHashCode keep object's reference identity, while the == operator below
        /// compares content. Two distinct Quantity objects can therefore be == yet not Equals, and
        /// hashed collections and Contains follow the identity rule.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// The same reference, including two nulls, is equal, and a single null operand is unequal.
        /// Otherwise the operands are equal when their physical meanings match and object.Equals
        /// finds their values equal, which also counts two null values as equal.
        /// </summary>
        public static bool operator ==(Quantity p1, Quantity p2)
        {
            if (ReferenceEquals(p1, p2)) return true;
            if (ReferenceEquals(p1, null) || ReferenceEquals(p2, null)) return false;
            // Values are compared as boxed objects, so a boxed float 5 and a boxed double 5 are
            // not equal.
            return (p1.Definition.PhysicalMeaning == p2.Definition.PhysicalMeaning) && Equals(p1.Value, p2.Value);
        }
        public static bool operator !=(Quantity p1, Quantity p2)
        {
            return !(p1 == p2);
        }
        /// <summary>
        /// Both operands must be non-null, because their Definition is read without a check.
        /// Quantities with different physical meanings are never greater or smaller than each
        /// other.
        /// </summary>
        public static bool operator >(Quantity p1, Quantity p2)
        {
            // The cast to float? gives null for a missing value, and a lifted comparison with null
            // is false. So comparing 5 with no value returns false for both > and <, while a value
            // boxed as another type throws InvalidCastException.
            return (p1.Definition.PhysicalMeaning == p2.Definition.PhysicalMeaning) && ((float?)p1.Value > (float?)p2.Value);
        }
        public static bool operator <(Quantity p1, Quantity p2)
        {
            return (p1.Definition.PhysicalMeaning == p2.Definition.PhysicalMeaning) && ((float?)p1.Value < (float?)p2.Value);
        }
    }
}
