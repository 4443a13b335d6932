/*
 * Edits the address, baud rate and protocol of two device ports through an EnipService built from
 * whichever service link the chosen constructor receives: USB, serial with fixed settings, or
 * Ethernet. Load calls Connect, and the Connected event later fills the controls from
 * enipService.Configuration.Ports and enables them. Write copies the controls back into that same
 * Configuration object before calling WriteConfiguration, and the written or error event
 * re-enables editing. Service events can arrive on another thread, so each handler first re-posts
 * itself to the form's thread through InvokedElsewhere. Closing detaches all five handlers and
 * then disconnects.
 */
using System;
using System.Net;
using System.Windows.Forms;
using EnipConfigurator.Properties;
using Ied;
using UsbHid;

namespace EnipConfigurator
{
    /// <summary>
    /// Диалог конфигурации портов 1 и 2 ЭНИП (адрес, скорость, протокол) через служебный порт:
    /// читает конфигурацию при подключении и записывает изменённую обратно.
    /// </summary>
    public partial class PortConfigurationDialog : Form
    {
        /// <summary>
        /// Created by the constructor chain and disconnected in FormClosing; its Configuration is
        /// read and edited in place.
        /// </summary>
        private EnipService enipService;
        /// <summary>
        /// True only for the Ethernet link; btnWrite_Click then demands remote write permission as
        /// well as local.
        /// </summary>
        private bool remote;

        /// <summary>
        /// Index 0 is port 1 and index 1 is port 2; the three arrays run in parallel with
        /// Configuration.Ports, so both copy loops share one index.
        /// </summary>
        private NumericUpDown[] addresses;
        private ComboBox[] baudRates;
        private ComboBox[] protocols;

        /// <summary>
        /// Служебный порт USB.
        /// </summary>
        public PortConfigurationDialog(EnipUsb enipUsb)
            : this(new EnipService(enipUsb))
        {
        }

        /// <summary>
        /// Служебный порт RS-232.
        /// </summary>
        public PortConfigurationDialog(string portName)
            : this(new EnipService(portName, 19200, System.IO.Ports.Parity.Even))
        {
        }

        /// <summary>
        /// Служебный порт RS-485.
        /// </summary>
        public PortConfigurationDialog(string portName, int baudRate)
            : this(new EnipService(portName, baudRate, System.IO.Ports.Parity.None))
        {
        }

        /// <summary>
        /// Служебный порт Ethernet (МЭК 104).
        /// </summary>
        public PortConfigurationDialog(IPAddress ipAddress, byte asduAddress)
            : this(new EnipService(ipAddress, asduAddress))
        {
            // Runs after the private constructor body, so the flag is still false while the
            // controls are created and the events are subscribed.
            remote = true;
        }

        private PortConfigurationDialog(EnipService service)
        {
            // Must come before the arrays are filled, because the controls they hold exist only
            // after InitializeComponent.
            InitializeComponent();

            addresses = new NumericUpDown[] { nudAddress1, nudAddress2 };
            baudRates = new ComboBox[] { cmbBaudRate1, cmbBaudRate2 };
            protocols = new ComboBox[] { cmbProtocol1, cmbProtocol2 };

            enipService = service;
            // FormClosing removes these with new delegates for the same methods on this form;
            // removal matches on target and method, so those removals detach these subscriptions.
            enipService.Connected += new EventHandler(enipService_Connected);
            enipService.ConnectionFailed += new EventHandler(enipService_ConnectionFailed);
            enipService.UnknownVersionEncountered += new EventHandler(enipService_UnknownVersionEncountered);
            enipService.ConfigurationWritten += new EventHandler(enipService_ConfigurationWritten);
            enipService.ConfigurationWriteError += new EventHandler(enipService_ConfigurationWriteError);
        }

