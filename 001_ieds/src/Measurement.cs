/*
 * Holds one measured value and the state of one discrete signal. A Measurement looks up its
 * definition and measurement type once, in the constructor, by scanning
 * ModbusAddressConfiguration.BaseModelDefault.Measurements for a register with the same id. When
 * no register matches, both stay null. A Discrete builds its display name from its type and
 * number, and its state starts as null.
 */
using System;

namespace Ied
{
    public class Measurement
    {
        private int _id;

        QuantityDefinition definition;

        MeasurementType measurementType;

        public int Id
        {
            get { return _id; }
        }

        public QuantityDefinition Definition
        {
            get { return definition; }
        }

        public MeasurementType MeasurementType
        {
            get { return measurementType; }
        }

        public float Value
        {
            get;
            set;
        }

        public Measurement(int id)
        {
            _id = id;
            foreach (ModbusMeasurementRegister register in ModbusAddressConfiguration.BaseModelDefault.Measurements)
                if (register.Id == _id)
                {
                    this.definition = register.Definition;
                    this.measurementType = register.MeasurementType;
                    break;
                }
        }

        public override string ToString()
        {
            // Prints up to three decimals with no trailing zeros, using the current culture: 12.5
            // prints as "12.5" and 1.23456 as "1.235".
            return Value.ToString("0.###");
        }
    }

    public class Discrete
    {
        private DiscreteType _type;
        private int _number;
        
        public DiscreteType Type
        {
            get { return _type; }
        }

        public int Number
        {
            get { return _number; }
        }

        /// <summary>
        /// Название сигнала (ТС1, ТУ1...)
        /// </summary>
        public string Name
        {
            // Only DiscreteType.Input takes the first prefix; every other type takes the second.
            // The number follows with no padding, so Input number 3 gives ТС3.
            get { return (_type == DiscreteType.Input ? "ТС" : "ТУ") + _number; }
        }

        /// <summary>
        /// Состояние сигнала (null - неизвестно)
        /// </summary>
        public bool? Value
        {
            get;
            set;
        }

        public Discrete(DiscreteType type, int number)
        {
            _type = type;
            _number = number;
        }
    }
}
