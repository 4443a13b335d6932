using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Ied;

namespace EnipConfigurator
{
    /// <summary>
    /// Представляет диалог выбора измерений или регистров Modbus для добавленмя в конфигурирование.
    /// </summary>
    public partial class ModbusRegisterSelectDialog : Form
    {
        /// <summary>
        /// Starts empty and is never null. It is not cleared on Cancel, so callers must check
        /// DialogResult.
        /// </summary>
        private ReadOnlyCollection<UInt16> selectedIds;

        /// <summary>
        /// Возвращает выбранные пользователем регистры Modbus.
        /// </summary>
        public ReadOnlyCollection<UInt16> SelectedIds => this.selectedIds;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ModbusRegisterSelectDialog" />.
        /// </summary>
        /// <param name="discrete"><c>true</c> - выводим диалог для дискретных сигналов; в противном случае - для измерений.</param>
        public ModbusRegisterSelectDialog(bool discrete)
        {
            this.selectedIds = new System.Collections.ObjectModel.ReadOnlyCollection<ushort>(new ushort[0]);

            this.InitializeComponent();
            this.InitializeColumns(discrete);
            this.PopulateListView(discrete);
        }

        /// <summary>
        /// Заполняет списко регистров.
        /// </summary>
        /// <param name="discrete"><c>true</c> - заполняем список дискретных сигналов; в противном случае - список измерений.</param>
        private void PopulateListView(bool discrete)
        {
            this.lvRegisters.BeginUpdate();

            if (discrete)
            {
                // The empty register is put first explicitly and skipped in the loop, so it
                // appears exactly once at the top.
                this.lvRegisters.Items.Add(MakeDiscreteRegisterListViewItem(ModbusDiscreteRegister.Empty));

                foreach (var item in ModbusAddressConfiguration.BaseModelDefault.Discretes)
                {
                    if (item != ModbusDiscreteRegister.Empty)
                    {
                        this.lvRegisters.Items.Add(MakeDiscreteRegisterListViewItem(item));
                    }
                }
            }
            else
            {
                this.lvRegisters.Items.Add(MakeMeasurementRegisterListViewItem(ModbusMeasurementRegister.Empty));

                foreach (var item in ModbusAddressConfiguration.BaseModelDefault.Measurements)
                {
                    if (item != ModbusMeasurementRegister.Empty)
                    {
                        this.lvRegisters.Items.Add(MakeMeasurementRegisterListViewItem(item));
                    }
                }
            }

            this.lvRegisters.EndUpdate();
        }

        /// <summary>
        /// Инициализирует колонки в списке регистров.
        /// </summary>
        /// <param name="discrete"><c>true</c> - инициализируем колонки для дискретных сигналов; в противном случае - для измерений.</param>
        private void InitializeColumns(bool discrete)
        {
            if (discrete)
            {
                var columnDiscrete = new ColumnHeader();
                var columnDiscreteId = new ColumnHeader();

                columnDiscrete.Text = "Дискретный сигнал";
                columnDiscrete.Width = 150;
                columnDiscreteId.Text = "Идентификатор";
                columnDiscreteId.Width = 100;

                this.lvRegisters.Columns.AddRange(new ColumnHeader[] { columnDiscrete, columnDiscreteId });
            }
            else
            {
                var columnPQ = new ColumnHeader();
                var columnValueType = new ColumnHeader();
                var columnPQId = new ColumnHeader();

                columnPQ.Text = "Физическая величина";
                columnPQ.Width = 150;
                columnValueType.Text = "Тип значения";
                columnValueType.Width = 100;
                columnPQId.Text = "Идентификатор";
                columnPQId.Width = 100;

                this.lvRegisters.Columns.AddRange(new ColumnHeader[] { columnPQ, columnValueType, columnPQId });
            }
        }

        /// <summary>
        /// Создает объект элемента списка регистров на основе измерительного регистра Modbus.
        /// </summary>
        /// <param name="register">Определения регистра Modbus.</param>
        /// <returns>Элемент списка регистров.</returns>
        private ListViewItem MakeMeasurementRegisterListViewItem(ModbusMeasurementRegister register)
        {
            // The name tables are indexed by the enum's numeric value, so they must stay aligned
            // with Harmonic and MeasurementType.
            string pq = register.Definition.ShortName
                + ModbusMeasurementRegister.HarmonicNames[(int)register.Definition.Harmonic];
            string measurementType = ModbusMeasurementRegister.MeasurementTypeNames[(int)register.MeasurementType];
            // Every item must be a MarkedListViewItem, because the selection handler casts to it
            // to read Id.
            var result = new MarkedListViewItem(new string[3] { pq, measurementType, register.Id.ToString() });
            result.Id = register.Id;

            return result;
        }

        /// <summary>
        /// Создает объект элемента списка регистров на основе дискретного регистра Modbus.
        /// </summary>
        /// <param name="register">Определения регистра Modbus.</param>
        /// <returns>Элемент списка регистров.</returns>
        private ListViewItem MakeDiscreteRegisterListViewItem(ModbusDiscreteRegister register)
        {
            var result = new MarkedListViewItem(new string[2] { register.ToString(), register.Id.ToString() });
            result.Id = register.Id;

            return result;
        }

        /// <summary>
        /// Представляет элемент в списке доступных регистров Modbus.
        /// </summary>
        private class MarkedListViewItem : ListViewItem
        {
            private ushort id;

            /// <summary>
            /// Возвращает или устанавливает адрес регистра.
            /// </summary>
            internal ushort Id
            {
                get { return id; }
                set
                {
                    id = value;
                }
            }

            /// <summary>
            /// Инициализирует новый экземпляр класса <see cref="MarkedListViewItem" />.
            /// </summary>
            internal MarkedListViewItem()
                : base()
            { }

            /// <summary>
            /// Инициализирует новый экземпляр класса <see cref="ListViewItem" /> указанными строками элементов.
            /// </summary>
            /// <param name="items">Массив строк с элементами <see cref="T:ListViewItem.ListViewSubItem" /> для этого элемента.</param>
            internal MarkedListViewItem(string[] items)
                : base(items)
            { }
        }

        private void lvRegisters_KeyDown(object sender, KeyEventArgs e)
        {
            // Selects every row inside one update. SelectedIndexChanged still fires per item and
            // rebuilds the snapshot each time.
            if (e.KeyCode == Keys.A && e.Control)
            {
                this.lvRegisters.BeginUpdate();
                foreach (ListViewItem item in this.lvRegisters.Items)
                {
                    item.Selected = true;
                }
                this.lvRegisters.EndUpdate();
            }
        }

        private void lvRegisters_DoubleClick(object sender, EventArgs e)
        {
            // Closes with OK, using the selection at the moment of the double-click.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void lvRegisters_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The snapshot follows list order, not click order, and replaces the previous
            // collection.
            var temp = new ushort[this.lvRegisters.SelectedIndices.Count];
            for (int i = 0; i < temp.Length; i++)
            {
                temp[i] = ((MarkedListViewItem)this.lvRegisters.SelectedItems[i]).Id;
            }
            this.selectedIds = new ReadOnlyCollection<ushort>(temp);
        }
    }
}
