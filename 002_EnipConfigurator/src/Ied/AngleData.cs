/*
 * Holds six angle quantities, three between phase voltages and three between each phase voltage
 * and its current, and derives them from a MeasurementData snapshot. Calculate returns a fresh
 * instance: if any of its seventeen input quantities has no value, the instance comes back
 * untouched with IsCalculated false, and otherwise all six values are filled and IsCalculated is
 * set. Voltage-to-voltage angles come from the law of cosines applied to two phase magnitudes and
 * a line magnitude. Voltage-to-current angles come from the arccosine of each phase's power
 * factor, signed by its reactive power. Results are in radians, and NaN or infinity is replaced
 * before storing.
 */
using System;

namespace Ied
{
    public class AngleData : QuantityCollection
    {
        public bool IsCalculated { get; private set; }

        public Quantity ABVoltageAngle { get; private set; }

        public Quantity ACVoltageAngle { get; private set; }

        public Quantity BCVoltageAngle { get; private set; }

        public Quantity AVoltageCurrentAngle { get; private set; }

        public Quantity BVoltageCurrentAngle { get; private set; }

        public Quantity CVoltageCurrentAngle { get; private set; }

        public AngleData()
        {
            ABVoltageAngle = new Quantity(QuantityDefinition.ABVoltageAngle);
            ACVoltageAngle = new Quantity(QuantityDefinition.CAVoltageAngle);
            BCVoltageAngle = new Quantity(QuantityDefinition.BCVoltageAngle);

            AVoltageCurrentAngle = new Quantity(QuantityDefinition.AVoltageCurrentAngle);
            BVoltageCurrentAngle = new Quantity(QuantityDefinition.BVoltageCurrentAngle);
            CVoltageCurrentAngle = new Quantity(QuantityDefinition.CVoltageCurrentAngle);

            // items exposes the quantities to the base collection in this order: AB, AC, BC, then
            // phases A, B, C.
            items = new[] { ABVoltageAngle, ACVoltageAngle, BCVoltageAngle, AVoltageCurrentAngle, BVoltageCurrentAngle, CVoltageCurrentAngle };
        }

        /// <summary>
        /// Rad180 is the fallback current angle when active power is not positive, and Rad360
        /// closes the voltage triangle.
        /// </summary>
        private static readonly float Rad180 = (float)Math.PI * 1;
        private static readonly float Rad90 = (float)Math.PI * 0.5f;
        private static readonly float Rad360 = (float)Math.PI * 2;

