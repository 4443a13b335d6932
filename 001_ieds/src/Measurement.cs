using System;

namespace IED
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
            foreach (ModbusMeasurementRegisterLocation location in ModbusAddressConfiguration.Default.MeasurementRegisterLocations)
                if (location.Id == _id)
                {
                    this.definition = location.Definition;
                    this.measurementType = location.MeasurementType;
                    break;
                }
        }

        public override string ToString()
        {
            return Value.ToString("#.###");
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

        public bool Value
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
