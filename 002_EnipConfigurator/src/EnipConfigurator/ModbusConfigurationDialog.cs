/*
 * Edits an Enip device's Modbus address table and its periodic-transmission settings. The working
 * table lives in `configuration`, and the two list views mirror its measurement and discrete
 * order. Every edit changes `configuration` first, then the matching rows, then renumbers
 * addresses with UpdateAddresses. Measurement rows take as many addresses as their RegisterCount,
 * while discrete rows take one address each. Device exchanges run as chains of enip events. A read
 * goes: table received, then periodic settings read, then ReadDone. A write goes: single-register
 * progress, table written, read-back, periodic settings written, then WriteDone. Those events can
 * arrive off the UI thread, so UI updates are marshalled with BeginInvoke.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SolvoZa;
using Ied;
using EnipConfigurator.Properties;

namespace EnipConfigurator
{
    public partial class ModbusConfigurationDialog : Form
    {
        /// <summary>
        /// True while UpdateGUI fills the controls, so the periodic-address ValueChanged handlers
        /// skip validation; UpdateGUI validates once at the end.
        /// </summary>
        private bool updating;
        /// <summary>
        /// Set once a table write has been issued and cleared when it ends or fails. While true, a
        /// received table is the read-back after a write, so the receive handler writes the
        /// periodic settings instead of reading them.
        /// </summary>
        private bool writing;
        /// <summary>
        /// Device whose events are subscribed in the constructor and removed in FormClosing; the
        /// two lists must stay identical.
        /// </summary>
        private Enip enip;
        /// <summary>
        /// Working table edited by every control. It is replaced by preset clones, opened files or
        /// device reads, and is handed back to enip on close.
        /// </summary>
        private ModbusAddressConfiguration configuration;
        private OpenFileDialog openFileDialog;
        private SaveFileDialog saveFileDialog;
        /// <summary>
        /// Filters dragged files to the .xml extension and supplies FileName when a file is
        /// dropped.
        /// </summary>
        private FileDrop fileDrop;

        public ModbusConfigurationDialog(Enip device)
        {
            InitializeComponent();

            enip = device;
            openFileDialog = new OpenFileDialog();
            saveFileDialog = new SaveFileDialog();

            // Both the Updated and ConnectionFailed events are treated as a failed exchange.
            enip.Updated += enip_ReadWriteFailed;
            enip.ConnectionFailed += enip_ReadWriteFailed;
            enip.ModbusAddressConfigurationReceived += enip_ModbusAddressConfigurationReceived;
            enip.ModbusSingleRegisterWritten += enip_ModbusSingleRegisterWritten;
            enip.ModbusAddressConfigurationWritten += enip_ModbusAddressConfigurationWritten;
            enip.PeriodicalModbusSettingsReceived += enip_PeriodicalModbusSettingsReceived;
            enip.PeriodicalModbusSettingsReadError += enip_PeriodicalModbusSettingsReadError;
            enip.PeriodicalModbusSettingsWritten += enip_PeriodicalModbusSettingsWritten;
            enip.PeriodicalModbusSettingsWriteError += enip_PeriodicalModbusSettingsWriteError;

            openFileDialog.Filter = "Документ XML (*.xml)|*.xml";
            saveFileDialog.Filter = "Документ XML (*.xml)|*.xml";

            openFileDialog.FileOk += openFileDialog_FileOk;
            saveFileDialog.FileOk += saveFileDialog_FileOk;
            // Drag reordering uses ListView.InsertionMark (see OnItemsDrop), which needs visual
            // styles, so the list-view drag handlers are attached only when themes are present.
            // File drops on the form itself are wired by the form's own handlers either way.
            if (OSFeature.Feature.IsPresent(OSFeature.Themes))
            {
                lvMeasurementRegisters.ItemDrag += lvAddressConfiguration_ItemDrag;
                lvMeasurementRegisters.DragEnter += lvAddressConfiguration_DragEnter;
                lvMeasurementRegisters.DragOver += lvAddressConfiguration_DragOver;
                lvMeasurementRegisters.DragDrop += lvAddressConfiguration_DragDrop;

                lvDiscreteRegisters.ItemDrag += lvAddressConfiguration_ItemDrag;
                lvDiscreteRegisters.DragEnter += lvAddressConfiguration_DragEnter;
                lvDiscreteRegisters.DragOver += lvAddressConfiguration_DragOver;
                lvDiscreteRegisters.DragDrop += lvAddressConfiguration_DragDrop;
            }

            fileDrop = new FileDrop(new[] { ".xml" });

            // Progress advances one step per ModbusSingleRegisterWritten event, and the handler
            // stops incrementing at this cap.
            progressBar.Maximum = 252;
            // Routes Notifier messages to lStatus; FormClosing calls Notifier.Reset.
            Notifier.Set(lStatus);
        }

        private void SetStatusMessage(string message)
        {
            // Device events may call this from another thread; BeginInvoke queues the update
            // without making that thread wait.
            if (InvokeRequired)
            {
                BeginInvoke(new StringCallback(SetStatusMessage), message);
            }
            else
            {
                lStatus.Text = message;
            }
        }

        /// <summary>
        /// Only issues the read request; the table arrives later through
        /// ModbusAddressConfigurationReceived. On success the button panel stays disabled until
        /// ReadDone or the failure handler re-enables it. If the request throws, the dialog falls
        /// back to the cached or default table instead.
        /// </summary>
        private void GetDeviceConfiguration()
        {
            bool deviceRead = false;
            try
            {
                // Reached again from enip_ModbusAddressConfigurationWritten to read the table back
                // after a write.
                enip.ReadModbusAddressConfiguration();
                deviceRead = true;
            }
            catch (UnauthorizedAccessException)
            {
                ConnectionErrorOccured(string.Format(Resources.PortUnauthorizedAccess, enip.PortName));
            }
            catch
            {
                ConnectionErrorOccured(Resources.PortException);
            }

            if (deviceRead)
            {
                SetControlsState(false);
            }
            else
            {
                SetDefaultConfiguration();
            }
        }

        /// <summary>
        /// Clears any "in progress" status text before showing the error through Notifier.
        /// </summary>
        private void ConnectionErrorOccured(string message)
        {
            SetStatusMessage(string.Empty);
            Notifier.Show(message);
        }

        /// <summary>
        /// Disables only Read and Write. Those two sit inside pControlButtons, so they stay off
        /// even when SetControlsState(true) later re-enables the panel. The other editing buttons
        /// keep working on the cached or default table.
        /// </summary>
        private void EnableOfflineEditing()
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)EnableOfflineEditing);
            }
            else
            {
                btnRead.Enabled = btnWrite.Enabled = false;
                SetDefaultConfiguration();
                Notifier.Show("Невозможно прочитать таблицу адресации");
            }
        }

        private void SetDefaultConfiguration()
        {
            // With no cached table, a Clone() of the static BaseModelDefault preset is edited
            // rather than the preset object itself.
            if (enip.ModbusAddressConfiguration == null)
            {
                configuration = ModbusAddressConfiguration.BaseModelDefault.Clone();
            }
            else
            {
                configuration = enip.ModbusAddressConfiguration;
            }
            UpdateGUI();
        }

        /// <summary>
        /// Rebuilds both lists from `configuration` and loads every address control; callable from
        /// any thread.
        /// </summary>
        private void UpdateGUI()
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)UpdateGUI);
                return;
            }

            // Suppresses validation in the periodic-address handlers while their values are being
            // loaded below.
            updating = true;
            // Close stays disabled while the rebuild runs.
            btnClose.Enabled = false;

            lvMeasurementRegisters.BeginUpdate();
            lvMeasurementRegisters.Items.Clear();
            for (int i = 0; i < configuration.Measurements.Count; i++)
            {
                lvMeasurementRegisters.Items.Add(MakeMeasurementRegisterListViewItem(i));
            }
            lvMeasurementRegisters.EndUpdate();

            lvDiscreteRegisters.BeginUpdate();
            lvDiscreteRegisters.Items.Clear();
            for (int i = 0; i < configuration.Discretes.Count; i++)
            {
                lvDiscreteRegisters.Items.Add(MakeDiscreteRegisterListViewItem(i));
            }
            lvDiscreteRegisters.EndUpdate();

            // Setting this fires nudMeasurementDataStartingAddress_ValueChanged. Because
            // `configuration` already holds the same value, its delta is 0, so the periodic
            // controls are not shifted; only their ranges are reset to start..start+236. This
            // comes before UpdatePeriodicalModbusControls so the periodic values are checked
            // against the new ranges.
            nudMeasurementDataStartingAddress.Value = configuration.MeasurementsStartingAddress;
            nudDiscreteDataStartingAddress.Value = configuration.DiscretesStartingAddress;
            UpdatePeriodicalModbusControls();
            // Single validation pass, because `updating` blocked it in the handlers; this also
            // snaps the periodic range to register boundaries and repaints highlights.
            ValidatePeriodicalRegisters();

            btnClose.Enabled = true;
            updating = false;
        }

        /// <summary>
        /// Copies configuration.Periodical into the controls. Any value outside a control's current
        /// Minimum..Maximum is skipped, keeping the control's previous value, since assigning an
        /// out-of-range Value to a NumericUpDown throws.
        /// </summary>
        private void UpdatePeriodicalModbusControls()
        {
            var settings = configuration.Periodical;
            // Fires CheckedChanged, which repaints highlights; that handler is not guarded by
            // `updating`.
            chbPeriodicalModbus.Checked = settings.Enabled;

            if (settings.StartingAddress >= nudPeriodicalModbusStartingAddress.Minimum &&
                settings.StartingAddress <= nudPeriodicalModbusStartingAddress.Maximum)
            {
                // Fires the start handler, which narrows the ending control's range, so the start
                // is set before the end.
                nudPeriodicalModbusStartingAddress.Value = settings.StartingAddress;
            }

            if (settings.EndingAddress >= nudPeriodicalModbusEndingAddress.Minimum &&
                settings.EndingAddress <= nudPeriodicalModbusEndingAddress.Maximum)
            {
                nudPeriodicalModbusEndingAddress.Value = settings.EndingAddress;
            }

            // The stored interval is in tenths of a second: 15 becomes 1.5 s. The save path and
            // the device write multiply by 10 again.
            decimal interval = (decimal)(0.1 * settings.Interval);
            if (interval >= nudPeriodicalModbusInterval.Minimum &&
                interval <= nudPeriodicalModbusInterval.Maximum)
            {
                nudPeriodicalModbusInterval.Value = interval;
            }
        }

        /// <summary>
        /// Snaps both ends of the periodic range onto measurement register boundaries, stores them
        /// in configuration.Periodical, writes them back to the controls and repaints the rows.
        /// </summary>
        private void ValidatePeriodicalRegisters()
        {
            int start = (int)nudPeriodicalModbusStartingAddress.Value;
            int end = (int)nudPeriodicalModbusEndingAddress.Value;

            // `decreasing` is true when the control reads exactly one below the stored value,
            // meaning one down-arrow step. In that case CorrectAddress snaps to the lower
            // boundary. Without it, a step from 306 down to 305 would snap straight back up to
            // 306.
            start = CorrectAddress(start, start == configuration.Periodical.StartingAddress - 1);
            end = CorrectAddress(end, end == configuration.Periodical.EndingAddress - 1);

            configuration.Periodical.StartingAddress = (ushort)start;
            configuration.Periodical.EndingAddress = (ushort)end;

            // Not to cause double update
            nudPeriodicalModbusStartingAddress.ValueChanged -= nudPeriodicalModbusStartingAddress_ValueChanged;
            nudPeriodicalModbusStartingAddress.Value = (ushort)start;
            nudPeriodicalModbusStartingAddress.ValueChanged += nudPeriodicalModbusStartingAddress_ValueChanged;
            nudPeriodicalModbusEndingAddress.ValueChanged -= nudPeriodicalModbusEndingAddress_ValueChanged;
            nudPeriodicalModbusEndingAddress.Value = (ushort)end;
            nudPeriodicalModbusEndingAddress.ValueChanged += nudPeriodicalModbusEndingAddress_ValueChanged;

            HighlightPeriodicalRegisters();
        }

        /// <summary>
        /// Walks register boundaries from the measurement start address and returns the first
        /// boundary at or above `address`. With `decreasing`, it returns the boundary before that
        /// instead. Example: start 304 with register counts 2 and 2 gives boundaries 304, 306 and
        /// 308. An address of 305 returns 306, or 304 when decreasing. An address past the last
        /// register returns the address just after the table, and an empty table returns the start
        /// address.
        /// </summary>
        private int CorrectAddress(int address, bool decreasing)
        {
            // Reads the start from the control, not from configuration; the start-address handler
            // keeps the two equal.
            int physicalAddress = (int)nudMeasurementDataStartingAddress.Value;
            int i = 0;
            int step = 0;

            for (; i < configuration.Measurements.Count; ++i)
            {
                if (physicalAddress == address)
                {
                    break;
                }

                if (physicalAddress > address)
                {
                    // `step` is still 0 on the first pass, so an address below the first boundary
                    // always snaps to the start address.
                    if (decreasing && step > 1)
                    {
                        physicalAddress -= step;
                    }
                    break;
                }

                step = configuration.Measurements[i].RegisterCount;
                physicalAddress += step;
            }
            return physicalAddress;
        }

        /// <summary>
        /// Tints each measurement row whose first address lies within the periodic start..end
        /// range. Rows are light yellow when periodic transmission is checked, ivory when it is
        /// not, and transparent otherwise.
        /// </summary>
        private void HighlightPeriodicalRegisters()
        {
            int start = (int)nudPeriodicalModbusStartingAddress.Value;
            int end = (int)nudPeriodicalModbusEndingAddress.Value;

            lvMeasurementRegisters.BeginUpdate();
            // The loop is bounded by both the row count and the register count, so it never
            // indexes past either collection.
            for (int i = 0, physicalAddress = configuration.MeasurementsStartingAddress;
                 i < lvMeasurementRegisters.Items.Count && i < configuration.Measurements.Count;
                 ++i)
            {
                Color backColor = Color.Transparent;
                if (physicalAddress >= start && physicalAddress <= end)
                {
                    backColor = chbPeriodicalModbus.Checked ? Color.LightYellow : Color.Ivory;
                }

                lvMeasurementRegisters.Items[i].BackColor = backColor;
                physicalAddress += configuration.Measurements[i].RegisterCount;
            }
            lvMeasurementRegisters.EndUpdate();
        }

        /// <summary>
        /// Serializer.Deserialize returning null is treated as a failed load; the current table is
        /// kept and an error is shown.
        /// </summary>
        private void OpenFile(string fileName)
        {
            // This local shadows the field; `this.configuration` below is the field.
            var configuration = Serializer.Deserialize<ModbusAddressConfiguration>(fileName);
            if (configuration == null)
            {
                Notifier.Show(Resources.FileOpenFailed);
            }
            else
            {
                this.configuration = configuration;
                UpdateGUI();
                SetStatusMessage(Resources.FileOpened);
            }
        }

        /// <summary>
        /// Builds one row with four cells matching the four columns: address, quantity name, value
        /// type and Id.
        /// </summary>
        private ListViewItem MakeMeasurementRegisterListViewItem(int index)
        {
            var measurement = configuration.Measurements[index];
            // The address is the start plus the register counts of all earlier rows. Example:
            // start 304 and counts 2, 4 place row 2 at 310. Rebuilding a whole list this way costs
            // time proportional to n² rows.
            int address = configuration.MeasurementsStartingAddress;
            for (int k = 0; k < index; k++)
            {
                address += configuration.Measurements[k].RegisterCount;
            }
            // The display name is the short name followed by the harmonic suffix, looked up by the
            // Harmonic enum's integer value.
            var quantityName = measurement.Definition.ShortName + ModbusMeasurementRegister.HarmonicNames[(int)measurement.Definition.Harmonic];
            var measurementType = ModbusMeasurementRegister.MeasurementTypeNames[(int)measurement.MeasurementType];

            string[] subItems =
                {
                    address.ToString(),
                    quantityName,
                    measurementType,
                    configuration.Measurements[index].Id.ToString()
                };
            return new ListViewItem(subItems);
        }

        private ListViewItem MakeDiscreteRegisterListViewItem(int index)
        {
            var discrete = configuration.Discretes[index];
            // One address per discrete: start 16 places row 3 at 19.
            int address = configuration.DiscretesStartingAddress + index;

            string[] subItems =
                {
                    address.ToString(),
                    discrete.ToString(),
                    discrete.Id.ToString()
                };
            return new ListViewItem(subItems);
        }

        /// <summary>
        /// Rewrites the address text of the currently selected tab's list from startIndex onward.
        /// Callers rely on that tab being the one they changed, and on the list order matching
        /// `configuration`.
        /// </summary>
        private void UpdateAddresses(int startIndex)
        {
            bool discretes = tabControl.SelectedIndex == 1;

            if (!discretes)
            {
                // Measurement addresses are re-accumulated from register counts up to startIndex,
                // then carried forward row by row.
                int firstAddress = configuration.MeasurementsStartingAddress;
                for (int k = 0; k < startIndex; k++)
                {
                    firstAddress += configuration.Measurements[k].RegisterCount;
                }

                lvMeasurementRegisters.BeginUpdate();
                for (int j = startIndex; j < lvMeasurementRegisters.Items.Count; j++)
                {
                    lvMeasurementRegisters.Items[j].Text = firstAddress.ToString();
                    firstAddress += configuration.Measurements[j].RegisterCount;
                }
                lvMeasurementRegisters.EndUpdate();
            }
            else
            {
                // The discrete branch begins one row before startIndex when startIndex is above 0.
                // Example: start 16 and startIndex 3 give row 2 the address 18 and row 3 the
                // address 19.
                int firstAddr = configuration.DiscretesStartingAddress + (startIndex > 0 ? startIndex - 1 : 0);
                lvDiscreteRegisters.BeginUpdate();
                for (int j = startIndex > 0 ? startIndex - 1 : startIndex;
                     j < lvDiscreteRegisters.Items.Count;
                     ++j)
                {
                    lvDiscreteRegisters.Items[j].Text = firstAddr.ToString();
                    firstAddr++;
                }
                lvDiscreteRegisters.EndUpdate();
            }
        }

        private void SetControlsState(bool enabled)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new BoolCallback(SetControlsState), enabled);
            }
            else
            {
                // Toggles the whole button panel; Close lives in a separate panel, so it stays
                // usable during a device exchange.
                pControlButtons.Enabled = enabled;
            }
        }

        private void SetProgressBar(bool visible)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new BoolCallback(SetProgressBar), visible);
            }
            else
            {
                progressBar.Visible = visible;
                lPercent.Visible = visible;
            }
        }

        /// <summary>
        /// Applies one move or copy to `configuration`, then mirrors it in the active list. It
        /// returns the newly inserted row so the caller can reselect it. The row is cloned before
        /// any removal, so it keeps the source's address text until UpdateAddresses runs.
        /// </summary>
        private ListViewItem MoveOrCopyItem(ListViewItemAction action, int fromIndex, int toIndex)
        {
            bool discretes = tabControl.SelectedIndex == 1;
            var lv = discretes ? lvDiscreteRegisters : lvMeasurementRegisters;

            if (discretes)
            {
                if (action == ListViewItemAction.Copy)
                {
                    configuration.CopyDiscreteRegister(fromIndex, toIndex);
                }
                else // Move
                {
                    configuration.MoveDiscreteRegister(fromIndex, toIndex);
                }
            }
            else
            {
                if (action == ListViewItemAction.Copy)
                {
                    configuration.CopyMeasurementRegister(fromIndex, toIndex);
                }
                else // Move
                {
                    configuration.MoveMeasurementRegister(fromIndex, toIndex);
                }
            }

            var lvItem = (ListViewItem)lv.Items[fromIndex].Clone();
            if (action == ListViewItemAction.Move)
            {
                // For a move, the source row is removed first, so toIndex is a position in the
                // shortened list, matching the order of the configuration call above.
                lv.Items.RemoveAt(fromIndex);
            }
            else
            {
                lv.Items[fromIndex].Selected = false;
            }

            // A copy aimed at or past the end is appended rather than inserted.
            if (toIndex >= lv.Items.Count && action == ListViewItemAction.Copy)
            {
                lv.Items.Add(lvItem);
            }
            else
            {
                lv.Items.Insert(toIndex, lvItem);
            }
            lvItem.Focused = true;

            return lvItem;
        }

        /// <summary>
        /// Moves or copies every selected row to targetIndex, used by drag-drop and Duplicate.
        /// Callers must ensure the selection is not empty, since SelectedIndices[0] is read first.
        /// </summary>
        private void MoveOrCopySelectedItems(ListViewItemAction action, int targetIndex)
        {
            bool discretes = tabControl.SelectedIndex == 1;
            var lv = discretes ? lvDiscreteRegisters : lvMeasurementRegisters;

            int selectedIndex = lv.SelectedIndices[0];

            // Negative targets are ignored, as are moves past the last row.
            if (targetIndex < 0 || (action == ListViewItemAction.Move && targetIndex >= lv.Items.Count))
            {
                return;
            }

            // Moving a selection onto one of its own rows does nothing. A copy aimed inside the
            // selection is redirected to just after its last row.
            if ((targetIndex < lv.Items.Count) && (lv.SelectedIndices.Contains(targetIndex)))
            {
                if (action == ListViewItemAction.Move)
                {
                    return;
                }
                else
                {
                    targetIndex = lv.SelectedIndices[lv.SelectedIndices.Count - 1] + 1;
                }
            }

            if (action == ListViewItemAction.Copy)
            {
                bool selectedTooManyItems = false;
                // Capacity check for copies: the measurement register total, including the
                // duplicates, must not exceed 236, and discretes may number at most 16. Example: a
                // total of 230 with selected rows of 2 and 4 registers gives 236, which is
                // allowed; one more register is refused with a status message.
                if (!discretes)
                {
                    int number = 0;
                    foreach (var measurement in configuration.Measurements)
                    {
                        number += measurement.RegisterCount;
                    }
                    foreach (ListViewItem item in lv.SelectedItems)
                    {
                        number += configuration.Measurements[lv.Items.IndexOf(item)].RegisterCount;
                    }
                    selectedTooManyItems = number > 236;
                }
                else
                {
                    selectedTooManyItems = configuration.Discretes.Count + lv.SelectedItems.Count > 16;
                }
                
                if (selectedTooManyItems)
                {
                    SetStatusMessage("Невозможно создать дубликат, так как будет превышено максимальное число параметров");
                    return;
                }
            }

            Cursor = Cursors.WaitCursor;
            lv.BeginUpdate();

            // Selected rows are snapshotted because each move changes SelectedItems; indices are
            // looked up afresh per item for the same reason.
            var selectedItems = new ListViewItem[lv.SelectedItems.Count];

            for (int i = 0; i <= lv.SelectedItems.Count - 1; i++)
            {
                selectedItems[i] = lv.SelectedItems[i];
            }

            var results = new ListViewItem[lv.SelectedItems.Count];

            for (int i = 0; i < selectedItems.Length; i++)
            {
                var item = selectedItems[i];
                int itemIndex = lv.Items.IndexOf(item);
                int index = targetIndex;
                if ((action == ListViewItemAction.Move) && (index == itemIndex))
                {
                    // A move whose target equals the item's current position ends the whole
                    // operation here.
                    return;
                }

                // Copies go to target+i to keep their order. An upward move also shifts by i after
                // the first item. A downward move keeps the same target, because each removal
                // above it pulls later rows up. Example: rows A B C D E F G with B and C moved to
                // 5 give A D E F B C G.
                if (action == ListViewItemAction.Copy || ((index < itemIndex) && i > 0))
                {
                    index = targetIndex + i;
                }

                results[i] = MoveOrCopyItem(action, itemIndex, index);
            }

            for (int i = 0; i < results.Length; i++)
            {
                results[i].Selected = true;
            }

            // Renumbering starts at the earlier of the original and the new first selected row, so
            // every row whose address may have changed is covered.
            if (selectedIndex > lv.SelectedIndices[0])
            {
                selectedIndex = lv.SelectedIndices[0];
            }

            if (!discretes)
            {
                ValidatePeriodicalRegisters();
            }
            UpdateAddresses(selectedIndex);

            lv.EndUpdate();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Moves a selected block one step by relocating the single neighbouring row across it.
        /// Example: with rows 3..5 selected, Up moves row 2 to index 5 and the block becomes 2..4.
        /// Down moves row 6 to index 3 and the block becomes 4..6.
        /// </summary>
        private void MoveSelectedItemsUpOrDown(ListViewItemMoveDirection direction)
        {
            bool discretes = tabControl.SelectedIndex == 1;
            var lv = discretes ? lvDiscreteRegisters : lvMeasurementRegisters;

            int index = lv.SelectedIndices[0];

            if ((direction == ListViewItemMoveDirection.Up && lv.SelectedIndices[0] == 0) ||
                (direction == ListViewItemMoveDirection.Down && lv.SelectedIndices[lv.SelectedIndices.Count - 1] == (lv.Items.Count - 1)))
            {
                return;
            }

            var selectedItems = new ListViewItem[lv.SelectedItems.Count];
            for (int i = 0; i <= lv.SelectedItems.Count - 1; i++)
            {
                selectedItems[i] = lv.SelectedItems[i];
            }
            lv.BeginUpdate();

            if (direction == ListViewItemMoveDirection.Up)
            {
                MoveOrCopyItem(ListViewItemAction.Move, lv.Items.IndexOf(selectedItems[0]) - 1, lv.Items.IndexOf(selectedItems[selectedItems.Length - 1]));
            }
            else
            {
                MoveOrCopyItem(ListViewItemAction.Move, lv.Items.IndexOf(selectedItems[selectedItems.Length - 1]) + 1, lv.Items.IndexOf(selectedItems[0]));
            }

            for (int i = 0; i < selectedItems.Length; i++)
            {
                selectedItems[i].Selected = true;
            }

            if (!discretes)
            {
                ValidatePeriodicalRegisters();
            }
            // Renumbering starts from the first originally selected index.
            UpdateAddresses(index);

            lv.EndUpdate();
        }

        /// <summary>
        /// Removes every selected row from `configuration` and the active list. Nothing happens
        /// when the selection is empty.
        /// </summary>
        private void DeleteSelectedItems()
        {
            var lv = tabControl.SelectedIndex == 0 ? lvMeasurementRegisters : lvDiscreteRegisters;
            if (lv.SelectedIndices.Count == 0)
            {
                return;
            }
            bool discretes = lv == lvDiscreteRegisters;

            int index = lv.SelectedIndices[0];
            Cursor = Cursors.WaitCursor;
            lv.BeginUpdate();

            var selectedItems = new ListViewItem[lv.SelectedItems.Count];
            for (int i = 0; i <= lv.SelectedItems.Count - 1; i++)
            {
                selectedItems[i] = lv.SelectedItems[i];
            }

            for (int i = 0; i < selectedItems.Length; i++)
            {
                if (discretes)
                {
                    // The index is looked up per item because each removal shifts the later rows.
                    configuration.RemoveDiscreteRegister(lv.Items.IndexOf(selectedItems[i]));
                }
                else
                {
                    configuration.RemoveMeasurementRegister(lv.Items.IndexOf(selectedItems[i]));
                }

                lv.Items.Remove(selectedItems[i]);
            }

            if (!discretes)
            {
                ValidatePeriodicalRegisters();
            }
            UpdateAddresses(index);

            lv.EndUpdate();
            Cursor = Cursors.Default;
        }

        private bool RestoreDefaultConfirmed()
        {
            return DialogResult.Yes ==
                   MessageBox.Show("Вы уверены, что хотите восстановить параметры по умолчанию?", Application.ProductName,
                                   MessageBoxButtons.YesNo,
                                   MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Keeps the periodic range attached to the same registers when the measurement start
        /// moves. Example: start 304 to 310 shifts a periodic range of 320..350 to 326..356. The
        /// new start range becomes 310..546, and the end range becomes 326..449.
        /// </summary>
        private void nudMeasurementDataStartingAddress_ValueChanged(object sender, EventArgs e)
        {
            ushort startAddr = (ushort)nudMeasurementDataStartingAddress.Value;
            // The delta is taken before the configuration is updated; when UpdateGUI loads an
            // unchanged value, delta is 0.
            int delta = startAddr - configuration.MeasurementsStartingAddress;
            configuration.MeasurementsStartingAddress = startAddr;

            nudPeriodicalModbusStartingAddress.ValueChanged -= nudPeriodicalModbusStartingAddress_ValueChanged;
            // The range is widened to 0..65535 before shifting, so Value += delta cannot throw on
            // leaving the old range. It is then narrowed to the new one.
            nudPeriodicalModbusStartingAddress.Minimum = 0;
            nudPeriodicalModbusStartingAddress.Maximum = ushort.MaxValue;
            nudPeriodicalModbusStartingAddress.Value += delta;
            nudPeriodicalModbusStartingAddress.Minimum = startAddr;
            nudPeriodicalModbusStartingAddress.Maximum = startAddr + 236;
            nudPeriodicalModbusStartingAddress.ValueChanged += nudPeriodicalModbusStartingAddress_ValueChanged;

            nudPeriodicalModbusEndingAddress.ValueChanged -= nudPeriodicalModbusEndingAddress_ValueChanged;
            nudPeriodicalModbusEndingAddress.Minimum = 0;
            nudPeriodicalModbusEndingAddress.Maximum = ushort.MaxValue;
            nudPeriodicalModbusEndingAddress.Value += delta;
            nudPeriodicalModbusEndingAddress.Minimum = nudPeriodicalModbusStartingAddress.Value;
            nudPeriodicalModbusEndingAddress.Maximum
                = Math.Min(nudPeriodicalModbusStartingAddress.Value + 123,
                           nudPeriodicalModbusStartingAddress.Maximum);
            nudPeriodicalModbusEndingAddress.ValueChanged += nudPeriodicalModbusEndingAddress_ValueChanged;

            UpdateAddresses(0);
        }

        private void chbPeriodicalModbus_CheckedChanged(object sender, EventArgs e)
        {
            HighlightPeriodicalRegisters();
        }

        /// <summary>
        /// The end range follows the start: start..min(start+123, start's Maximum). Example: start
        /// 400 with Maximum 546 gives 400..523.
        /// </summary>
        private void nudPeriodicalModbusStartingAddress_ValueChanged(object sender, EventArgs e)
        {
            nudPeriodicalModbusEndingAddress.Minimum = nudPeriodicalModbusStartingAddress.Value;
            nudPeriodicalModbusEndingAddress.Maximum
                = Math.Min(nudPeriodicalModbusStartingAddress.Value + 123,
                           nudPeriodicalModbusStartingAddress.Maximum);

            if (!updating)
            {
                ValidatePeriodicalRegisters();
            }
        }

        private void nudPeriodicalModbusEndingAddress_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                ValidatePeriodicalRegisters();
            }
        }

        private void nudDiscreteDataStartingAddress_ValueChanged(object sender, EventArgs e)
        {
            configuration.DiscretesStartingAddress = (ushort)nudDiscreteDataStartingAddress.Value;
            UpdateAddresses(0);
        }

        private void lvAddressConfiguration_ItemDrag(object sender, ItemDragEventArgs e)
        {
            var lv = sender as ListView;
            // The drag payload is the SelectedListViewItemCollection itself; the drop side reads
            // only the current selection, not this payload.
            lv.DoDragDrop(lv.SelectedItems, DragDropEffects.Move | DragDropEffects.Copy);
        }

        private void lvAddressConfiguration_DragEnter(object sender, DragEventArgs e)
        {
            // File drags are handed to fileDrop, which accepts or refuses them by extension.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                fileDrop.OnDragEnter(e);
                return;
            }

            string[] formats = e.Data.GetFormats();
            // Accepts only a drag whose single data format is the full type name of the
            // selected-items collection, which is how a DataObject wrapping that object names it;
            // that is the payload ItemDrag starts.
            if (formats.Length == 1 && formats[0] == "System.Windows.Forms.ListView+SelectedListViewItemCollection")
            {
                e.Effect = DragDropEffects.Copy | DragDropEffects.Move;
            }
        }

        private void lvAddressConfiguration_DragOver(object sender, DragEventArgs e)
        {
            if (e.Effect == DragDropEffects.None)
            {
                return;
            }

            // Bit 8 of KeyState is the Ctrl key: Ctrl copies, otherwise the rows move. OnItemsDrop
            // applies the same test.
            if ((e.KeyState & 8) == 8)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        private void lvAddressConfiguration_DragDrop(object sender, DragEventArgs e)
        {
            var lv = sender as ListView;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                OnFileDrop(e);
            }
            else
            {
                OnItemsDrop(lv, e);
            }
        }

        private void OnFileDrop(DragEventArgs e)
        {
            if (!string.IsNullOrEmpty(fileDrop.FileName))
            {
                OpenFile(fileDrop.FileName);
            }
        }

        /// <summary>
        /// Turns the insertion mark into a target index for MoveOrCopySelectedItems. An index of -1
        /// means no mark, and nothing happens.
        /// </summary>
        private void OnItemsDrop(object sender, DragEventArgs e)
        {
            ListView lv = sender as ListView;
            var action = (e.KeyState & 8) == 8 ? ListViewItemAction.Copy : ListViewItemAction.Move;
            int targetIndex = lv.InsertionMark.Index;

            if (targetIndex == -1 || lv.SelectedIndices.Count < 1)
            {
                return;
            }
            // A mark after row t means inserting at t+1 for copies, or for moves where the
            // selection extends below t.
            if (lv.InsertionMark.AppearsAfterItem)
            {
                if (action == ListViewItemAction.Copy ||
                    lv.SelectedIndices[lv.SelectedIndices.Count - 1] > targetIndex)
                {
                    targetIndex++;
                }
            }
            else
            {
                // A mark before row t during a downward move means t-1, because removing the
                // moving rows shifts t up. Example: row 2 dropped before row 6 becomes target 5
                // and lands just above the old row 6.
                if (targetIndex > 0 && lv.SelectedIndices[lv.SelectedIndices.Count - 1] < targetIndex &&
                    action == ListViewItemAction.Move)
                {
                    targetIndex--;
                }
            }

            MoveOrCopySelectedItems(action, targetIndex);
            lv.EnsureVisible(targetIndex);
        }

        private void lvAddressConfiguration_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteSelectedItems();
            }
        }

        /// <summary>
        /// The selection is checked here because MoveSelectedItemsUpOrDown reads SelectedIndices[0]
        /// unconditionally.
        /// </summary>
        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            var lv = tabControl.SelectedIndex == 0 ? lvMeasurementRegisters : lvDiscreteRegisters;
            if (lv.SelectedIndices.Count > 0)
            {
                MoveSelectedItemsUpOrDown(ListViewItemMoveDirection.Up);
            }
        }

        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            var lv = tabControl.SelectedIndex == 0 ? lvMeasurementRegisters : lvDiscreteRegisters;
            if (lv.SelectedIndices.Count > 0)
            {
                MoveSelectedItemsUpOrDown(ListViewItemMoveDirection.Down);
            }
        }

        /// <summary>
        /// Appends registers chosen in the selection dialog, selecting each new row in turn. Rows
        /// are appended, so each address comes straight from MakeMeasurementRegisterListViewItem
        /// and no renumbering is needed.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            bool discretes = tabControl.SelectedIndex == 1;
            var lv = discretes ? lvDiscreteRegisters : lvMeasurementRegisters;
            var dialog = new ModbusRegisterSelectDialog(discretes);

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                int index = 0;
                lv.BeginUpdate();
                foreach (ListViewItem item in lv.Items)
                {
                    item.Selected = false;
                }
                if (discretes)
                {
                    foreach (ushort id in dialog.SelectedIds)
                    {
                        // Discretes are capped at 16. Once the cap is reached, rows already added
                        // from this batch stay, and the method returns without scrolling or
                        // focusing.
                        if (configuration.Discretes.Count < 16)
                        {
                            configuration.AddDiscreteRegister(ModbusDiscreteRegister.GetById(id));
                            var item = MakeDiscreteRegisterListViewItem(configuration.Discretes.Count - 1);
                            lvDiscreteRegisters.Items.Add(item);
                            item.Selected = true;
                            index = item.Index;
                        }
                        else
                        {
                            lv.EndUpdate();
                            SetStatusMessage("Достигнуто максимальное число параметров");
                            return;
                        }
                    }
                }
                else
                {
                    int registerCount = 0;
                    foreach (var measurement in configuration.Measurements)
                    {
                        registerCount += measurement.RegisterCount;
                    }
                    foreach (ushort id in dialog.SelectedIds)
                    {
                        var measurement = ModbusMeasurementRegister.GetById(id);
                        registerCount += measurement.RegisterCount;
                        // The running total includes the candidate. Example: at 234, a 2-register
                        // pick reaches 236 and is added; the next one would reach 238 and stops
                        // the batch. That early return also skips ValidatePeriodicalRegisters.
                        if (registerCount <= 236)
                        {
                            configuration.AddMeasurementRegister(measurement);
                            var item = MakeMeasurementRegisterListViewItem(configuration.Measurements.Count - 1);
                            lvMeasurementRegisters.Items.Add(item);
                            item.Selected = true;
                            index = item.Index;
                        }
                        else
                        {
                            lv.EndUpdate();
                            SetStatusMessage("Достигнуто максимальное число параметров");
                            return;
                        }
                    }

                    ValidatePeriodicalRegisters();
                }
                lv.EnsureVisible(index);
                lv.EndUpdate();
                lv.Items[index].Focused = true;
                lv.Focus();
            }
        }

        private void btnDuplicate_Click(object sender, EventArgs e)
        {
            var lv = tabControl.SelectedIndex == 0 ? lvMeasurementRegisters : lvDiscreteRegisters;
            if (lv.SelectedIndices.Count > 0)
            {
                // The target is the last selected row, which lies inside the selection, so
                // MoveOrCopySelectedItems redirects the copies to just after it.
                MoveOrCopySelectedItems(ListViewItemAction.Copy, lv.SelectedIndices[lv.SelectedIndices.Count - 1]);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteSelectedItems();
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            // The loading itself happens in openFileDialog_FileOk.
            openFileDialog.ShowDialog();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            saveFileDialog.ShowDialog();
        }

        /// <summary>
        /// The split button's main click and the first menu item both restore a clone of
        /// BaseModelDefault after confirmation; the three other menu items restore other presets
        /// the same way.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            if (RestoreDefaultConfirmed())
            {
                configuration = ModbusAddressConfiguration.BaseModelDefault.Clone();
                UpdateGUI();
                SetStatusMessage("Восстановлены параметры по умолчанию");
            }
        }

        private void miDefaultIndicatorCompatible_Click(object sender, EventArgs e)
        {
            if (RestoreDefaultConfirmed())
            {
                configuration = ModbusAddressConfiguration.IndicatorCompatible.Clone();
                UpdateGUI();
                SetStatusMessage("Восстановлены параметры по умолчанию");
            }
        }

        private void miDefaultPort3_Click(object sender, EventArgs e)
        {
            if (RestoreDefaultConfirmed())
            {
                configuration = ModbusAddressConfiguration.ExtendedModelDefault.Clone();
                UpdateGUI();
                SetStatusMessage("Восстановлены параметры по умолчанию");
            }
        }

        private void miDefaultPort1Old_Click(object sender, EventArgs e)
        {
            if (RestoreDefaultConfirmed())
            {
                configuration = ModbusAddressConfiguration.BaseModelOld.Clone();
                UpdateGUI();
                SetStatusMessage("Восстановлены параметры по умолчанию");
            }
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            SetStatusMessage("Чтение конфигурации...");
            GetDeviceConfiguration();
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            // Asks for authorization when local writing is not yet allowed, and stops if it still
            // is not.
            if (!CanWriteLocal())
            {
                return;
            }

            SetStatusMessage("Запись конфигурации...");
            try
            {
                progressBar.Value = 0;
                // If this call throws, `writing` stays false and the controls stay enabled.
                // Otherwise progress and the later steps are driven by device events.
                enip.WriteModbusAddressConfiguration(configuration);
                writing = true;
                // Set for the duration of the write and cleared in WriteDone, on read-back, and on
                // failure.
                lStatus.Permanent = true;
                SetControlsState(false);
                SetProgressBar(true);
            }
            catch (UnauthorizedAccessException)
            {
                ConnectionErrorOccured(string.Format(Resources.PortUnauthorizedAccess, enip.PortName));
            }
            catch (Exception)
            {
                ConnectionErrorOccured(Resources.PortException);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void openFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            OpenFile(openFileDialog.FileName);
        }

        /// <summary>
        /// The checkbox and interval are copied into the table before serializing, since elsewhere
        /// they are only read from the controls when writing to the device. Start and end are
        /// already kept current by ValidatePeriodicalRegisters. The interval is saved in tenths:
        /// 1.5 s becomes 15.
        /// </summary>
        private void saveFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            configuration.Periodical.Enabled = chbPeriodicalModbus.Checked;
            configuration.Periodical.Interval = (ushort)(10 * nudPeriodicalModbusInterval.Value);
            bool saved = Serializer.Serialize(saveFileDialog.FileName, configuration);
            if (saved)
            {
                SetStatusMessage(Resources.FileSaved);
            }
            else
            {
                Notifier.Show(Resources.FileSaveFailed);
            }
        }

        /// <summary>
        /// Without a cached table, the dialog reads from the device. An Extended model with a
        /// cached table opens for offline editing with Read and Write disabled. Any other model
        /// shows the cached table.
        /// </summary>
        private void ModbusConfigurationDialog_Load(object sender, EventArgs e)
        {
            if (enip.ModbusAddressConfiguration == null)
            {
                GetDeviceConfiguration();
            }
            else
            {
                if (enip.Description.Model == EnipModel.Extended)
                {
                    EnableOfflineEditing();
                }
                else
                {
                    configuration = enip.ModbusAddressConfiguration;
                    UpdateGUI();
                }
            }
        }

        private void ModbusConfigurationDialog_DragEnter(object sender, DragEventArgs e)
        {
            fileDrop.OnDragEnter(e);
        }

        private void ModbusConfigurationDialog_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                OnFileDrop(e);
            }
        }

        /// <summary>
        /// Handlers are removed so the device no longer calls into the closed form. The edited
        /// table is stored back on enip, so reopening the dialog finds it as the cached table in
        /// Load.
        /// </summary>
        private void ModbusConfigurationDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            enip.Updated -= enip_ReadWriteFailed;
            enip.ConnectionFailed -= enip_ReadWriteFailed;
            enip.ModbusAddressConfigurationReceived -= enip_ModbusAddressConfigurationReceived;
            enip.ModbusSingleRegisterWritten -= enip_ModbusSingleRegisterWritten;
            enip.ModbusAddressConfigurationWritten -= enip_ModbusAddressConfigurationWritten;
            enip.PeriodicalModbusSettingsReceived -= enip_PeriodicalModbusSettingsReceived;
            enip.PeriodicalModbusSettingsReadError -= enip_PeriodicalModbusSettingsReadError;
            enip.PeriodicalModbusSettingsWritten -= enip_PeriodicalModbusSettingsWritten;
            enip.PeriodicalModbusSettingsWriteError -= enip_PeriodicalModbusSettingsWriteError;
            enip.Disconnect();
            enip.ModbusAddressConfiguration = configuration;
            Notifier.Reset();
        }

        /// <summary>
        /// Ends any exchange: it clears the write state, disconnects, re-enables the buttons and
        /// hides progress. A Base model only reports the broken connection, while other models
        /// switch to offline editing.
        /// </summary>
        private void enip_ReadWriteFailed(Object sender, EventArgs e)
        {
            writing = false;
            lStatus.Permanent = false;
            enip.Disconnect();
            SetControlsState(true);
            SetProgressBar(false);

            if (enip.Description.Model == EnipModel.Base)
            {
                ConnectionErrorOccured("Соединение разорвано");
            }
            else
            {
                EnableOfflineEditing();
            }
        }

        private void enip_ModbusAddressConfigurationReceived(Object sender, EventArgs e)
        {
            // On an ordinary read, the next step is reading the periodic settings, whose received
            // or error event finishes the read.
            if (!writing)
            {
                enip.ReadPeriodicalModbusSettings();
            }
            else
            {
                // `writing` is tested before marshalling; the flag is cleared on the UI thread
                // only.
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler(enip_ModbusAddressConfigurationReceived), sender, e);
                }
                else
                {
                    lStatus.Permanent = false;
                    writing = false;
                    // After a write, the periodic settings are built from the controls, with the
                    // interval in tenths of a second, and written next.
                    var pms = new PeriodicalModbusSettings();
                    pms.Enabled = chbPeriodicalModbus.Checked;
                    pms.StartingAddress = (ushort)nudPeriodicalModbusStartingAddress.Value;
                    pms.EndingAddress = (ushort)nudPeriodicalModbusEndingAddress.Value;
                    pms.Interval = (ushort)(10 * nudPeriodicalModbusInterval.Value);
                    enip.WritePeriodicalModbusSettings(pms);
                }
            }
        }

        private void enip_PeriodicalModbusSettingsReceived(Object sender, EventArgs e)
        {
            ReadDone();
            SetStatusMessage("Таблица адресации и параметры периодической передачи прочитаны.");
        }

        private void enip_PeriodicalModbusSettingsReadError(Object sender, EventArgs e)
        {
            // A failed periodic read still finishes the read with the table that was received.
            ReadDone();
            SetStatusMessage("Таблица адресации прочитана. Периодическая передача не поддерживается.");
        }

        private void enip_ModbusSingleRegisterWritten(Object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(enip_ModbusSingleRegisterWritten), sender, e);
            }
            else
            {
                // Capped at the maximum; the percentage is integer division, so 126 of 252 shows
                // 50%.
                if (progressBar.Value < progressBar.Maximum)
                {
                    progressBar.Value += 1;
                    lPercent.Text = string.Format("{0}%", (100 * progressBar.Value) / progressBar.Maximum);
                }
            }
        }

        private void enip_ModbusAddressConfigurationWritten(Object sender, EventArgs e)
        {
            // Reads the table back after writing. Because `writing` is still true, the received
            // event continues with the periodic-settings write rather than a read.
            GetDeviceConfiguration();
        }

        private void enip_PeriodicalModbusSettingsWritten(Object sender, EventArgs e)
        {
            WriteDone();
            SetStatusMessage("Таблица адресации и параметры периодической передачи записаны.");
        }

        private void enip_PeriodicalModbusSettingsWriteError(Object sender, EventArgs e)
        {
            WriteDone();
            SetStatusMessage("Таблица адресации записана. Периодическая передача не поддерживается.");
        }

        /// <summary>
        /// Adopts the table enip now holds, rebuilds the view and re-enables the buttons. The field
        /// is assigned on the calling thread, while UpdateGUI marshals itself.
        /// </summary>
        private void ReadDone()
        {
            enip.Disconnect();
            configuration = enip.ModbusAddressConfiguration;
            UpdateGUI();
            SetControlsState(true);
        }

        private void WriteDone()
        {
            writing = false;
            lStatus.Permanent = false;
            enip.Disconnect();
            SetControlsState(true);
            SetProgressBar(false);
        }

        /// <summary>
        /// Returns the permission state as it stands after the optional authorization dialog.
        /// Access denied is reported only when the dialog was confirmed but permission is still
        /// missing.
        /// </summary>
        private bool CanWriteLocal()
        {
            if (!Security.CanWriteLocal)
            {
                var dialog = new AuthorizationDialog();
                if (dialog.ShowDialog() == DialogResult.OK && !Security.CanWriteLocal)
                {
                    Notifier.Show(Resources.AccessDeniedLocal);
                }
            }
            return Security.CanWriteLocal;
        }
    }
}
