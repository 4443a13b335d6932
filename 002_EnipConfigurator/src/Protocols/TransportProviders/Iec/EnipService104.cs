/*
 * Runs a framed session over a socket: outgoing ASDUs are wrapped in I-format frames that carry
 * send and receive sequence numbers, and incoming byte chunks are reassembled into length-prefixed
 * frames and dispatched by format (I, S or U). When the socket connects, the class asks for data
 * transfer to start; the start confirmation raises Connected and sends an ASDU that was queued
 * while disconnected. Five one-shot timers handle acknowledgement, answer, test-frame and
 * keep-alive timeouts. The timers share the sequence counters, the mode and the DataTransfer flag
 * with the frame handlers. The mode selects whether the object tracks its own unacknowledged sends
 * or batches acknowledgements for frames it receives.
 */
namespace Ied {
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Net.Sockets;
    using Ied.Protocols.Iec101;
    using Ied.Protocols;
    using Ied.Protocols.Iec104;
    using System.Net;
    using System.Threading;
    using System.Timers;

    public class EnipService104:EnipServiceTransportBase, IEnipServiceTransport
    {
        #region IEnipServiceTransport Members

        /// <summary>
        /// Only AnswerReceived carries event data (the received ASDU); every other event is raised
        /// with null arguments.
        /// </summary>
        public event EventHandler<EnipServiceTransportEventArgs> AnswerReceived;
        public event EventHandler<EnipServiceTransportEventArgs> BadConfirmationReceived;
        public event EventHandler<EnipServiceTransportEventArgs> Connected;
        public event EventHandler<EnipServiceTransportEventArgs> ConnectionFailed;
        public event EventHandler<EnipServiceTransportEventArgs> ConfirmationReceived;
        public event EventHandler<EnipServiceTransportEventArgs> ResponseTimedOut;
        #endregion

        private enum Mode { Receive = 0, Send = 1 }
        private int _k = 12, _w = 8;
        private Mode mode;
        private AcpiFormatI SentAcpi = new AcpiFormatI(0, 0);

        /// <summary>
        /// Intervals are in milliseconds. The constructor makes all five timers one-shot, so each
        /// must be restarted explicitly.
        /// </summary>
        private System.Timers.Timer forceConfirmTimer = new System.Timers.Timer(20), confirmApduTimer = new System.Timers.Timer(10000), answerApduTimer = new System.Timers.Timer(15000), testApduTimer = new System.Timers.Timer(15000), keepAliveTimer = new System.Timers.Timer(25000);
        int unconfirmedSent = 0, unconfirmedReceived = 0;
        ushort receivedNumber = 0;
        ushort sentNumber = 0;
        bool DataTransfer = false, SendOnConnect = false;


        public EnipService104(IPAddress ipAddress)
        {
            physical = new EnipServiceSocket(ipAddress);
            physical.DataReceived += new EventHandler<EnipServicePhysicalEventArgs>(ProcessData);
            physical.Connected += new EventHandler<EnipServicePhysicalEventArgs>(physical_Connected);
            physical.ConnectionFailed += new EventHandler<EnipServicePhysicalEventArgs>(physical_ConnectionFailed);

            forceConfirmTimer.AutoReset = false;
            // Shares the confirmation handler with confirmApduTimer, so it acts as a 20 ms version
            // of the same acknowledgement.
            forceConfirmTimer.Elapsed += new ElapsedEventHandler(confirmApduTimer_Elapsed);
            confirmApduTimer.AutoReset = false;
            confirmApduTimer.Elapsed += new ElapsedEventHandler(confirmApduTimer_Elapsed);
            answerApduTimer.AutoReset = false;
            answerApduTimer.Elapsed += new ElapsedEventHandler(answerApduTimer_Elapsed);
            testApduTimer.AutoReset = false;
            testApduTimer.Elapsed += new ElapsedEventHandler(testApduTimer_Elapsed);
            keepAliveTimer.AutoReset = false;
            keepAliveTimer.Elapsed += new ElapsedEventHandler(keepAliveTimer_Elapsed);
        }

