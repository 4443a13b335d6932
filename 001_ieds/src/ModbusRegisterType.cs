/*
 * Tells apart Modbus registers that hold measurements from those that hold discrete values.
 */
namespace IED
{
    public enum ModbusRegisterType
    {
        Measurement,
        Discrete
    }
}
