using System;
using System.Xml.Serialization;

namespace IED
{
    public class ModbusDiscreteRegisterLocation               // Описание положения входов и выходов в модбас-регистрах.
    {

        [XmlAttribute]
        public int Shift
        {
            get { return _shift; }
            set
            {
                _shift = value;
                if (_shift < 1) _shift = 1;
            }
        }
        int _shift = 1;

        [XmlAttribute]
        public ushort Id;

        public DiscreteType DiscreteType;
        public int Number;

        public ModbusDiscreteRegisterLocation()
        {
        }

        public ModbusDiscreteRegisterLocation(DiscreteType discreteType, int number, ushort id)
        {
            DiscreteType = discreteType;
            Number = number;
            Id = id;
        }
        

        public override string ToString()
        {
            if (DiscreteType != DiscreteType.None)
                return (DiscreteType == DiscreteType.TS ? "ТС" : "ТУ") + Number;
            else return "(пусто)";
        }

        public static ModbusDiscreteRegisterLocation Empty = new ModbusDiscreteRegisterLocation(DiscreteType.None, -1, 5);

        public static bool operator ==(ModbusDiscreteRegisterLocation d1, ModbusDiscreteRegisterLocation d2)
        {
            if ((object)d1 == null && (object)d2 == null) return true;
            if ((object)d1 == null || (object)d2 == null) return false;
            return d1.Id == d2.Id;
        }

        public static bool operator !=(ModbusDiscreteRegisterLocation d1, ModbusDiscreteRegisterLocation d2)
        {
            if ((object)d1 == null && (object)d2 == null) return false;
            if ((object)d1 == null || (object)d2 == null) return true;
            return d1.Id != d2.Id;
        }


        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
