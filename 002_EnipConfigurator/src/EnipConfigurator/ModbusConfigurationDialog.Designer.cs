using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EnipConfigurator
{
    partial class ModbusConfigurationDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusConfigurationDialog));
            this.panel1 = new System.Windows.Forms.Panel();
            this.pControlButtons = new System.Windows.Forms.Panel();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.btnWrite = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDuplicate = new System.Windows.Forms.Button();
            this.btnRead = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnDefault = new SolvoZa.SplitButton();
            this.SplitMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miDefaultPort1 = new System.Windows.Forms.ToolStripMenuItem();
            this.miDefaultIndicatorCompatible = new System.Windows.Forms.ToolStripMenuItem();
            this.miDefaultPort3 = new System.Windows.Forms.ToolStripMenuItem();
            this.miDefaultPort1Old = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.nudMeasurementDataStartingAddress = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lvMeasurementRegisters = new SolvoZa.ListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.panel8 = new System.Windows.Forms.Panel();
            this.chbPeriodicalModbus = new System.Windows.Forms.CheckBox();
            this.nudPeriodicalModbusStartingAddress = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.nudPeriodicalModbusInterval = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.nudPeriodicalModbusEndingAddress = new System.Windows.Forms.NumericUpDown();
            this.tabControl = new SolvoZa.TabControlEx();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.panel4 = new System.Windows.Forms.Panel();
            this.lvDiscreteRegisters = new SolvoZa.ListViewEx();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.panel5 = new System.Windows.Forms.Panel();
            this.nudDiscreteDataStartingAddress = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.lPercent = new System.Windows.Forms.ToolStripStatusLabel();
            this.lStatus = new SolvoZa.StatusLabel();
            this.panel1.SuspendLayout();
            this.pControlButtons.SuspendLayout();
            this.SplitMenuStrip.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMeasurementDataStartingAddress)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusStartingAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusEndingAddress)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDiscreteDataStartingAddress)).BeginInit();
            this.panel6.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.pControlButtons);
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(580, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(139, 608);
            this.panel1.TabIndex = 1;
            // 
            // pControlButtons
            // 
            this.pControlButtons.Controls.Add(this.btnMoveUp);
            this.pControlButtons.Controls.Add(this.btnMoveDown);
            this.pControlButtons.Controls.Add(this.btnWrite);
            this.pControlButtons.Controls.Add(this.btnDelete);
            this.pControlButtons.Controls.Add(this.btnAdd);
            this.pControlButtons.Controls.Add(this.btnDuplicate);
            this.pControlButtons.Controls.Add(this.btnRead);
            this.pControlButtons.Controls.Add(this.btnOpen);
            this.pControlButtons.Controls.Add(this.btnDefault);
            this.pControlButtons.Controls.Add(this.btnSave);
            this.pControlButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.pControlButtons.Location = new System.Drawing.Point(0, 0);
            this.pControlButtons.Name = "pControlButtons";
            this.pControlButtons.Size = new System.Drawing.Size(139, 372);
            this.pControlButtons.TabIndex = 1;
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btnMoveUp.Location = new System.Drawing.Point(10, 12);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new System.Drawing.Size(119, 24);
            this.btnMoveUp.TabIndex = 0;
            this.btnMoveUp.Text = "Вверх";
            this.btnMoveUp.UseVisualStyleBackColor = true;
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btnMoveDown.Location = new System.Drawing.Point(10, 42);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Size = new System.Drawing.Size(119, 24);
            this.btnMoveDown.TabIndex = 1;
            this.btnMoveDown.Text = "Вниз";
            this.btnMoveDown.UseVisualStyleBackColor = true;
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // btnWrite
            // 
            this.btnWrite.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btnWrite.Location = new System.Drawing.Point(10, 342);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(119, 24);
            this.btnWrite.TabIndex = 9;
            this.btnWrite.Text = "Записать";
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btnDelete.Location = new System.Drawing.Point(10, 162);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(119, 24);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.Text = "Удалить";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btnAdd.Location = new System.Drawing.Point(10, 102);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(119, 24);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "Добавить...";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDuplicate
            // 
            this.btnDuplicate.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btnDuplicate.Location = new System.Drawing.Point(10, 132);
            this.btnDuplicate.Name = "btnDuplicate";
            this.btnDuplicate.Size = new System.Drawing.Size(119, 24);
            this.btnDuplicate.TabIndex = 3;
            this.btnDuplicate.Text = "Создать дубликат";
            this.btnDuplicate.UseVisualStyleBackColor = true;
            this.btnDuplicate.Click += new System.EventHandler(this.btnDuplicate_Click);
            // 
            // btnRead
            // 
            this.btnRead.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btnRead.Location = new System.Drawing.Point(10, 312);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(119, 24);
            this.btnRead.TabIndex = 8;
            this.btnRead.Text = "Прочитать";
            this.btnRead.UseVisualStyleBackColor = true;
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btnOpen.Location = new System.Drawing.Point(10, 222);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(119, 24);
            this.btnOpen.TabIndex = 5;
            this.btnOpen.Text = "Открыть...";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnDefault
            // 
            this.btnDefault.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btnDefault.AutoSize = true;
            this.btnDefault.ContextMenuStrip = this.SplitMenuStrip;
            this.btnDefault.Location = new System.Drawing.Point(10, 282);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new System.Drawing.Size(119, 25);
            this.btnDefault.SplitMenuStrip = this.SplitMenuStrip;
            this.btnDefault.TabIndex = 7;
            this.btnDefault.Text = "По умолчанию";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // SplitMenuStrip
            // 
            this.SplitMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDefaultPort1,
            this.miDefaultIndicatorCompatible,
            this.miDefaultPort3,
            this.miDefaultPort1Old});
            this.SplitMenuStrip.Name = "SplitMenuStrip";
            this.SplitMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.SplitMenuStrip.Size = new System.Drawing.Size(297, 114);
            // 
            // miDefaultPort1
            // 
            this.miDefaultPort1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.miDefaultPort1.Name = "miDefaultPort1";
            this.miDefaultPort1.Size = new System.Drawing.Size(296, 22);
            this.miDefaultPort1.Text = "Настройка портов 1 и 2";
            this.miDefaultPort1.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // miDefaultIndicatorCompatible
            // 
            this.miDefaultIndicatorCompatible.Name = "miDefaultIndicatorCompatible";
            this.miDefaultIndicatorCompatible.Size = new System.Drawing.Size(296, 22);
            this.miDefaultIndicatorCompatible.Text = "Совместимая с индикаторами";
            this.miDefaultIndicatorCompatible.Click += new System.EventHandler(this.miDefaultIndicatorCompatible_Click);
            // 
            // miDefaultPort3
            // 
            this.miDefaultPort3.Name = "miDefaultPort3";
            this.miDefaultPort3.Size = new System.Drawing.Size(296, 22);
            this.miDefaultPort3.Text = "Настройка порта 3";
            this.miDefaultPort3.Click += new System.EventHandler(this.miDefaultPort3_Click);
            // 
            // miDefaultPort1Old
            // 
            this.miDefaultPort1Old.Name = "miDefaultPort1Old";
            this.miDefaultPort1Old.Size = new System.Drawing.Size(296, 22);
            this.miDefaultPort1Old.Text = "Настройка портов 1 и 2 (ранние версии)";
            this.miDefaultPort1Old.Click += new System.EventHandler(this.miDefaultPort1Old_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btnSave.Location = new System.Drawing.Point(10, 252);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(119, 24);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "Сохранить...";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom));
            this.btnClose.Location = new System.Drawing.Point(10, 573);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(119, 24);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Закрыть";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.nudMeasurementDataStartingAddress);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(2, 2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(560, 45);
            this.panel3.TabIndex = 1;
            // 
            // nudMeasurementDataStartingAddress
            // 
            this.nudMeasurementDataStartingAddress.Location = new System.Drawing.Point(117, 12);
            this.nudMeasurementDataStartingAddress.Maximum = new decimal(new int[] {
            59764,
            0,
            0,
            0});
            this.nudMeasurementDataStartingAddress.Name = "nudMeasurementDataStartingAddress";
            this.nudMeasurementDataStartingAddress.Size = new System.Drawing.Size(94, 20);
            this.nudMeasurementDataStartingAddress.TabIndex = 1;
            this.nudMeasurementDataStartingAddress.Value = new decimal(new int[] {
            304,
            0,
            0,
            0});
            this.nudMeasurementDataStartingAddress.ValueChanged += new System.EventHandler(this.nudMeasurementDataStartingAddress_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Начальный адрес";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lvMeasurementRegisters);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.panel8);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(2);
            this.panel2.Size = new System.Drawing.Size(564, 572);
            this.panel2.TabIndex = 0;
            // 
            // lvMeasurementRegisters
            // 
            this.lvMeasurementRegisters.AllowColumnReorder = true;
            this.lvMeasurementRegisters.AllowDrop = true;
            this.lvMeasurementRegisters.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.lvMeasurementRegisters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvMeasurementRegisters.FullRowSelect = true;
            this.lvMeasurementRegisters.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvMeasurementRegisters.HideSelection = false;
            this.lvMeasurementRegisters.Location = new System.Drawing.Point(2, 47);
            this.lvMeasurementRegisters.Name = "lvMeasurementRegisters";
            this.lvMeasurementRegisters.ShowGroups = false;
            this.lvMeasurementRegisters.Size = new System.Drawing.Size(560, 478);
            this.lvMeasurementRegisters.TabIndex = 0;
            this.lvMeasurementRegisters.UseCompatibleStateImageBehavior = false;
            this.lvMeasurementRegisters.View = System.Windows.Forms.View.Details;
            this.lvMeasurementRegisters.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvAddressConfiguration_KeyDown);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Адрес";
            this.columnHeader1.Width = 100;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Физическая величина";
            this.columnHeader2.Width = 150;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Тип значения";
            this.columnHeader3.Width = 100;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Идентификатор";
            this.columnHeader4.Width = 100;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.chbPeriodicalModbus);
            this.panel8.Controls.Add(this.nudPeriodicalModbusStartingAddress);
            this.panel8.Controls.Add(this.label8);
            this.panel8.Controls.Add(this.label6);
            this.panel8.Controls.Add(this.nudPeriodicalModbusInterval);
            this.panel8.Controls.Add(this.label10);
            this.panel8.Controls.Add(this.nudPeriodicalModbusEndingAddress);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel8.Location = new System.Drawing.Point(2, 525);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(560, 45);
            this.panel8.TabIndex = 3;
            // 
            // chbPeriodicalModbus
            // 
            this.chbPeriodicalModbus.AutoSize = true;
            this.chbPeriodicalModbus.Location = new System.Drawing.Point(7, 13);
            this.chbPeriodicalModbus.Name = "chbPeriodicalModbus";
            this.chbPeriodicalModbus.Size = new System.Drawing.Size(254, 17);
            this.chbPeriodicalModbus.TabIndex = 0;
            this.chbPeriodicalModbus.Text = "Передавать циклически значения регистров";
            this.chbPeriodicalModbus.UseVisualStyleBackColor = true;
            this.chbPeriodicalModbus.CheckedChanged += new System.EventHandler(this.chbPeriodicalModbus_CheckedChanged);
            // 
            // nudPeriodicalModbusStartingAddress
            // 
            this.nudPeriodicalModbusStartingAddress.Location = new System.Drawing.Point(263, 12);
            this.nudPeriodicalModbusStartingAddress.Maximum = new decimal(new int[] {
            539,
            0,
            0,
            0});
            this.nudPeriodicalModbusStartingAddress.Minimum = new decimal(new int[] {
            304,
            0,
            0,
            0});
            this.nudPeriodicalModbusStartingAddress.Name = "nudPeriodicalModbusStartingAddress";
            this.nudPeriodicalModbusStartingAddress.Size = new System.Drawing.Size(60, 20);
            this.nudPeriodicalModbusStartingAddress.TabIndex = 1;
            this.nudPeriodicalModbusStartingAddress.Value = new decimal(new int[] {
            304,
            0,
            0,
            0});
            this.nudPeriodicalModbusStartingAddress.ValueChanged += new System.EventHandler(this.nudPeriodicalModbusStartingAddress_ValueChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(325, 14);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(13, 13);
            this.label8.TabIndex = 2;
            this.label8.Text = "—";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(402, 14);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(66, 13);
            this.label6.TabIndex = 4;
            this.label6.Text = "с периодом";
            // 
            // nudPeriodicalModbusInterval
            // 
            this.nudPeriodicalModbusInterval.DecimalPlaces = 1;
            this.nudPeriodicalModbusInterval.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudPeriodicalModbusInterval.Location = new System.Drawing.Point(470, 12);
            this.nudPeriodicalModbusInterval.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.nudPeriodicalModbusInterval.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.nudPeriodicalModbusInterval.Name = "nudPeriodicalModbusInterval";
            this.nudPeriodicalModbusInterval.Size = new System.Drawing.Size(60, 20);
            this.nudPeriodicalModbusInterval.TabIndex = 5;
            this.nudPeriodicalModbusInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(532, 14);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(13, 13);
            this.label10.TabIndex = 6;
            this.label10.Text = "c";
            // 
            // nudPeriodicalModbusEndingAddress
            // 
            this.nudPeriodicalModbusEndingAddress.Location = new System.Drawing.Point(340, 12);
            this.nudPeriodicalModbusEndingAddress.Maximum = new decimal(new int[] {
            427,
            0,
            0,
            0});
            this.nudPeriodicalModbusEndingAddress.Minimum = new decimal(new int[] {
            304,
            0,
            0,
            0});
            this.nudPeriodicalModbusEndingAddress.Name = "nudPeriodicalModbusEndingAddress";
            this.nudPeriodicalModbusEndingAddress.Size = new System.Drawing.Size(60, 20);
            this.nudPeriodicalModbusEndingAddress.TabIndex = 3;
            this.nudPeriodicalModbusEndingAddress.Value = new decimal(new int[] {
            353,
            0,
            0,
            0});
            this.nudPeriodicalModbusEndingAddress.ValueChanged += new System.EventHandler(this.nudPeriodicalModbusEndingAddress_ValueChanged);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(2, 2);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(578, 604);
            this.tabControl.TabIndex = 2;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.panel2);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(570, 578);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Телеизмерения";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.panel4);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(570, 578);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Дискретные сигналы";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.lvDiscreteRegisters);
            this.panel4.Controls.Add(this.panel5);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(3, 3);
            this.panel4.Name = "panel4";
            this.panel4.Padding = new System.Windows.Forms.Padding(2);
            this.panel4.Size = new System.Drawing.Size(564, 572);
            this.panel4.TabIndex = 1;
            // 
            // lvDiscreteRegisters
            // 
            this.lvDiscreteRegisters.AllowColumnReorder = true;
            this.lvDiscreteRegisters.AllowDrop = true;
            this.lvDiscreteRegisters.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader8});
            this.lvDiscreteRegisters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDiscreteRegisters.FullRowSelect = true;
            this.lvDiscreteRegisters.HideSelection = false;
            this.lvDiscreteRegisters.Location = new System.Drawing.Point(2, 47);
            this.lvDiscreteRegisters.Name = "lvDiscreteRegisters";
            this.lvDiscreteRegisters.ShowGroups = false;
            this.lvDiscreteRegisters.Size = new System.Drawing.Size(560, 523);
            this.lvDiscreteRegisters.TabIndex = 0;
            this.lvDiscreteRegisters.UseCompatibleStateImageBehavior = false;
            this.lvDiscreteRegisters.View = System.Windows.Forms.View.Details;
            this.lvDiscreteRegisters.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvAddressConfiguration_KeyDown);
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Адрес";
            this.columnHeader5.Width = 100;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Дискретный сигнал";
            this.columnHeader6.Width = 150;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Идентификатор";
            this.columnHeader8.Width = 100;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.nudDiscreteDataStartingAddress);
            this.panel5.Controls.Add(this.label2);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(2, 2);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(560, 45);
            this.panel5.TabIndex = 1;
            // 
            // nudDiscreteDataStartingAddress
            // 
            this.nudDiscreteDataStartingAddress.Location = new System.Drawing.Point(117, 12);
            this.nudDiscreteDataStartingAddress.Maximum = new decimal(new int[] {
            53383,
            0,
            0,
            0});
            this.nudDiscreteDataStartingAddress.Name = "nudDiscreteDataStartingAddress";
            this.nudDiscreteDataStartingAddress.Size = new System.Drawing.Size(94, 20);
            this.nudDiscreteDataStartingAddress.TabIndex = 1;
            this.nudDiscreteDataStartingAddress.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.nudDiscreteDataStartingAddress.ValueChanged += new System.EventHandler(this.nudDiscreteDataStartingAddress_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(97, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Начальный адрес";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.tabControl);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Padding = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.panel6.Size = new System.Drawing.Size(580, 608);
            this.panel6.TabIndex = 3;
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.Color.Transparent;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar,
            this.lPercent,
            this.lStatus});
            this.statusStrip.Location = new System.Drawing.Point(0, 608);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.statusStrip.Size = new System.Drawing.Size(719, 22);
            this.statusStrip.TabIndex = 4;
            this.statusStrip.Text = "statusStrip";
            // 
            // progressBar
            // 
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(100, 16);
            this.progressBar.Visible = false;
            // 
            // lPercent
            // 
            this.lPercent.Margin = new System.Windows.Forms.Padding(0, 3, 8, 2);
            this.lPercent.Name = "lPercent";
            this.lPercent.Size = new System.Drawing.Size(23, 17);
            this.lPercent.Text = "0%";
            this.lPercent.Visible = false;
            // 
            // lStatus
            // 
            this.lStatus.Name = "lStatus";
            this.lStatus.Size = new System.Drawing.Size(704, 21);
            // 
            // ModbusConfigurationDialog
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(719, 630);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(727, 475);
            this.Name = "ModbusConfigurationDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Адресация регистров (Modbus)";
            this.Load += new System.EventHandler(this.ModbusConfigurationDialog_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ModbusConfigurationDialog_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.ModbusConfigurationDialog_DragEnter);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ModbusConfigurationDialog_FormClosing);
            this.panel1.ResumeLayout(false);
            this.pControlButtons.ResumeLayout(false);
            this.pControlButtons.PerformLayout();
            this.SplitMenuStrip.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMeasurementDataStartingAddress)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusStartingAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusEndingAddress)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDiscreteDataStartingAddress)).EndInit();
            this.panel6.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Panel panel1;
        private Panel pControlButtons;
        private Button btnMoveDown;
        private Button btnMoveUp;
        private Button btnRead;
        private SolvoZa.SplitButton btnDefault;
        private Button btnSave;
        private Button btnOpen;
        private Button btnWrite;
        private Button btnDuplicate;
        private Button btnClose;
        private Button btnDelete;
        private Panel panel3;
        private NumericUpDown nudMeasurementDataStartingAddress;
        private Label label1;
        private Panel panel2;
        private SolvoZa.ListViewEx lvMeasurementRegisters;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private SolvoZa.TabControlEx tabControl;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private Panel panel4;
        private SolvoZa.ListViewEx lvDiscreteRegisters;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader8;
        private Panel panel5;
        private NumericUpDown nudDiscreteDataStartingAddress;
        private Label label2;
        private Button btnAdd;
        private Panel panel6;
        private ContextMenuStrip SplitMenuStrip;
        private ToolStripMenuItem miDefaultPort1;
        private ToolStripMenuItem miDefaultPort3;
        private ToolStripMenuItem miDefaultPort1Old;
        private Panel panel8;
        private CheckBox chbPeriodicalModbus;
        private NumericUpDown nudPeriodicalModbusStartingAddress;
        private Label label8;
        private Label label6;
        private NumericUpDown nudPeriodicalModbusInterval;
        private Label label10;
        private NumericUpDown nudPeriodicalModbusEndingAddress;
        private StatusStrip statusStrip;
        private ToolStripProgressBar progressBar;
        private ToolStripStatusLabel lPercent;
        private SolvoZa.StatusLabel lStatus;
        private ToolStripMenuItem miDefaultIndicatorCompatible;
    }
}
