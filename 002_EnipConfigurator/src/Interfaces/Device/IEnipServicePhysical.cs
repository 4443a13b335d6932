/*
 * Byte-level link contract. Raw byte arrays go out through Send, incoming data arrives through
 * DataReceived, and connection results are raised as events carrying EnipServicePhysicalEventArgs.
 */
using System;

namespace Ied
{
	public interface IEnipServicePhysical
	{
		event EventHandler<EnipServicePhysicalEventArgs> Connected;
		event EventHandler<EnipServicePhysicalEventArgs> ConnectionFailed;
		event EventHandler<EnipServicePhysicalEventArgs> DataReceived;
		
		int BitRate { get; }
		bool IsConnected { get; }

		void Connect();
		void Disconnect();
		void Send(byte[] data);
		void Resend();
	}
}
