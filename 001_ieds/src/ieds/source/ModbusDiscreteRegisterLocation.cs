/*
 * Represents the positions of discrete signals in Modbus registers as a closed set of instances.
 * The constructor is private, so the only instances are Empty and the six input entries in
 * Registers. GetById turns a register code back into one of these, and ToString gives its display
 * label.
 */
using System;

namespace Ied
{
    public class ModbusDiscreteRegister               // Описание положения входов и выходов в модбас-регистрах.
    {
        public readonly ushort Id;

        public readonly DiscreteType DiscreteType;
        public readonly int Number;

        private ModbusDiscreteRegister(DiscreteType discreteType, int number, ushort id)
        {
            DiscreteType = discreteType;
            Number = number;
            Id = id;
        }
        

        public override string ToString()
        {
            // Inputs read "ТС" plus the number, and any other non-None type reads "ТУ" plus the
            // number, so the register with Id 12 shows as "ТС3". Empty shows "(пусто)".
            if (DiscreteType != DiscreteType.None)
                return (DiscreteType == DiscreteType.Input ? "ТС" : "ТУ") + Number;
            else return "(пусто)";
        }

        /// <summary>
        /// Empty has Number -1 and Id 5, which lies outside the 10–15 range used by Registers.
        /// </summary>
        public static readonly ModbusDiscreteRegister Empty = new ModbusDiscreteRegister(DiscreteType.None, -1, 5);

        /// <summary>
        /// Дискретные регистры прибора
        /// </summary>
        internal static readonly ModbusDiscreteRegister[] Registers =
            {
                new ModbusDiscreteRegister(DiscreteType.Input, 1, 10),
                new ModbusDiscreteRegister(DiscreteType.Input, 2, 11),
                new ModbusDiscreteRegister(DiscreteType.Input, 3, 12),
                new ModbusDiscreteRegister(DiscreteType.Input, 4, 13),
                new ModbusDiscreteRegister(DiscreteType.Input, 5, 14),
                new ModbusDiscreteRegister(DiscreteType.Input, 6, 15),
            };

        /// <summary>
        /// Возвращает дискретный регистр по его коду
        /// </summary>
        /// <param name="id">Код регистра</param>
        /// <returns>Дискретный регистр или null, если код неизвестен</returns>
        public static ModbusDiscreteRegister GetById(ushort id)
        {
            // Code 5 returns Empty, codes 10 to 15 return inputs 1 to 6, and any other code
            // returns null.
            if (id == Empty.Id) return Empty;
            foreach (ModbusDiscreteRegister register in Registers)
                if (register.Id == id) return register;
            return null;
        }

        /// <summary>
        /// == and != compare only Id and treat two nulls as equal, while Equals and GetHashCode
        /// keep reference behaviour from object.
        /// </summary>
        public static bool operator ==(ModbusDiscreteRegister d1, ModbusDiscreteRegister d2)
        {
            if ((object)d1 == null && (object)d2 == null) return true;
            if ((object)d1 == null || (object)d2 == null) return false;
            return d1.Id == d2.Id;
        }

        public static bool operator !=(ModbusDiscreteRegister d1, ModbusDiscreteRegister d2)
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
