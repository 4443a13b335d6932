using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Ied;
using Ied.ExtraSettings;
using Ied.Protocols.Iec101;
using Ied.Protocols.Iec104;
using Xunit;

namespace EnipConfigurator.Tests
{
    public class ServiceLinkTests
    {
        /// <summary>
        /// Milliseconds; the limit for every wait in this class, including the socket read timeout.
        /// </summary>
        private const int Timeout = 20000;

        // Заглушка счетчика на сервисном порту: МЭК 104 на 127.0.0.1:2404 или FT1.2 на псевдотерминале PortName.
        internal sealed class Meter : IDisposable
        {
            private readonly Process socat;
            /// <summary>
            /// Temporary state file handed to every stub process; the pty link and the .service
            /// file are named after it.
            /// </summary>
            public readonly string State = Path.GetTempFileName();
            public string PortName { get { return State + ".tty"; } }

            public Meter(bool ethernet)
            {
                // чужая заглушка на этом порту приняла бы запись теста в свой файл состояния
                Assert.False(ethernet && Listening(), "127.0.0.1:2404 уже занят другим процессом");
                // For Ethernet, socat listens on 2404 and forks an EnipMeter process for each
                // connection, so every connection gets its own stub process working on the same
                // state file; for serial it creates a raw pty without echo linked at PortName.
                socat = Process.Start(new ProcessStartInfo("socat", string.Format("{0} \"exec:mono {1} {2} {3}\"",
                    ethernet ? "tcp-listen:2404,bind=127.0.0.1,reuseaddr,fork" : "pty,raw,echo=0,link=" + PortName,
                    Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EnipMeter.exe"), State, ethernet ? "iec104" : "ft12")) { UseShellExecute = false });
                // Waits up to 100 × 50 ms, about 5 s, for the listener to accept or the pty link
                // to appear; after that the test goes on regardless.
                for (int i = 0; i < 100 && !(ethernet ? Listening() : File.Exists(PortName)); i++)
                    Thread.Sleep(50);
            }

            private static bool Listening()
            {
                // Listening means a TCP connection to 2404 succeeds; a refused connection gives
                // false.
                try { using (new TcpClient("127.0.0.1", 2404)) return true; }
                catch (SocketException) { return false; }
            }

            public void Dispose()
            {
                // Kills socat only if it is still running, then waits for its exit before deleting
                // the state files.
                if (!socat.HasExited)
                    socat.Kill();
                socat.WaitForExit();
                File.Delete(State);
                File.Delete(State + ".service");
            }
        }

        private static void Wait(WaitHandle handle)
        {
            // The assertion fails with the message "нет ответа" when the handle is not set within
            // Timeout.
            Assert.True(handle.WaitOne(Timeout), "нет ответа");
        }

        // Окно сервисного порта до кнопки OK; возвращает строку состояния.
        private static string Run(EnipServicePortDialog dialog)
        {
            var ok = (Button)dialog.Controls.Find("btnOk", true)[0];
            dialog.Show();
            // DoEvents lets the dialog process its messages while waiting for OK to become
            // enabled, for at most Timeout; the status is read either way.
            for (var time = Stopwatch.StartNew(); !ok.Enabled && time.ElapsedMilliseconds < Timeout; Thread.Sleep(10))
                Application.DoEvents();
            string status = dialog.Controls.Find("lStatus", true)[0].Text;
            ok.PerformClick();
            return status;
        }

        // Когда откроется окно, для которого match истинно, выполняет над ним act (опрос таймером окна).
        private static void When(Func<Form, bool> match, Action<Form> act)
        {
            // A WinForms timer fires only when this thread pumps messages, for example while a
            // handler below shows its window.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f.Visible && match(f))
                    {
                        // Disposed before act so a window that stays open is not acted on twice;
                        // return stops the scan at the first match.
                        timer.Dispose();
                        act(f);
                        return;
                    }
            };
            timer.Start();
        }

        // Кнопка панели дополнительных настроек: окно сервисного порта до кнопки OK; возвращает строку состояния.
        private static string Run(ExtraSettingsPanel panel, string handler)
        {
            string status = null;
            // Matches only once OK is enabled, as in Run(dialog); status stays null if no such
            // window appears before the handler returns.
            When(f => f is EnipServicePortDialog && f.Controls.Find("btnOk", true)[0].Enabled, f =>
            {
                status = f.Controls.Find("lStatus", true)[0].Text;
                ((Button)f.Controls.Find("btnOk", true)[0]).PerformClick();
            });
            // The handler is non-public and takes sender and EventArgs; both are passed as null.
            typeof(ExtraSettingsPanel).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(panel, new object[2]);
            return status;
        }

        // Панель дополнительных настроек по Ethernet: чтение, введённый коэффициент по току, запись (на предупреждение,
        // что компьютер не клиент, - «Да»), чтение записанного.
        [Fact]
        public void PanelWritesTypedCoefficientOverIec104()
        {
            using (var meter = new Meter(true))
            {
                // Service over Ethernet to the loopback stub with ASDU address 1.
                var enip = new EnipFT3(null, "ЭНИП", 38400, 5) { ExtraSettingsEnabled = true, ServiceConnectionType = EnipServiceConnectionType.Ethernet, ServiceIPAddress = IPAddress.Loopback, ServiceAsduAddress = 1 };
                var panel = new ExtraSettingsPanel();
                panel.SetDevice(enip);
                Assert.Equal("Чтение конфигурации завершено", Run(panel, "btnRead_Click"));
                Assert.Equal(1000, enip.ExtraSettings.ModbusSettings.CurrentCoefficient);

                ((NumericUpDown)panel.Controls.Find("nudCurrentCoefficient", true)[0]).Value = 600;
                // The coefficient 600 typed just above replaces the 1000 read; this callback is
                // armed before the write so the warning box is answered Yes when it appears.
                When(f => f.GetType().Name == "MessageBoxForm", f => f.DialogResult = DialogResult.Yes);
                Assert.Equal("Запись конфигурации успешно завершена", Run(panel, "btnWrite_Click"));
                // The stub's .service file must hold more than one line after the write.
                Assert.True(File.ReadAllLines(meter.State + ".service").Length > 1);

                Assert.Equal("Чтение конфигурации завершено", Run(panel, "btnRead_Click"));
                Assert.Equal(600, enip.ExtraSettings.ModbusSettings.CurrentCoefficient);
            }
        }

        // Чтение конфигурации по RS-232 и запись по RS-485 (FT1.2) окном сервисного порта.
        [Fact]
        public void ServicePortDialogReadsAndWritesConfigurationOverFt12()
        {
            using (var meter = new Meter(false))
            {
                // Opened with only a port name and null, the dialog reads; opened with a baud rate
                // and settings, it writes them, as the statuses show.
                var dialog = new EnipServicePortDialog(meter.PortName, null);
                Assert.Equal("Чтение конфигурации завершено", Run(dialog));
                // Only ClientIP2 is changed; the reread must return it as the bytes 10, 0, 0, 2.
                dialog.ExtraSettings.ClientIP2.SetValue("10.0.0.2");
                Assert.Equal("Запись конфигурации успешно завершена", Run(new EnipServicePortDialog(meter.PortName, 9600, dialog.ExtraSettings)));

                dialog = new EnipServicePortDialog(meter.PortName, null);
                Assert.Equal("Чтение конфигурации завершено", Run(dialog));
                Assert.Equal(new byte[] { 10, 0, 0, 2 }, dialog.ExtraSettings.ClientIP2.Value);
            }
        }

        // Отказ прибора в записи строки, версия после очистки памяти, отсутствие прибора.
        [Fact]
        public void ServiceErrorsAreReported()
        {
            using (new Meter(true))
            {
                var service = new EnipService(IPAddress.Loopback, 1);
                var failed = new ManualResetEvent(false);
                bool reset = false;
                // The write starts as soon as the connection is up; the stub rejects the line,
                // HexDataWriteErrorOccurred fires, and no controller reset must follow.
                service.Connected += (s, e) => service.WriteHex(new[] { ":00000001FE" });
                service.HexDataWriteErrorOccurred += (s, e) => failed.Set();
                service.ControllerReset += (s, e) => reset = true;
                service.Connect();
                Wait(failed);
                Assert.False(reset);
                service.Disconnect();

                // A second connection to the same stub state must report an unknown version.
                service = new EnipService(IPAddress.Loopback, 1);
                var unknown = new ManualResetEvent(false);
                service.UnknownVersionEncountered += (s, e) => unknown.Set();
                service.Connect();
                Wait(unknown);
                service.Disconnect();
            }

            // Outside the using block the stub is stopped, so nothing listens on 2404 and the
            // connection fails.
            var refused = new EnipService(IPAddress.Loopback, 1);
            var connectionFailed = new ManualResetEvent(false);
            refused.ConnectionFailed += (s, e) => connectionFailed.Set();
            refused.Connect();
            Wait(connectionFailed);
        }

        private static byte[] Read(Stream stream, int count)
        {
            var bytes = new byte[count];
            // Stream.Read may return fewer bytes than asked, so reading repeats until count bytes
            // arrive; ReadTimeout bounds each call.
            for (int read = 0; read < count; )
                read += stream.Read(bytes, read, count - read);
            return bytes;
        }

        // Номера кадров I, подтверждение кадром S после 8 принятых и при отключении.
        [Fact]
        public void Iec104FramesAreNumberedAndConfirmed()
        {
            // The test plays the meter: it listens on 2404 and accepts the transport's connection.
            var listener = new TcpListener(IPAddress.Loopback, 2404);
            listener.Start();
            var transport = new EnipService104(IPAddress.Loopback);
            var connected = new ManualResetEvent(false);
            var answered = new AutoResetEvent(false);
            transport.Connected += (s, e) => connected.Set();
            transport.AnswerReceived += (s, e) => answered.Set();
            transport.Connect();
            using (TcpClient client = listener.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                stream.ReadTimeout = Timeout;
                // The transport opens with U-frame 0x07, STARTDT activation; replying 0x0B,
                // STARTDT confirmation, completes the connection.
                Assert.Equal(new byte[] { 0x68, 4, 0x07, 0, 0, 0 }, Read(stream, 6));
                stream.Write(new byte[] { 0x68, 4, 0x0B, 0, 0, 0 }, 0, 6);
                Wait(connected);

                byte[] asdu = new Asdu(1, COT.ActivationConfirm, SubFunction.ReadInfo).GetBytes();
                // Nine I-frames: the transport sends its n-th frame with N(S) = n and N(R) = n,
                // each encoded as n << 1; the test answers with N(S) = n and N(R) = n + 1.
                for (int n = 0; n < 9; n++)
                {
                    transport.Send(new Asdu(1, COT.Activation, SubFunction.ReadInfo));
                    byte[] frame = Read(stream, 6 + asdu.Length);
                    Assert.Equal(new byte[] { 0x68, (byte)(4 + asdu.Length), (byte)(n << 1), 0, (byte)(n << 1), 0 }, frame.Take(6));
                    byte[] answer = new byte[] { 0x68, (byte)(4 + asdu.Length), (byte)(n << 1), 0, (byte)((n + 1) << 1), 0 }.Concat(asdu).ToArray();
                    stream.Write(answer, 0, answer.Length);
                    Wait(answered);
                    // After the eighth answer (n = 7) the transport sends an S-frame, 0x01, with
                    // N(R) = 8 before the next I-frame.
                    if (n == 7)
                        Assert.Equal(new byte[] { 0x68, 4, 0x01, 0, 8 << 1, 0 }, Read(stream, 6));
                }

                transport.Disconnect();
                // On disconnect the ninth answer is acknowledged with an S-frame, N(R) = 9,
                // followed by 0x13, STOPDT activation.
                Assert.Equal(new byte[] { 0x68, 4, 0x01, 0, 9 << 1, 0, 0x68, 4, 0x13, 0, 0, 0 }, Read(stream, 12));
            }
            listener.Stop();
        }

        // Физический канал теста: запоминает отправленное, принимает данные по частям.
        private sealed class Link : IEnipServicePhysical
        {
            /// <summary>
            /// Each Send appends one frame, so Sent[0] and Sent[1] are the first two frames
            /// written.
            /// </summary>
            public readonly System.Collections.Generic.List<byte[]> Sent = new System.Collections.Generic.List<byte[]>();
            public event EventHandler<EnipServicePhysicalEventArgs> Connected, ConnectionFailed, DataReceived;
            public int BitRate { get { return 19200; } }
            public bool IsConnected { get { return true; } }
            public void Connect() { }
            public void Disconnect() { }
            public void Resend() { }
            public void Send(byte[] data) { Sent.Add(data); }
            /// <summary>
            /// Raises DataReceived synchronously, so the transport has handled the bytes when
            /// Receive returns.
            /// </summary>
            public void Receive(params byte[] data) { DataReceived(this, new EnipServicePhysicalEventArgs(data)); }
        }

        // Кадры FT1.2: запрос, опрос, подтверждение и ответ по частям и с помехой, ошибка контрольной суммы.
        [Fact]
        public void Ft12FramesAreBuiltAndChecked()
        {
            var link = new Link();
            var transport = new EnipService101(link);
            Asdu answer = null;
            int confirmations = 0, bad = 0;
            transport.AnswerReceived += (s, e) => answer = e.Asdu;
            transport.ConfirmationReceived += (s, e) => confirmations++;
            transport.BadConfirmationReceived += (s, e) => bad++;

            // Variable-length frame: 0x68, length 11 twice, 0x68, 11 bytes from control 0x43 to
            // the end of the ASDU, checksum, 0x16; the checksum is their byte sum, 0x43 + 1 + 0xA0
            // + 1 + 6 + 1 + 11 = 0xF7.
            transport.Send(new Asdu(1, COT.Activation, SubFunction.ReadInfo));
            // Fixed-length frame: 0x10, control 0x4A, address 1, checksum 0x4A + 1 = 0x4B, 0x16.
            transport.SendConfirmation();
            Assert.Equal(new byte[] { 0x68, 11, 11, 0x68, 0x43, 1, 0xA0, 1, 6, 0, 1, 0, 11, 0, 0, 0xF7, 0x16 }, link.Sent[0]);
            Assert.Equal(new byte[] { 0x10, 0x4A, 1, 0x4B, 0x16 }, link.Sent[1]);

            // A stray 0xFF before the start byte is skipped, and the fixed frame 0x10 0x20 1 0x21
            // 0x16 arrives split over two calls; 0x21 = 0x20 + 1, so it counts as one
            // confirmation.
            link.Receive(0xFF, 0x10, 0x20, 1);
            link.Receive(0x21, 0x16);
            Assert.Equal(1, confirmations);

            byte[] reply = { 0x68, 13, 13, 0x68, 0x08, 1, 0xA0, 1, 7, 0, 1, 0, 11, 0, 0, 5, 6, 0, 0x16 };
            // Checksum over the 13 bytes the length field covers, starting after the second 0x68.
            reply[17] = SolvoZa.ByteSum.CalcSum(reply, 4, 13);
            // Delivered in two parts, 7 bytes and 12, which the transport must join into one
            // answer.
            link.Receive(reply.Take(7).ToArray());
            link.Receive(reply.Skip(7).ToArray());
            Assert.Equal(COT.ActivationConfirm, answer.COT);
            Assert.Equal(SubFunction.ReadInfo, answer.SubFunction);
            // The data is the two bytes before the checksum.
            Assert.Equal(new byte[] { 5, 6 }, answer.Data);

            // A wrong checksum raises BadConfirmationReceived and does not count as a
            // confirmation.
            reply[17]++;
            link.Receive(reply);
            Assert.Equal(1, bad);
            Assert.Equal(1, confirmations);
        }

        // Кодирование APCI: 15-битные номера, кадры S и U, отбраковка неверной длины.
        [Fact]
        public void Iec104ApduIsEncodedAndAnalyzed()
        {
            var asdu = new Asdu(5, COT.Activation, SubFunction.ReadConfiguration, new byte[] { 3, 1 });
            // I-format control field: 300 << 1 = 600 = 0x0258, sent low byte first as 0x58 0x02;
            // 32770 exceeds 15 bits and wraps to 2, encoded as 2 << 1 = 4; the length byte counts
            // the four control bytes plus the ASDU.
            byte[] apdu = new Ied.Protocols.Iec104.RequestBuilder(new AcpiFormatI(300, 32770), asdu).GetBytes();
            Assert.Equal(new byte[] { 0x68, 15, 0x58, 0x02, 0x04, 0x00 }, apdu.Take(6));

            var analyzer = new AnswerAnalyzer(apdu);
            var acpi = (AcpiFormatI)analyzer.Acpi;
            Assert.Equal(300, acpi.SentNumber);
            // The received number comes back as 2, the value after wrapping.
            Assert.Equal(2, acpi.ReceivedNumber);
            Assert.Equal(SubFunction.ReadConfiguration, analyzer.Asdu.SubFunction);
            Assert.Equal(new byte[] { 3, 1 }, analyzer.Asdu.Data);

            var s = (AcpiFormatS)new AnswerAnalyzer(new Ied.Protocols.Iec104.RequestBuilder(new AcpiFormatS(200)).GetBytes()).Acpi;
            Assert.Equal(200, s.ReceivedNumber);
            // 0x83 is the U-frame TESTFR confirmation.
            var u = (AcpiFormatU)new AnswerAnalyzer(new byte[] { 0x68, 4, 0x83, 0, 0, 0 }).Acpi;
            Assert.Equal(AcpiFormatUCommand.TestConfirm, u.Command);

            // A length byte that no longer matches the frame makes the analyzer return no APCI.
            apdu[1]++;
            Assert.Null(new AnswerAnalyzer(apdu).Acpi);
            // An I-frame with a matching length but only two bytes after the control field is
            // rejected too.
            Assert.Null(new AnswerAnalyzer(new byte[] { 0x68, 6, 0, 0, 0, 0, 1, 1 }).Acpi);
        }
    }
}
