using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
    }
}