        public void Connect()
        {
            // Numbering restarts from zero for every new connection, so frames from a previous
            // session are not counted.
            sentNumber = receivedNumber = 0;
            unconfirmedReceived = unconfirmedSent = 0;
            SentAcpi = new AcpiFormatI(0, 0);
            physical.Connect();
        }
        #region

        public void Disconnect()
        {
            // While data transfer is active, pending received frames are acknowledged and a stop
            // is requested; the socket is closed only later, when StopDTConfirm arrives and
            // Disconnect runs again with DataTransfer false.
            if (DataTransfer)
            {
                _sendConfirmation();
                Send(new AcpiFormatU(AcpiFormatUCommand.StopDTActivate));
            }
            else
                physical.Disconnect();
        }

        public void Resend()
        {
         }

        public void Send(Asdu asdu)
        {
            // LastAsdu is kept so that an ASDU sent while disconnected can be sent again after
            // StartDTConfirm.
            LastAsdu = asdu;
            if (physical.IsConnected)
            {
                answerApduTimer.Start();

                if (mode == Mode.Send)
                {
                    unconfirmedSent++;
                    confirmApduTimer.Start();
                }
                // The frame uses the current control field, which is then advanced. For example,
                // with send 3 and receive 5 the frame carries (3,5) and SentAcpi becomes (4,5).
                Send(new RequestBuilder(SentAcpi, asdu));
                sentNumber++;
                SentAcpi = new AcpiFormatI(sentNumber, SentAcpi.ReceivedNumber);
            }
            else
            {
                SendOnConnect = true;
                Connect();
            }
        }

        public void SendConfirmation()
        {
        }

        public void SendLastAsdu()
        {
        }

        public void SetReceiveMode(int w)
        {
            mode = Mode.Receive;
            _w = w;
        }

        public void SetSendMode(int k)
        {
            mode = Mode.Send;
            _k = k;
        }

        #endregion
        private void _sendConfirmation()
        {
            if (unconfirmedReceived > 0)
            {
                unconfirmedReceived = 0;
                // The counter is cleared before sending, so one S frame acknowledges every frame
                // received so far.
                Send(new AcpiFormatS(SentAcpi.ReceivedNumber));
            }
        }
        private void SendZeroByte()
        {
            physical.Send(new byte[] { 0 });
        }
        private void Send(Acpi acpi)
        {
            // A frame of unknown format is rejected with ArgumentException before anything is
            // written.
            if ((acpi.Format == AcpiFormat.Unknown))
                throw new ArgumentException();
            else if (acpi.Format == AcpiFormat.FormatU)
            {
                switch (((AcpiFormatU)acpi).Command)
                {
                    case AcpiFormatUCommand.StartDTActivate:
                    case AcpiFormatUCommand.StopDTActivate:
                    case AcpiFormatUCommand.TestActivate:
                        // Start, stop and test activations expect a reply. Any incoming frame
                        // stops testApduTimer in AnalyzeData, so if nothing arrives within 15 s
                        // the test timeout fires.
                        testApduTimer.Start();
                        break;
                }
            }
            Send(new RequestBuilder(acpi));
        }

        private void Send(IRequestBuilder request)
        {
            byte[] data = request.GetBytes();
            physical.Send(data);
        }

