/*
 * Edits the register map of the device connected through the `enip` object, a list of measurement
 * entries and a list of discrete entries, and reads it from or writes it to the device, polls live
 * readings, and loads or saves it as XML. The map object lives inside `enip`. Each list view
 * mirrors one of its lists by index, so every edit changes the configuration and the list view in
 * the same order. Device events can arrive off the UI thread, so the UI helpers check
 * InvokeRequired and re-enter on the UI thread. A write runs as an event chain:
 * WriteModbusAddressConfiguration, one ModbusSingleRegisterWritten per register,
 * ModbusAddressConfigurationWritten (sets a flag and re-reads), ModbusAddressConfigurationReceived
 * (writes the periodic settings), and then PeriodicalModbusSettingsWritten or WriteError. Port
 * settings and the current map are written next to the executable on close and reloaded by the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.Text;
using IED;
using SolvoZa;
using SM120Configurator.Properties;

namespace SM120Configurator {
	public partial class MainForm : Form {

		#region Private fields
		
		/// <summary>
		/// Has no storage of its own: reads and replaces `enip.ModbusAddressConfiguration`, so
		/// assigning a new object here also changes what the next device write sends.
		/// </summary>
		private ModbusAddressConfiguration configuration {
			get { return enip.ModbusAddressConfiguration; }
			set { enip.ModbusAddressConfiguration = value; }
		}

		/// <summary>
		/// Filled by the constructor in order pbDiscrete1..6. Element i shows
		/// MeasurementData.Discretes[i] while polling.
		/// </summary>
		private PictureBox[] pbDiscretes;

		private EnipModbus enip = new EnipModbus();

		/// <summary>
		/// Restarted on each non-empty status message. After 10000 ms its tick clears the status
		/// unless `busy` is set.
		/// </summary>
		private Timer clearStatusTimer = new Timer();

		private OpenFileDialog openFileDialog = new OpenFileDialog();
		private SaveFileDialog saveFileDialog = new SaveFileDialog();

		/// <summary>
		/// Set by btnWrite_Click and cleared when a read ends, a periodic-settings read ends or
		/// fails, or the connection fails. While true, the status line is not auto-cleared.
		/// </summary>
		private bool busy = false;

		/// <summary>
		/// Set when the dialog asks for an address change. If the baud rate is changed first, the
		/// address change waits until the device reports the new baud rate.
		/// </summary>
		private bool changeAddress = false;
		/// <summary>
		/// Set after the map has been written. It makes the next ModbusAddressConfigurationReceived
		/// write the periodic-transfer settings instead of ending the session.
		/// </summary>
		private bool writePeriodicalModbusSettingsAfterRead = false;

		/// <summary>
		/// Address chosen in the dialog, held here until ChangeAddress sends it.
		/// </summary>
		private byte newAddress;

		/// <summary>
		/// Indexed by the integer value of Harmonic and MeasurementType. An enum value at or past
		/// the array length makes the item builder throw IndexOutOfRangeException.
		/// </summary>
		private static readonly string[] HarmonicNames = new string[] { "", "r", "1" };
		private static readonly string[] MeasurementTypesNames = new string[] { "", "Быстр.", "Усредн.", "", "" };

		/// <summary>
		/// Gray is shown when there is no data (start, stop, connection loss). Red is shown for a
		/// discrete whose value is true, green for false.
		/// </summary>
		private static readonly Bitmap bmpIndicatorGray = Resources.discrete_na;
		private static readonly Bitmap bmpIndicatorRed = Resources.discrete_active;
		private static readonly Bitmap bmpIndicatorGreen = Resources.discrete_normal;

		#endregion

		#region UI methods

		/// <summary>
		/// Shows a message in the status strip. Only non-empty messages restart the clear timer, so
		/// clearing with an empty string does not schedule another clear.
		/// </summary>
		private void SetStatusMessage(string message) {
			if(!this.InvokeRequired) {
				if(!String.IsNullOrEmpty(message)) {
					// Stop followed by Start restarts the countdown, so each new message stays
					// visible a full 10 s.
					clearStatusTimer.Stop();
					clearStatusTimer.Start();
				}
				lStatus.Text = message;
			} else {
				// BeginInvoke does not wait, so a device thread setting the status is never
				// blocked by the UI.
				this.BeginInvoke(new StringArgumentMethodInvoker(this.SetStatusMessage), new object[]{ message });
			}
		}

		/// <summary>
		/// Tick handler of clearStatusTimer. While busy the timer keeps running, so the clear is
		/// retried every 10 s until the operation ends.
		/// </summary>
		void ClearStatusMessage(object sender, EventArgs e) {
			if(busy) {
				return;
			}
			clearStatusTimer.Stop();
			SetStatusMessage(String.Empty);
		}

		/// <summary>
		/// Enables or disables the connection controls. From another thread it uses Invoke, which
		/// blocks until the UI thread has applied the change.
		/// </summary>
		private void ToggleControlButtonsEnabledState(bool enabled) {
			if(!this.InvokeRequired) {
				cmbPortName.Enabled = enabled;
				cmbBaudRate.Enabled = enabled;
				nudAddress.Enabled = enabled;
				btnRead.Enabled = enabled;
				btnWrite.Enabled = enabled;
				btnChangeBaudRateOrAddress.Enabled = enabled;
				// The poll button stays enabled while polling so the user can stop it, and its
				// caption switches between start and stop.
				btnStartDataDemand.Enabled = enabled | enip.DataDemand;
				btnStartDataDemand.Text = (enip.DataDemand) ? "Остановить опрос" : "Начать опрос";
			} else {
				this.Invoke(new BoolArgumentMethodInvoker(this.ToggleControlButtonsEnabledState), new object[] { enabled });
			}
		}

		private void ToggleProgressBarVisibility(bool visible) {
			if(!this.InvokeRequired) {
				progressBar.Visible = lProgress.Visible = visible;
			} else {
				this.Invoke(new BoolArgumentMethodInvoker(this.ToggleProgressBarVisibility), new object[] { visible });
			}
		}		

		/// <summary>
		/// Loads a saved XML file into the configuration and controls. On any read or parse error
		/// it only reports the failure and leaves the current configuration as it was.
		/// </summary>
		void OpenFile(string fileName) {
			SM120ConfigurationWrapper cfg = null;
			try {
				using(TextReader reader = new StreamReader(fileName)) {
					XmlSerializer serializer = new XmlSerializer(typeof(SM120ConfigurationWrapper));
					cfg = serializer.Deserialize(reader) as SM120ConfigurationWrapper;
				}
			} catch {
				SetStatusMessage("Ошибка открытия файла");
				return;
			}

			// Replace the map before UpdateGUI so the list views are rebuilt from the file's
			// entries.
			configuration.Unwrap(cfg.AddressConfiguration);

			// UpdateGUI writes the coefficients from enip.Description. The two lines after it must
			// follow it so the file's coefficients win.
			UpdateGUI();
			nudCurrentCoefficient.Value = cfg.CurrentCoefficient;
			nudVoltageCoefficient.Value = cfg.VoltageCoefficient;

			// A file without the periodic-transfer element leaves those controls unchanged.
			if(cfg.PeriodicalModbus != null) {
				UpdatePeriodicalModbusControls(cfg.PeriodicalModbus.StartingAddress, cfg.PeriodicalModbus.RegisterCount, cfg.PeriodicalModbus.Interval);
				// Set after UpdatePeriodicalModbusControls, which derives Checked from interval
				// and count, so the file's own Enabled flag decides.
				chbPeriodicalModbus.Checked = cfg.PeriodicalModbus.Enabled;
			}
			
			SetStatusMessage("Файл открыт");
		}

		/// <summary>
		/// Rebuilds both list views from the configuration and refreshes coefficients, start
		/// addresses and highlighting. Called from device threads it marshals with Invoke and
		/// ignores ObjectDisposedException raised once the form has been closed.
		/// </summary>
		void UpdateGUI() {
			if(!this.InvokeRequired) {
				nudCurrentCoefficient.Value = enip.Description.CurrentCoefficient;
				nudVoltageCoefficient.Value = enip.Description.VoltageCoefficient;
				lvMeasurementRegisterAddressConfiguration.Items.Clear();
				lvDiscreteRegisterAddressConfiguration.Items.Clear();

				// Each item computes its address by summing all earlier entries, so a full rebuild
				// costs quadratic time in the list length. BeginUpdate keeps that to a single
				// repaint.
				lvMeasurementRegisterAddressConfiguration.BeginUpdate();
				for(int i = 0; i < configuration.MeasurementRegisterLocations.Count; i++) {
					lvMeasurementRegisterAddressConfiguration.Items.Add(MakeMeasurementRegisterListViewItem(i));
				}
				lvMeasurementRegisterAddressConfiguration.EndUpdate();

				lvDiscreteRegisterAddressConfiguration.BeginUpdate();
				for(int i = 0; i < configuration.DiscreteRegisterLocations.Count; i++) {
					lvDiscreteRegisterAddressConfiguration.Items.Add(MakeDiscreteRegisterListViewItem(i));
				}
				lvDiscreteRegisterAddressConfiguration.EndUpdate();

				// Assigning a different value fires the start-address ValueChanged handlers, which
				// re-address the list and shift the periodic-transfer window.
				nudMeasurementDataStartingAddress.Value = configuration.MeasurementsStartingAddress;
				nudDiscreteDataStartingAddress.Value = configuration.DiscretesStartingAddress;

				// Runs last, because the highlighting walks the freshly rebuilt items.
				HighlightPeriodicalRegisters();
			} else {
				try {
					this.Invoke(new MethodInvoker(UpdateGUI));
				} catch(ObjectDisposedException) {
				}
			}
		}

		/// <summary>
		/// Builds the object that is serialized to XML from the current controls and map. OpenFile
		/// reverses it.
		/// </summary>
		private SM120ConfigurationWrapper GetConfigurationWrapper() {
			SM120ConfigurationWrapper cfg = new SM120ConfigurationWrapper();
			cfg.CurrentCoefficient = (ushort)nudCurrentCoefficient.Value;
			cfg.VoltageCoefficient = (ushort)nudVoltageCoefficient.Value;
			cfg.PeriodicalModbus = new PeriodicalModbusWrapper();
			cfg.PeriodicalModbus.Enabled = chbPeriodicalModbus.Checked;
			cfg.PeriodicalModbus.StartingAddress = (ushort)(nudPeriodicalModbusStartingAddress.Value);
			// The end address is inclusive. With start 304 and end 353 the count is 353 − 304 + 1
			// = 50.
			cfg.PeriodicalModbus.RegisterCount = (ushort)(nudPeriodicalModbusEndingAddress.Value - nudPeriodicalModbusStartingAddress.Value + 1);
			// The interval is stored in tenths of a second: 1.5 s becomes 15.
			// UpdatePeriodicalModbusControls multiplies by 0.1 to undo this.
			cfg.PeriodicalModbus.Interval = (ushort)(10 * nudPeriodicalModbusInterval.Value);
			cfg.AddressConfiguration = new ModbusAddressConfigurationWrapper(enip.ModbusAddressConfiguration);
			return cfg;
		}

		/// <summary>
		/// Builds the row for measurement entry `index`. Its address is the block start plus the
		/// RegisterCount of every earlier entry: with start 304 and two earlier entries of 2
		/// registers each, the row shows 308.
		/// </summary>
		private ListViewItem MakeMeasurementRegisterListViewItem(int index) {
			ModbusMeasurementRegisterLocation mrl = configuration.MeasurementRegisterLocations[index];
			int startingAddress = configuration.MeasurementsStartingAddress;
			for(int i = 0; i < index; i++) {
				startingAddress = startingAddress + configuration.MeasurementRegisterLocations[i].RegisterCount;
			}
			string definition = mrl.Definition.ShortName + HarmonicNames[(int)mrl.Definition.Harmonic];
			string valueType = MeasurementTypesNames[(int)mrl.MeasurementType];
			// Sub-items follow the column order address, quantity, value type, identifier, which
			// CopyItemsTextToClipboard relies on.
			return new ListViewItem(new string[] { startingAddress.ToString(), definition, valueType, configuration.MeasurementRegisterLocations[index].Id.ToString() });
		}

		/// <summary>
		/// Same as the measurement variant, but each earlier entry advances the address by its
		/// Shift.
		/// </summary>
		private ListViewItem MakeDiscreteRegisterListViewItem(int index) {
			ModbusDiscreteRegisterLocation drl = configuration.DiscreteRegisterLocations[index];
			int startingAddress = configuration.DiscretesStartingAddress;
			for(int i = 0; i < index; i++) {
				startingAddress = startingAddress + configuration.DiscreteRegisterLocations[i].Shift;
			}
			return new ListViewItem(new string[] { startingAddress.ToString(), drl.ToString(), drl.Id.ToString() });
		}

		/// <summary>
		/// Rewrites the address column from item startIndex−1 to the end. It starts one item early
		/// because a move up changes the slot just above the old first selection. With startIndex 3
		/// it sums entries 0 and 1, then rewrites items 2 onward. The list view and configuration
		/// list must have the same length and order.
		/// </summary>
		void UpdateMeasurementDataAddresses(int startIndex) {
			int address = configuration.MeasurementsStartingAddress;
			for(int i = 0; i < startIndex - 1; i++) {
				address = address + configuration.MeasurementRegisterLocations[i].RegisterCount;
			}

			lvMeasurementRegisterAddressConfiguration.BeginUpdate();
			for(int i = (startIndex > 0) ? (startIndex - 1) : startIndex; i < lvMeasurementRegisterAddressConfiguration.Items.Count; i++) {
				lvMeasurementRegisterAddressConfiguration.Items[i].Text = address.ToString();
				address = address + configuration.MeasurementRegisterLocations[i].RegisterCount;
			}
			lvMeasurementRegisterAddressConfiguration.EndUpdate();
		}

		/// <summary>
		/// Discrete counterpart of UpdateMeasurementDataAddresses, stepping by each entry's Shift.
		/// </summary>
		void UpdateDiscreteDataAddresses(int startIndex) {
			int address = configuration.DiscretesStartingAddress;
			for(int i = 0; i < startIndex - 1; i++) {
				address = address + configuration.DiscreteRegisterLocations[i].Shift;
			}

			lvDiscreteRegisterAddressConfiguration.BeginUpdate();
			for(int i = (startIndex > 0) ? (startIndex - 1) : startIndex; i < lvDiscreteRegisterAddressConfiguration.Items.Count; i++) {
				lvDiscreteRegisterAddressConfiguration.Items[i].Text = address.ToString();
				address = address + configuration.DiscreteRegisterLocations[i].Shift;
			}
			lvDiscreteRegisterAddressConfiguration.EndUpdate();
		}

		/// <summary>
		/// Copies the device's periodic-transfer values from enip.Description into the controls,
		/// posting itself to the UI thread when needed.
		/// </summary>
		private void UpdatePeriodicalModbusControls() {
			if(!this.InvokeRequired) {
				UpdatePeriodicalModbusControls(enip.Description.PeriodicalModbusStartingAddress, enip.Description.PeriodicalModbusRegisterCount, enip.Description.PeriodicalModbusInterval);
			} else {
				this.BeginInvoke(new MethodInvoker(UpdatePeriodicalModbusControls));
			}
		}

		/// <summary>
		/// Shows start, count and interval (in tenths of a second) in the controls. Each value is
		/// applied only if it lies inside the control's current range, because an out-of-range
		/// NumericUpDown.Value throws, and an out-of-range value leaves that control as it was.
		/// </summary>
		private void UpdatePeriodicalModbusControls(ushort startingAddress, ushort count, ushort interval) {
			chbPeriodicalModbus.Checked = interval > 0 && count > 0;
			if(startingAddress >= nudPeriodicalModbusStartingAddress.Minimum && startingAddress <= nudPeriodicalModbusStartingAddress.Maximum) {
				// Setting the start fires its ValueChanged, which moves the end control's Minimum
				// and Maximum. The range check below therefore already sees the new limits.
				nudPeriodicalModbusStartingAddress.Value = startingAddress;
			}
			// Uses the start actually shown, which may be the old one if the given start was
			// rejected. Start 304 with count 50 gives end 353.
			int endAddress = (int)nudPeriodicalModbusStartingAddress.Value + count - 1;
			if(endAddress >= nudPeriodicalModbusEndingAddress.Minimum && endAddress <= nudPeriodicalModbusEndingAddress.Maximum) {
				nudPeriodicalModbusEndingAddress.Value = endAddress;
			}
			// Interval 15 gives 1.5 s. A stored 0 gives 0, below the control's minimum of 0.5, so
			// the control keeps its old value.
			decimal actualInterval = (decimal)(0.1 * interval);
			if(actualInterval >= nudPeriodicalModbusInterval.Minimum && actualInterval <= nudPeriodicalModbusInterval.Maximum) {
				nudPeriodicalModbusInterval.Value = actualInterval;
			}
		}

		/// <summary>
		/// Tints the measurement rows whose registers overlap the periodic-transfer window. Both
		/// ends are converted to offsets from the measurement block start. A row is tinted when its
		/// span [offset, offset+count−1] meets [start, end]. Example: block at 304, window 304..353
		/// gives 0..49, so a row at offset 48 with 4 registers is tinted. The color is LightYellow
		/// when transfer is enabled and Ivory when disabled.
		/// </summary>
		private void HighlightPeriodicalRegisters() {
			int start = (int)(nudPeriodicalModbusStartingAddress.Value - nudMeasurementDataStartingAddress.Value);
			int end = (int)(nudPeriodicalModbusEndingAddress.Value - nudMeasurementDataStartingAddress.Value);
			lvMeasurementRegisterAddressConfiguration.BeginUpdate();
			int offset = 0;
			for(int i = 0; i < lvMeasurementRegisterAddressConfiguration.Items.Count; i++) {
				Color color = Color.Transparent;
				int count = configuration.MeasurementRegisterLocations[i].RegisterCount;
				if(offset <= end && offset + count - 1 >= start) {
					color = chbPeriodicalModbus.Checked ? Color.LightYellow : Color.Ivory;
				}
				lvMeasurementRegisterAddressConfiguration.Items[i].BackColor = color;
				offset = offset + count;
			}
			lvMeasurementRegisterAddressConfiguration.EndUpdate();
		}

		/// <summary>
		/// Moves or copies one entry in the configuration and then makes the same change in the
		/// active list view, so both stay index-aligned. Tab 1 selects the discrete list; any other
		/// tab selects the measurement list. Returns the inserted clone, whose address text is
		/// stale until the caller re-addresses the list.
		/// </summary>
		private ListViewItem MoveOrCopyItem(ListViewItemAction action, int fromIndex, int toIndex) {
			bool registerType = tabControl.SelectedIndex == 1;
			ListViewEx lv = registerType ? lvDiscreteRegisterAddressConfiguration : lvMeasurementRegisterAddressConfiguration;

			if(registerType) {
				if(action == ListViewItemAction.Copy) {
					configuration.CopyDiscreteRegisterLocation(fromIndex, toIndex);
				} else {
					configuration.MoveDiscreteRegisterLocation(fromIndex, toIndex);
				}
			} else {
				if(action == ListViewItemAction.Copy) {
					configuration.CopyMeasurementRegisterLocation(fromIndex, toIndex);
				} else {
					configuration.MoveMeasurementRegisterLocation(fromIndex, toIndex);
				}
			}

			ListViewItem item = (ListViewItem)lv.Items[fromIndex].Clone();
			if(action == ListViewItemAction.Move) {
				// For a move the original row is removed before inserting, so toIndex is taken as
				// the index after removal.
				lv.Items.RemoveAt(fromIndex);
			} else {
				lv.Items[fromIndex].Selected = false;
			}
			// A copy may target one past the end, which Insert would reject, so it appends
			// instead.
			if(toIndex >= lv.Items.Count && action == ListViewItemAction.Copy) {
				lv.Items.Add(item);
			} else {
				lv.Items.Insert(toIndex, item);
			}
			return item;
		}

		/// <summary>
		/// Moves or copies every selected entry of the active list to targetIndex. Reads
		/// SelectedIndices[0], so callers must make sure something is selected.
		/// </summary>
		private void MoveOrCopySelectedItems(ListViewItemAction action, int targetIndex) {
			bool registerType = tabControl.SelectedIndex == 1;

			ListViewEx lv = registerType ? lvDiscreteRegisterAddressConfiguration : lvMeasurementRegisterAddressConfiguration;

			int firstSelected = lv.SelectedIndices[0];
			// A negative target is ignored. A move past the last row is ignored, while a copy
			// there appends.
			if(targetIndex < 0 || (action == ListViewItemAction.Move && targetIndex >= lv.Items.Count)) {
				return;
			}
			// Dropping onto a selected row does nothing for a move. For a copy, the copies go
			// right after the last selected row.
			if(targetIndex < lv.Items.Count && lv.SelectedIndices.Contains(targetIndex)) {
				if(action == ListViewItemAction.Move) {
					return;
				}
				targetIndex = lv.SelectedIndices[lv.SelectedIndices.Count - 1] + 1;
			}

			// Checks capacity before copying: the measurement entries may hold at most 236
			// registers in total, and the discrete list at most 16 entries. These are the same
			// limits btnAdd_Click enforces.
			if(action == ListViewItemAction.Copy) {
				bool exceeding = false;
				if(!registerType) {
					int registerCount = 0;
					foreach(ModbusMeasurementRegisterLocation mrl in configuration.MeasurementRegisterLocations) {
						registerCount = registerCount + mrl.RegisterCount;
					}
					foreach(ListViewItem item in lv.SelectedItems) {
						registerCount = registerCount + configuration.MeasurementRegisterLocations[item.Index].RegisterCount;
					}
					exceeding = registerCount > 236;
				} else {
					exceeding = configuration.DiscreteRegisterLocations.Count + lv.SelectedItems.Count > 16;
				}
				if(exceeding) {
					MessageBox.Show("Невозможно создать дубликат, так как будет превышено максимальное число параметров", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
			}

			this.Cursor = Cursors.WaitCursor;
			// The selection is copied into an array first, because moving rows changes the live
			// SelectedItems collection.
			ListViewItem[] selectedItems = new ListViewItem[lv.SelectedItems.Count];
			ListViewItem[] targetItems = new ListViewItem[lv.SelectedItems.Count];
			for(int i = 0; i <= lv.SelectedItems.Count - 1; i++) {
				selectedItems[i] = lv.SelectedItems[i];
			}
			lv.BeginUpdate();
			for(int i = 0; i < selectedItems.Length; i++) {
				ListViewItem fromItem = selectedItems[i];
				int index = targetIndex;
				if(action == ListViewItemAction.Move && index == fromItem.Index) {
					return;
				}
				// Copies go to targetIndex+i so they keep their order. A move upward puts the
				// first item at the target and each later one just below it. A move downward sends
				// every item to targetIndex, because each removal shifts the next one. Example:
				// rows 1 and 2 moved to 5 end up at 4 and 5.
				if(action == ListViewItemAction.Copy || (index < fromItem.Index && i > 0)) {
					index = targetIndex + i;
				}
				targetItems[i] = MoveOrCopyItem(action, fromItem.Index, index);
			}
			for(int i = 0; i < targetItems.Length; i++) {
				targetItems[i].Selected = true;
			}
			lv.EndUpdate();
			// Re-addressing starts at whichever comes first, the old selection or the new rows.
			if(firstSelected > lv.SelectedIndices[0]) {
				firstSelected = lv.SelectedIndices[0];
			}
			if(registerType) {
				UpdateDiscreteDataAddresses(firstSelected);
			} else {
				// Moving measurement rows changes their register spans, so the highlighting is
				// redone as well as the addresses.
				HighlightPeriodicalRegisters();
				UpdateMeasurementDataAddresses(firstSelected);
			}
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Shifts the selected block one row up or down. Instead of moving each selected row, it
		/// moves the single neighbour across the block. Does nothing when the block already touches
		/// the top or bottom.
		/// </summary>
		private void MoveSelectedItemsUpOrDown(ListViewMoveDirection direction) {
			bool registerType = tabControl.SelectedIndex == 1;
			ListViewEx lv = registerType ? lvDiscreteRegisterAddressConfiguration : lvMeasurementRegisterAddressConfiguration;

			int firstSelected = lv.SelectedIndices[0];

			if((direction == ListViewMoveDirection.Up && lv.SelectedIndices[0] == 0) || 
				(direction == ListViewMoveDirection.Down && lv.SelectedIndices[lv.SelectedIndices.Count - 1] == (lv.Items.Count - 1))) {
				return;
			}

			ListViewItem[] selectedItems = new ListViewItem[lv.SelectedItems.Count];
			for(int i = 0; i <= lv.SelectedItems.Count - 1; i++) {
				selectedItems[i] = lv.SelectedItems[i];
			}
			if(direction == ListViewMoveDirection.Up) {
				// Up: the row above the block goes to the last selected index. Selection 3..5 with
				// row 2 moved to 5 leaves the block at 2..4. Down mirrors this with the row below.
				MoveOrCopyItem(ListViewItemAction.Move, selectedItems[0].Index - 1, selectedItems[selectedItems.Length - 1].Index);
			} else {
				MoveOrCopyItem(ListViewItemAction.Move, selectedItems[selectedItems.Length - 1].Index + 1, selectedItems[0].Index);
			}
			// Only the neighbour was cloned, so the selected ListViewItem objects still exist and
			// can be reselected.
			for(int i = 0; i < selectedItems.Length; i++) {
				selectedItems[i].Selected = true;
			}

			// firstSelected is the old first index. For a move up, the earliest changed row is
			// firstSelected−1, which Update*DataAddresses covers by starting one row early.
			if(registerType) {
				UpdateDiscreteDataAddresses(firstSelected);
			} else {
				HighlightPeriodicalRegisters();
				UpdateMeasurementDataAddresses(firstSelected);
			}
		}

		/// <summary>
		/// Deletes the selected entries of the active list from the configuration and the list
		/// view, then re-addresses from the first deleted position.
		/// </summary>
		private void DeleteSelectedItems() {
			ListViewEx lv = (tabControl.SelectedIndex == 0) ? lvMeasurementRegisterAddressConfiguration : lvDiscreteRegisterAddressConfiguration;
			if(lv.SelectedIndices.Count == 0) {
				return;
			}
			bool registerType = lv == lvDiscreteRegisterAddressConfiguration;
			int firstSelected = lv.SelectedIndices[0];
			this.Cursor = Cursors.WaitCursor;

			ListViewItem[] selectedItems = new ListViewItem[lv.SelectedItems.Count];
			for(int i = 0; i <= lv.SelectedItems.Count - 1; i++) {
				selectedItems[i] = lv.SelectedItems[i];
			}
			lvDiscreteRegisterAddressConfiguration.BeginUpdate();
			lvMeasurementRegisterAddressConfiguration.BeginUpdate();
			// Each entry is removed from the configuration at its current Index and then from the
			// list, so later items shift in both places together.
			for(int i = 0; i < selectedItems.Length; i++) {
				if(registerType) {
					configuration.RemoveDiscreteRegisterLocation(selectedItems[i].Index);
				} else {
					configuration.RemoveMeasurementRegisterLocation(selectedItems[i].Index);
				}
				lv.Items.Remove(selectedItems[i]);
			}
			lvDiscreteRegisterAddressConfiguration.EndUpdate();
			lvMeasurementRegisterAddressConfiguration.EndUpdate();

			if(registerType) {
				UpdateDiscreteDataAddresses(firstSelected);
			} else {
				UpdateMeasurementDataAddresses(firstSelected);
			}
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Puts the column headers and the selected rows on the clipboard as tab-separated lines,
		/// one line per row. Cells follow the Columns collection order, which matches the sub-item
		/// order.
		/// </summary>
		void CopyItemsTextToClipboard() {
			bool registerType = tabControl.SelectedIndex == 1;
			ListViewEx lv = registerType ? lvDiscreteRegisterAddressConfiguration : lvMeasurementRegisterAddressConfiguration;
			StringBuilder builder = new StringBuilder();
			for(int i = 0; i < lv.Columns.Count; i++) {
				builder.Append(lv.Columns[i].Text);
				if(i < lv.Columns.Count - 1) {
					builder.Append("\t");
				}
			}
			builder.AppendLine();
			foreach(ListViewItem item in lv.SelectedItems) {
				for(int i = 0; i < item.SubItems.Count; i++) {
					builder.Append(item.SubItems[i].Text);
					if(i < item.SubItems.Count - 1) {
						builder.Append("\t");
					}
				}
				builder.AppendLine();
			}
			Clipboard.SetText(builder.ToString());
		}

		/// <summary>
		/// Only a Yes answer counts as confirmation.
		/// </summary>
		private bool RestoreDefaultConfirmed() {
			return DialogResult.Yes == MessageBox.Show("Вы уверены, что хотите восстановить настройку всех параметров по умолчанию?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
		}

		#endregion

		#region Connection management methods

		/// <summary>
		/// Passes the chosen port, baud rate and address to enip. Does nothing when no port is
		/// selected, for example when the machine has none. The baud-rate items are boxed ints,
		/// hence the unboxing cast.
		/// </summary>
		private void SetConnection() {
			if(cmbPortName.SelectedItem == null) {
				return;
			}
			enip.SetConnection(cmbPortName.SelectedItem.ToString(), (int)cmbBaudRate.SelectedItem, (byte)nudAddress.Value);
		}

		private void ConnectionErrorOccured(string message) {
			SetStatusMessage(message);
			ToggleControlButtonsEnabledState(true);
		}

		/// <summary>
		/// Starts reading the map from the device. The result arrives later in
		/// enip_ModbusAddressConfigurationReceived. Controls are disabled only after the call
		/// returns without an exception.
		/// </summary>
		private void GetDeviceConfiguration() {
			try {
				enip.ReadModbusAddressConfiguration();
				ToggleControlButtonsEnabledState(false);
			} catch(System.UnauthorizedAccessException) {
				ConnectionErrorOccured("Порт занят");
			} catch(Exception) {
				ConnectionErrorOccured("Ошибка открытия порта");
			}
		}

		#endregion

		#region Events handling

		#region Device events

		/// <summary>
		/// Resets every pending-operation flag so the next command starts from a clean state,
		/// re-enables the controls and grays the discrete indicators.
		/// </summary>
		void enip_ConnectionFailed(IDevice sender) {
			enip.Disconnect();
			writePeriodicalModbusSettingsAfterRead = false;
			changeAddress = false;
			busy = false;
			ToggleControlButtonsEnabledState(true);
			ToggleProgressBarVisibility(false);
			ConnectionErrorOccured("Соединение разорвано");
			this.Invoke(new MethodInvoker(() => {
				foreach(PictureBox pb in pbDiscretes) {
					pb.Image = bmpIndicatorGray;
				}
			}));
		}

		/// <summary>
		/// Serves two flows. After a write (flag set), it writes the periodic-transfer settings and
		/// keeps the session open. After a plain read, it ends the session and shows the device's
		/// periodic settings. In both cases the list views are rebuilt from the map just read.
		/// </summary>
		void enip_ModbusAddressConfigurationReceived(IDevice sender) {
			if(writePeriodicalModbusSettingsAfterRead) {
				ushort startingAddress = (ushort)nudPeriodicalModbusStartingAddress.Value;
				ushort registerCount = (ushort)(nudPeriodicalModbusEndingAddress.Value + 1 - startingAddress);
				ushort interval = (ushort)(10 * nudPeriodicalModbusInterval.Value);
				// An unchecked box is sent as interval 0, which UpdatePeriodicalModbusControls
				// reads back as disabled.
				if(!chbPeriodicalModbus.Checked) {
					interval = 0;
				}
				enip.WritePeriodicalModbusSettings(startingAddress, registerCount, interval);
				// Cleared after the write request, so the retry read in
				// enip_PeriodicalModbusSettingsWriteError takes the else branch and ends the
				// session.
				writePeriodicalModbusSettingsAfterRead = false;
			} else {
				busy = false;
				enip.Disconnect();
				UpdatePeriodicalModbusControls();
			}
			SetStatusMessage("Конфигурация прочитана");
			UpdateGUI();
			ToggleControlButtonsEnabledState(true);
			ToggleProgressBarVisibility(false);
		}

		/// <summary>
		/// End of a periodic-settings read: release the busy state and the connection, then show
		/// the received values.
		/// </summary>
		void enip_PeriodicalModbusSettingsReceived(IDevice sender) {
			busy = false;
			enip.Disconnect();
			UpdatePeriodicalModbusControls();
		}

		void enip_PeriodicalModbusSettingsReadError(IDevice sender) {
			busy = false;
			enip.Disconnect();
		}

		/// <summary>
		/// Called once per register written. Each call advances the bar by one, up to its Maximum
		/// of 254, and shows an integer percentage: 127 gives 100·127/254 = 50%.
		/// </summary>
		void enip_ModbusSingleRegisterWritten(IDevice sender) {
			if(!this.InvokeRequired) {
				ToggleProgressBarVisibility(true);
				if(progressBar.Value < progressBar.Maximum) {
					progressBar.Value = ++progressBar.Value;
					lProgress.Text = String.Format("{0}%", 100 * progressBar.Value / progressBar.Maximum);
				}
			} else {
				this.Invoke(new IDeviceEventHandler(enip_ModbusSingleRegisterWritten), new object[] { sender });
			}
		}

		/// <summary>
		/// After the map is written it is read back. The flag makes that read continue with the
		/// periodic-settings write, and a 50 ms pause comes before the read request.
		/// </summary>
		void enip_ModbusAddressConfigurationWritten(IDevice sender) {		 
			SetStatusMessage("Конфигурация записана");
			writePeriodicalModbusSettingsAfterRead = true;
			System.Threading.Thread.Sleep(50);
			enip.ReadModbusAddressConfiguration();
		}

		void enip_PeriodicalModbusSettingsWritten(IDevice sender) {
			SetStatusMessage("Параметры циклической передачи записаны");
			enip.Disconnect();
		}

		/// <summary>
		/// If the periodic settings could not be written, the map is read again after 100 ms. The
		/// flag is already cleared, so that read ends the session and the controls show the
		/// device's values.
		/// </summary>
		void enip_PeriodicalModbusSettingsWriteError(IDevice sender) {
			System.Threading.Thread.Sleep(100);
			enip.ReadModbusAddressConfiguration();
		}

		/// <summary>
		/// Called after the device accepts a new baud rate or address. If an address change is
		/// still pending after a baud-rate change, it is sent now. Otherwise the session ends and
		/// the port controls are synced to enip's new values.
		/// </summary>
		void enip_BaudRateOrAddressChanged(IDevice sender) {
			MethodInvoker invoker = null;
			if(changeAddress) {
				ChangeAddress();
			} else {
				newAddress = 0;
				enip.Disconnect();

				if(invoker == null) {
					invoker = new MethodInvoker(() => {
						// The SetConnection handlers are detached while the controls are updated,
						// so the sync does not reconnect, and reattached afterwards.
						this.cmbBaudRate.SelectedIndexChanged -= SetConnection;
						this.nudAddress.ValueChanged -= SetConnection;
						this.cmbBaudRate.SelectedItem = enip.BaudRate;
						this.nudAddress.Value = enip.Address;
						this.cmbBaudRate.SelectedIndexChanged += SetConnection;
						this.nudAddress.ValueChanged += SetConnection;
					});
				}
				this.Invoke(invoker);
			
				ToggleControlButtonsEnabledState(true);
				SetStatusMessage("Скорость и адрес установлены");
			}
		}

		/// <summary>
		/// Fills the grid and indicators with one poll result. Results that arrive after polling
		/// was stopped are ignored.
		/// </summary>
		void enip_MeasurementDataReceived(IDevice sender) {
			if(!enip.DataDemand) {
				return;
			}
			if(!this.InvokeRequired) {
				ToggleControlButtonsEnabledState(false);
				for(int i = 0; i < pbDiscretes.Length; i++) {
					pbDiscretes[i].Image = enip.MeasurementData.Discretes[i].Value ? bmpIndicatorRed : bmpIndicatorGreen;
				}
				// Grid column 0 holds the quantity name. Columns 1..4 map to
				// MeasurementData[row][column−1], and a null entry leaves the cell unchanged. Rows
				// were created in MeasurementData order by the constructor.
				for(int columnIndex = 1; columnIndex < dgvMeasurements.ColumnCount; columnIndex++) {
					for(int rowIndex = 0; rowIndex < dgvMeasurements.RowCount; rowIndex++) {
						if(enip.MeasurementData[rowIndex][columnIndex - 1] != null) {
							dgvMeasurements[columnIndex, rowIndex].Value = enip.MeasurementData[rowIndex][columnIndex - 1].Value;
						}
					}
				}
			} else {
				this.BeginInvoke(new IDeviceEventHandler(enip_MeasurementDataReceived), new object[] { sender });
			}
		}
		#endregion

		#region Address management events

		/// <summary>
		/// Moves the measurement block start and shifts the periodic-transfer window by the same
		/// amount, so it keeps covering the same registers. Example: start 304→404 turns window
		/// 322..383 into 422..483.
		/// </summary>
		private void nudMeasurementDataStartingAddress_ValueChanged(object sender, EventArgs e) {
			ushort newStartingAddress = (ushort)nudMeasurementDataStartingAddress.Value;
			// The difference must be taken before the configuration is overwritten.
			int addressDifference = newStartingAddress - configuration.MeasurementsStartingAddress;
			configuration.MeasurementsStartingAddress = (ushort)nudMeasurementDataStartingAddress.Value;

			nudPeriodicalModbusStartingAddress.ValueChanged -= nudPeriodicalModbusStartingAddress_ValueChanged;
			// Ranges are widened to 0..65535 so the shifted Value cannot throw, then narrowed:
			// start within [block start, block start+236], end within [start, start+123], capped
			// by start's maximum. Handlers stay detached to skip work on intermediate values.
			nudPeriodicalModbusStartingAddress.Minimum = 0;
			nudPeriodicalModbusStartingAddress.Maximum = 65535;
			nudPeriodicalModbusStartingAddress.Value += addressDifference;
			nudPeriodicalModbusStartingAddress.Minimum = newStartingAddress;
			nudPeriodicalModbusStartingAddress.Maximum = newStartingAddress + 236;
			nudPeriodicalModbusStartingAddress.ValueChanged += nudPeriodicalModbusStartingAddress_ValueChanged;

			nudPeriodicalModbusEndingAddress.ValueChanged -= nudPeriodicalModusEndingAddress_ValueChanged;
			nudPeriodicalModbusEndingAddress.Minimum = 0;
			nudPeriodicalModbusEndingAddress.Maximum = 65535;
			nudPeriodicalModbusEndingAddress.Value += addressDifference;
			nudPeriodicalModbusEndingAddress.Minimum = nudPeriodicalModbusStartingAddress.Value;
			nudPeriodicalModbusEndingAddress.Maximum = Math.Min(nudPeriodicalModbusStartingAddress.Value + 123, nudPeriodicalModbusStartingAddress.Maximum);
			nudPeriodicalModbusEndingAddress.ValueChanged += nudPeriodicalModusEndingAddress_ValueChanged;

			// Highlighting is not redone, because block and window moved together and their
			// relative offsets are unchanged.
			UpdateMeasurementDataAddresses(0);
		}
				
		private void chbPeriodicalModbus_CheckedChanged(object sender, EventArgs e) {
			HighlightPeriodicalRegisters();
		}

		/// <summary>
		/// Keeps the end within [start, start+123], which is at most 124 registers, and not above
		/// start's own maximum. Raising the end's Minimum can push its Value up and fire the end
		/// handler.
		/// </summary>
		private void nudPeriodicalModbusStartingAddress_ValueChanged(object sender, EventArgs e) {
			nudPeriodicalModbusEndingAddress.Minimum = nudPeriodicalModbusStartingAddress.Value;
			nudPeriodicalModbusEndingAddress.Maximum = Math.Min(nudPeriodicalModbusStartingAddress.Value + 123, nudPeriodicalModbusStartingAddress.Maximum);
			HighlightPeriodicalRegisters();
		}

		private void nudPeriodicalModusEndingAddress_ValueChanged(object sender, EventArgs e) {
			HighlightPeriodicalRegisters();
		}

		/// <summary>
		/// Stores the new discrete block start and rewrites every discrete address.
		/// </summary>
		private void nudDiscreteDataStartingAddress_ValueChanged(object sender, EventArgs e) {
			configuration.DiscretesStartingAddress = (ushort)nudDiscreteDataStartingAddress.Value;
			UpdateDiscreteDataAddresses(0);
		}
		
		/// <summary>
		/// Starts a drag carrying the list's SelectedListViewItemCollection, allowing both copy and
		/// move.
		/// </summary>
		private void lvAddressConfiguration_ItemDrag(object sender, ItemDragEventArgs e) {
			ListView lv = sender as ListView;
			lv.DoDragDrop(lv.SelectedItems, DragDropEffects.Copy | DragDropEffects.Move);
		}

		private void lvAddressConfiguration_DragEnter(object sender, DragEventArgs e) {
			if(e.Data.GetDataPresent(DataFormats.FileDrop)) {
				e.Effect = DragDropEffects.Copy;
				return;
			}
			string[] formats = e.Data.GetFormats();
			// Besides files, only data whose single format is the selected-items collection type
			// is accepted, which is exactly what lvAddressConfiguration_ItemDrag sends.
			if(formats.Length != 1 || formats[0] != "System.Windows.Forms.ListView+SelectedListViewItemCollection") {
				e.Effect = DragDropEffects.None;
				return;
			}
			e.Effect = DragDropEffects.Copy | DragDropEffects.Move;
		}

		private void lvAddressConfiguration_DragOver(object sender, DragEventArgs e) {
			// Data rejected in DragEnter stays rejected here.
			if(e.Effect == DragDropEffects.None) {
				return;
			}
			if((e.KeyState & 8) == 8) { // CTRL					 
				e.Effect = DragDropEffects.Copy;
			} else {
				e.Effect = DragDropEffects.Move;
			}
		}

		/// <summary>
		/// A dropped file is opened as a configuration. Anything else is treated as a reordering of
		/// rows.
		/// </summary>
		private void lvAddressConfiguration_DragDrop(object sender, DragEventArgs e) {
			ListView lv = sender as ListView;
			if(e.Data.GetDataPresent(DataFormats.FileDrop)) {
				OnFileDrop(e);
			} else {
				OnItemsDrop(lv, e);
			}
		}

		/// <summary>
		/// Only the first dropped file is opened. If the file list cannot be read, the empty array
		/// makes this a no-op.
		/// </summary>
		void OnFileDrop(DragEventArgs e) {
			string[] files = new string[0];
			try {
				files = (string[])e.Data.GetData(DataFormats.FileDrop);
			} catch { }
			if(files.Length > 0) {
				OpenFile(files[0]);
			}
		}

		/// <summary>
		/// Turns the list's insertion mark into a target index for MoveOrCopySelectedItems. Ctrl
		/// held means copy. Returns when no mark is set (−1) or nothing is selected.
		/// </summary>
		void OnItemsDrop(object sender, DragEventArgs e) {
			ListView lv = sender as ListView;
			ListViewItemAction action = (e.KeyState & 8) == 8 ? ListViewItemAction.Copy : ListViewItemAction.Move;
			int targetIndex = lv.InsertionMark.Index;
			if(targetIndex == -1 || lv.SelectedIndices.Count < 1) {
				return;
			}
			// A mark after a row means after that row: a copy always goes after it, and a move
			// goes after it only when the selection lies below it.
			if(lv.InsertionMark.AppearsAfterItem) {
				if(action == ListViewItemAction.Copy || lv.SelectedIndices[lv.SelectedIndices.Count - 1] > targetIndex) {
					targetIndex++;
				}
			} else {
				// A mark before a row while moving rows from above it is decremented, because
				// their removal shifts the target up. Example: dragging row 1 before row 4 gives
				// target 3, and row 1 lands just before the old row 4.
				if(targetIndex > 0 && lv.SelectedIndices[lv.SelectedIndices.Count - 1] < targetIndex && action == ListViewItemAction.Move) {
					targetIndex--;
				}
			}
			MoveOrCopySelectedItems(action, targetIndex);
			lv.EnsureVisible(targetIndex);
		}

		/// <summary>
		/// Ctrl+A selects all rows, Ctrl+C copies the selection as text, and Delete removes the
		/// selected rows.
		/// </summary>
		private void lvAddressConfiguration_KeyDown(object sender, KeyEventArgs e) {
			ListView lv = sender as ListView;
			if(e.Control && e.KeyCode == Keys.A) {
				foreach(ListViewItem item in lv.Items) {
					item.Selected = true;
				}
			} else if(e.Control && e.KeyCode == Keys.C) {
				CopyItemsTextToClipboard();
			} else if(e.KeyCode == Keys.Delete) {
				DeleteSelectedItems();
			}
		}

		#endregion

		#region GUI events

		private void btnMoveUp_Click(object sender, EventArgs e) {
			ListView lv = (tabControl.SelectedIndex == 0) ? lvMeasurementRegisterAddressConfiguration : lvDiscreteRegisterAddressConfiguration;
			// The selection check is needed because MoveSelectedItemsUpOrDown reads
			// SelectedIndices[0].
			if(lv.SelectedIndices.Count > 0) {
				MoveSelectedItemsUpOrDown(ListViewMoveDirection.Up);
			}
		}

		private void btnMoveDown_Click(object sender, EventArgs e) {
			ListView lv = (tabControl.SelectedIndex == 0) ? lvMeasurementRegisterAddressConfiguration : lvDiscreteRegisterAddressConfiguration;
			if(lv.SelectedIndices.Count > 0) {
				MoveSelectedItemsUpOrDown(ListViewMoveDirection.Down);
			}
		}

		/// <summary>
		/// Opens the selection dialog for the active tab and appends the chosen entries, taking
		/// each one by id from ModbusAddressConfiguration.Default. The new rows become the only
		/// selection.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e) {
			ModbusRegisterType selectedRegisterType = (ModbusRegisterType)((tabControl.SelectedIndex == 0) ? 0: 1);
			ModbusRegisterSelectDialog form = new ModbusRegisterSelectDialog(selectedRegisterType);
			if(form.ShowDialog() == DialogResult.OK) {
				if(selectedRegisterType == ModbusRegisterType.Measurement) {
					foreach(ListViewItem item in lvMeasurementRegisterAddressConfiguration.Items) {
						item.Selected = false;
					}
					int registerCount = 0;
					foreach(ModbusMeasurementRegisterLocation mrl in configuration.MeasurementRegisterLocations) {
						registerCount = registerCount + mrl.RegisterCount;
					}
					int index = 0;
					lvMeasurementRegisterAddressConfiguration.BeginUpdate();
					foreach(int id in form.SelectedIds) {
						ModbusMeasurementRegisterLocation mrl = ModbusAddressConfiguration.Default.GetMeasurementRegisterLocationById(id);
						registerCount = registerCount + mrl.RegisterCount;
						// The 236-register total is checked as each entry is added. At the first
						// overflow the user is warned and the entries already added are kept.
						if(registerCount <= 236) {
							configuration.AddMeasurementRegisterLocation(mrl);
							ListViewItem item = MakeMeasurementRegisterListViewItem(configuration.MeasurementRegisterLocations.Count - 1);
							lvMeasurementRegisterAddressConfiguration.Items.Add(item);
							item.Selected = true;
							index = item.Index;
						} else {
							MessageBox.Show("Достигнуто максимальное число параметров", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							break;
						}
					}
					lvMeasurementRegisterAddressConfiguration.EndUpdate();
					lvMeasurementRegisterAddressConfiguration.EnsureVisible(index);
					HighlightPeriodicalRegisters();
				} else if(selectedRegisterType == ModbusRegisterType.Discrete) {
					foreach(ListViewItem item in lvDiscreteRegisterAddressConfiguration.Items) {
						item.Selected = false;
					}
					int index = 0;		
					foreach(int id in form.SelectedIds) {
						// The discrete list holds at most 16 entries. Adding stops at the first
						// one over the limit.
						if(configuration.DiscreteRegisterLocations.Count < 16) {
							configuration.AddDiscreteRegisterLocation(ModbusAddressConfiguration.Default.GetDiscreteRegisterLocationById(id));
							ListViewItem item = MakeDiscreteRegisterListViewItem(configuration.DiscreteRegisterLocations.Count - 1);
							lvDiscreteRegisterAddressConfiguration.Items.Add(item);
							item.Selected = true;
							index = item.Index;
						} else {
							MessageBox.Show("Достигнуто максимальное число параметров", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}
					}
					lvDiscreteRegisterAddressConfiguration.EndUpdate();
					lvDiscreteRegisterAddressConfiguration.EnsureVisible(index);
				}
			}
		}
		
		private void btnDuplicate_Click(object sender, EventArgs e) {
			ListView lv = (tabControl.SelectedIndex == 0) ? lvMeasurementRegisterAddressConfiguration : lvDiscreteRegisterAddressConfiguration;
			if(lv.SelectedIndices.Count > 0) {
				// The target is the last selected row, which is part of the selection, so
				// MoveOrCopySelectedItems places the copies right after it.
				MoveOrCopySelectedItems(ListViewItemAction.Copy, lv.SelectedIndices[lv.SelectedIndices.Count - 1]);
			}
		}

		private void btnDelete_Click(object sender, EventArgs e) {
			DeleteSelectedItems();
		}
		
		/// <summary>
		/// Event adapter, so the port, baud-rate and address controls reconnect whenever they
		/// change.
		/// </summary>
		private void SetConnection(object sender, EventArgs e) {
			SetConnection();
		}

		private void btnRead_Click(object sender, EventArgs e) {
			SetStatusMessage("Чтение конфигурации...");
			GetDeviceConfiguration();
		}
        				
		/// <summary>
		/// Starts writing the map and the coefficients to the device. The rest of the write happens
		/// in the enip event handlers. `busy` is set first so the status line is not cleared
		/// mid-write.
		/// </summary>
		private void btnWrite_Click(object sender, EventArgs e) {
			try {
				busy = true;
				progressBar.Value = 0;
				enip.WriteModbusAddressConfiguration((ushort)nudCurrentCoefficient.Value, (ushort)nudVoltageCoefficient.Value, configuration);
				ToggleControlButtonsEnabledState(false);
				SetStatusMessage("Запись конфигурации...");
			} catch(System.UnauthorizedAccessException) {
				ConnectionErrorOccured("Порт занят");
			} catch(Exception) {
				ConnectionErrorOccured("Ошибка открытия порта");
			}
		}

		/// <summary>
		/// Toggles polling. Starting switches to the data tab so the readings are visible. Stopping
		/// ends the session and grays the indicators.
		/// </summary>
		private void btnStartDataDemand_Click(object sender, EventArgs e) {
			if(!enip.DataDemand) {
				try {
					SetStatusMessage(String.Empty);
					ToggleControlButtonsEnabledState(false);
					enip.StartDataDemand();
					tabControl.SelectedTab = tpData;
				} catch(System.UnauthorizedAccessException) {
					ConnectionErrorOccured("Порт занят");
				} catch(Exception) {
					ConnectionErrorOccured("Ошибка открытия порта");
				}
			} else {
				enip.Disconnect();
				ToggleControlButtonsEnabledState(true);
				foreach(PictureBox pb in pbDiscretes) {
					pb.Image = bmpIndicatorGray;
				}
			}
		}

		/// <summary>
		/// Opens the dialog filled with the current values. A baud-rate change is sent first, and a
		/// requested address change then waits for enip_BaudRateOrAddressChanged. An address-only
		/// change is sent at once. An unchanged value counts as not requested.
		/// </summary>
		private void btnChangeBaudRateOrAddress_Click(object sender, EventArgs e) {
			ChangeBaudRateAndAddressDialog dialog = new ChangeBaudRateAndAddressDialog();
			dialog.BaudRate = enip.BaudRate;
			dialog.Address = enip.Address;
			if(dialog.ShowDialog() == DialogResult.OK) {
				changeAddress = dialog.ChangeAddress && dialog.Address != enip.Address;
				newAddress = dialog.Address;
				if(dialog.ChangeBaudRate && dialog.BaudRate != enip.BaudRate) {
					SetStatusMessage("Установка скорости...");
					ToggleControlButtonsEnabledState(false);
					enip.SetBaudRate(dialog.BaudRate);
				} else if(changeAddress) {
					ChangeAddress();
				}
			}
		}

		/// <summary>
		/// The flag is cleared before the address is sent, so the resulting
		/// BaudRateOrAddressChanged event takes its finishing branch.
		/// </summary>
		private void ChangeAddress() {
			changeAddress = false;
			SetStatusMessage("Установка адреса...");
			ToggleControlButtonsEnabledState(false);
			enip.SetAddress(newAddress);
		}

		#endregion
		
		#region Menu events

		/// <summary>
		/// The file is loaded by openFileDialog_FileOk, which the constructor attached, so the
		/// dialog result is not checked here.
		/// </summary>
		private void miOpen_Click(object sender, EventArgs e) {
			openFileDialog.ShowDialog();
		}

		private void miSave_Click(object sender, EventArgs e) {
			saveFileDialog.ShowDialog();
		}

		/// <summary>
		/// After confirmation, replaces the map with a new one built from the Default lists and
		/// resets the periodic-transfer controls. UpdateGUI runs first so the start-address ranges
		/// are set before the window values are assigned.
		/// </summary>
		private void miDefault_Click(object sender, EventArgs e) {
			if(RestoreDefaultConfirmed()) {
				configuration = new ModbusAddressConfiguration(ModbusAddressConfiguration.Default.MeasurementRegisterLocations, ModbusAddressConfiguration.Default.DiscreteRegisterLocations);
				UpdateGUI();
				chbPeriodicalModbus.Checked = false;
				// The start is set before the end, because the start's ValueChanged moves the
				// end's allowed range.
				nudPeriodicalModbusStartingAddress.Value = 355;
				nudPeriodicalModbusEndingAddress.Value = 408;
				nudPeriodicalModbusInterval.Value = 1;
			}
		}

		/// <summary>
		/// Same as miDefault_Click, but uses the IndicatorCompatible lists and turns periodic
		/// transfer on with window 322..383.
		/// </summary>
		private void miIndicatorCompatible_Click(object sender, EventArgs e) {
			if(RestoreDefaultConfirmed()) {
				configuration = new ModbusAddressConfiguration(ModbusAddressConfiguration.IndicatorCompatible.MeasurementRegisterLocations, ModbusAddressConfiguration.IndicatorCompatible.DiscreteRegisterLocations);
				UpdateGUI();
				chbPeriodicalModbus.Checked = true;
				nudPeriodicalModbusStartingAddress.Value = 322;
				nudPeriodicalModbusEndingAddress.Value = 383;
				nudPeriodicalModbusInterval.Value = 1;
			}
		}

		private void miExit_Click(object sender, EventArgs e) {
			this.Close();
		}

		private void miAbout_Click(object sender, EventArgs e) {
			AboutBox dlg = new AboutBox();
			dlg.ShowDialog();
		}
		#endregion

		#region FileDialog events

		private void openFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e) {
			OpenFile(openFileDialog.FileName);		  
		}

		/// <summary>
		/// Writes the current configuration to the chosen XML file. Any exception is reported in
		/// the status line instead of being thrown.
		/// </summary>
		private void saveFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e) {
			try {
				using(TextWriter writer = new StreamWriter(saveFileDialog.FileName)) {
					XmlSerializer serializer = new XmlSerializer(typeof(SM120ConfigurationWrapper));
					serializer.Serialize(writer, GetConfigurationWrapper());
				}
			} catch(Exception) {
				SetStatusMessage("Не удалось сохранить файл");
				return;
			}
			SetStatusMessage("Файл сохранен");
		}

		#endregion
		
		#endregion

		#region Constructors and destructor

		/// <summary>
		/// Sets up dialogs, timer, port and baud-rate lists, grid rows, saved port settings,
		/// list-view handlers and enip events, then loads the autosave and connects. Handlers that
		/// reconnect are attached only after the initial values are set, so loading does not
		/// reconnect once per control.
		/// </summary>
		public MainForm() {
			InitializeComponent();
			pbDiscretes = new PictureBox[6] {pbDiscrete1, pbDiscrete2, pbDiscrete3, pbDiscrete4, pbDiscrete5, pbDiscrete6};

			#region Dialogs initialization

			openFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(openFileDialog_FileOk);
			saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(saveFileDialog_FileOk);

			openFileDialog.Filter = saveFileDialog.Filter = "Документ XML (*.xml)|*.xml";
			#endregion
			
			#region Clear status message timer initialization

			clearStatusTimer.Interval = 10000;
			clearStatusTimer.Tick += new EventHandler(this.ClearStatusMessage);
			#endregion
			
			#region Port list initialization

			foreach(string s in ESPort.GetPortNames()) {
				cmbPortName.Items.Add(s);
			}
			
			#endregion
			
			cmbBaudRate.Items.AddRange(new object[] { 38400, 19200, 9600, 4800 });
			
			#region Get view from measurement data
			
			MeasurementData md = new MeasurementData();
			// One grid row per measurement group, named after the group's first element.
			// enip_MeasurementDataReceived relies on this row order.
			foreach(MeasurementGroup mg in md) {
				dgvMeasurements.Rows.Add(mg[0].Definition.ShortName);
			}
			foreach(DataGridViewRow row in dgvMeasurements.Rows) {
				row.Height = 15;
			}
			
			#endregion
			
			#region Read settings from settings file

			SM120ConfiguratorSettings settings = null;
			// Saved settings are optional. A missing or unreadable file leaves the defaults below
			// in effect.
			if(System.IO.File.Exists(Application.StartupPath + @"\Конфигуратор ЩМ120.config.xml")) {
				XmlSerializer settingsSerializer = new XmlSerializer(typeof(SM120ConfiguratorSettings));
				try {
					using(TextReader reader = new StreamReader(Application.StartupPath + @"\Конфигуратор ЩМ120.config.xml")) {
						settings = (settingsSerializer.Deserialize(reader) as SM120ConfiguratorSettings);
					}
				} catch { }
			}
			if(settings != null) {
				// Each saved value is applied only if the current controls accept it: a port that
				// still exists, a listed baud rate, an address within 1..254.
				if(cmbPortName.Items.Contains(settings.PortName)) {
					cmbPortName.SelectedItem = settings.PortName;
				}
				if(cmbBaudRate.Items.Contains(settings.BaudRate)) {
					cmbBaudRate.SelectedItem = settings.BaudRate;
				}
				if(nudAddress.Maximum >= settings.Address && nudAddress.Minimum <= settings.Address) {
					nudAddress.Value = settings.Address;
				}
			}
			// Without a saved match, the first port and 19200 baud are used.
			if(cmbPortName.SelectedIndex == -1 && cmbPortName.Items.Count > 0) {
				cmbPortName.SelectedIndex = 0;
			}
			if(cmbBaudRate.SelectedIndex == -1) {
				cmbBaudRate.SelectedItem = 19200;
			}

			#endregion

			cmbPortName.SelectedIndexChanged += new EventHandler(this.SetConnection);
			cmbBaudRate.SelectedIndexChanged += new EventHandler(this.SetConnection);
			nudAddress.ValueChanged += new EventHandler(this.SetConnection);

			#region Enable item drag from one ListView to another

			// Both lists share the same handlers, which find the list through sender or the active
			// tab.
			lvMeasurementRegisterAddressConfiguration.KeyDown += lvAddressConfiguration_KeyDown;
			lvMeasurementRegisterAddressConfiguration.ItemDrag += lvAddressConfiguration_ItemDrag;
			lvMeasurementRegisterAddressConfiguration.DragEnter += lvAddressConfiguration_DragEnter;
			lvMeasurementRegisterAddressConfiguration.DragOver += lvAddressConfiguration_DragOver;
			lvMeasurementRegisterAddressConfiguration.DragDrop += lvAddressConfiguration_DragDrop;
			lvDiscreteRegisterAddressConfiguration.KeyDown += lvAddressConfiguration_KeyDown;
			lvDiscreteRegisterAddressConfiguration.ItemDrag += lvAddressConfiguration_ItemDrag;
			lvDiscreteRegisterAddressConfiguration.DragEnter += lvAddressConfiguration_DragEnter;
			lvDiscreteRegisterAddressConfiguration.DragOver += lvAddressConfiguration_DragOver;
			lvDiscreteRegisterAddressConfiguration.DragDrop += lvAddressConfiguration_DragDrop;
			
			#endregion
					
			#region Enip initialization
			// The form starts from a Clone of the Default map.
			enip.ModbusAddressConfiguration = ModbusAddressConfiguration.Default.Clone();
			enip.ConnectionFailed += enip_ConnectionFailed;
			enip.ModbusAddressConfigurationReceived += enip_ModbusAddressConfigurationReceived;
			enip.ModbusSingleRegisterWritten += enip_ModbusSingleRegisterWritten;
			enip.ModbusAddressConfigurationWritten += enip_ModbusAddressConfigurationWritten;
			enip.BaudRateOrAddressChanged += enip_BaudRateOrAddressChanged;
			enip.MeasurementDataReceived += enip_MeasurementDataReceived;
			enip.PeriodicalModbusSettingsReceived += enip_PeriodicalModbusSettingsReceived;
			enip.PeriodicalModbusSettingsReadError += enip_PeriodicalModbusSettingsReadError;
			enip.PeriodicalModbusSettingsWritten += enip_PeriodicalModbusSettingsWritten;
			enip.PeriodicalModbusSettingsWriteError += enip_PeriodicalModbusSettingsWriteError;
			
			#endregion
			// Shows the default map first. The autosave, if present, then overrides it.
			UpdateGUI();
			#region Autosave
			if(System.IO.File.Exists(Application.StartupPath + @"\Конфигуратор ЩМ120.autosave.xml")) {
				OpenFile(Application.StartupPath + @"\Конфигуратор ЩМ120.autosave.xml");
			}
			#endregion
			// Connects once, after all controls hold their final values.
			SetConnection();
		}

		/// <summary>
		/// On close, saves the port settings and the current configuration next to the executable.
		/// The constructor reloads both. Write errors are ignored so they cannot block closing.
		/// </summary>
		void MainForm_FormClosing(object sender, FormClosingEventArgs e) {

			#region Save settings

			XmlSerializer settingsSerializer = new XmlSerializer(typeof(SM120ConfiguratorSettings));
			SM120ConfiguratorSettings settings = new SM120ConfiguratorSettings();
			// With no ports at all, SelectedItem is null and a null port name is saved. The
			// constructor then finds no matching port and keeps its default.
			settings.PortName = (string)cmbPortName.SelectedItem;
			settings.BaudRate = (int)cmbBaudRate.SelectedItem;
			settings.Address = (byte)nudAddress.Value;
			try {
				using(TextWriter writer = new StreamWriter(Application.StartupPath + @"\Конфигуратор ЩМ120.config.xml")) {
					settingsSerializer.Serialize(writer, settings);
				}
			} catch { }

			#endregion
			#region Save autosave
			XmlSerializer autosaveSerializer = new XmlSerializer(typeof(SM120ConfigurationWrapper));
			try {
				using(TextWriter writer = new StreamWriter(Application.StartupPath + @"\Конфигуратор ЩМ120.autosave.xml")) {
					autosaveSerializer.Serialize(writer, GetConfigurationWrapper());
				}
			} catch { }
			#endregion
		}

		/// <summary>
		/// The form itself accepts only files. Other data keeps the default effect of None.
		/// </summary>
		void MainForm_DragEnter(object sender, DragEventArgs e) {
			if(e.Data.GetDataPresent(DataFormats.FileDrop)) {
				e.Effect = DragDropEffects.Copy;
			}
		}

		/// <summary>
		/// A file dropped anywhere on the form is loaded the same way as one dropped on a list.
		/// </summary>
		void MainForm_DragDrop(object sender, DragEventArgs e) {
			if(e.Data.GetDataPresent(DataFormats.FileDrop)) {
				OnFileDrop(e);
			}
		}
		#endregion
	}
}
