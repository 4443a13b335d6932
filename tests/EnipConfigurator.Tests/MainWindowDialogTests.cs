using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ied;
using Xunit;

namespace EnipConfigurator.Tests
{
    public class MainWindowDialogTests
    {
        static T Get<T>(object obj, string name)
        {
            return (T)obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(obj);
        }

        // Когда откроется модальное окно T, выполняет act над ним (act обычно его закрывает).
        static void WhenShown<T>(Action<T> act) where T : Form
        {
            EventHandler idle = null;
            idle = (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f is T && f.Visible)
                    {
                        Application.Idle -= idle;
                        act((T)f);
                        return;
                    }
            };
            Application.Idle += idle;
        }

        // Показывает окно модально и проходит шаги по таймеру: шаг возвращает true, когда выполнен.
        // Если шаги не пройдены за 60 с, окно закрывается (Cancel).
        static DialogResult Drive(Form dialog, params Func<bool>[] steps)
        {
            int step = 0;
            DateTime end = DateTime.Now.AddSeconds(60);
            var timer = new System.Windows.Forms.Timer { Interval = 20 };
            timer.Tick += (s, e) =>
            {
                if (step < steps.Length && steps[step]())
                    step++;
                if (step == steps.Length || DateTime.Now > end)
                {
                    timer.Stop();
                    if (step < steps.Length)
                        dialog.Close();
                }
            };
            timer.Start();
            DialogResult result = dialog.ShowDialog();
            timer.Dispose();
            Assert.Equal(steps.Length, step);
            return result;
        }

        // Устройство, с которым главное окно установило связь (окна коэффициентов и значений открываются для таких).
        static Enip Connected(MeterFixture meter, Protocol protocol, byte address)
        {
            var group = new ComGroup(new ComObject("Объект"), "Группа", protocol, meter.PortName);
            Enip device = Enip.Create(group, "Устройство", protocol.BaudRates[0], address);
            group.Add(device);
            var done = new ManualResetEvent(false);
            device.Connected += (s, e) => done.Set();
            device.Connect();
            Assert.True(done.WaitOne(5000));
            return device;
        }

        // «О программе» показывает название, версию и права из атрибутов сборки.
        [Fact]
        public void AboutBoxShowsAssemblyAttributes()
        {
            using (var about = new AboutBox())
            {
                Assembly asm = typeof(AboutBox).Assembly;
                Assert.Equal("ЭНИП Конфигуратор", Get<Label>(about, "lProductName").Text);
                Assert.Equal("Версия " + asm.GetName().Version, Get<Label>(about, "lVersion").Text);
                Assert.Contains("Copyright", Get<Label>(about, "lCopyright").Text);
                Assert.Equal("О программе ЭНИП Конфигуратор", about.Text);
            }
        }

