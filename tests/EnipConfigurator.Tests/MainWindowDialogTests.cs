/*
 * Drives the dialogs of MainForm the way a user would, but with no one at the screen. Each test
 * builds a MainWindow whose project is serialized to a temporary file and opened through the
 * form's private OpenFile. It then invokes the form's private menu and button handlers by
 * reflection through Call. Drive runs a WinForms timer on the UI thread while the modal dialog
 * blocks, and feeds the open dialog a sequence of step lambdas. Tests needing a device on a serial
 * port start a MeterFixture first, so its PortName can go into the project before it is opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ied;
using Xunit;
using static EnipConfigurator.Tests.Ui;

namespace EnipConfigurator.Tests
{
    // Окна, которые открывает главное окно: открываются вызовами MainForm (как из меню), заполняются и
    // закрываются так, как это сделал бы пользователь; проверяется то, что главное окно берёт из них.
    public class MainWindowDialogTests
    {
        /// <summary>
        /// Returns true so it can close a step expression such as `condition &amp;&amp;
        /// Click(...)`, which makes the step count as done only once the click has actually
        /// happened.
        /// </summary>
        static bool Click(Control control, string button)
        {
            Get<Button>(control, button).PerformClick();
            return true;
        }

        // Вызывает open (он показывает окно T модально) и по таймеру проходит шаги над открытым окном:
        // шаг возвращает true, когда выполнен. Если шаги не пройдены за 60 с, окно закрывается.
        static void Drive<T>(Action open, params Func<T, bool>[] steps) where T : Form
        {
            // Index of the next step to run; a step that returns false is retried on the next
            // tick, so a step can wait for a condition.
            int step = 0;
            T dialog = null;
            // Deadline after which the dialog is closed, so that the blocking open() returns and
            // the final assertion reports the unfinished steps.
            DateTime end = DateTime.Now.AddSeconds(60);
            // A WinForms timer ticks through the message loop of the modal dialog, so the steps
            // run on the UI thread while open() is still blocked in ShowDialog.
            var timer = new System.Windows.Forms.Timer { Interval = 20 };
            timer.Tick += (s, e) =>
            {
                // The dialog is looked up only until it is found and then reused; requiring
                // Visible skips instances of T that exist but are not yet shown.
                dialog = dialog ?? Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog != null && step < steps.Length && steps[step](dialog))
                    step++;
                // Runs at most one step per 20 ms tick, and stops ticking either when all steps
                // are done or when the deadline has passed.
                if (step == steps.Length || DateTime.Now > end)
                {
                    timer.Stop();
                    // When all steps are done, the last step has closed the dialog itself through
                    // its buttons; only an unfinished run is closed here.
                    if (step < steps.Length && dialog != null)
                        dialog.Close();
                }
            };
            timer.Start();
            // Blocks until the dialog closes, while the timer drives it.
            open();
            timer.Dispose();
            // A timeout leaves step below steps.Length, so the test fails here rather than
            // hanging.
            Assert.Equal(steps.Length, step);
        }

        // Главное окно с открытым проектом: объект, группы на портах ports (протокол protocol), в первой группе -
        // устройства с адресами addresses. Окно не закрывается (закрытие пишет автосохранение рядом с тестовым хостом).
        sealed class MainWindow : IDisposable
        {
            /// <summary>
            /// Created directly and never shown; Dispose releases it without closing it.
            /// </summary>
            public readonly MainForm Form = new MainForm();
            public readonly TreeView Tree;

            public MainWindow(Protocol protocol, string[] ports, params byte[] addresses)
            {
                // A delegate built for the same target and method compares equal to the one the
                // form subscribed, so this removes MainForm_FormClosing from FormClosing.
                Form.FormClosing -= (FormClosingEventHandler)Delegate.CreateDelegate(typeof(FormClosingEventHandler), Form, "MainForm_FormClosing");
                Tree = Get<TreeView>(Form, "treeView");
                // Reading Handle creates the window handle without showing the form, so the form
                // and its controls have handles before the project is opened.
                IntPtr handle = Form.Handle;

                // Builds the project in memory: one object, one group per port, and devices only
                // in the first group.
                var tree = new ComTree();
                var obj = new ComObject("Подстанция");
                tree.Add(obj);
                foreach (string port in ports)
                    obj.Add(new ComGroup(obj, "Ввод " + port.Length, protocol, port));
                foreach (byte address in addresses)
                    obj.Groups[0].Add(Enip.Create(obj.Groups[0], "ЭНИП " + address, protocol.BaudRates[0], address));
                // The tree reaches the form only through a file, as a project opened from the menu
                // would, so the in-memory tree is disposed and the file deleted once OpenFile has
                // run.
                string path = Path.GetTempFileName();
                Assert.True(Serializer.Serialize(path, tree));
                tree.Dispose();
                Call(Form, "OpenFile", path);
                File.Delete(path);
            }

            /// <summary>
            /// Read from the form's private comTree on each access, so it reflects changes that the
            /// dialogs make.
            /// </summary>
            public ComGroup Group
            {
                get { return Get<ComTree>(Form, "comTree").Objects[0].Groups[0]; }
            }

            /// <summary>
            /// Выбирает узел дерева (объект, группа, устройство); для устройства ждёт связи, которую главное окно
            /// проверяет при открытии проекта.
            /// </summary>
            public Enip Select(params int[] path)
            {
                // path[0] indexes the object node, path[1] the group node, path[2] the device
                // node.
                TreeNode node = Tree.Nodes[path[0]];
                foreach (int index in path.Skip(1))
                    node = node.Nodes[index];
                Tree.SelectedNode = node;
                // Level 0 is an object and level 1 a group; neither has a connection to wait for.
                if (node.Level < 2)
                    return null;
                // The device is always taken from the first group of the first object, so device
                // paths here are of the form (0, 0, n).
                Enip device = Group.Devices[path[2]];
                Assert.True(WaitFor(() => device.IsConnected));
                return device;
            }

            /// <summary>
            /// The form's comTree is disposed before the form itself.
            /// </summary>
            public void Dispose()
            {
                Get<ComTree>(Form, "comTree").Dispose();
                Form.Dispose();
            }
        }

        // «О программе» (меню главного окна) показывает название, версию и права из атрибутов сборки.
        [Fact]
        public void AboutBoxShowsAssemblyAttributes()
        {
            // An empty port list gives a project with one object and no groups.
            using (var window = new MainWindow(Protocol.FT3, new string[0]))
            {
                string[] texts = null;
                Drive<AboutBox>(() => Call(window.Form, "miAbout_Click", null, EventArgs.Empty), about =>
                {
                    texts = new[] { "lProductName", "lVersion", "lCopyright" }.Select(n => Get<Label>(about, n).Text).ToArray();
                    return Click(about, "btnOK");
                });
                // The expected version string is built from the test's own view of the AboutBox
                // assembly, so it follows whatever version that assembly carries.
                Assert.Equal(new[] { "ЭНИП Конфигуратор", "Версия " + typeof(AboutBox).Assembly.GetName().Version, "Copyright © 2008-2026" }, texts);
            }
        }

        // Имя и пароль уходят в Security.Authorize; неверный пароль права не даёт, пароль не остаётся в окне.
        [Fact]
        public void AuthorizationWithWrongPasswordGrantsNothing()
        {
            using (var dialog = new AuthorizationDialog())
            {
                // ShowDialog is expected to return OK even though the password is wrong, so
                // rejection is checked through Security and not through the dialog result.
                Drive<AuthorizationDialog>(() => Assert.Equal(DialogResult.OK, dialog.ShowDialog()), f =>
                {
                    Get<TextBox>(f, "tbLogin").Text = "оператор";
                    Get<TextBox>(f, "tbPassword").Text = "не тот пароль";
                    return Click(f, "btnOK");
                });
                // After the dialog has closed, its password box is empty.
                Assert.Equal("", Get<TextBox>(dialog, "tbPassword").Text);
            }
            // Private static fields of Security are read by reflection: no local write right and
            // no current user.
            Assert.False((bool)typeof(Security).GetField("canWriteLocal", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            Assert.Null(typeof(Security).GetField("user", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }

        // Свойства группы: имя и протокол из окна получает группа главного окна; её порт в списке выбран;
        // без имени OK недоступна; протокол группы с устройствами не меняется.
        [Fact]
        public void GroupPropertiesRenameGroupAndChangeProtocol()
        {
            // The port need not exist, since the group has no devices and nothing is polled.
            using (var window = new MainWindow(Protocol.FT3, new[] { "/dev/enip-test-port" }))
            {
                // Selects the group node; Select returns null for it.
                window.Select(0, 0);
                Drive<GroupPropertiesDialog>(() => Call(window.Form, "cmiProperties_Click", null, EventArgs.Empty), f =>
                {
                    Assert.Equal("/dev/enip-test-port", f.PortName);
                    Assert.Same(Protocol.FT3, f.Protocol);
                    // A name of only whitespace must leave OK disabled.
                    Get<TextBox>(f, "tbName").Text = " ";
                    Assert.False(Get<Button>(f, "btnOK").Enabled);
                    Get<TextBox>(f, "tbName").Text = "Щит 2";
                    Get<ComboBox>(f, "cmbProtocol").SelectedItem = Protocol.Modbus;
                    return Click(f, "btnOK");
                });
                Assert.Equal("Щит 2", window.Group.Name);
                Assert.Same(Protocol.Modbus, window.Group.Protocol);
                Assert.Equal("/dev/enip-test-port", window.Group.PortName);
                // StartsWith is used because the tree text can hold more after the group name.
                Assert.StartsWith("Щит 2", window.Tree.Nodes[0].Nodes[0].Text);

                // в дереве ничего не выбрано (например, всё удалено): кнопки добавления и Enter ничего не делают
                window.Tree.SelectedNode = null;
                Call(window.Form, "btnAddGroup_Click", null, EventArgs.Empty);
                Call(window.Form, "btnAddDevice_Click", null, EventArgs.Empty);
                Call(window.Form, "treeView_KeyDown", window.Tree, new KeyEventArgs(Keys.Return));
                Assert.Single(Get<ComTree>(window.Form, "comTree").Objects[0].Groups);
                Assert.Empty(window.Group.Devices);
            }

            // у группы с устройствами протокол не меняется (устройства остаются устройствами своего протокола)
            using (var window = new MainWindow(Protocol.Modbus, new[] { "/dev/enip-test-port" }, 1))
            {
                window.Select(0, 0);
                Drive<GroupPropertiesDialog>(() => Call(window.Form, "cmiProperties_Click", null, EventArgs.Empty), f =>
                {
                    Assert.False(Get<ComboBox>(f, "cmbProtocol").Enabled);
                    return Click(f, "btnOK");
                });
                Assert.Same(Protocol.Modbus, window.Group.Protocol);
            }
        }

        // Новое устройство: скорость из скоростей протокола группы, адрес, разрешение и порты Ethernet из окна;
        // главное окно связывается с ним. Свойства существующего: окно показывает его значения, имя меняется.
        [Fact]
        public void DevicePropertiesAddAndEditDevice()
        {
            // The meter answers over Modbus at address 254, the address entered in the dialog
            // below.
            using (var meter = new MeterFixture("protocol=Modbus", "address=254"))
            using (var window = new MainWindow(Protocol.Modbus, new[] { meter.PortName }))
            {
                window.Select(0, 0);
                // AddDevice(true) is the private method the form uses to add a device to the
                // selected group.
                Drive<DevicePropertiesDialog>(() => Call(window.Form, "AddDevice", true), f =>
                {
                    Assert.Equal(Protocol.Modbus.BaudRates, Get<ComboBox>(f, "cmbBaudRate").Items.Cast<int>());
                    Get<ComboBox>(f, "cmbBaudRate").SelectedItem = 57600;
                    Get<NumericUpDown>(f, "nudAddress").Value = 254;
                    // The resolution list is offset by one: index 4 gives Resolutions[3], and
                    // index 0, selected later, gives no resolution (null).
                    Get<ComboBox>(f, "cmbResolution").SelectedIndex = 4;
                    Get<ComboBox>(f, "cmbEthernetPorts").SelectedIndex = 2;
                    return Click(f, "btnOK");
                });
                Enip device = Assert.Single(window.Group.Devices);
                Assert.Equal(57600, device.BaudRate);
                Assert.Equal(254, device.Address);
                Assert.True(device.UserDefinedResolution == EnipResolution.Resolutions[3]);
                // The device holds an equal copy of the resolution, not the shared table entry.
                Assert.NotSame(EnipResolution.Resolutions[3], device.UserDefinedResolution);
                Assert.Equal(2, device.UserDefinedEthernetPorts);
                Assert.True(WaitFor(() => device.IsConnected));

                // Path (0, 0, 0) selects the new device and waits for its connection again before
                // its properties are opened.
                window.Select(0, 0, 0);
                Drive<DevicePropertiesDialog>(() => Call(window.Form, "cmiProperties_Click", null, EventArgs.Empty), f =>
                {
                    // The dialog reports the address as a byte, hence the cast in the expected
                    // values.
                    Assert.Equal(new object[] { 57600, (byte)254, 2 }, new object[] { f.BaudRate, f.Address, f.EthernetPorts });
                    Assert.True(f.EnipResolution == device.UserDefinedResolution);
                    Get<TextBox>(f, "tbName").Text = "Ввод 3";
                    Get<ComboBox>(f, "cmbResolution").SelectedIndex = 0;
                    return Click(f, "btnOK");
                });
                Assert.Equal("Ввод 3", device.Name);
                Assert.Null(device.UserDefinedResolution);
                Assert.StartsWith("Ввод 3", window.Tree.Nodes[0].Nodes[0].Nodes[0].Text);
            }
        }

        // Поиск по объекту: группа на порту без прибора пропускается, на второй группе прибор находится, поиск
        // останавливается; найденное устройство главное окно добавляет в свою группу с тем же портом и связывается с ним.
        [Fact]
        public void DeviceSearchFindsTheMeterAndCanBeStopped()
        {
            using (var meter = new MeterFixture("address=3"))
            using (var window = new MainWindow(Protocol.FT3, new[] { meter.PortName + "-none", meter.PortName }))
            {
                window.Select(0);
                string progress = null;
                // The first step waits until at least one device is listed and then stops the
                // search. The second waits for OK to become enabled, records the progress text and
                // clicks OK.
                Drive<DeviceSearchDialog>(() => Call(window.Form, "SearchDevices"),
                    f => Get<ListView>(f, "lvDevices").Items.Count > 0 && Click(f, "btnStop"),
                    f => Get<Button>(f, "btnOK").Enabled && (progress = Get<Label>(f, "lProgress").Text) != null && Click(f, "btnOK"));
                Assert.StartsWith("Поиск остановлен", progress);

                ComObject obj = window.Group.Parent;
                Assert.Empty(obj.Groups[0].Devices);
                Enip device = Assert.Single(obj.Groups[1].Devices);
                // The device found keeps the meter's address 3 and the first FT3 baud rate, and
                // belongs to the second group, the one on the meter's port.
                Assert.Equal(new object[] { (byte)3, Protocol.FT3.BaudRates[0], obj.Groups[1] }, new object[] { device.Address, device.BaudRate, device.Parent });
                Assert.Single(window.Tree.Nodes[0].Nodes[1].Nodes);
                Assert.True(WaitFor(() => device.IsConnected));
            }
        }

        // Коэффициенты: окно читает их из прибора при открытии, записывает изменённые и проверяет чтением (FT3 и Modbus).
        [Fact]
        public void CoefficientsAreReadAndWritten()
        {
            // Repeats the whole exchange for every protocol in Protocol.Protocols, with a fresh
            // meter and window each time.
            foreach (Protocol protocol in Protocol.Protocols)
            {
                // The meter starts with current coefficient 40 and voltage coefficient 35 in its
                // state file, the values the dialog must show after its first read.
                using (var meter = new MeterFixture("protocol=" + protocol, "ct=40", "vt=35"))
                using (var window = new MainWindow(protocol, new[] { meter.PortName }, 1))
                {
                    window.Select(0, 0, 0);
                    decimal[] read = null;
                    string status = null;
                    Drive<CoefficientsDialog>(() => Call(window.Form, "cmiWriteCoefficients_Click", null, EventArgs.Empty),
                        f =>
                        {
                            // Write stays disabled while the dialog is reading, so this step waits
                            // until the read values are in the boxes.
                            if (!Get<Button>(f, "btnWrite").Enabled)
                                return false;
                            var current = Get<NumericUpDown>(f, "nudCurrentCoefficient");
                            var voltage = Get<NumericUpDown>(f, "nudVoltageCoefficient");
                            read = new[] { current.Value, voltage.Value };
                            current.Value = 120;
                            voltage.Value = 60;
                            return Click(f, "btnWrite");
                        },
                        f => Get<Button>(f, "btnWrite").Enabled && (status = Get<SolvoZa.StatusLabel>(f, "lStatus").Text) != null && Click(f, "btnClose"));
                    Assert.Equal(new decimal[] { 40, 35 }, read);
                    Assert.Equal("Коэффициенты записаны", status);
                    // The meter's state file shows what it actually stored, independent of the
                    // dialog.
                    string[] state = File.ReadAllLines(meter.StateFile);
                    Assert.Contains("ct=120", state);
                    Assert.Contains("vt=60", state);
                }
            }
        }

        // Адресация Modbus (прибор не отвечает — таблица по умолчанию): после удаления двух соседних строк и дубликата
        // таблица та же, что в списке; файл хранит периодическую передачу (флажок, адреса, период) и открывается с ней.
        [Fact]
        public void ModbusAddressingKeepsListAndFileInStep()
        {
            string file = Path.GetTempFileName();
            // No meter runs on this port, so the dialog falls back to the default address table.
            using (var window = new MainWindow(Protocol.Modbus, new[] { "/dev/enip-test-port" }, 1))
            {
                // The device node is selected directly, without waiting for a connection that
                // cannot be made.
                window.Tree.SelectedNode = window.Tree.Nodes[0].Nodes[0].Nodes[0];
                string[] list = null, table = null;
                int[] discretes = null;
                decimal[] saved = null, opened = null;
                // Captures the periodical-transfer settings as four numbers: checkbox (1 or 0),
                // starting address, ending address and interval.
                Func<Form, decimal[]> periodical = f => new[] { Get<CheckBox>(f, "chbPeriodicalModbus").Checked ? 1m : 0m }
                    .Concat(new[] { "Starting", "Ending" }.Select(n => Get<NumericUpDown>(f, "nudPeriodicalModbus" + n + "Address").Value))
                    .Concat(new[] { Get<NumericUpDown>(f, "nudPeriodicalModbusInterval").Value }).ToArray();
                Drive<ModbusConfigurationDialog>(() => Call(window.Form, "btnConfigureModbus_Click", null, EventArgs.Empty), f =>
                {
                    var lv = Get<ListView>(f, "lvMeasurementRegisters");
                    // Waits until the list has been filled.
                    if (lv.Items.Count == 0)
                        return false;
                    // Deleting items 1 and 2 leaves ids 0, 3, 4, 5, ...; item 3 is then id 5, and
                    // duplicating it gives ids 0, 3, 4, 5, 5, the order checked afterwards.
                    lv.Items[1].Selected = lv.Items[2].Selected = true;
                    Click(f, "btnDelete");
                    lv.Items[3].Selected = true;
                    Click(f, "btnDuplicate");
                    list = lv.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text).ToArray();
                    // The dialog's private configuration must hold the same ids in the same order
                    // as the list column.
                    table = Get<ModbusAddressConfiguration>(f, "configuration").Measurements.Select(m => m.Id.ToString()).ToArray();
                    Get<TabControl>(f, "tabControl").SelectedIndex = 1;
                    // With a starting address of 20, the discrete rows are numbered 20, 21, and so
                    // on, one per default discrete.
                    Get<NumericUpDown>(f, "nudDiscreteDataStartingAddress").Value = 20;
                    discretes = Get<ListView>(f, "lvDiscreteRegisters").Items.Cast<ListViewItem>().Select(i => int.Parse(i.Text)).ToArray();

                    Get<CheckBox>(f, "chbPeriodicalModbus").Checked = true;
                    Get<NumericUpDown>(f, "nudPeriodicalModbusEndingAddress").Value = Get<NumericUpDown>(f, "nudPeriodicalModbusStartingAddress").Value + 5;
                    Get<NumericUpDown>(f, "nudPeriodicalModbusInterval").Value = 2.5m;
                    saved = periodical(f);
                    Get<SaveFileDialog>(f, "saveFileDialog").FileName = file;
                    // The FileOk handlers are called directly with the file names already set, so
                    // no file dialog is shown.
                    Call(f, "saveFileDialog_FileOk", null, new System.ComponentModel.CancelEventArgs());
                    // Unchecking before the file is opened means a 1 read back can only come from
                    // the file.
                    Get<CheckBox>(f, "chbPeriodicalModbus").Checked = false;
                    Get<OpenFileDialog>(f, "openFileDialog").FileName = file;
                    Call(f, "openFileDialog_FileOk", null, new System.ComponentModel.CancelEventArgs());
                    opened = periodical(f);
                    return Click(f, "btnClose");
                });
                File.Delete(file);

                ushort[] ids = ModbusAddressConfiguration.BaseModelDefault.Measurements.Select(m => m.Id).ToArray();
                Assert.Equal(new[] { ids[0], ids[3], ids[4], ids[5], ids[5] }.Select(i => i.ToString()), list.Take(5));
                Assert.Equal(list, table);
                Assert.Equal(Enumerable.Range(20, ModbusAddressConfiguration.BaseModelDefault.Discretes.Count), discretes);
                Assert.Equal(1m, saved[0]);
                Assert.Equal(saved, opened);
            }
        }

        // Слежение за значениями: окно опрашивает прибор, показывает значения, отмечает изменившиеся и считает
        // изменения; «Сбросить» снимает отметки; при закрытии опрос прекращается.
        [Fact]
        public void WatchedValuesAreShownAndChangesMarked()
        {
            using (var meter = new MeterFixture())
            using (var window = new MainWindow(Protocol.FT3, new[] { meter.PortName }, 1))
            {
                // Waits for the connection so that the window has values to poll.
                Enip device = window.Select(0, 0, 0);
                DataGridView grid = null;
                // Column 3 holds the change count of a row and column 2 its change mark.
                Func<DataGridViewRow, int> changes = r => (int)r.Cells[3].Value;
                // A count above 1 means a value has changed at least once more after the first one
                // shown.
                Func<bool> changed = () => grid.Rows.Cast<DataGridViewRow>().Any(r => changes(r) > 1);
                bool resetClears = false;
                Drive<WatchValuesChangeDialog>(() => Call(window.Form, "cmiWatchValuesChange_Click", null, EventArgs.Empty),
                    f =>
                    {
                        grid = Get<DataGridView>(f, "dgvValues");
                        // Resets only once some value has really changed, so the reset has marks
                        // to clear.
                        if (!changed())
                            return false;
                        Click(f, "btnReset");
                        resetClears = grid.Rows.Cast<DataGridViewRow>().All(r => changes(r) == 0 && (string)r.Cells[2].Value == "");
                        return true;
                    },
                    f => changed() && Click(f, "btnClose"));
                Assert.True(resetClears);

                MeasurementData data = device.MeasurementData;
                // One row for each quantity that is not a DateTime, plus one for each discrete.
                Assert.Equal(data.Count(q => q.ValueType != typeof(DateTime)) + data.Discretes.Count, grid.Rows.Count);
                // The first row is the frequency, labelled with its name and unit.
                Assert.Equal(data.Frequency.Definition.Name + ", " + data.Frequency.Definition.Unit, grid[0, 0].Value);
                foreach (DataGridViewRow row in grid.Rows)
                {
                    // A row carries a mark and a light yellow background exactly when its change
                    // count is above zero.
                    Assert.Equal(changes(row) > 0, (string)row.Cells[2].Value != "");
                    Assert.Equal(changes(row) > 0, row.DefaultCellStyle.BackColor == System.Drawing.Color.LightYellow);
                }
                // After the window closes, the device is no longer being asked for data.
                Assert.False(device.DataDemandInProgress);
            }
        }
    }
}
