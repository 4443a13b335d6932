/*
 * Runs one connect-and-transfer session with a device through EnipService, opened over USB, serial
 * or IP, and shows its progress in a status label, a progress bar and an OK button. Load calls
 * Connect, and the Connected handler picks the direction: with extra settings it writes them,
 * starting with coefficients on version Third or later devices and then hex lines built by
 * HexIniConverter; without settings it reads hex lines and converts them into the ExtraSettings
 * property. Service events may come from other threads, so the UI helpers check InvokeRequired and
 * marshal to the form's thread. The form cannot be closed while connected until OK is clicked, and
 * OK is enabled only when a transfer ends or fails.
 */
using System;
using System.Windows.Forms;
using EnipConfigurator.Properties;
using SolvoZa;
using Ied;
using Ied.ExtraSettings;
using UsbHid;

namespace EnipConfigurator
{
    public partial class EnipServicePortDialog : Form
    {
        /// <summary>
        /// Created by each constructor, subscribed in InitializeEventHandlers and unsubscribed in
        /// FormClosing, so every handler below lives exactly as long as the open dialog.
        /// </summary>
        private EnipService enipService;

        /// <summary>
        /// Non-null means write mode. In read mode it is null until HexDataReceived fills it, and
        /// the caller reads the result through ExtraSettings.
        /// </summary>
        private ExtraSettings _extraSettings;
        public ExtraSettings ExtraSettings { get { return _extraSettings; } }

        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a pool thread; it is hooked in Initialize only
        /// when settings are given, and it moves the bar through the memory-clear phase.
        /// </summary>
        System.Timers.Timer memoryClearProgressTimer = new System.Timers.Timer();
        /// <summary>
        /// Number of progress-bar units given to the memory-clear phase; each constructor sets it
        /// together with the timer interval for its transport.
        /// </summary>
        private int memoryClearProgress;

        /// <summary>
        /// Line counter for status text; it is never reset, so it counts across the dialog's whole
        /// life.
        /// </summary>
        private int counter;
        /// <summary>
        /// okClicked and isConnected together decide whether FormClosing lets the form close.
        /// </summary>
        private bool okClicked;
        private bool isConnected;

        public EnipServicePortDialog(EnipUsb enipUsb, ExtraSettings extraSettings)
        {
            memoryClearProgress = 52;
            memoryClearProgressTimer.Interval = 70;
            enipService = new EnipService(enipUsb);
            Initialize(extraSettings);
        }

        public EnipServicePortDialog(string portName, ExtraSettings extraSettings)
        {
            memoryClearProgress = 52;
            memoryClearProgressTimer.Interval = 70;
            // Serial transport with a fixed 19200 baud rate and even parity; the next constructor
            // takes the baud rate from the caller and uses no parity.
            enipService = new EnipService(portName, 19200, System.IO.Ports.Parity.Even);
            Initialize(extraSettings);
        }

        public EnipServicePortDialog(string portName, Int32 baudRate, ExtraSettings extraSettings)
        {
            memoryClearProgress = 52;
            memoryClearProgressTimer.Interval = 70;
            enipService = new EnipService(portName, baudRate, System.IO.Ports.Parity.None);
            Initialize(extraSettings);
        }

        /// <summary>
        /// The IP transport gets a larger memory-clear block and a shorter timer interval than the
        /// USB and serial constructors.
        /// </summary>
        public EnipServicePortDialog(System.Net.IPAddress ipAddress, Byte stationAddress, ExtraSettings extraSettings)
        {
            memoryClearProgress = 267;
            memoryClearProgressTimer.Interval = 15;
            enipService = new EnipService(ipAddress, stationAddress);
            Initialize(extraSettings);
        }

        /// <summary>
        /// Must run after enipService is assigned, because InitializeEventHandlers subscribes to
        /// it.
        /// </summary>
        private void Initialize(ExtraSettings extraSettings)
        {
            InitializeComponent();
            InitializeEventHandlers();

            if (extraSettings != null)
            {
                _extraSettings = extraSettings;
                memoryClearProgressTimer.Elapsed += new System.Timers.ElapsedEventHandler(memoryClearProgressTimer_Elapsed);
            }
        }

