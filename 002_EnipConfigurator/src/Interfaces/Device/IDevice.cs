/*
 * Device connection contract. Port, baud rate, address and IP address are settable, and the result
 * of Connect is reported through the Connected or ConnectionFailed event.
 */
using System;
using System.Net;

namespace Ied
{
	public interface IDevice
	{
		event EventHandler Connected;
		event EventHandler ConnectionFailed;

		bool IsConnected { get; }
		string ModelName { get; }
		string PortName { get; set; }
		int BaudRate { get; set; }
		byte Address { get; set; }
		IPAddress IPAddress { get; set; }

		void Connect();
		void Disconnect();
	}
}
