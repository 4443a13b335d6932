/*
 * Transport contract that exchanges Asdu objects from the Iec101 namespace instead of raw bytes.
 * Each possible outcome of an exchange has its own event: answer, confirmation, bad confirmation
 * or response timeout.
 */
using System;
using Ied.Protocols.Iec101;

namespace Ied
{
	public interface IEnipServiceTransport
	{
		event EventHandler<EnipServiceTransportEventArgs> AnswerReceived;
		event EventHandler<EnipServiceTransportEventArgs> BadConfirmationReceived;
		event EventHandler<EnipServiceTransportEventArgs> Connected;
		event EventHandler<EnipServiceTransportEventArgs> ConnectionFailed;
		event EventHandler<EnipServiceTransportEventArgs> ConfirmationReceived;
		event EventHandler<EnipServiceTransportEventArgs> ResponseTimedOut;

		int BitRate { get; }
		bool IsConnected { get; }

		void Connect();
		void Disconnect();
		void Resend();
		/// <summary>
		/// Sends a new Asdu. SendLastAsdu and Resend take no argument, so the object must keep the
		/// last sent data itself.
		/// </summary>
		void Send(Asdu asdu);
		void SendConfirmation();
		void SendLastAsdu();
	}
}
