/*
 * A modal dialog that lists Modbus registers of one kind and returns the ids the user selects. The
 * constructor first builds the designer controls, then adds the columns for the register kind,
 * then fills the rows from ModbusAddressConfiguration.Default with the Empty location as the first
 * row. A Holding or Discrete type gets columns and rows; any other type leaves the list empty.
 * Each row stores its register id in the last subitem, and SelectedIds parses it back from there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IED;

namespace SM120Configurator
{
    public class ModbusRegisterSelectDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        Panel panel1;
        Button btnCancel;
        Button btnOk;
        ListView lvRegisters;
        Panel panel2;
        
        /// <summary>
        /// Reads the selection fresh on each call. The id is taken from the last subitem, so this
        /// works for both the three-column and the two-column layout. Int32.Parse throws
        /// FormatException if that text is not a number.
        /// </summary>
        public int[] SelectedIds
        {
            get
            {
                int[] result = new int[lvRegisters.SelectedIndices.Count];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = Int32.Parse(lvRegisters.SelectedItems[i].SubItems[lvRegisters.SelectedItems[i].SubItems.Count - 1].Text);
                }
                return result;
            }
        }

        public ModbusRegisterSelectDialog(ModbusRegisterType type)
        {
            this.InitializeComponent();
            
            this.InitializeColumns(type);
            this.PopulateListView(type);
        }

        /// <summary>
        /// Empty is added first. Locations that compare equal to it with != are then skipped, so it
        /// stays a single row at the top.
        /// </summary>
        void PopulateListView(ModbusRegisterType type)
        {
            if (type == ModbusRegisterType.Holding)
            {
                ModbusMeasurementRegisterLocation empty = ModbusMeasurementRegisterLocation.Empty;
                this.lvRegisters.Items.Add(MakeMeasurementRegisterListViewItem(empty));
                foreach (ModbusMeasurementRegisterLocation location in ModbusAddressConfiguration.Default.MeasurementRegisterLocations)
                    if (location != empty)
                        this.lvRegisters.Items.Add(MakeMeasurementRegisterListViewItem(location));
            }
            else if (type == ModbusRegisterType.Discrete)
            {
                ModbusDiscreteRegisterLocation empty = ModbusDiscreteRegisterLocation.Empty;
                this.lvRegisters.Items.Add(MakeDiscreteRegisterListViewItem(empty));
                foreach (ModbusDiscreteRegisterLocation location in ModbusAddressConfiguration.Default.DiscreteRegisterLocations)
                    if (location != empty)
                        this.lvRegisters.Items.Add(MakeDiscreteRegisterListViewItem(location));
            }            
        }

        /// <summary>
        /// Column order must match the subitem order built by the Make methods: the name first, the
        /// type only for holding registers, and the id last.
        /// </summary>
        void InitializeColumns(ModbusRegisterType type)
        {
            if (type == ModbusRegisterType.Holding)
            {
                ColumnHeader nameColumnHeader = new ColumnHeader();
                ColumnHeader measurementTypeColumn = new ColumnHeader();
                ColumnHeader idColumn = new ColumnHeader();
                nameColumnHeader.Text = "Физическая величина";
                nameColumnHeader.Width = 150;
                measurementTypeColumn.Text = "Тип значения";
                measurementTypeColumn.Width = 100;
                idColumn.Text = "Идентификатор";
                idColumn.Width = 100;
                this.lvRegisters.Columns.AddRange(new ColumnHeader[] { nameColumnHeader, measurementTypeColumn, idColumn });
            }
            else if (type == ModbusRegisterType.Discrete)
            {
                ColumnHeader nameColumnHeader = new ColumnHeader();
                ColumnHeader idColumn = new ColumnHeader();
                nameColumnHeader.Text = "Дискретный сигнал";
                nameColumnHeader.Width = 150;
                idColumn.Text = "Идентификатор";
                idColumn.Width = 100;
                this.lvRegisters.Columns.AddRange(new ColumnHeader[] { nameColumnHeader, idColumn });
            }
        }

        /// <summary>
        /// Indexed by the Harmonic and MeasurementType enum values cast to int. A value past the
        /// end of an array throws IndexOutOfRangeException.
        /// </summary>
        static readonly string[] harmonicNames = new string[] { "", "r", "1" };
        static readonly string[] measurementTypesNames = new string[] { "", "Быстр.", "Усредн.", "", "" };

        ListViewItem MakeMeasurementRegisterListViewItem(ModbusMeasurementRegisterLocation location)
        {
            // For example, a Harmonic that casts to 2 appends "1" to the short name, and one that
            // casts to 0 appends nothing.
            string name = location.Definition.ShortName + harmonicNames[(int)location.Definition.Harmonic];
            string mtype = measurementTypesNames[(int)location.MeasurementType];
            return new ListViewItem(new string[] { name, mtype, location.Id.ToString() });
        }

        ListViewItem MakeDiscreteRegisterListViewItem(ModbusDiscreteRegisterLocation location)
        {
            // The name column comes from the location's own ToString.
            return new ListViewItem(new string[] { location.ToString(), location.Id.ToString() });
        }

        private void lvRegisters_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A selects every row; other keys keep the ListView's default handling.
            if (e.KeyCode == Keys.A && e.Control)
                foreach (ListViewItem item in this.lvRegisters.Items)
                    item.Selected = true;
        }

        private void lvRegisters_DoubleClick(object sender, EventArgs e)
        {
            // A double-click confirms the dialog with whatever is selected at that moment.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is true only on an explicit Dispose call, and only then are the managed
            // components released.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// panel2 fills the form with the list, and panel1 is docked at the bottom with the
        /// buttons. AcceptButton and CancelButton map Enter and Escape to OK and Cancel, and the
        /// buttons' DialogResult values close the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.lvRegisters = new System.Windows.Forms.ListView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 480);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(387, 31);
            this.panel1.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(196, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(97, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(93, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(97, 24);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Добавить";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // lvRegisters
            // 
            this.lvRegisters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvRegisters.FullRowSelect = true;
            this.lvRegisters.Location = new System.Drawing.Point(4, 4);
            this.lvRegisters.Name = "lvRegisters";
            this.lvRegisters.Size = new System.Drawing.Size(379, 476);
            this.lvRegisters.TabIndex = 0;
            this.lvRegisters.UseCompatibleStateImageBehavior = false;
            this.lvRegisters.View = System.Windows.Forms.View.Details;
            this.lvRegisters.DoubleClick += new System.EventHandler(this.lvRegisters_DoubleClick);
            this.lvRegisters.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvRegisters_KeyDown);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lvRegisters);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(4, 4, 4, 0);
            this.panel2.Size = new System.Drawing.Size(387, 480);
            this.panel2.TabIndex = 0;
            // 
            // ModbusRegisterSelectDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(387, 511);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModbusRegisterSelectDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Выбор регистра Modbus";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
