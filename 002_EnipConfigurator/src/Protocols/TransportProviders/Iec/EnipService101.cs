/*
 * Implements FT1.2 framing over a physical channel. Send builds a frame with RequestBuilder and
 * restarts a one-shot 15-second answer timer. ProcessData collects incoming bytes under a lock,
 * cuts out complete frames and passes each to AnalyzePacket. AnalyzePacket stops the timer and
 * raises ConfirmationReceived for a valid fixed-length frame, AnswerReceived with the decoded Asdu
 * for a valid variable-length frame, or BadConfirmationReceived for anything else. Physical
 * connect and failure events are passed on unchanged.
 */
namespace Ied {
    using System;
    using System.Collections.Generic;
    using System.Timers;
    using Ied.Protocols;
    using Ied.Protocols.FT12;
    using Ied.Protocols.Iec101;
    using SolvoZa;

    /// <summary>
    /// Транспорт сервисного порта в кадрах FT1.2 (МЭК 101) для последовательного порта и USB.
    /// Запрос передается кадром переменной длины, прибор подтверждает его кадром постоянной длины,
    /// ответ запрашивается кадром постоянной длины (SendConfirmation) и приходит кадром переменной длины.
    /// </summary>
    public class EnipService101 : EnipServiceTransportBase, IEnipServiceTransport
    {
        #region IEnipServiceTransport Members

        public event EventHandler<EnipServiceTransportEventArgs> AnswerReceived;
        public event EventHandler<EnipServiceTransportEventArgs> BadConfirmationReceived;
        public event EventHandler<EnipServiceTransportEventArgs> Connected;
        public event EventHandler<EnipServiceTransportEventArgs> ConnectionFailed;
        public event EventHandler<EnipServiceTransportEventArgs> ConfirmationReceived;
        public event EventHandler<EnipServiceTransportEventArgs> ResponseTimedOut;
        #endregion

        private const byte VariableLengthPacketHeader = 0x68;
        private const byte FixedLengthPacketHeader = 0x10;
        private const byte EndOfPacket = 0x16;
        private const int FixedLengthPacketLength = 5;

        private List<byte> buffer = new List<byte>();
        /// <summary>
        /// 15000 ms, set to fire once; if no frame arrives within that time after a send,
        /// ResponseTimedOut is raised once.
        /// </summary>
        private Timer answerTimer = new Timer(15000);

        public EnipService101(IEnipServicePhysical physical)
        {
            this.physical = physical;
            physical.DataReceived += new EventHandler<EnipServicePhysicalEventArgs>(ProcessData);
            physical.Connected += new EventHandler<EnipServicePhysicalEventArgs>(physical_Connected);
            physical.ConnectionFailed += new EventHandler<EnipServicePhysicalEventArgs>(physical_ConnectionFailed);

            answerTimer.AutoReset = false;
            answerTimer.Elapsed += new ElapsedEventHandler(answerTimer_Elapsed);
        }

        #region
        public void Connect()
        {
            // Bytes left from an earlier connection are discarded so they cannot start a frame.
            lock (buffer)
                buffer.Clear();
            physical.Connect();
        }

        public void Disconnect()
        {
            answerTimer.Stop();
            physical.Disconnect();
        }

        public void Resend()
        {
            answerTimer.Stop();
            answerTimer.Start();
            physical.Resend();
        }

        public void Send(Asdu asdu)
        {
            LastAsdu = asdu;
            // The ASDU is remembered so that SendLastAsdu can rebuild the frame; Resend instead
            // repeats the raw bytes held by the physical channel.
            Send(new RequestBuilder(asdu));
        }

        /// <summary>
        /// Запрашивает ответ, подтвержденный прибором (кадр постоянной длины).
        /// </summary>
        public void SendConfirmation()
        {
            Send(new RequestBuilder(new FixedLengthAsdu()));
        }

        public void SendLastAsdu()
        {
            Send(LastAsdu);
        }
        #endregion

        private void Send(IRequestBuilder request)
        {
            answerTimer.Stop();
            answerTimer.Start();
            physical.Send(request.GetBytes());
        }

        private void ProcessData(object sender, EnipServicePhysicalEventArgs e)
        {
            lock (buffer)
            {
                buffer.AddRange(e.Data);
                while (buffer.Count > 0)
                {
                    // Bytes that cannot start a frame are dropped one at a time until a start byte
                    // appears.
                    if (buffer[0] != FixedLengthPacketHeader && buffer[0] != VariableLengthPacketHeader)
                    {
                        buffer.RemoveAt(0);
                        continue;
                    }
                    if (buffer[0] == VariableLengthPacketHeader && buffer.Count < 2)
                        return;
                    // In a variable-length frame the byte after the start is L, the user data
                    // length, and the total length is L + 6 (start, L, L, start, checksum, end);
                    // e.g. L = 10 gives 16 bytes. A fixed-length frame is always 5 bytes.
                    int length = (buffer[0] == FixedLengthPacketHeader) ? FixedLengthPacketLength : buffer[1] + 6;
                    // An incomplete frame stays in the buffer until more bytes arrive.
                    if (buffer.Count < length)
                        return;
                    byte[] packet = buffer.GetRange(0, length).ToArray();
                    buffer.RemoveRange(0, length);
                    AnalyzePacket(packet);
                }
            }
        }

        private void AnalyzePacket(byte[] packet)
        {
            // Any complete frame, valid or not, stops the answer timer.
            answerTimer.Stop();
            // l is the user data length of a variable-length frame.
            int l = packet.Length - 6;
            // A fixed-length frame is valid when byte 4 is the end byte and byte 3 equals the byte
            // sum of bytes 1–2. A variable-length frame is valid when L is repeated, the second
            // start byte is present, there are at least 2 + ControlLength user bytes, the last
            // byte is the end byte, and the checksum matches the l bytes from offset 4.
            if (packet[0] == FixedLengthPacketHeader && packet[4] == EndOfPacket && packet[3] == ByteSum.CalcSum(packet, 1, 2))
            {
                if (ConfirmationReceived != null)
                    ConfirmationReceived(this, EnipServiceTransportEventArgs.Empty);
            }
            else if (packet[0] == VariableLengthPacketHeader && packet[2] == packet[1] && packet[3] == VariableLengthPacketHeader
                && l >= 2 + Asdu.ControlLength && packet[packet.Length - 1] == EndOfPacket && packet[packet.Length - 2] == ByteSum.CalcSum(packet, 4, l))
            {
                if (AnswerReceived != null)
                    AnswerReceived(this, new EnipServiceTransportEventArgs(new Asdu(packet, 6, l - 2)));
            }
            else if (BadConfirmationReceived != null)
                BadConfirmationReceived(this, EnipServiceTransportEventArgs.Empty);
        }

        void physical_Connected(object sender, EnipServicePhysicalEventArgs e)
        {
            if (Connected != null)
                Connected(this, EnipServiceTransportEventArgs.Empty);
        }

        void physical_ConnectionFailed(object sender, EnipServicePhysicalEventArgs e)
        {
            if (ConnectionFailed != null)
                ConnectionFailed(this, EnipServiceTransportEventArgs.Empty);
        }

        void answerTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (ResponseTimedOut != null)
                ResponseTimedOut(this, EnipServiceTransportEventArgs.Empty);
        }
    }
}
