/*
 * Abstract base for byte-stream parsers. OnRequest resets per-request state, after which Process
 * is fed received chunks and fills Data and CrcCheck.
 */
namespace Ied.Protocols
{
    public abstract class DataProcessor
    {
        protected int DataBlocksCount = 0;

        public abstract DataProcessResult Process(byte[] data);

        protected int ReceivedLength;
        protected int ResponseLength;

        public bool CrcCheck { get; protected set; }
        protected byte[] Buffer;
        protected byte[] Response;
        protected byte[] Request;

        public byte[] Data { get; protected set; }

        /// <summary>
        /// Call this before feeding a new request's chunks, since it discards any partial reply.
        /// </summary>
        public virtual void OnRequest(byte[] request)
        {
            Request = request;

            Buffer = null;
            Response = null;
            ResponseLength = 0;
            ReceivedLength = 0;
            CrcCheck = false;

            Data = null;
        }
    }
}
