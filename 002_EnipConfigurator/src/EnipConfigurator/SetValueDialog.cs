using System;
using System.Windows.Forms;

namespace EnipConfigurator
{
    /// <summary>
    /// Диалог установки одного значения для выбранных ячеек алгоритмов передачи:
    /// начального адреса (ushort, адреса назначаются подряд) либо периода/апертуры (float).
    /// </summary>
    public partial class SetValueDialog : Form
    {
        /// <param name="selectedCount">Количество выбранных ячеек.</param>
        /// <param name="valueType">Тип значения столбца: ushort или float.</param>
        /// <param name="firstValue">Значение первой выбранной ячейки.</param>
        public SetValueDialog(int selectedCount, Type valueType, object firstValue)
        {
            InitializeComponent();

            ValueType = valueType;
            if (valueType == typeof(ushort))
            {
                Text = "Изменить адреса";
                lDescription.Text = string.Format("Адреса выбранных ячеек ({0}) будут назначены подряд, начиная с:", selectedCount);
                nudValue.DecimalPlaces = 0;
            }
            else
            {
                lDescription.Text = string.Format("Значение для выбранных ячеек ({0}):", selectedCount);
                nudValue.DecimalPlaces = 3;
            }
            nudValue.Value = Math.Min(nudValue.Maximum, Math.Max(nudValue.Minimum, Convert.ToDecimal(firstValue)));
        }

        /// <summary>
        /// Тип значения (ushort или float).
        /// </summary>
        public Type ValueType { get; private set; }

        /// <summary>
        /// Введённое значение, упакованное в ushort или float по <see cref="ValueType"/>.
        /// </summary>
        public object Value
        {
            get
            {
                if (ValueType == typeof(ushort))
                    return (ushort)nudValue.Value;
                return (float)nudValue.Value;
            }
        }
    }
}