        /// <summary>
        /// Выполняет обработчик в потоке окна, если событие пришло из другого потока.
        /// </summary>
        private bool InvokedElsewhere(EventHandler handler, object sender, EventArgs e)
        {
            // On the form's own thread the caller runs its body directly.
            if (!InvokeRequired)
                return false;

            try
            {
                // Posts asynchronously; if the form is already disposed or has no handle, the
                // exception is swallowed and the event is dropped.
                BeginInvoke(handler, sender, e);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
            // Returns true even when posting failed, so the caller never touches controls from the
            // foreign thread.
            return true;
        }

        private void SetControls(bool enabled)
        {
            gbPort1.Enabled = gbPort2.Enabled = btnWrite.Enabled = enabled;
        }

        private void ShowConfiguration()
        {
            for (int i = 0; i < 2; i++)
            {
                EnipPortConfiguration port = enipService.Configuration.Ports[i];
                // NumericUpDown.Value throws outside Minimum..Maximum, so a device address out of
                // range is shown as the nearest bound.
                addresses[i].Value = Math.Max(addresses[i].Minimum, Math.Min(addresses[i].Maximum, port.Address));
                // Items are matched against the boxed int; btnWrite_Click later casts the selected
                // item back to int.
                baudRates[i].SelectedItem = port.BaudRate;
                // The enum value is used as an item index; a value with no item leaves the
                // previous selection in place.
                if ((int)port.Protocol < protocols[i].Items.Count)
                    protocols[i].SelectedIndex = (int)port.Protocol;
            }
        }

        private void PortConfigurationDialog_Load(object sender, EventArgs e)
        {
            try
            {
                // Only starts the exchange; the outcome arrives through Connected or
                // ConnectionFailed.
                enipService.Connect();
            }
            catch (UnauthorizedAccessException)
            {
                lStatus.Text = string.Format(Resources.PortUnauthorizedAccess, enipService.PortName);
            }
            catch
            {
                lStatus.Text = Resources.PortException;
            }
        }

        private void PortConfigurationDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Handlers go before Disconnect, so events raised while disconnecting do not reach a
            // closing form.
            enipService.Connected -= new EventHandler(enipService_Connected);
            enipService.ConnectionFailed -= new EventHandler(enipService_ConnectionFailed);
            enipService.UnknownVersionEncountered -= new EventHandler(enipService_UnknownVersionEncountered);
            enipService.ConfigurationWritten -= new EventHandler(enipService_ConfigurationWritten);
            enipService.ConfigurationWriteError -= new EventHandler(enipService_ConfigurationWriteError);
            enipService.Disconnect();
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            // Проверка доступа в зависимости от способа записи
            if (remote && !CanWriteRemote())
                return;
            // The local check runs for every link, so an Ethernet write needs both permissions.
            if (!CanWriteLocal())
                return;

            // Edits land in the shared Configuration before sending, so after a failed write it
            // still holds the edited values.
            for (int i = 0; i < 2; i++)
            {
                EnipPortConfiguration port = enipService.Configuration.Ports[i];
                port.Address = (ushort)addresses[i].Value;
                port.BaudRate = (int)baudRates[i].SelectedItem;
                port.Protocol = (ProtocolType)protocols[i].SelectedIndex;
            }

            // Stays disabled until ConfigurationWritten or ConfigurationWriteError re-enables
            // editing.
            SetControls(false);
            lStatus.Text = "Запись конфигурации портов...";
            try
            {
                enipService.WriteConfiguration();
            }
            catch
            {
                lStatus.Text = Resources.PortException;
            }
        }

        private void enipService_Connected(object sender, EventArgs e)
        {
            if (InvokedElsewhere(enipService_Connected, sender, e))
                return;

            ShowConfiguration();
            // Enabling happens only here and in the write-result handlers, so nothing is editable
            // before the first successful read.
            SetControls(true);
            lStatus.Text = "Конфигурация портов прочитана";
        }

        private void enipService_ConnectionFailed(object sender, EventArgs e)
        {
            if (InvokedElsewhere(enipService_ConnectionFailed, sender, e))
                return;

            SetControls(false);
            lStatus.Text = "Соединение разорвано";
        }

        private void enipService_UnknownVersionEncountered(object sender, EventArgs e)
        {
            if (InvokedElsewhere(enipService_UnknownVersionEncountered, sender, e))
                return;

            lStatus.Text = "Версия ЭНИП не поддерживается";
        }

        private void enipService_ConfigurationWritten(object sender, EventArgs e)
        {
            if (InvokedElsewhere(enipService_ConfigurationWritten, sender, e))
                return;

            SetControls(true);
            lStatus.Text = "Конфигурация портов записана";
        }

        private void enipService_ConfigurationWriteError(object sender, EventArgs e)
        {
            if (InvokedElsewhere(enipService_ConfigurationWriteError, sender, e))
                return;

            // Re-enabled so the user can retry with the same values.
            SetControls(true);
            lStatus.Text = "Ошибка записи конфигурации портов";
        }

        private bool CanWriteLocal()
        {
            // When permission is missing, the authorization dialog is offered. The denial message
            // appears only if the user confirmed but is still not allowed.
            if (!Security.CanWriteLocal)
            {
                AuthorizationDialog authorizationDialog = new AuthorizationDialog();
                if (authorizationDialog.ShowDialog() == DialogResult.OK)
                    if (!Security.CanWriteLocal)
                        lStatus.Text = Resources.ResourceManager.GetString("AccessDeniedLocal");
            }
            // The result is re-read after the dialog, whatever the dialog returned.
            return Security.CanWriteLocal;
        }

        private bool CanWriteRemote()
        {
            if (!Security.CanWriteRemote)
            {
                AuthorizationDialog authorizationDialog = new AuthorizationDialog();
                if (authorizationDialog.ShowDialog() == DialogResult.OK)
                    if (!Security.CanWriteRemote)
                        lStatus.Text = Resources.ResourceManager.GetString("AccessDeniedRemote");
            }
            // Same flow as CanWriteLocal, using the remote permission and message.
            return Security.CanWriteRemote;
        }
    }
}
