/*
 * Order of 16-bit words in multiword Modbus values; LowFirst is zero, so it is the default.
 */
namespace IED.Protocols.Modbus
{
    public enum WordOrder
    {
        LowFirst,
        HighFirst
    }
}