        public static AngleData Calculate(MeasurementData m)
        {
            var result = new AngleData();

            if (!AreValuesSet(
                m.FirstHarmonicPhaseAVoltage, m.FirstHarmonicPhaseBVoltage, m.FirstHarmonicPhaseCVoltage, m.LineVoltageAC, m.LineVoltageBC,
                m.FirstHarmonicPhaseAActivePower, m.FirstHarmonicPhaseBActivePower, m.FirstHarmonicPhaseCActivePower,
                m.FirstHarmonicPhaseAReactivePower, m.FirstHarmonicPhaseBReactivePower, m.FirstHarmonicPhaseCReactivePower,
                m.PhaseAPowerFactor, m.PhaseBPowerFactor, m.PhaseCPowerFactor,
                m.FirstHarmonicPhaseACurrent, m.FirstHarmonicPhaseBCurrent, m.FirstHarmonicPhaseCCurrent
            ))
            {
                return result;
            }

            var Ia = (float)m.FirstHarmonicPhaseACurrent.Value;
            var Ib = (float)m.FirstHarmonicPhaseBCurrent.Value;
            var Ic = (float)m.FirstHarmonicPhaseCCurrent.Value;

            var Ua = (float)m.FirstHarmonicPhaseAVoltage.Value;
            var Ub = (float)m.FirstHarmonicPhaseBVoltage.Value;
            var Uc = (float)m.FirstHarmonicPhaseCVoltage.Value;

            var Uab = (float)m.LineVoltageAC.Value;
            var Ubc = (float)m.LineVoltageBC.Value;

            var Pa = (float)m.FirstHarmonicPhaseAActivePower.Value;
            var Pb = (float)m.FirstHarmonicPhaseBActivePower.Value;
            var Pc = (float)m.FirstHarmonicPhaseCActivePower.Value;

            var Qa = (float)m.FirstHarmonicPhaseAReactivePower.Value;
            var Qb = (float)m.FirstHarmonicPhaseBReactivePower.Value;
            var Qc = (float)m.FirstHarmonicPhaseCReactivePower.Value;

            var Cosa = (float)m.PhaseAPowerFactor.Value;
            var Cosb = (float)m.PhaseBPowerFactor.Value;
            var Cosc = (float)m.PhaseCPowerFactor.Value;

            // Uca is the angle between the C and A phase voltages, taken against the LineVoltageAC
            // value; Ubc1 is the angle between the B and C phase voltages.
            var Uca = CalcLineLineVoltageAngle(Uc, Ua, Uab);
            var Ubc1 = CalcLineLineVoltageAngle(Ub, Uc, Ubc);

            var Uab1 = 0f;
            var Ia1 = 0f;
            var Ib1 = 0f;
            var Ic1 = 0f;

            // A zero phase voltage makes the divisor zero, and a cosine left outside [-1, 1] makes
            // Acos return NaN; both collapse to 0 here.
            if (IsInfinityOrNaN(Uca)) Uca = 0;
            if (IsInfinityOrNaN(Ubc1)) Ubc1 = 0;
            // The third angle closes the triangle to 2π only when both others are known, e.g.
            // 2.094 and 2.094 give 6.283 - 4.189 = 2.094; otherwise AB stays 0.
            if ((Uca != 0) && (Ubc1 != 0))
            {
                Uab1 = Rad360 - Uca - Ubc1;
            }

            // With no voltage or no current the power factor is not used, and the angle is left at
            // 0.
            if ((Ua != 0) && (Ia != 0))
            {
                Ia1 = (float)Math.Acos(Cosa);
            }

            if ((Ub != 0) && (Ib != 0))
            {
                Ib1 = (float)Math.Acos(Cosb);
            }

            if ((Uc != 0) && (Ic != 0))
            {
                Ic1 = (float)Math.Acos(Cosc);
            }

            // Acos returns a value in [0, π], but a power factor outside [-1, 1] yields NaN, which
            // becomes 0 for positive active power and π otherwise. A valid angle takes the sign of
            // the reactive power, e.g. a power factor of 0.5 with Qa < 0 gives -1.047, and with Qa
            // = 0 it stays positive.
            if (IsInfinityOrNaN(Ia1))
                Ia1 = (float)m.FirstHarmonicPhaseAActivePower.Value > 0 ? 0f : Rad180;
            else if (Qa != 0) Ia1 = Ia1 * Math.Sign(Qa);

            if (IsInfinityOrNaN(Ib1))
                Ib1 = (float)m.FirstHarmonicPhaseBActivePower.Value > 0 ? 0f : Rad180;
            else if (Qb != 0) Ib1 = Ib1 * Math.Sign(Qb);

            if (IsInfinityOrNaN(Ic1))
                Ic1 = (float)m.FirstHarmonicPhaseCActivePower.Value > 0 ? 0f : Rad180;
            else if (Qc != 0) Ic1 = Ic1 * Math.Sign(Qc);

            result.ABVoltageAngle.Value = Uab1;
            result.BCVoltageAngle.Value = Ubc1;
            result.ACVoltageAngle.Value = Uca;

            result.AVoltageCurrentAngle.Value = Ia1;
            result.BVoltageCurrentAngle.Value = Ib1;
            result.CVoltageCurrentAngle.Value = Ic1;

            result.IsCalculated = true;

            return result;
        }

        /// <summary>
        /// Returns false at the first quantity with a null value; an empty argument list returns
        /// true.
        /// </summary>
        private static bool AreValuesSet(params Quantity[] measurements)
        {
            foreach (var m in measurements)
            {
                if (m.Value == null)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Law of cosines, cos θ = (a² + b² - c²) / (2ab). For a = b = c = 100, cos θ = 0.5 · 10000
        /// / 10000 = 0.5, and the result is π/3 ≈ 1.047.
        /// </summary>
        private static float CalcLineLineVoltageAngle(float L1NVoltage, float L2NVoltage, float L1L2Voltage)
        {
            var cosTheta = 0.5 * (Math.Pow(L1NVoltage, 2) + Math.Pow(L2NVoltage, 2) - Math.Pow(L1L2Voltage, 2)) / (L1NVoltage * L2NVoltage);
            // Rounding noise just past ±1, such as 1.0001 which rounds to 1, is clamped so Acos
            // still returns 0 or π. Larger values such as 1.6 round to 2, stay unclamped and give
            // NaN.
            if ((cosTheta > 1) && ((Math.Round(cosTheta) == 1)))
                cosTheta = 1;
            else if ((cosTheta < -1) && ((Math.Round(cosTheta) == -1)))
                cosTheta = -1;

            return (float)Math.Acos(cosTheta);
        }

        private static bool IsInfinityOrNaN(float value)
        {
            return (float.IsNaN(value) || float.IsInfinity(value));
        }
    }
}
