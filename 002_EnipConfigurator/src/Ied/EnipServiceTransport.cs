/*
 * Abstract transport base that holds receive buffers, the last ASDU and a physical link. Its
 * BitRate and IsConnected read straight from that link.
 */
using Ied.Protocols;
using Ied.Protocols.Iec101;

namespace Ied
{
	public abstract class EnipServiceTransportBase
	{
		protected static int delayCoefficient = 8;
		/// <summary>
		/// Static initializers run in textual order, so this is 8 * 960000 = 7680000.
		/// </summary>
		protected static int connectTimeOutConstant = delayCoefficient * 960000;

		protected int ReceivedLength;
		protected int AnswerLength;
		protected byte[] IncomingData;
		protected byte[] temp;
		
		protected Asdu LastAsdu;

		protected IEnipServicePhysical physical;
		
		public int BitRate
		{
			get { return physical.BitRate; }
		}
		
		public bool IsConnected
		{
			get { return physical.IsConnected; }
		}
	}
}
