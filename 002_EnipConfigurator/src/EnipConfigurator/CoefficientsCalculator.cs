using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ied;

namespace EnipConfigurator
{
    /// <summary>
    /// Калькулятор коэффициентов трансформации по току и напряжению.
    /// </summary>
    /// <remarks>
    /// Коэффициент задаётся относительно разрешения ЭНИП: прибор хранит коэффициент трансформации
    /// (первичное/вторичное), а программа - его же, делённый на нормирование разрешения
    /// (для тока 1000 = 5 А, для напряжения 10 = 57,7 В): ЭНИП 1 А пишет коэффициент по току / 5,
    /// ЭНИП 380 В - коэффициент по напряжению * 4 (EnipFT3/EnipModbus.WriteCoefficients),
    /// и ModbusSettings.Sync пересчитывает коэффициенты при смене разрешения так же.
    /// </remarks>
    public partial class CoefficientsCalculator : Form
    {
        private List<EnipResolution> resolutions = new List<EnipResolution>(EnipResolution.Resolutions);

        /// <param name="currentCoeff">Текущий коэффициент по току.</param>
        /// <param name="voltageCoeff">Текущий коэффициент по напряжению.</param>
        /// <param name="resolution">Текущее разрешение (null - не задано).</param>
        public CoefficientsCalculator(ushort currentCoeff, ushort voltageCoeff, EnipResolution resolution)
        {
            InitializeComponent();

            int index = resolution == null ? 0 : EnipResolution.IndexOf(resolution);
            if (index < 0)
            {
                index = resolutions.Count;
                resolutions.Add(resolution);
            }
            foreach (EnipResolution r in resolutions)
                cmbResolution.Items.Add(r.Name ?? r.Current.Name + "; " + r.Voltage.Name);

            // Исходные номиналы: вторичные - по разрешению, первичные - по текущим коэффициентам
            EnipResolution selected = resolutions[index];
            nudSecondaryCurrent.Value = selected.Current.RatedValue;
            nudSecondaryVoltage.Value = selected.Voltage.LineRatedValue;
            nudPrimaryCurrent.Value = InRange(nudPrimaryCurrent, currentCoeff * (decimal)selected.Current.Normalization * nudSecondaryCurrent.Value);
            nudPrimaryVoltage.Value = InRange(nudPrimaryVoltage, voltageCoeff * (decimal)selected.Voltage.Normalization * nudSecondaryVoltage.Value);
            cmbResolution.SelectedIndex = index;

            UpdateCoefficients(this, EventArgs.Empty);
        }

        /// <summary>
        /// Рассчитанный коэффициент по току.
        /// </summary>
        public ushort CurrentCoefficient { get; private set; }

        /// <summary>
        /// Рассчитанный коэффициент по напряжению.
        /// </summary>
        public ushort VoltageCoefficient { get; private set; }

        /// <summary>
        /// Разрешение, для которого рассчитаны коэффициенты.
        /// </summary>
        public EnipResolution Resolution { get; private set; }

        /// <summary>
        /// Коэффициент = первичное / вторичное / нормирование разрешения, в пределах 1…65535.
        /// </summary>
        private static ushort Coefficient(decimal primary, decimal secondary, float normalization)
        {
            double value = (double)(primary / secondary) / normalization;
            return Convert.ToUInt16(Math.Max(1, Math.Min(Math.Round(value), ushort.MaxValue)));
        }

        private static decimal InRange(NumericUpDown nud, decimal value)
        {
            return Math.Max(nud.Minimum, Math.Min(nud.Maximum, value));
        }

        private void UpdateCoefficients(object sender, EventArgs e)
        {
            if (cmbResolution.SelectedIndex < 0)
                return;

            Resolution = resolutions[cmbResolution.SelectedIndex].Clone();
            CurrentCoefficient = Coefficient(nudPrimaryCurrent.Value, nudSecondaryCurrent.Value, Resolution.Current.Normalization);
            VoltageCoefficient = Coefficient(nudPrimaryVoltage.Value, nudSecondaryVoltage.Value, Resolution.Voltage.Normalization);

            lCurrentCoefficient.Text = CurrentCoefficient.ToString();
            lVoltageCoefficient.Text = VoltageCoefficient.ToString();
        }
    }
}