        private void InitializeEventHandlers()
        {
            enipService.Connected += new EventHandler(enipService_Connected);
            enipService.ConnectionFailed += new EventHandler(enipService_ConnectionFailed);
            enipService.UnknownVersionEncountered += new EventHandler(enipService_UnknownVersionEncountered);
            enipService.HexLineReceived += new EventHandler(enipService_HexLineReceived);
            enipService.HexDataReceived += new EventHandler(enipService_HexDataReceived);
            enipService.CoefficientsWritten += new EventHandler(enipService_CoefficientsWritten);
            enipService.CoefficientsWriteError += new EventHandler(enipService_CoefficientsWriteError);
            enipService.MemoryCleared += new EventHandler(enipService_MemoryCleared);
            enipService.HexLineWritten += new EventHandler(enipService_HexLineWritten);
            enipService.ControllerReset += new EventHandler(enipService_ControllerReset);
            enipService.HexDataWritten += new EventHandler(enipService_HexDataWritten);
            enipService.HexDataWriteErrorOccurred += new EventHandler(enipService_HexDataWriteErrorOccurred);
            enipService.CorruptDataReported += new EventHandler(enipService_CorruptDataReported);
        }

        /// <summary>
        /// Uses the blocking Invoke, so the new maximum is in place before this returns and before
        /// any later queued value change runs.
        /// </summary>
        private void SetProgressBarMaximum(Int32 value)
        {
            if (InvokeRequired)
                Invoke(new Int32Callback(SetProgressBarMaximum), value);
            else
                progressBar.Maximum = value;
        }

        private void SetProgressBarValue(Int32 value)
        {
            if (InvokeRequired)
                BeginInvoke(new Int32Callback(SetProgressBarValue), value);
            else
                progressBar.Value = value;
        }

        private void IncreaseProgressBarValue()
        {
            IncreaseProgressBarValue(1);
        }