        // Имя и пароль уходят в Security.Authorize; неверный пароль права не даёт, пароль не остаётся в окне.
        [Fact]
        public void AuthorizationWithWrongPasswordGrantsNothing()
        {
            using (var dialog = new AuthorizationDialog())
            {
                WhenShown<AuthorizationDialog>(f =>
                {
                    Get<TextBox>(f, "tbLogin").Text = "оператор";
                    Get<TextBox>(f, "tbPassword").Text = "не тот пароль";
                    Get<Button>(f, "btnOK").PerformClick();
                });
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.Equal("", Get<TextBox>(dialog, "tbPassword").Text);
            }
            FieldInfo field = typeof(Security).GetField("canWriteLocal", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.False((bool)field.GetValue(null));
            Assert.Null(typeof(Security).GetField("user", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }

        // Новая группа: имя, первый свободный порт и FT3 по умолчанию; выбранные порт и протокол уходят вызывающему.
        // Существующая группа: её порт и протокол выбраны; без имени OK недоступна.
        [Fact]
        public void GroupPropertiesGiveNamePortAndProtocol()
        {
            var ports = new List<string> { "COM2", "COM5" };
            using (var dialog = new GroupPropertiesDialog("Группа 1", ports))
            {
                Assert.Equal("COM2", dialog.PortName);
                Assert.Same(Protocol.FT3, dialog.Protocol);
                WhenShown<GroupPropertiesDialog>(f =>
                {
                    Get<TextBox>(f, "tbName").Text = " Щит 2 ";
                    Get<ComboBox>(f, "cmbPortName").SelectedItem = "COM5";
                    Get<ComboBox>(f, "cmbProtocol").SelectedItem = Protocol.Modbus;
                    Get<Button>(f, "btnOK").PerformClick();
                });
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.Equal("Щит 2", dialog.GroupName);
                Assert.Equal("COM5", dialog.PortName);
                Assert.Same(Protocol.Modbus, dialog.Protocol);
            }

            using (var group = new ComGroup(new ComObject("Объект"), "Группа 3", Protocol.Modbus, "COM5"))
            using (var dialog = new GroupPropertiesDialog(group, ports))
            {
                Assert.Equal("COM5", dialog.PortName);
                Assert.Same(Protocol.Modbus, dialog.Protocol);
                Assert.True(Get<Button>(dialog, "btnOK").Enabled);
                Get<TextBox>(dialog, "tbName").Text = "  ";
                Assert.False(Get<Button>(dialog, "btnOK").Enabled);
            }
        }

        // Новое устройство: скорости - из протокола группы, адрес 1-254, разрешение и порты Ethernet по выбору.
        // Существующее устройство: его значения, «по данным устройства» даёт null.
        [Fact]
        public void DevicePropertiesGiveConnectionAndUserSettings()
        {
            using (var dialog = new DevicePropertiesDialog("Устройство 1", Protocol.Modbus))
            {
                Assert.Equal(Protocol.Modbus.BaudRates, Get<ComboBox>(dialog, "cmbBaudRate").Items.Cast<int>());
                Assert.Equal(19200, dialog.BaudRate);
                Assert.Equal(1, dialog.Address);
                Assert.Null(dialog.EnipResolution);
                Assert.Equal(1, dialog.EthernetPorts);
                WhenShown<DevicePropertiesDialog>(f =>
                {
                    Get<ComboBox>(f, "cmbBaudRate").SelectedItem = 57600;
                    Get<NumericUpDown>(f, "nudAddress").Value = 254;
                    Get<ComboBox>(f, "cmbResolution").SelectedIndex = 4;
                    Get<ComboBox>(f, "cmbEthernetPorts").SelectedIndex = 2;
                    Get<Button>(f, "btnOK").PerformClick();
                });
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.Equal(57600, dialog.BaudRate);
                Assert.Equal(254, dialog.Address);
                Assert.True(dialog.EnipResolution == EnipResolution.Resolutions[3]);
                Assert.NotSame(EnipResolution.Resolutions[3], dialog.EnipResolution);
                Assert.Equal(2, dialog.EthernetPorts);
                Assert.Equal(254, Get<NumericUpDown>(dialog, "nudAddress").Maximum);
            }

            using (var group = new ComGroup(new ComObject("Объект"), "Группа 1", Protocol.FT3, "COM1"))
            {
                Enip device = Enip.Create(group, "Ввод 1", 9600, 17);
                device.UserDefinedResolution = EnipResolution.Resolutions[1].Clone();
                device.UserDefinedEthernetPorts = 0;
                using (var dialog = new DevicePropertiesDialog(device))
                {
                    Assert.Equal(Protocol.FT3.BaudRates, Get<ComboBox>(dialog, "cmbBaudRate").Items.Cast<int>());
                    Assert.Equal("Ввод 1", dialog.DeviceName);
                    Assert.Equal(9600, dialog.BaudRate);
                    Assert.Equal(17, dialog.Address);
                    Assert.True(dialog.EnipResolution == device.UserDefinedResolution);
                    Assert.Equal(0, dialog.EthernetPorts);
                    Get<ComboBox>(dialog, "cmbResolution").SelectedIndex = 0;
                    Assert.Null(dialog.EnipResolution);
                }
            }
        }

        // Поиск по всем группам объекта: порт без прибора пропускается, прибор находится, поиск останавливается,
        // найденное устройство отдаётся в SearchResult в группе с тем же портом и протоколом.
        [Fact]
        public void DeviceSearchFindsTheMeterAndCanBeStopped()
        {
            using (var meter = new MeterFixture("address=3"))
            {
                var obj = new ComObject("Объект");
                obj.Add(new ComGroup(obj, "Нет порта", Protocol.FT3, meter.PortName + "-none"));
                obj.Add(new ComGroup(obj, "Прибор", Protocol.FT3, meter.PortName));
                using (var dialog = new DeviceSearchDialog(obj))
                {
                    var found = Get<ListView>(dialog, "lvDevices");
                    Assert.Equal(DialogResult.OK, Drive(dialog,
                        () => found.Items.Count > 0 && Click(Get<Button>(dialog, "btnStop")),
                        () => Get<Button>(dialog, "btnOK").Enabled && Click(Get<Button>(dialog, "btnOK"))));
                    Assert.StartsWith("Поиск остановлен", Get<Label>(dialog, "lProgress").Text);

                    Assert.Equal(new[] { meter.PortName + "-none", meter.PortName }, dialog.SearchResult.Groups.Select(g => g.PortName));
                    Assert.Empty(dialog.SearchResult.Groups[0].Devices);
                    ComGroup result = dialog.SearchResult.Groups[1];
                    Assert.Same(Protocol.FT3, result.Protocol);
                    Enip device = Assert.Single(result.Devices);
                    Assert.Equal(3, device.Address);
                    Assert.Equal(Protocol.FT3.BaudRates[0], device.BaudRate);
                    Assert.True(device.IsConnected);
                    Assert.Same(result, device.Parent);
                    Assert.False(result.PortIsOpen);
                    foreach (ComGroup group in dialog.SearchResult.Groups)
                        group.Dispose();
                }
            }
        }

        static bool Click(Button button)
        {
            button.PerformClick();
            return true;
        }

        // Коэффициенты читаются из прибора при открытии, записываются и проверяются чтением (FT3 и Modbus).
        [Fact]
        public void CoefficientsAreReadAndWritten()
        {
            foreach (Protocol protocol in Protocol.Protocols)
            {
                using (var meter = new MeterFixture("protocol=" + protocol, "ct=40", "vt=35"))
                {
                    Enip device = Connected(meter, protocol, 1);
                    using (var dialog = new CoefficientsDialog(device))
                    {
                        var write = Get<Button>(dialog, "btnWrite");
                        var current = Get<NumericUpDown>(dialog, "nudCurrentCoefficient");
                        var voltage = Get<NumericUpDown>(dialog, "nudVoltageCoefficient");
                        decimal[] read = null;
                        Drive(dialog,
                            () => write.Enabled && Click(write, () => { read = new[] { current.Value, voltage.Value }; current.Value = 120; voltage.Value = 60; }),
                            () => write.Enabled && Click(Get<Button>(dialog, "btnClose")));
                        Assert.Equal(new decimal[] { 40, 35 }, read);
                        Assert.Equal("Коэффициенты записаны", Get<SolvoZa.StatusLabel>(dialog, "lStatus").Text);
                    }
                    device.Parent.Dispose();
                    string[] state = File.ReadAllLines(meter.StateFile);
                    Assert.Contains("ct=120", state);
                    Assert.Contains("vt=60", state);
                }
            }
        }

        static bool Click(Button button, Action before)
        {
            before();
            return Click(button);
        }

        // Окно опрашивает прибор, показывает значения и отмечает изменившиеся; при закрытии опрос прекращается.
        [Fact]
        public void WatchedValuesAreShownAndChangesMarked()
        {
            using (var meter = new MeterFixture())
            {
                Enip device = Connected(meter, Protocol.FT3, 1);
                using (var dialog = new WatchValuesChangeDialog(device))
                {
                    var grid = Get<DataGridView>(dialog, "dgvValues");
                    Func<DataGridViewRow, int> changes = r => (int)r.Cells[3].Value;
                    Func<bool> changed = () => grid.Rows.Cast<DataGridViewRow>().Any(r => changes(r) > 1);
                    bool resetClears = false;
                    Drive(dialog,
                        () =>
                        {
                            if (!changed())
                                return false;
                            Click(Get<Button>(dialog, "btnReset"));
                            resetClears = grid.Rows.Cast<DataGridViewRow>().All(r => changes(r) == 0 && (string)r.Cells[2].Value == "");
                            return true;
                        },
                        () => changed() && Click(Get<Button>(dialog, "btnClose")));
                    Assert.True(resetClears);

                    MeasurementData data = device.MeasurementData;
                    Assert.Equal(data.Count(q => q.ValueType != typeof(DateTime)) + data.Discretes.Count, grid.Rows.Count);
                    Assert.Equal(data.Frequency.Definition.Name + ", " + data.Frequency.Definition.Unit, grid[0, 0].Value);
                    foreach (DataGridViewRow row in grid.Rows)
                    {
                        Assert.Equal(changes(row) > 0, (string)row.Cells[2].Value != "");
                        Assert.Equal(changes(row) > 0, row.DefaultCellStyle.BackColor == System.Drawing.Color.LightYellow);
                    }
                    Assert.False(device.DataDemandInProgress);
                }
                device.Parent.Dispose();
            }
        }
    }
}