        /// <summary>
        /// Reassembles frames from arbitrary chunks: the second byte of a frame gives the length of
        /// the rest. For example, data[1]=4 gives AnswerLength 6. Partial state lives in temp,
        /// IncomingData and ReceivedLength across calls.
        /// </summary>
        private void ProcessData(object sender, EnipServicePhysicalEventArgs e)
        {
            byte[] data = e.Data;
            int length = data.Length;
            if (length == 0)
                return;
            if (IncomingData == null)
            {
                // A chunk shorter than two bytes cannot yet give the length byte, so it is
                // buffered in temp. Later chunks are appended until the combined buffer exceeds
                // four bytes.
                if (length < 2 || temp != null)
                {
                    if (temp == null)
                    {
                        temp = data;
                        return;
                    }
                    byte[] temp1 = new byte[temp.Length + length];
                    temp.CopyTo(temp1, 0);
                    data.CopyTo(temp1, temp.Length);
                    if (temp1.Length > 4)
                    {
                        temp = null;
                        data = temp1;
                        length = data.Length;

                    }
                    else
                    {
                        temp = temp1;
                        return;
                    }
                }
                if (length >= 2)
                {
                    // The expected frame length is sized here, and the bytes are then copied by
                    // the block below.
                    AnswerLength = data[1] + 2;
                    ReceivedLength = 0;
                    IncomingData = new byte[AnswerLength];
                }
            }
            if (IncomingData != null)
            {
                // The chunk ends at or before the frame boundary; the frame is analysed only once
                // all AnswerLength bytes are present.
                if (length + ReceivedLength <= AnswerLength)
                {
                    for (int i = 0; i < length; i++)
                        IncomingData[i + ReceivedLength] = data[i];
                    ReceivedLength += length;

                    if (ReceivedLength == AnswerLength)
                    {
                        AnalyzeData(IncomingData);
                        IncomingData = null;
                    }
                }
                else
                {
                    // The chunk spans past the frame end. For example, with AnswerLength 6,
                    // ReceivedLength 0 and a 10-byte chunk, six bytes complete the frame and the
                    // other four are fed back in as a new chunk.
                    int first = AnswerLength - ReceivedLength;
                    int i=0;
                    for (; i < first; i++)
                        IncomingData[i + ReceivedLength] = data[i];
                    AnalyzeData(IncomingData);
                    IncomingData = null;
                    //******************RECURSION************** 
                    int second=length -first;
                    byte[] remaining = new byte[second];
                   
                    for (i = 0; i < second; i++)
                        remaining[i] = data[i + first];
                    this.ProcessData(sender, new EnipServicePhysicalEventArgs(remaining));
                }
            }
        }

        private void AnalyzeData(byte[] data)
        {
            // Any complete frame counts as a reply to a pending start, stop or test activation.
            testApduTimer.Stop();
            AnswerAnalyzer analyser = new AnswerAnalyzer(data);
            if (analyser.Acpi == null)
            {
                // An unparsable frame returns before the keep-alive restart below.
                if (BadConfirmationReceived != null)
                    BadConfirmationReceived(this, null);
                return;
            }

            switch (analyser.Acpi.Format)
            {
                case AcpiFormat.FormatU:
                    OnApduReceived((AcpiFormatU)analyser.Acpi);
                    break;
                case AcpiFormat.FormatS:
                    OnApduReceived((AcpiFormatS)analyser.Acpi);
                    break;
                case AcpiFormat.FormatI:
                    OnApduReceived((AcpiFormatI)analyser.Acpi, analyser.Asdu);
                    break;
            }
            keepAliveTimer.Stop();
            // Restarting the timer makes the keep-alive test frame go out 25 s after the last
            // valid frame.
            keepAliveTimer.Start();
        }

        private void OnApduReceived(AcpiFormatU acpi)
        {
            switch (acpi.Command)
            {
                case AcpiFormatUCommand.StartDTActivate:
                    // A start requested by the peer is confirmed, but this side does not enter
                    // data transfer.
                    Send(new AcpiFormatU(AcpiFormatUCommand.StartDTConfirm));
                    break;

                case AcpiFormatUCommand.StartDTConfirm:
                    DataTransfer = true;
                    if (Connected != null)
                        Connected(this, null);

                    // This completes a Send that was issued while disconnected: the connection it
                    // triggered is now usable.
                    if (SendOnConnect)
                    {
                        SendOnConnect = false;
                        Send(LastAsdu);
                    }
                    break;

                case AcpiFormatUCommand.StopDTActivate:
                    Send(new AcpiFormatU(AcpiFormatUCommand.StopDTConfirm));
                    DataTransfer = false;
                    if (ConnectionFailed != null)
                        ConnectionFailed(this, null);
                    // With DataTransfer already false, Disconnect closes the socket directly.
                    Disconnect();
                    break;

                case AcpiFormatUCommand.StopDTConfirm:
                    DataTransfer = false;
                    Disconnect();
                    break;

                case AcpiFormatUCommand.TestActivate:
                    Send(new AcpiFormatU(AcpiFormatUCommand.TestConfirm));
                    break;
            }
        }

