/*
 * Reads and writes the current and voltage transformation coefficients of one Ied.Enip device.
 * ReadCoefficients and WriteCoefficients disable the buttons, start a 10-second timer and send a
 * request. The device's CoefficientsReceived and CoefficientsWritten events are moved onto the UI
 * thread, where they stop the timer and update the fields. A finished write is followed by a read,
 * and the shared writing flag makes that read report "written". A thrown exception goes through
 * Fail, and a timeout goes through timeoutTimer_Tick; both re-enable the buttons.
 */
using System;
using System.Windows.Forms;

namespace EnipConfigurator
{
    /// <summary>
    /// Чтение и запись коэффициентов трансформации по току и напряжению (FT3 и Modbus)
    /// </summary>
    public partial class CoefficientsDialog : Form
    {
        public CoefficientsDialog(Ied.Enip device)
        {
            InitializeComponent();

            timeoutTimer = new Timer();
            // If neither device event arrives within 10000 ms, timeoutTimer_Tick abandons the
            // request.
            timeoutTimer.Interval = 10000;
            timeoutTimer.Tick += new EventHandler(timeoutTimer_Tick);

            enip = device;
            enip.CoefficientsReceived += new EventHandler(enip_CoefficientsReceived);
            enip.CoefficientsWritten += new EventHandler(enip_CoefficientsWritten);

            // The notifier is tied to the status label here and released in FormClosing.
            SolvoZa.Notifier.Set(lStatus);
        }

        private void ReadCoefficients()
        {
            // The buttons stay disabled until an event handler, Fail or the timeout re-enables
            // them, so requests cannot overlap.
            SetControls(false);
            SetStatusMessage("Чтение коэффициентов...");
            timeoutTimer.Start();

            try
            {
                enip.ReadCoefficients();
            }
            catch (UnauthorizedAccessException)
            {
                Fail(string.Format(Properties.Resources.PortUnauthorizedAccess, enip.PortName));
            }
            catch
            {
                Fail(Properties.Resources.PortException);
            }
        }

        private void WriteCoefficients()
        {
            SetControls(false);
            SetStatusMessage("Запись коэффициентов...");
            // Set before the request so that the read after CoefficientsWritten reports "written".
            // It is cleared by that read, by Fail and by the timeout.
            writing = true;
            timeoutTimer.Start();

            try
            {
                // The explicit casts drop any fractional part of the control values.
                enip.WriteCoefficients((ushort)nudCurrentCoefficient.Value, (ushort)nudVoltageCoefficient.Value);
            }
            catch (UnauthorizedAccessException)
            {
                Fail(string.Format(Properties.Resources.PortUnauthorizedAccess, enip.PortName));
            }
            catch
            {
                Fail(Properties.Resources.PortException);
            }
        }

        /// <summary>
        /// Common exit for a thrown exception. It stops the timer so it cannot fire later, clears
        /// writing and gives the buttons back.
        /// </summary>
        private void Fail(string message)
        {
            timeoutTimer.Stop();
            writing = false;
            SetStatusMessage(string.Empty);
            SolvoZa.Notifier.Show(message);
            SetControls(true);
        }

        private void SetControls(bool enabled)
        {
            btnRead.Enabled = enabled;
            btnWrite.Enabled = enabled;
        }

        private void SetStatusMessage(string message)
        {
            lStatus.Text = message;
        }

        private void CoefficientsDialog_Load(object sender, EventArgs e)
        {
            ReadCoefficients();
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            ReadCoefficients();
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            // No write is made without local write rights, even after the authorization dialog.
            if (!CanWriteLocal())
            {
                return;
            }

            WriteCoefficients();
        }

        private void CoefficientsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Removal with a new delegate instance works because delegates are compared by target
            // and method.
            enip.CoefficientsReceived -= new EventHandler(enip_CoefficientsReceived);
            enip.CoefficientsWritten -= new EventHandler(enip_CoefficientsWritten);

            // An enabled timer means a request is still pending, so the device is disconnected
            // rather than left in the middle of an exchange.
            if (timeoutTimer.Enabled)
            {
                timeoutTimer.Stop();
                enip.Disconnect();
            }

            SolvoZa.Notifier.Reset();
        }

        private void enip_CoefficientsReceived(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                // The connection is closed on the raising thread, and the handler is then queued
                // onto the UI thread with the same arguments.
                enip.Disconnect();
                BeginInvoke(new EventHandler(enip_CoefficientsReceived), new object[] { sender, e });
                return;
            }

            timeoutTimer.Stop();
            // A device value below the control's Minimum is raised to it; with Minimum 1, a read
            // of 0 shows 1.
            nudCurrentCoefficient.Value = Math.Max(nudCurrentCoefficient.Minimum, enip.Description.CurrentCoefficient);
            nudVoltageCoefficient.Value = Math.Max(nudVoltageCoefficient.Minimum, enip.Description.VoltageCoefficient);
            SetStatusMessage(writing ? "Коэффициенты записаны" : "Коэффициенты прочитаны");
            writing = false;
            SetControls(true);
        }

        private void enip_CoefficientsWritten(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(enip_CoefficientsWritten), new object[] { sender, e });
                return;
            }

            // записанное проверяется чтением
            timeoutTimer.Stop();
            // ReadCoefficients restarts the timer that was just stopped, so the verifying read
            // gets a full 10 s.
            ReadCoefficients();
        }

        private void timeoutTimer_Tick(object sender, EventArgs e)
        {
            // Disconnecting abandons the pending request. Clearing writing keeps a later read from
            // reporting "written".
            timeoutTimer.Stop();
            enip.Disconnect();

            writing = false;
            SetStatusMessage("Истекло время ожидания");
            SetControls(true);
        }

        private bool CanWriteLocal()
        {
            // Without rights, the authorization dialog is shown. After OK, rights are checked
            // again and a message is shown if they are still missing. Cancel returns false without
            // a message.
            if (!Security.CanWriteLocal)
            {
                AuthorizationDialog ad = new AuthorizationDialog();
                if (ad.ShowDialog() == DialogResult.OK)
                {
                    if (!Security.CanWriteLocal)
                    {
                        SolvoZa.Notifier.Show(Properties.Resources.AccessDeniedLocal);
                    }
                }
            }

            return Security.CanWriteLocal;
        }

        /// <summary>
        /// True from the start of a write until its verifying read completes, fails or times out.
        /// </summary>
        private bool writing = false;

        private Ied.Enip enip;

        private Timer timeoutTimer;
    }
}
