/*
 * Shows live measurement values from a device in a grid and highlights values that change between
 * packets. On load the form subscribes to the device's MeasurementDataReceived event and starts
 * polling. Each packet is moved to the UI thread, turned into name/value pairs by GetValues, and
 * merged into the grid by ShowValues, which keeps a previous value and a change counter for each
 * row. Rows are matched to values by position, so the order of values must stay the same from
 * packet to packet. On closing, the form unsubscribes, disconnects the device and resets the
 * notifier.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Ied;

namespace EnipConfigurator
{
    /// <summary>
    /// Наблюдение за изменением значений: опрос устройства, значения по мере поступления,
    /// изменившиеся значения выделяются, число изменений подсчитывается
    /// </summary>
    public partial class WatchValuesChangeDialog : Form
    {
        /// <summary>
        /// Orange marks a value cell that changed in the latest packet; light yellow marks a whole
        /// row that has changed at least once since the last reset.
        /// </summary>
        private static readonly Color ChangedColor = Color.Orange;
        private static readonly Color WasChangedColor = Color.LightYellow;

        private Enip enip;
        /// <summary>
        /// Packets shown since the form opened; ResetChanges does not clear this count.
        /// </summary>
        private int packets;

        public WatchValuesChangeDialog(Enip device)
        {
            InitializeComponent();

            enip = device;
            // Status messages go to lStatus until FormClosing calls Reset.
            SolvoZa.Notifier.Set(lStatus);
        }

        #region Данные
        /// <summary>
        /// Значения пакета: наименование и отображаемое значение, в порядке строк таблицы
        /// </summary>
        private static List<KeyValuePair<string, string>> GetValues(MeasurementData data)
        {
            List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();

            foreach (Quantity quantity in data)
            {
                // метка времени меняется с каждым пакетом
                if (quantity.ValueType != typeof(DateTime))
                {
                    // A unit, when present, is added to the row label, e.g. name "U" with unit "V"
                    // becomes "U, V".
                    string name = string.IsNullOrEmpty(quantity.Definition.Unit)
                        ? quantity.Definition.Name
                        : string.Format("{0}, {1}", quantity.Definition.Name, quantity.Definition.Unit);
                    values.Add(new KeyValuePair<string, string>(name, quantity.DisplayValue));
                }
            }

            // Discretes may be null, and then only quantities produce rows; a null discrete value
            // shows as a dash, true as "1" and false as "0".
            if (data.Discretes != null)
            {
                foreach (Discrete discrete in data.Discretes)
                {
                    values.Add(new KeyValuePair<string, string>(discrete.Name,
                        discrete.Value == null ? "—" : (bool)discrete.Value ? "1" : "0"));
                }
            }

            return values;
        }

        private void ShowValues(MeasurementData data)
        {
            List<KeyValuePair<string, string>> values = GetValues(data);

            // A different row count means this is the first packet or the packet layout changed,
            // so the grid is rebuilt with empty previous values and zero counters, and no change
            // is counted for this packet.
            if (dgvValues.Rows.Count != values.Count)
            {
                dgvValues.Rows.Clear();
                foreach (KeyValuePair<string, string> value in values)
                {
                    dgvValues.Rows.Add(value.Key, value.Value, string.Empty, 0);
                }
            }
            else
            {
                for (int i = 0; i < values.Count; i++)
                {
                    DataGridViewRow row = dgvValues.Rows[i];
                    string previous = (string)row.Cells[colValue.Index].Value;
                    // Display strings are compared, so any difference in the shown text counts as
                    // a change.
                    bool changed = previous != values[i].Value;

                    if (changed)
                    {
                        row.Cells[colPrevious.Index].Value = previous;
                        row.Cells[colValue.Index].Value = values[i].Value;
                        // The counter cell holds the int set to 0 when the row is created or
                        // reset, e.g. 3 becomes 4.
                        row.Cells[colChanges.Index].Value = (int)row.Cells[colChanges.Index].Value + 1;
                        row.DefaultCellStyle.BackColor = WasChangedColor;
                    }
                    // The value highlight lasts only until the next packet, because unchanged
                    // cells are set back to the default color; the row color stays until a reset.
                    row.Cells[colValue.Index].Style.BackColor = changed ? ChangedColor : Color.Empty;
                }
            }

            // Counted for every packet shown, including packets that rebuild the grid.
            lPackets.Text = string.Format("Получено пакетов: {0}", ++packets);
        }

        /// <summary>
        /// Current values and the set of rows stay; only the previous values, counters and
        /// highlighting are cleared.
        /// </summary>
        private void ResetChanges()
        {
            foreach (DataGridViewRow row in dgvValues.Rows)
            {
                row.Cells[colPrevious.Index].Value = string.Empty;
                row.Cells[colChanges.Index].Value = 0;
                row.Cells[colValue.Index].Style.BackColor = Color.Empty;
                row.DefaultCellStyle.BackColor = Color.Empty;
            }
        }
        #endregion

        #region Device handlers
        private void enip_MeasurementDataReceived(object sender, EventArgs e)
        {
            // The event can arrive on the device's thread, so BeginInvoke posts the same handler
            // to the UI thread without blocking the sender.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(enip_MeasurementDataReceived), new object[] { sender, e });
                return;
            }

            MeasurementData data = enip.MeasurementData;
            // Skips a packet whose posted call runs after the form has been disposed.
            if (data != null && !IsDisposed)
            {
                ShowValues(data);
            }
        }
        #endregion

        #region Interaction
        private void WatchValuesChangeDialog_Load(object sender, EventArgs e)
        {
            // The handler is attached before polling starts, so no packet arrives without a
            // subscriber.
            enip.MeasurementDataReceived += enip_MeasurementDataReceived;

            try
            {
                enip.StartDataDemand(100);
            }
            catch (UnauthorizedAccessException)
            {
                // Access denied to the port gives a message naming the port, and any other
                // exception gives a general port message. The subscription stays in place either
                // way, and FormClosing removes it.
                SolvoZa.Notifier.Show(string.Format(Properties.Resources.PortUnauthorizedAccess, enip.PortName));
            }
            catch (Exception)
            {
                SolvoZa.Notifier.Show(Properties.Resources.PortException);
            }
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            ResetChanges();
        }

        private void WatchValuesChangeDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Unsubscribing before disconnecting stops further packets from reaching the closing
            // form.
            enip.MeasurementDataReceived -= enip_MeasurementDataReceived;
            enip.Disconnect();

            SolvoZa.Notifier.Reset();
        }
        #endregion
    }
}
