/*
 * Picks the protocol a device speaks; FT3 is zero, so it is the default.
 */
namespace IED
{
    public enum ProtocolType
    {
        FT3,
        Modbus
    }
}
