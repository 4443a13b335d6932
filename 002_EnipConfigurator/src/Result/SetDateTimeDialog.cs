/*
 * Reads the device clock, shows it ticking, and writes either the PC time or a chosen time to the
 * device. The constructor wires the device events and starts a read. The received event
 * disconnects, displays the time and restarts a one-second UI timer that advances the shown value
 * locally. A write runs on a worker thread under a ten-second one-shot timeout. The written event
 * stops the timeout, waits a second and reads back, and that read's received event ends the write.
 */
using System;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace EnipConfigurator
{
    public partial class SetDateTimeDialog : Form
    {
        public SetDateTimeDialog(Ied.Enip device)
        {
            InitializeComponent();

            // Ticks on the UI thread once a second to advance the displayed device time between
            // reads.
            clockTimer = new System.Windows.Forms.Timer();
            clockTimer.Interval = 1000;
            clockTimer.Tick += new EventHandler(clockTimer_Tick);
            
            // Write timeout: 10 s, fires once (AutoReset false) on a pool thread; started by
            // btnWrite_Click, stopped when the device reports the write.
            threadTimer = new System.Timers.Timer(10000);
            threadTimer.Elapsed += new ElapsedEventHandler(threadTimer_Elapsed);
            threadTimer.AutoReset = false;

            enip = device;
            enip.DateTimeReceived += new EventHandler(enip_DateTimeReceived);
            enip.DateTimeWritten += new EventHandler(enip_DateTimeWritten);

            SolvoZa.Notifier.Set(lStatus);

            ReadDateTime();
        }

        /// <summary>
        /// Port errors go to Notifier instead of being thrown, so a failed read leaves the shown
        /// value unchanged.
        /// </summary>
        private void ReadDateTime()
        {
            try
            {
                enip.ReadDateTime();
            }
            catch (UnauthorizedAccessException)
            {
                SolvoZa.Notifier.Show(string.Format(Properties.Resources.PortUnauthorizedAccess, enip.PortName));
            }
            catch
            {
                SolvoZa.Notifier.Show(Properties.Resources.PortException);
            }
        }

        private void SetControls(bool enabled)
        {
            btnWrite.Enabled = enabled;
        }

        private void SetStatusMessage(string message)
        {
            lStatus.Text = message;
        }

        /// <summary>
        /// Only rbSystem is wired, but checking either radio button changes rbSystem, so the picker
        /// is enabled exactly when the custom choice is checked.
        /// </summary>
        private void rbSystem_CheckedChanged(object sender, EventArgs e)
        {
            dtpDateTime.Enabled = rbCustom.Checked;
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            if (!CanWriteLocal())
            {
                return;
            }

            // System time uses the device's sync call with no argument; a custom value is boxed
            // and passed to the parameterized overload.
            if (rbSystem.Checked)
            {
                thread = new Thread(new ThreadStart(this.ThreadedSetDateTime));
                thread.Priority = ThreadPriority.Highest;
                thread.Start();
            }
            else
            {
                thread = new Thread(new ParameterizedThreadStart(this.ThreadedSetDateTime));
                thread.Priority = ThreadPriority.Highest;
                thread.Start(dtpDateTime.Value);
            }
            // Marks the write in progress so the next received event reports success. The clock
            // stops so the display does not advance while the device is being set.
            writing = true;

            lStatus.Permanent = true;
            threadTimer.Start();
            clockTimer.Stop();
            SetStatusMessage("Установка даты и времени...");
            SetControls(false);
        }

        private void ThreadedSetDateTime()
        {
            try
            {
                enip.SyncDateTime();
            }
            catch (UnauthorizedAccessException)
            {
                SolvoZa.Notifier.Show(string.Format(Properties.Resources.PortUnauthorizedAccess, enip.PortName));
            }
            catch(Exception)
            {
                SolvoZa.Notifier.Show(Properties.Resources.PortException);
            }
        }

        private void ThreadedSetDateTime(object dateTime)
        {
            try
            {
                enip.SetDateTime((DateTime)dateTime);
            }
            catch (UnauthorizedAccessException)
            {
                SolvoZa.Notifier.Show(string.Format(Properties.Resources.PortUnauthorizedAccess, enip.PortName));
            }
            catch(Exception)
            {
                SolvoZa.Notifier.Show(Properties.Resources.PortException);
            }
        }

        /// <summary>
        /// New delegate instances still remove the earlier handlers, since delegates compare by
        /// target and method; device events then no longer reach the closed form.
        /// </summary>
        private void WriteCoefficientsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            enip.DateTimeReceived -= new EventHandler(enip_DateTimeReceived);
            enip.DateTimeWritten -= new EventHandler(enip_DateTimeWritten);

            if (thread != null && thread.ThreadState == System.Threading.ThreadState.Running)
            {
                thread.Abort();
            }

            SolvoZa.Notifier.Reset();
        }

        private void enip_DateTimeReceived(object sender, EventArgs e)
        {
            enip.Disconnect();

            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(enip_DateTimeReceived), new object[] { sender, e });
            }
            else
            {
                SetControls(true);
                clockTimer.Stop();
                enipTime = (DateTime)enip.MeasurementData.TimeStamp.Value;
                lCurrentDateTime.Text = enipTime.ToString("dd.MM.yyyy HH:mm:ss");
                clockTimer.Start();

                // A read that follows a write ends it: success is shown and the status label may
                // be replaced again.
                if (writing)
                {
                    SetStatusMessage("Дата и время установлены");
                    writing = false;

                    lStatus.Permanent = false;
                }
            }
        }

        private void enip_DateTimeWritten(object sender, EventArgs e)
        {
            // On the raising thread the timeout is stopped first and the status update is queued
            // to the UI thread. After a one-second pause the device is read back on this thread,
            // and its received event completes the write.
            if (InvokeRequired)
            {
                threadTimer.Stop();

                BeginInvoke(new EventHandler(enip_DateTimeWritten), new object[] { sender, e });
                Thread.Sleep(1000);
                ReadDateTime();
            }
            else
            {
                SetStatusMessage("Запись в память...");
            }
        }

        private void clockTimer_Tick(object sender, EventArgs e)
        {
            // Advances the last read value by one second per tick: a read of 12:00:00 shows
            // 12:00:05 after five ticks, with no new device read.
            enipTime = enipTime.AddSeconds(1);
            lCurrentDateTime.Text = enipTime.ToString("dd.MM.yyyy HH:mm:ss");
        }

        private void threadTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a pool thread, where a still-running worker is aborted; the UI part
            // then clears the write state, shows the timeout and re-enables writing.
            if (InvokeRequired)
            {
                if (thread.IsAlive)
                {
                    thread.Abort();
                }

                BeginInvoke(new ElapsedEventHandler(threadTimer_Elapsed), new object[] { sender, e });
            }
            else
            {
                writing = false;

                lStatus.Permanent = false;
                SetStatusMessage("Истекло время ожидания");
                SetControls(true);
            }
        }

        /// <summary>
        /// Asks for authorization only when local writing is not yet allowed, and reports a denial
        /// that remains after OK. The result is the permission after the dialog, so Cancel returns
        /// false.
        /// </summary>
        private bool CanWriteLocal()
        {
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

        private bool writing = false;

        private Ied.Enip enip;
        private DateTime enipTime = DateTime.Now;

        private System.Windows.Forms.Timer clockTimer;
        private System.Timers.Timer threadTimer;
        Thread thread;
    }
}
