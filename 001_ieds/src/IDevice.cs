/*
 * Contract for a device reached by port name, baud rate and address, with events for a successful
 * or failed connection.
 */
namespace IED
{
	public delegate void IDeviceEventHandler(IDevice sender);


    public interface IDevice
    {
        event IDeviceEventHandler Connected;
        event IDeviceEventHandler ConnectionFailed;


        string PortName { get; }
        int BaudRate { get; }
        /// <summary>
        /// Being a byte, the address ranges from 0 to 255.
        /// </summary>
        byte Address { get; }
        bool IsConnected { get; }


        void SetConnection(string portName, int baudRate, byte address);

        void Connect();
        void Disconnect();
    }
}
