/*
 * Keeps, for each physical meaning, the fixed scale factor that turns a raw integer reading into
 * its physical value, stored both as a float multiplier and as the matching integer divider. The
 * static constructor runs once, before any static member is first used, and builds one shared
 * instance per meaning. It also gathers them into a read-only list in a fixed order. Either
 * constructor takes one form of the factor and derives the other, so both properties always
 * describe the same scale.
 */
using System;
using System.Collections.ObjectModel;

namespace Ied
{
    public class Normalization
    {
        public PhysicalMeaning PhysicalMeaning { get; private set; }
        /// <summary>
        /// Multiplying a raw value by this gives the physical value; for example, 0.01 turns a raw
        /// 2305 into 23.05.
        /// </summary>
        public float Multiplier  { get; private set; }
        /// <summary>
        /// The integer reciprocal of Multiplier, for code that divides rather than multiplies; for
        /// example, 0.001 pairs with 1000.
        /// </summary>
        public UInt16 Divider  { get; private set; }

        public static Normalization Frequency { get; private set; }
        public static Normalization Current { get; private set; }
        public static Normalization Voltage { get; private set; }
        public static Normalization Power { get; private set; }
        public static Normalization ActivePower { get; private set; }
        public static Normalization ReactivePower { get; private set; }
        public static Normalization TotalPower { get; private set; }
        public static Normalization Temperature { get; private set; }
        public static Normalization Cosine { get; private set; }
        public static Normalization Discrete { get; private set; }

        public static Normalization Energy { get; private set; }
        public static Normalization ActiveEnergy { get; private set; }
        public static Normalization ReactiveEnergy { get; private set; }
        public static Normalization TotalEnergy { get; private set; }

        /// <summary>
        /// Holds the fourteen shared instances in declaration order: the measurement factors first,
        /// then Discrete, then the four energy factors.
        /// </summary>
        public static ReadOnlyCollection<Normalization> Coefficients { get; private set; }

        static Normalization()
        {
            Normalization.Frequency = new Normalization(PhysicalMeaning.Frequency, 0.001f);
            Normalization.Current = new Normalization(PhysicalMeaning.Current, 0.001f);
            Normalization.Voltage = new Normalization(PhysicalMeaning.Voltage, 0.01f);
            Normalization.Power = new Normalization(PhysicalMeaning.Power, 0.1f);
            Normalization.ActivePower = new Normalization(PhysicalMeaning.ActivePower, 0.1f);
            Normalization.ReactivePower = new Normalization(PhysicalMeaning.ReactivePower, 0.1f);
            Normalization.TotalPower = new Normalization(PhysicalMeaning.TotalPower, 0.1f);
            Normalization.Temperature = new Normalization(PhysicalMeaning.Temperature, 0.01f);
            Normalization.Cosine = new Normalization(PhysicalMeaning.Cosine, 0.001f);
            Normalization.Discrete = new Normalization(PhysicalMeaning.Discrete, 1f);

            Normalization.Energy = new Normalization(PhysicalMeaning.Energy, 0.1f);
            Normalization.ActiveEnergy = new Normalization(PhysicalMeaning.ActiveEnergy, 0.1f);
            Normalization.ReactiveEnergy = new Normalization(PhysicalMeaning.ReactiveEnergy, 0.1f);
            Normalization.TotalEnergy = new Normalization(PhysicalMeaning.TotalEnergy, 0.1f);

            Normalization.Coefficients = new ReadOnlyCollection<Normalization>(new Normalization[] 
            {
                Normalization.Frequency, Normalization.Current, Normalization.Voltage, 
                Normalization.Power, Normalization.ActivePower, Normalization.ReactivePower, Normalization.TotalPower,
                Normalization.Temperature,
                Normalization.Cosine,
                Normalization.Discrete,
                Normalization.Energy, Normalization.ActiveEnergy, Normalization.ReactiveEnergy, Normalization.TotalEnergy
           });
        }

        public Normalization(PhysicalMeaning physicalMeaning, float multiplier)
        {
            this.PhysicalMeaning = physicalMeaning;
            this.Multiplier = multiplier;
            // The factors are rounded because float reciprocals are inexact: 1 / 0.1f is about
            // 10.0000001 and rounds to 10, 0.01f gives 100, 0.001f gives 1000, and 1f gives 1.
            this.Divider = (UInt16)Math.Round(1 / multiplier);
        }

        public Normalization(PhysicalMeaning physicalMeaning, UInt16 divider)
        {
            this.PhysicalMeaning = physicalMeaning;
            this.Divider = divider;
            // Float division does not throw, so a divider of 0 yields a Multiplier of positive
            // infinity rather than an exception.
            this.Multiplier = 1 / (float)divider;
        }
    }
}
