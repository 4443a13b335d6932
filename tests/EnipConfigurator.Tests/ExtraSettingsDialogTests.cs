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

        [Fact]
        public void SetValueDialogModal()
        {
            var d = new SetValueDialog(3, typeof(ushort), (ushort)17);
            WhenShown<SetValueDialog>(f => { Get<NumericUpDown>(f, "nudValue").Value = 40; Get<Button>(f, "btnOk").PerformClick(); });
            Assert.Equal(DialogResult.OK, d.ShowDialog());
            Assert.Equal((ushort)40, d.Value);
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
