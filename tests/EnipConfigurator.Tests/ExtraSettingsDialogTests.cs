/*
 * Drives the extra-settings dialogs through their private controls and click handlers, then checks
 * the model objects behind them. Each test registers a WhenShown callback for the child dialog
 * before calling the private handler that opens it. The callback edits the child's controls and
 * presses a button, and the assertions read values captured inside it. The port test works against
 * a device stub over Ethernet and waits for asynchronous service events with the timer-based Until
 * helper.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Ied;
using Ied.ExtraSettings;
using Xunit;
using static EnipConfigurator.Tests.Ui;

namespace EnipConfigurator.Tests
{
    public class ExtraSettingsDialogTests
    {
        /// <summary>
        /// Clears the grid selection, then selects one cell per listed row in a single column,
        /// which allows gaps such as rows 0 and 4.
        /// </summary>
        static void Select(DataGridView grid, int column, params int[] rows)
        {
            grid.ClearSelection();
            foreach (int row in rows)
                grid[column, row].Selected = true;
        }

        // «Изменить адреса...» предлагает адрес первой выбранной ячейки и нумерует выбранные подряд с введённого;
        // «Установить значение...» задаёт период всем выбранным.
        [Fact]
        public void SetValueDialogAppliesValueToSelectedSettings()
        {
            var es = new ExtraSettings();
            using (var dialog = new AlgorithmSettingsDialog(es, 4))
            {
                dialog.Show();
                var grid = Get<DataGridView>(dialog, "dgvAlgorithms");
                AlgorithmSetting[,] settings = es.ClientAlgorithmSettings[0].GetSettingsByGroup(0);

                // A -1 sentinel makes the assertion fail if the callback never ran.
                decimal shown = -1;
                // Column 2 holds addresses; rows 1–3 are selected, and the assertions read
                // settings[0, row] for grid row row.
                Select(grid, 2, 1, 2, 3);
                WhenShown<SetValueDialog>(f =>
                {
                    var nud = Get<NumericUpDown>(f, "nudValue");
                    shown = nud.Value;
                    nud.Value = 3000;
                    Get<Button>(f, "btnOk").PerformClick();
                });
                // Captured before the call, because the call renumbers this cell.
                ushort first = settings[0, 1].Address;
                Call(dialog, "cmiSetValues_Click", null, null);
                Assert.Equal(first, shown);
                // 3000 is entered and then incremented per selected row: row 1 → 3000, row 2 →
                // 3001, row 3 → 3002.
                Assert.Equal(new ushort[] { 3000, 3001, 3002 }, new[] { settings[0, 1].Address, settings[0, 2].Address, settings[0, 3].Address });

                // Column 3 holds periods; rows 0 and 4 are selected with a gap between them.
                Select(grid, 3, 0, 4);
                WhenShown<SetValueDialog>(f => { Get<NumericUpDown>(f, "nudValue").Value = 7.5m; Get<Button>(f, "btnOk").PerformClick(); });
                Call(dialog, "cmiSetValues_Click", null, null);
                // период хранится кратным своему множителю (не более 0,256 с)
                Assert.InRange(settings[0, 0].Period.ScaledValue, 7.5f - 0.26f, 7.5f + 0.26f);
                Assert.InRange(settings[0, 4].Period.ScaledValue, 7.5f - 0.26f, 7.5f + 0.26f);
                // Row 1 was not selected this time, so its period must differ.
                Assert.NotEqual(7.5f, settings[0, 1].Period.ScaledValue);
            }
        }

        // «Группы опроса...»: общий бит выбранных показан установленным, различный - неопределённым;
        // заданные биты применяются ко всем выбранным, неопределённый остаётся как был.
        [Fact]
        public void GroupsDialogAppliesGroupBitsToSelectedSettings()
        {
            var es = new ExtraSettings();
            AlgorithmSetting[,] settings = es.ClientAlgorithmSettings[0].GetSettingsByGroup(0);
            // Bit 1 is set on row 1 only, so rows 1 and 2 disagree on it and it should show as
            // Indeterminate.
            settings[0, 1].BitSettings[1].Value = true;
            using (var dialog = new AlgorithmSettingsDialog(es, 4))
            {
                dialog.Show();
                Select(Get<DataGridView>(dialog, "dgvAlgorithms"), 2, 1, 2);

                CheckState[] shown = null;
                bool c101Enabled = true;
                WhenShown<AlgorithmGroupsDialog>(f =>
                {
                    shown = f.CheckStateArray;
                    c101Enabled = Get<CheckBox>(f, "chbGeneralC101").Enabled;
                    // Bit 0 is set by default on every row (row 3 keeps "1" below). Unchecking the
                    // general box clears it on rows 1 and 2, and checking the group-2 box sets bit
                    // 2 on them.
                    Get<CheckBox>(f, "chbGeneralC100").Checked = false;
                    Get<CheckBox>(f, "chbGroup2C100").Checked = true;
                    Get<Button>(f, "btnOk").PerformClick();
                });
                Call(dialog, "cmiGroups_Click", null, null);

                Assert.Equal(new[] { CheckState.Checked, CheckState.Indeterminate, CheckState.Unchecked }, new[] { shown[0], shown[1], shown[2] });
                // c101Enabled starts true, so this proves the callback actually read the box.
                Assert.False(c101Enabled);
                Assert.Equal("00100000", Bits(settings[0, 2]));
                // Bit 1 stays as it was: set on row 1, clear on row 2.
                Assert.Equal("01100000", Bits(settings[0, 1]));
                Assert.Equal("10000000", Bits(settings[0, 3]));
            }
        }

        // Выполняет act, когда condition станет истинным (опрос таймером окна, не дольше 15 с).
        static void Until(Func<bool> condition, Action act)
        {
            // A Windows Forms timer ticks on the UI thread, so it needs a running message loop. 50
            // ms × 300 ticks gives about 15 s, after which act runs even if the condition is still
            // false.
            var timer = new Timer { Interval = 50 };
            int ticks = 0;
            timer.Tick += (s, e) =>
            {
                if (condition() || ++ticks > 300)
                {
                    // Disposing before act guarantees act runs once, even if act starts another
                    // Until.
                    timer.Dispose();
                    act();
                }
            };
            timer.Start();
        }

        // Открывает из панели диалог конфигурации портов, запоминает показанное, задаёт порту 1 новые значения и записывает.
        static string[] EditPorts(ExtraSettingsPanel panel, ushort address, int baudRate, ProtocolType protocol)
        {
            // [0] and [1] are what ports 1 and 2 showed after the read; [2] is the status after
            // the write.
            var shown = new string[3];
            WhenShown<PortConfigurationDialog>(f =>
            {
                var write = Get<Button>(f, "btnWrite");
                var status = Get<Label>(f, "lStatus");
                // btnWrite becomes enabled only after the dialog's Connected handler has shown the
                // configuration.
                Until(() => write.Enabled, () =>
                {
                    shown[0] = string.Format("{0} {1} {2}", Get<NumericUpDown>(f, "nudAddress1").Value, Get<ComboBox>(f, "cmbBaudRate1").SelectedItem, Get<ComboBox>(f, "cmbProtocol1").SelectedIndex);
                    shown[1] = string.Format("{0} {1} {2}", Get<NumericUpDown>(f, "nudAddress2").Value, Get<ComboBox>(f, "cmbBaudRate2").SelectedItem, Get<ComboBox>(f, "cmbProtocol2").SelectedIndex);
                    Get<NumericUpDown>(f, "nudAddress1").Value = address;
                    Get<ComboBox>(f, "cmbBaudRate1").SelectedItem = baudRate;
                    Get<ComboBox>(f, "cmbProtocol1").SelectedIndex = (int)protocol;
                    write.PerformClick();
                    // PerformClick has already disabled the button synchronously, so this wait
                    // ends only when a write-result event re-enables it.
                    Until(() => write.Enabled, () => { shown[2] = status.Text; f.Close(); });
                });
            });
            Call(panel, "lPortConfiguration_LinkClicked", null, null);
            return shown;
        }

        // «Конфигурация портов 1 и 2...» панели (служебный порт Ethernet): конфигурация читается с прибора (заглушка
        // по МЭК 104 на 127.0.0.1:2404), изменённая записывается в его информационный блок и читается следующим подключением.
        [Fact]
        public void PortConfigurationIsReadAndWrittenThroughServicePort()
        {
            using (var meter = new ServiceLinkTests.Meter(true))
            {
                // The Ethernet link on loopback with ASDU 1 makes the panel use the dialog's
                // Ethernet constructor, so the remote permission check applies.
                var enip = new EnipFT3(null, "ЭНИП", 38400, 5) { ServiceConnectionType = EnipServiceConnectionType.Ethernet, ServiceIPAddress = IPAddress.Loopback, ServiceAsduAddress = 1 };
                var panel = new ExtraSettingsPanel();
                panel.SetDevice(enip);
                string[] first = EditPorts(panel, 12, 4800, ProtocolType.Modbus);
                // The second run opens a new connection. It sees what the first wrote only if the
                // write reached the device.
                string[] second = EditPorts(panel, 12, 4800, ProtocolType.Modbus);

                // "1 19200 0" means address 1, 19200 baud and protocol index 0, as shown before
                // any write.
                Assert.Equal(new[] { "1 19200 0", "1 19200 0", "Конфигурация портов записана" }, first);
                // Port 1 now reads back 12, 4800 and Modbus (1); port 2 was not edited.
                Assert.Equal(new[] { "12 4800 1", "1 19200 0", "Конфигурация портов записана" }, second);
                // порт 1: адрес 12, индекс скорости 3 (4800), Modbus; порт 2 по умолчанию
                Assert.Equal("0C00030101000100", File.ReadAllLines(meter.State + ".service")[0].Substring(32, 16));

                // служебный порт USB, USB-устройств нет: диалог (по Ethernet) не открывается
                enip.ServiceConnectionType = EnipServiceConnectionType.Usb;
                // SetDevice is called again so the panel picks up the changed link type.
                panel.SetDevice(enip);
                bool opened = false;
                WhenShown<PortConfigurationDialog>(f => { opened = true; f.Close(); });
                Call(panel, "lPortConfiguration_LinkClicked", null, null);
                Assert.False(opened);
            }
        }

        // «Условия передачи» панели: запрет синхронизации, заданный нескольким выбранным клиентам, получает каждый
        // из них; адреса АСДУ клиентов остаются свои.
        [Fact]
        public void ClientSettingsApplyToSelectedClients()
        {
            var enip = new EnipFT3(null, "ЭНИП", 38400, 5) { ExtraSettingsEnabled = true };
            var panel = new ExtraSettingsPanel();
            panel.SetDevice(enip);
            ExtraSettings es = enip.ExtraSettings;
            // Distinct per-client addresses would reveal any overwrite by the dialog.
            es.ClientAsduAddresses.Value = new byte[] { 1, 2, 3, 4 };

            WhenShown<ClientSettingsDialog>(f =>
            {
                var list = Get<ListBox>(f, "lbClientIP");
                list.SetSelected(1, true);
                list.SetSelected(2, true);
                Get<CheckBox>(f, "chbAllowSynchronization").Checked = false;
                Get<Button>(f, "btnOk").PerformClick();
            });
            Call(panel, "btnClientSettings_Click", null, null);

            // Client 3 stays false, so a client that was not selected keeps its value.
            Assert.Equal(new[] { true, true, true, false }, new[] { 0, 1, 2, 3 }.Select(i => es.ClientBitSettings[i].DenySynchronization.Value));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, es.ClientAsduAddresses.Value);
        }

        /// <summary>
        /// Character i is BitSettings[i], so the leftmost character is bit 0.
        /// </summary>
        static string Bits(AlgorithmSetting setting)
        {
            string bits = "";
            for (int i = 0; i < 8; i++)
                bits += setting.BitSettings[i].Value ? "1" : "0";
            return bits;
        }

        // Калькулятор панели: ТТ 600/5 и ТН 10000/100 при номинале 5 А; 57,7 В дают 120 и 100, ТТ 600/1 при номинале
        // 1 А - 600 * 5 (ЭНИП 1 А пишет коэффициент по току / 5); результат уходит в настройки Modbus и поля панели,
        // а следующий вызов начинает с них.
        [Fact]
        public void CalculatorSetsPanelCoefficients()
        {
            var enip = new EnipFT3(null, "ЭНИП", 38400, 5) { ExtraSettingsEnabled = true };
            var panel = new ExtraSettingsPanel();
            panel.SetDevice(enip);
            ModbusSettings ms = enip.ExtraSettings.ModbusSettings;

            var shown = new ushort[2];
            WhenShown<CoefficientsCalculator>(f =>
            {
                Get<NumericUpDown>(f, "nudPrimaryCurrent").Value = 600;
                Get<NumericUpDown>(f, "nudSecondaryCurrent").Value = 5;
                Get<NumericUpDown>(f, "nudPrimaryVoltage").Value = 10000;
                Get<NumericUpDown>(f, "nudSecondaryVoltage").Value = 100;
                // Captured with 600/5 and 10000/100: 600/5 = 120 and 10000/100 = 100.
                shown = new[] { f.CurrentCoefficient, f.VoltageCoefficient };
                // With a 1 A secondary, 600/1 gives 600, stored as 600 × 5 = 3000, as asserted
                // below.
                Get<NumericUpDown>(f, "nudSecondaryCurrent").Value = 1;
                Get<ComboBox>(f, "cmbResolution").SelectedIndex = 2;
                Get<Button>(f, "btnOk").PerformClick();
            });
            Call(panel, "btnCalculator_Click", null, null);

            Assert.Equal(new ushort[] { 120, 100 }, shown);
            Assert.Equal(new ushort[] { 3000, 100 }, new[] { ms.CurrentCoefficient, ms.VoltageCoefficient });
            Assert.True(ms.Resolution == EnipResolution.Resolutions[2]);
            // The panel's own field is updated along with the Modbus settings.
            Assert.Equal(3000, Get<NumericUpDown>(panel, "nudCurrentCoefficient").Value);

            // повторный вызов: исходный первичный ток по текущему коэффициенту; коэффициент в пределах 1…65535; отмена
            var seen = new decimal[3];
            WhenShown<CoefficientsCalculator>(f =>
            {
                var nud = Get<NumericUpDown>(f, "nudPrimaryCurrent");
                // The calculator starts from the stored 3000, which maps back to a primary current
                // of 600.
                seen[0] = nud.Value;
                // 0.01 A gives a coefficient far below 1, which is clamped up to 1.
                nud.Value = 0.01m;
                seen[1] = f.CurrentCoefficient;
                // 1000000 A with a 1 A secondary gives 1000000 × 5, which is clamped down to
                // 65535.
                nud.Value = 1000000;
                seen[2] = f.CurrentCoefficient;
                Get<Button>(f, "btnCancel").PerformClick();
            });
            Call(panel, "btnCalculator_Click", null, null);
            Assert.Equal(new decimal[] { 600, 1, 65535 }, seen);
            // Cancel leaves the coefficient from the first run untouched.
            Assert.Equal(3000, ms.CurrentCoefficient);
        }
    }
}
