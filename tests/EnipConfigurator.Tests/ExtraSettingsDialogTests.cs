using System;
using System.Reflection;
using System.Windows.Forms;
using Ied;
using Ied.ExtraSettings;
using Xunit;

namespace EnipConfigurator.Tests
{
    public class ExtraSettingsDialogTests
    {
        static T Get<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        // Когда откроется модальное окно T, выполняет act над ним (и act обычно его закрывает).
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

        static void Call(object target, string method)
        {
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { null, EventArgs.Empty });
        }

        static void Select(DataGridView grid, int column, params int[] rows)
        {
            grid.ClearSelection();
            foreach (int row in rows)
                grid[column, row].Selected = true;
        }

        // «Изменить адреса...» нумерует выбранные адреса подряд с введённого, начиная с адреса первой ячейки;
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

                decimal shown = -1;
                Select(grid, 2, 1, 2, 3);
                WhenShown<SetValueDialog>(f =>
                {
                    var nud = Get<NumericUpDown>(f, "nudValue");
                    shown = nud.Value;
                    nud.Value = 3000;
                    Get<Button>(f, "btnOk").PerformClick();
                });
                ushort first = settings[0, 1].Address;
                Call(dialog, "cmiSetValues_Click");
                Assert.Equal(first, shown);
                Assert.Equal(new ushort[] { 3000, 3001, 3002 }, new[] { settings[0, 1].Address, settings[0, 2].Address, settings[0, 3].Address });

                Select(grid, 3, 0, 4);
                WhenShown<SetValueDialog>(f => { Get<NumericUpDown>(f, "nudValue").Value = 7.5m; Get<Button>(f, "btnOk").PerformClick(); });
                Call(dialog, "cmiSetValues_Click");
                // период хранится кратным своему множителю (не более 0,256 с)
                Assert.InRange(settings[0, 0].Period.ScaledValue, 7.5f - 0.26f, 7.5f + 0.26f);
                Assert.InRange(settings[0, 4].Period.ScaledValue, 7.5f - 0.26f, 7.5f + 0.26f);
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
                    Get<CheckBox>(f, "chbGeneralC100").Checked = false;
                    Get<CheckBox>(f, "chbGroup2C100").Checked = true;
                    Get<Button>(f, "btnOk").PerformClick();
                });
                Call(dialog, "cmiGroups_Click");

                Assert.Equal(new[] { CheckState.Checked, CheckState.Indeterminate, CheckState.Unchecked }, new[] { shown[0], shown[1], shown[2] });
                Assert.False(c101Enabled);
                Assert.Equal("00100000", Bits(settings[0, 2]));
                Assert.Equal("01100000", Bits(settings[0, 1]));
                Assert.Equal("10000000", Bits(settings[0, 3]));
            }
        }

        static string Bits(AlgorithmSetting setting)
        {
            string bits = "";
            for (int i = 0; i < 8; i++)
                bits += setting.BitSettings[i].Value ? "1" : "0";
            return bits;
        }

        // Калькулятор: ТТ 600/5 и ТН 10000/100 при разрешении 5 А; 57,7 В дают 120 и 100,
        // ТТ 600/1 при разрешении 1 А - 600 * 5 (прибор пишет коэффициент / 5).
        [Fact]
        public void CalculatorComputesCoefficientsForResolution()
        {
            var calc = new CoefficientsCalculator(1, 1, null);
            Get<NumericUpDown>(calc, "nudPrimaryCurrent").Value = 600;
            Get<NumericUpDown>(calc, "nudSecondaryCurrent").Value = 5;
            Get<NumericUpDown>(calc, "nudPrimaryVoltage").Value = 10000;
            Get<NumericUpDown>(calc, "nudSecondaryVoltage").Value = 100;
            Assert.Equal(120, calc.CurrentCoefficient);
            Assert.Equal(100, calc.VoltageCoefficient);
            Assert.True(calc.Resolution == EnipResolution.Resolutions[0]);

            Get<NumericUpDown>(calc, "nudSecondaryCurrent").Value = 1;
            Get<ComboBox>(calc, "cmbResolution").SelectedIndex = 2;
            Assert.Equal(3000, calc.CurrentCoefficient);
            Assert.True(calc.Resolution == EnipResolution.Resolutions[2]);
        }
    }
}