        private void OnApduReceived(AcpiFormatS acpi)
        {
            if (mode == Mode.Send)
            {
                confirmApduTimer.Stop();
            }
            // Outstanding sends are cleared only when the peer acknowledges everything. For
            // example, with sentNumber 4, S(4) clears them and S(3) does not.
            if (sentNumber == acpi.ReceivedNumber)
                unconfirmedSent = 0;
            SendZeroByte();

            if (ConfirmationReceived != null)
                ConfirmationReceived(this, null);
        }

        private void OnApduReceived(AcpiFormatI acpi, Asdu asdu)
        {
            if (mode == Mode.Receive)
            {
                forceConfirmTimer.Stop();
                confirmApduTimer.Stop();
            }
            if (asdu == null)
                throw new ArgumentNullException();

            // The acknowledgement number is one past the peer's send number. For example, an
            // incoming send number 7 makes later frames carry receive number 8.
            receivedNumber = acpi.SentNumber;
            SentAcpi = new AcpiFormatI((int)sentNumber, receivedNumber + 1);

            if (mode == Mode.Receive)
            {
                unconfirmedReceived++;
                // With the default _w of 8, the eighth unacknowledged frame triggers a 20 ms
                // confirmation; earlier frames wait up to 10 s.
                if (unconfirmedReceived >= _w)
                    forceConfirmTimer.Start();
                else
                    confirmApduTimer.Start();
            }
            // Sporadic ASDUs neither stop the answer timer nor raise AnswerReceived.
            if (asdu.COT == COT.Sporadic) //SPONT
                return;
            // The answer timeout is cancelled only once the peer has acknowledged every frame
            // sent.
            if (sentNumber == acpi.ReceivedNumber)
                answerApduTimer.Stop();
            if (AnswerReceived != null)
                AnswerReceived(this, new EnipServiceTransportEventArgs(asdu));
        }
        void physical_Connected(object sender, EnipServicePhysicalEventArgs e)
        {
            // Data transfer is requested as soon as the socket connects; Connected is raised only
            // on the peer's confirmation.
            Send(new AcpiFormatU(AcpiFormatUCommand.StartDTActivate));
        }

        void physical_ConnectionFailed(object sender, EnipServicePhysicalEventArgs e)
        {
            if (ConnectionFailed != null)
                ConnectionFailed(this, null);
        }

        void confirmApduTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // In receive mode, expiry sends the batched acknowledgement. In send mode, it means
            // the peer did not acknowledge within 10 s, and the session is closed.
            if (mode == Mode.Receive)
            {
                _sendConfirmation();
            }
            else if (mode == Mode.Send)
            {
                this.Disconnect();
            }
        }

        void answerApduTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (ResponseTimedOut != null)
                ResponseTimedOut(this, null);
        }
        void testApduTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Clearing DataTransfer makes a later Disconnect close the socket without a stop
            // request. Stopping answerApduTimer prevents a second ResponseTimedOut.
            DataTransfer = false;
            answerApduTimer.Stop();
            if (ResponseTimedOut != null)
                ResponseTimedOut(this, null);
        }

        void keepAliveTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The test activation also starts testApduTimer, so a silent peer causes a timeout 15
            // s later.
            Send(new AcpiFormatU(AcpiFormatUCommand.TestActivate));
        }
    }
}
