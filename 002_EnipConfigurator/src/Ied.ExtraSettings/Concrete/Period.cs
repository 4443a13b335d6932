/*
 * Stores a measurement period as a raw device value and a scaled value, linked by a multiplier
 * chosen from the measurement type.
 */
using System;

namespace Ied.ExtraSettings
{
    [Serializable()]
    public class Period
    {
        private UInt16 _realValue;
        private Single scaledValue;

        /// <summary>
        /// Тип измерения
        /// </summary>
        public MeasurementType MeasurementType { get; private set; }

        /// <summary>
        /// Коэффицент нормализации
        /// </summary>
        public Single Multiplier { get; private set; }

        /// <summary>
        /// Реальное значение
        /// </summary>
        public UInt16 RealValue
        {
            get { return _realValue; }
            set
            {
                _realValue = value;
                // Rounded to one decimal; for example, raw 50 with the Slow multiplier 0.256 gives
                // 12.8.
                scaledValue = (Single)Math.Round(_realValue * Multiplier, 1);
            }
        }

        /// <summary>
        /// Масштабное значение
        /// </summary>
        public Single ScaledValue
        {
            get { return scaledValue; }
            set
            {
                scaledValue = value;
                // Rounds the raw value up and keeps the scaled value as given, so the two can
                // disagree: a Slow scaled value of 13 gives raw 51, although 51 × 0.256 is 13.056.
                _realValue = (ushort)Math.Ceiling((scaledValue / Multiplier));
            }
        }

        public Period(MeasurementType measurementType, UInt16 realValue)
        {
            MeasurementType = measurementType;
            // Fast uses 0.2, Slow uses 0.256, and every other type uses 1.0.
            if (MeasurementType == Ied.MeasurementType.Fast)
                Multiplier = 0.2f;
            else if (MeasurementType == Ied.MeasurementType.Slow)
                Multiplier = 0.256f;
            else
                Multiplier = 1.0f;
            // Set after Multiplier so that the scaled value is computed with it.
            RealValue = realValue;
        }
    }
}
