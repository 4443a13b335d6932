using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ied;
using Xunit;
using static EnipConfigurator.Tests.Ui;

namespace EnipConfigurator.Tests
{
    // Опрос из главного окна: проект с группой на порту заглушки прибора (MeterFixture), «Начать опрос» в
    // контекстном меню прибора.
    public class PollingTests
    {
        // Таблица «ТИ (действ.)» показывает значения прибора в его столбце (строка 0 скрыта и держит прибор, строка 1 —
        // частота). Читается по таймеру окна: таймер, как и перерисовка, срабатывает, только когда окно не занято
        // сообщениями опроса, — то есть когда пользователь видит таблицу.
        [Fact]
        public void PollingStartedFromTheTreeShowsMeterValuesInTheGrid()
        {
            using (var meter = new MeterFixture("address=1"))
            using (var form = new MainForm())
            {
                form.Show();
                // проект с группой на порту заглушки прибора, открытый окном (оно само проверяет подключение)
                var project = new ComTree();
                var obj = new ComObject("Объект 1");
                project.Add(obj);
                // The group's port is the pty link. Device address 1 matches the meter's
                // "address=1".
                obj.Add(new ComGroup(obj, "Группа 1", Protocol.FT3, meter.PortName));
                obj.Groups[0].Add(Enip.Create(obj.Groups[0], "Устройство 1", 19200, 1));
                string path = Path.GetTempFileName();
                Assert.True(Serializer.Serialize(path, project));
                // The form builds its own tree from the file, so this one is no longer used.
                project.Dispose();
                Call(form, "OpenFile", path);
                File.Delete(path);
                TreeView tree = Get<TreeView>(form, "treeView");
                tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0];
                // The device is taken from the form, because the form's device, not the one built
                // above, is the one polled.
                var device = (Enip)Call(form, "GetDevice", tree.SelectedNode);
                ComGroup group = device.Parent;
                try
                {
                    // The form's own connection check must finish and release the port before
                    // polling starts.
                    Assert.True(WaitFor(() => device.IsConnected && !group.PortIsOpen, 20));

                    Call(form, "cmiDemandData_Click", null, EventArgs.Empty);
                    Assert.True(device.DataDemandInProgress);

                    DataGridView grid = Get<DataGridView>(form, "dgvMeasurements");
                    Assert.Same(device, grid[1, 0].Value);
                    string shown = null;
                    using (var timer = new System.Windows.Forms.Timer { Interval = 500 })
                    {
                        timer.Tick += (sender, e) => shown = grid[1, 1].FormattedValue as string;
                        timer.Start();
                        // "—" is what the cell shows until a value arrives.
                        Assert.True(WaitFor(() => shown != null && shown != "—", 20));
                    }

                    Assert.InRange(float.Parse(shown), 49.9f, 50.1f);
                    Assert.Equal(new[] { "f, Гц", shown }, new[] { grid[0, 1].Value, grid[1, 1].Value.ToString() });
                }
                finally
                {
                    // The device is disconnected before its group is disposed.
                    device.Disconnect();
                    group.Dispose();
                }
            }
        }
    }
}
