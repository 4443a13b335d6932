/*
 * Names the two physical links a device connection can use, RS485 or Ethernet.
 */
namespace IED
{
    public enum ConnectionPhysicalLayer
    {
        RS485,
        Ethernet
    }
}