        /// <summary>
        /// An increment that would pass Maximum is dropped, not clamped: with Value 53 and Maximum
        /// 54, adding 2 leaves 53. ObjectDisposedException is swallowed when the form is already
        /// gone.
        /// </summary>
        private void IncreaseProgressBarValue(Int32 value)
        {
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new Int32Callback(IncreaseProgressBarValue), value);
                }
                catch (ObjectDisposedException)
                {
                }
            }
            else if (progressBar.Value + value <= progressBar.Maximum)
                progressBar.Value = progressBar.Value + value;
        }

        /// <summary>
        /// Queued with BeginInvoke; if the form is disposed, the message is dropped silently.
        /// </summary>
        private void SetStatusMessage(String message)
        {
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new StringCallback(SetStatusMessage), message);
                }
                catch (ObjectDisposedException)
                {
                }
            }
            else
                lStatus.Text = message;
        }

        /// <summary>
        /// Only the off-thread path disconnects the service before queueing the enable; called on
        /// the UI thread, it just enables the button.
        /// </summary>
        private void EnableOkButton()
        {
            if (InvokeRequired)
            {
                enipService.Disconnect();
                BeginInvoke(new MethodInvoker(EnableOkButton));
            }
            else
                btnOk.Enabled = true;
        }

        /// <summary>
        /// Writes lStatus directly, so it must run on the UI thread, as it does from Load.
        /// </summary>
        private void ConnectionErrorOccured(String message)
        {
            lStatus.Text = message;
            EnableOkButton();
        }

        /// <summary>
        /// Sets the memory-clearing status first, then hands the converter's hex lines from
        /// _extraSettings to the service.
        /// </summary>
        private void WriteHex()
        {
            var hexIniConverter = new HexIniConverter(_extraSettings);
            SetStatusMessage("Очистка памяти ЭНИП");
            enipService.WriteHex(hexIniConverter.MakeHexLines());
        }

        /// <summary>
        /// Any exception from Connect becomes a status message and an enabled OK, so the dialog can
        /// still be closed; an access error names the port.
        /// </summary>
        private void EnipServicePortDialog_Load(Object sender, EventArgs e)
        {
            try
            {
                enipService.Connect();
            }
            catch (UnauthorizedAccessException)
            {
                ConnectionErrorOccured(String.Format(Resources.PortUnauthorizedAccess, enipService.PortName));
            }
            catch
            {
                ConnectionErrorOccured(Resources.PortException);
            }
        }

        /// <summary>
        /// While connected and OK not clicked, closing is cancelled; with no control box, OK is
        /// then the only way out. Otherwise the service is disconnected and every handler removed
        /// so it can no longer call into this form.
        /// </summary>
        private void EnipServicePortDialog_FormClosing(Object sender, FormClosingEventArgs e)
        {
            if (isConnected && !okClicked)
            {
                e.Cancel = true;
            }
            else
            {
                enipService.Disconnect();

                enipService.Connected -= new EventHandler(enipService_Connected);
                enipService.ConnectionFailed -= new EventHandler(enipService_ConnectionFailed);
                enipService.UnknownVersionEncountered -= new EventHandler(enipService_UnknownVersionEncountered);
                enipService.HexLineReceived -= new EventHandler(enipService_HexLineReceived);
                enipService.HexDataReceived -= new EventHandler(enipService_HexDataReceived);
                enipService.CoefficientsWritten -= new EventHandler(enipService_CoefficientsWritten);
                enipService.CoefficientsWriteError -= new EventHandler(enipService_CoefficientsWriteError);
                enipService.MemoryCleared -= new EventHandler(enipService_MemoryCleared);
                enipService.HexLineWritten -= new EventHandler(enipService_HexLineWritten);
                enipService.ControllerReset -= new EventHandler(enipService_ControllerReset);
                enipService.HexDataWritten -= new EventHandler(enipService_HexDataWritten);
                enipService.HexDataWriteErrorOccurred -= new EventHandler(enipService_HexDataWriteErrorOccurred);
                enipService.CorruptDataReported -= new EventHandler(enipService_CorruptDataReported);
            }
        }

        private void btnOk_Click(Object sender, EventArgs e)
        {
            okClicked = true;
            Close();
        }

        /// <summary>
        /// Steps the bar by one unit per tick until it reaches memoryClearProgress, then stops the
        /// timer itself.
        /// </summary>
        private void memoryClearProgressTimer_Elapsed(Object sender, System.Timers.ElapsedEventArgs e)
        {
            if (progressBar.Value < memoryClearProgress)
            {
                IncreaseProgressBarValue();
            }
            else
                memoryClearProgressTimer.Stop();
        }

        /// <summary>
        /// Sets the bar maximum to the memory-clear block plus 2 in write mode, leaving room for
        /// the single steps added by ControllerReset and HexDataWritten, plus HexLines.Length as
        /// read at the end; with 52 and 100 lines that is 154. In read mode the maximum is just the
        /// line count.
        /// </summary>
        private void enipService_Connected(Object sender, EventArgs e)
        {
            isConnected = true;
            SetStatusMessage("Подключение к устройству установлено");
            System.Threading.Thread.Sleep(500);
            Int32 maxValue = 0;
            if (_extraSettings != null)
            {
                maxValue = memoryClearProgress + 2;
                // The detected device version is copied into the settings before they are synced
                // or converted.
                _extraSettings.EnipVersion = enipService.EnipVersion;
                memoryClearProgressTimer.Start();
                // The old coefficients are kept so the user is told only when Sync actually
                // changed either value.
                if (enipService.EnipVersion >= EnipTopBoardVersion.Third)
                {
                    UInt16 currentCoefficient = _extraSettings.ModbusSettings.CurrentCoefficient;
                    UInt16 voltageCoefficient = _extraSettings.ModbusSettings.VoltageCoefficient;

                    _extraSettings.ModbusSettings.Sync(enipService.Configuration.Resolution);

                    if (currentCoefficient != _extraSettings.ModbusSettings.CurrentCoefficient ||
                        voltageCoefficient != _extraSettings.ModbusSettings.VoltageCoefficient)
                    {
                        Notifier.Show("Коэффициенты пересчитаны в соответствии с типом ЭНИПа");
                    }

                    // WriteHex is not called here; it follows from the CoefficientsWritten or
                    // CoefficientsWriteError handler.
                    enipService.WriteCoefficients(_extraSettings.ModbusSettings.CurrentCoefficient,
                        _extraSettings.ModbusSettings.VoltageCoefficient);
                }
                else
                {
                    WriteHex();
                }
            }
            else
                enipService.ReadHex();
            maxValue += enipService.HexLines.Length;
            SetProgressBarMaximum(maxValue);
        }

        private void enipService_ConnectionFailed(Object sender, EventArgs e)
        {
            memoryClearProgressTimer.Stop();
            SetStatusMessage("Соединение разорвано");
            EnableOkButton();
        }

        private void enipService_UnknownVersionEncountered(Object sender, EventArgs e)
        {
            SetStatusMessage("Версия ЭНИП не поддерживается");
            EnableOkButton();
        }

        /// <summary>
        /// Post-increment, so the first received line reports 0 of N, while the write handler
        /// reports 1 of N.
        /// </summary>
        private void enipService_HexLineReceived(Object sender, EventArgs e)
        {
            SetStatusMessage(String.Format("Прочитана строка конфигурации ({0}/{1})",
                counter++,
                enipService.HexLines.Length));
            IncreaseProgressBarValue();
        }

        /// <summary>
        /// If the settings version is unknown, the user is notified and _extraSettings keeps its
        /// earlier value, null in read mode, so the Sync below is skipped.
        /// </summary>
        private void enipService_HexDataReceived(Object sender, EventArgs e)
        {
            var hexIniConverter = new HexIniConverter(enipService.EnipVersion);
            try
            {
                _extraSettings = hexIniConverter.ReadHexLines(enipService.HexLines);
            }
            catch (UnknownExtraSettingsVersionException ex)
            {
                Notifier.Show(ex.Message);
            }

            if (_extraSettings != null && enipService.EnipVersion >= EnipTopBoardVersion.Third)
            {
                // Syncs from the full Configuration here, while Connected syncs from its
                // Resolution.
                _extraSettings.ModbusSettings.Sync(enipService.Configuration);
            }

            SetStatusMessage("Чтение конфигурации завершено");
            EnableOkButton();
        }

        /// <summary>
        /// After a one-second pause the hex write starts; the error handler below does the same, so
        /// a coefficient failure does not stop the configuration write.
        /// </summary>
        private void enipService_CoefficientsWritten(Object sender, EventArgs e)
        {
            SetStatusMessage(String.Format("Коэффициенты записаны"));
            System.Threading.Thread.Sleep(1000);
            WriteHex();
        }

        private void enipService_CoefficientsWriteError(Object sender, EventArgs e)
        {
            SetStatusMessage(String.Format("Ошибка записи коэффициентов"));
            System.Threading.Thread.Sleep(1000);
            WriteHex();
        }

        /// <summary>
        /// Jumps the bar to the end of the memory-clear block, so hex-line steps start from the
        /// same point however far the timer got.
        /// </summary>
        private void enipService_MemoryCleared(Object sender, EventArgs e)
        {
            memoryClearProgressTimer.Stop();
            SetStatusMessage("Очистка памяти ЭНИП завершена");
            SetProgressBarValue(memoryClearProgress);
        }

        private void enipService_HexLineWritten(Object sender, EventArgs e)
        {
            SetStatusMessage(String.Format("Записана строка конфигурации ({0}/{1})",
                ++counter,
                enipService.HexLines.Length));
            IncreaseProgressBarValue();
        }

        /// <summary>
        /// Adds one step and then blocks the event's thread for one second before returning.
        /// </summary>
        private void enipService_ControllerReset(Object sender, EventArgs e)
        {
            SetStatusMessage("Произведена перезагрузка");
            IncreaseProgressBarValue();
            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// Adds the final step after OK is enabled; the error handlers below add none.
        /// </summary>
        private void enipService_HexDataWritten(Object sender, EventArgs e)
        {
            SetStatusMessage("Запись конфигурации успешно завершена");
            EnableOkButton();
            IncreaseProgressBarValue();
        }

        private void enipService_HexDataWriteErrorOccurred(Object sender, EventArgs e)
        {
            SetStatusMessage("Запись конфигурации завершена с ошибками");
            EnableOkButton();
        }

        /// <summary>
        /// Reported as a failed command; OK is enabled so the user can close and retry.
        /// </summary>
        private void enipService_CorruptDataReported(Object sender, EventArgs e)
        {
            SetStatusMessage("Команда не может быть обработана, попробуйте еще раз,\nи если ошибка повторится, перезагрузите ЭНИП");
            EnableOkButton();
        }
    }
}
