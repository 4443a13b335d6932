/*
 * Dialog that reads and writes three device settings (mask value order, fixation period,
 * synchronization port) through an Ied.Enip device. Control changes go into the local specials
 * copy through _ValueChanged, and Read and Write both go through PerformAction, which disables the
 * buttons and calls the device. The device answers with FT3SpecialsReceived or FT3SpecialsWritten.
 * Their handlers move onto the UI thread and re-enable the buttons, and after a read they reload
 * the controls from enip.FT3Specials. The constructor subscribes to both events and starts a read,
 * and FormClosing unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EnipConfigurator
{
    public partial class FT3SpecialsDialog : Form
    {
        private enum Action
        {
            Read,
            Write
        }

        private Ied.Enip enip;
        /// <summary>
        /// Working copy edited by the controls and sent by WriteFT3Specials. Only UpdateControls
        /// refreshes it from the device.
        /// </summary>
        private readonly Ied.FT3Specials specials = new Ied.FT3Specials();

        public FT3SpecialsDialog(Ied.Enip device)
        {
            InitializeComponent();
            enip = device;

            nudFixationPeriod.Enabled = !(enip.Description.Model == Ied.EnipModel.Base);
            cmbSyncPort.Enabled = enip.Description.SynchronizationAvailable;

            // The numeric value of SynchronizationPort is used as the item index in both
            // directions, so these two entries map to values 0 and 1.
            cmbSyncPort.Items.AddRange(new[] { "Порт 2", "Ethernet" });
            cmbSyncPort.SelectedIndex = 0;

            // Only rbMaskFast is watched, because radio buttons in one group box uncheck each
            // other, so choosing rbMaskSlow fires this event too.
            rbMaskFast.CheckedChanged += _ValueChanged;
            nudFixationPeriod.ValueChanged += _ValueChanged;
            cmbSyncPort.SelectedIndexChanged += _ValueChanged;

            enip.FT3SpecialsReceived += enip_FT3SpecialsReceived;
            enip.FT3SpecialsWritten += enip_FT3SpecialsWritten;

            // The buttons stay disabled until the device reports this read, so the user cannot
            // write before device values are shown.
            PerformAction(Action.Read);
        }
        #region [ Update & MVC control ]
        private void UpdateControls()
        {
            specials.MeasurementMaskOrder = enip.FT3Specials.MeasurementMaskOrder;
            specials.FixationPeriod = enip.FT3Specials.FixationPeriod;
            specials.SynchronizationPort = enip.FT3Specials.SynchronizationPort;

            // Handlers are detached while the controls are set, otherwise each assignment would
            // run _ValueChanged and copy half-updated control values back into specials.
            rbMaskFast.CheckedChanged -= _ValueChanged;
            nudFixationPeriod.ValueChanged -= _ValueChanged;
            cmbSyncPort.SelectedIndexChanged -= _ValueChanged;

            rbMaskFast.Checked = specials.MeasurementMaskOrder == Ied.MeasurementMaskOrder.FastFirst;
            rbMaskSlow.Checked = !rbMaskFast.Checked;
            nudFixationPeriod.Value = specials.FixationPeriod;
            // Throws if the enum's numeric value is outside 0..1, the range of the two combo
            // items.
            cmbSyncPort.SelectedIndex = (byte)specials.SynchronizationPort;

            rbMaskFast.CheckedChanged += _ValueChanged;
            nudFixationPeriod.ValueChanged += _ValueChanged;
            cmbSyncPort.SelectedIndexChanged += _ValueChanged;
        }
        #endregion

        private void SetButtonsState(bool enabled)
        {
            btnRead.Enabled = enabled;
            btnWrite.Enabled = enabled;
        }

        /// <summary>
        /// On success the buttons stay disabled until the matching device event handler re-enables
        /// them. If the call throws, a message is shown and the buttons are re-enabled here so the
        /// user can retry.
        /// </summary>
        private void PerformAction(Action action)
        {
            bool isDone = false;

            SetButtonsState(false);

            try
            {
                switch (action)
                {
                    case Action.Read:
                        enip.ReadFT3Specials();
                        break;

                    case Action.Write:
                        enip.WriteFT3Specials(specials);
                        break;
                }

                isDone = true;
            }
            catch (UnauthorizedAccessException)
            {
                SolvoZa.Notifier.Show(string.Format(Properties.Resources.PortUnauthorizedAccess, enip.PortName));
            }
            catch (Exception)
            {
                SolvoZa.Notifier.Show(Properties.Resources.PortException);
            }

            if (!isDone)
            {
                SetButtonsState(true);
            }
        }

        private void _ValueChanged(object sender, EventArgs e)
        {
            specials.MeasurementMaskOrder = rbMaskFast.Checked ? Ied.MeasurementMaskOrder.FastFirst : Ied.MeasurementMaskOrder.SlowFirst;
            // The designer limits nudFixationPeriod to 0..255, so this byte cast keeps the value.
            specials.FixationPeriod = (byte)nudFixationPeriod.Value;
            specials.SynchronizationPort = (Ied.SynchronizationPort)(byte)cmbSyncPort.SelectedIndex;
        }

        #region [ Interaction ]
        private void btnRead_Click(object sender, EventArgs e)
        {
            PerformAction(Action.Read);
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            if (!CanWriteLocal())
                return;

            PerformAction(Action.Write);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region [ Device handlers ]
        private void enip_FT3SpecialsWritten(object sender, EventArgs e)
        {
            // Device events may arrive on another thread. There the handler disconnects the
            // device, re-posts itself to the UI thread and returns, so the control updates below
            // run only on the UI thread.
            if (InvokeRequired)
            {
                enip.Disconnect();
                BeginInvoke(new EventHandler(enip_FT3SpecialsWritten), new[] { sender, e });
                return;
            }

            SetButtonsState(true);
        }

        private void enip_FT3SpecialsReceived(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                enip.Disconnect();
                BeginInvoke(new EventHandler(enip_FT3SpecialsReceived), new[] { sender, e });
                return;
            }

            SetButtonsState(true);

            UpdateControls();
        }
        #endregion

        #region [ Closing & access ]
        private void FT3SpecialsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            enip.FT3SpecialsReceived -= enip_FT3SpecialsReceived;
            enip.FT3SpecialsWritten -= enip_FT3SpecialsWritten;
        }

        #region [ Access for writing ]
        /// <summary>
        /// Checks write access to the program, requests it if not.
        /// </summary>
        /// <returns>Is writing allowed?</returns>
        private bool CanWriteLocal()
        {
            // AccessDeniedLocal is shown only when the dialog returns OK and access is still
            // missing. A cancelled dialog just yields false.
            if (!Security.CanWriteLocal)
            {
                var authorizationDialog = new EnipConfigurator.AuthorizationDialog();
                if (authorizationDialog.ShowDialog() == DialogResult.OK)
                {
                    if (!Security.CanWriteLocal)
                    {
                        SolvoZa.Notifier.Show(Properties.Resources.AccessDeniedLocal);
                    }
                }
            }
            return Security.CanWriteLocal;
        }
        #endregion
        #endregion
    }
}
