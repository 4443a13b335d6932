using System;
using System.IO;
using System.Windows.Forms;
using SolvoZa;
using System.Drawing;
using Ied;
using Ied.ExtraSettings;

namespace EnipConfigurator
{
    public class AlgorithmSettingsDialog : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.Windows.Forms.GroupBox gbCopy;
            System.Windows.Forms.GroupBox gbType;
            System.Windows.Forms.GroupBox gbMeasurements;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlgorithmSettingsDialog));
            this.algorithmContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmiSetValues = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiGroups = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiNotAvailable = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.miFile = new System.Windows.Forms.ToolStripMenuItem();
            this.miOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.miSave = new System.Windows.Forms.ToolStripMenuItem();
            this.miRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.miRestoreAddresses = new System.Windows.Forms.ToolStripMenuItem();
            this.miDefault = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.pPadding = new System.Windows.Forms.Panel();
            this.tabControl = new SolvoZa.TabControlEx();
            this.tpAlgorithms = new System.Windows.Forms.TabPage();
            this.scAlgorithms = new System.Windows.Forms.SplitContainer();
            this.tvAlgorithms = new EnipConfigurator.AlgorithmSettingsDialog.ClientTreeView();
            this.panel6 = new System.Windows.Forms.Panel();
            this.lHelp = new System.Windows.Forms.LinkLabel();
            this.cmbClientToCopy = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnApplySettings = new System.Windows.Forms.Button();
            this.rbFloat = new System.Windows.Forms.RadioButton();
            this.rbShort = new System.Windows.Forms.RadioButton();
            this.pColor4 = new System.Windows.Forms.Panel();
            this.label14 = new System.Windows.Forms.Label();
            this.pBrightColor4 = new System.Windows.Forms.Panel();
            this.pColor3 = new System.Windows.Forms.Panel();
            this.label13 = new System.Windows.Forms.Label();
            this.pBrightColor3 = new System.Windows.Forms.Panel();
            this.pColor2 = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.pBrightColor2 = new System.Windows.Forms.Panel();
            this.pColor1 = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.pBrightColor1 = new System.Windows.Forms.Panel();
            this.chbTypeSlowTimeStamp = new System.Windows.Forms.CheckBox();
            this.chbTypeFastTimeStamp = new System.Windows.Forms.CheckBox();
            this.chbTypeSlowAperture = new System.Windows.Forms.CheckBox();
            this.chbTypeFastAperture = new System.Windows.Forms.CheckBox();
            this.chbTypeFixedSlow = new System.Windows.Forms.CheckBox();
            this.chbTypeFixedFast = new System.Windows.Forms.CheckBox();
            this.chbTypeSlow = new System.Windows.Forms.CheckBox();
            this.chbTypeFast = new System.Windows.Forms.CheckBox();
            this.dgvAlgorithms = new SolvoZa.DataGridViewEx();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.tvGroups = new EnipConfigurator.AlgorithmSettingsDialog.ClientTreeView();
            this.scFastSlow = new System.Windows.Forms.SplitContainer();
            this.scFast = new System.Windows.Forms.SplitContainer();
            this.lvFast = new SolvoZa.ListViewEx();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.lvFixedFast = new SolvoZa.ListViewEx();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.scSlow = new System.Windows.Forms.SplitContainer();
            this.lvSlow = new SolvoZa.ListViewEx();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.lvFixedSlow = new SolvoZa.ListViewEx();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.lStatus = new SolvoZa.StatusLabel();
            gbCopy = new System.Windows.Forms.GroupBox();
            gbType = new System.Windows.Forms.GroupBox();
            gbMeasurements = new System.Windows.Forms.GroupBox();
            this.algorithmContextMenuStrip.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.pPadding.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tpAlgorithms.SuspendLayout();
            this.scAlgorithms.Panel1.SuspendLayout();
            this.scAlgorithms.Panel2.SuspendLayout();
            this.scAlgorithms.SuspendLayout();
            this.panel6.SuspendLayout();
            gbCopy.SuspendLayout();
            gbType.SuspendLayout();
            gbMeasurements.SuspendLayout();
            this.pColor4.SuspendLayout();
            this.pColor3.SuspendLayout();
            this.pColor2.SuspendLayout();
            this.pColor1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAlgorithms)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            this.scFastSlow.Panel1.SuspendLayout();
            this.scFastSlow.Panel2.SuspendLayout();
            this.scFastSlow.SuspendLayout();
            this.scFast.Panel1.SuspendLayout();
            this.scFast.Panel2.SuspendLayout();
            this.scFast.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.scSlow.Panel1.SuspendLayout();
            this.scSlow.Panel2.SuspendLayout();
            this.scSlow.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // algorithmContextMenuStrip
            // 
            this.algorithmContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiSetValues,
            this.cmiGroups,
            this.cmiNotAvailable});
            this.algorithmContextMenuStrip.Name = "algorithmContextMenuStrip";
            this.algorithmContextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.algorithmContextMenuStrip.Size = new System.Drawing.Size(309, 70);
            // 
            // cmiSetValues
            // 
            this.cmiSetValues.Name = "cmiSetValues";
            this.cmiSetValues.Size = new System.Drawing.Size(308, 22);
            this.cmiSetValues.Text = "Установить значение...";
            this.cmiSetValues.Click += new System.EventHandler(this.cmiSetValues_Click);
            // 
            // cmiGroups
            // 
            this.cmiGroups.Name = "cmiGroups";
            this.cmiGroups.Size = new System.Drawing.Size(308, 22);
            this.cmiGroups.Text = "Группы опроса...";
            this.cmiGroups.Click += new System.EventHandler(this.cmiGroups_Click);
            // 
            // cmiNotAvailable
            // 
            this.cmiNotAvailable.Enabled = false;
            this.cmiNotAvailable.Name = "cmiNotAvailable";
            this.cmiNotAvailable.Size = new System.Drawing.Size(308, 22);
            this.cmiNotAvailable.Text = "(Нельзя изменять неактивные параметры)";
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.Color.Transparent;
            this.statusStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 623);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.statusStrip1.Size = new System.Drawing.Size(956, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.Transparent;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFile});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.menuStrip1.Size = new System.Drawing.Size(956, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // miFile
            // 
            this.miFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miOpen,
            this.miSave,
            this.miRestore,
            this.toolStripSeparator1,
            this.Exit});
            this.miFile.Name = "miFile";
            this.miFile.Size = new System.Drawing.Size(48, 20);
            this.miFile.Text = "Файл";
            // 
            // miOpen
            // 
            this.miOpen.Image = global::EnipConfigurator.Properties.Resources.FolderTable;
            this.miOpen.Name = "miOpen";
            this.miOpen.Size = new System.Drawing.Size(162, 22);
            this.miOpen.Text = "Открыть...";
            this.miOpen.Click += new System.EventHandler(this.miOpen_Click);
            // 
            // miSave
            // 
            this.miSave.Image = global::EnipConfigurator.Properties.Resources.Disk;
            this.miSave.Name = "miSave";
            this.miSave.Size = new System.Drawing.Size(162, 22);
            this.miSave.Text = "Сохранить как...";
            this.miSave.Click += new System.EventHandler(this.miSave_Click);
            // 
            // miRestore
            // 
            this.miRestore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miRestoreAddresses,
            this.miDefault});
            this.miRestore.Name = "miRestore";
            this.miRestore.Size = new System.Drawing.Size(162, 22);
            this.miRestore.Text = "Восстановить";
            // 
            // miRestoreAddresses
            // 
            this.miRestoreAddresses.Name = "miRestoreAddresses";
            this.miRestoreAddresses.Size = new System.Drawing.Size(219, 22);
            this.miRestoreAddresses.Text = "Адреса по умолчанию";
            this.miRestoreAddresses.Click += new System.EventHandler(this.miRestoreAddresses_Click);
            // 
            // miDefault
            // 
            this.miDefault.Name = "miDefault";
            this.miDefault.Size = new System.Drawing.Size(219, 22);
            this.miDefault.Text = "Настройка по умолчанию";
            this.miDefault.Click += new System.EventHandler(this.miDefault_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(159, 6);
            // 
            // Exit
            // 
            this.Exit.Name = "Exit";
            this.Exit.Size = new System.Drawing.Size(162, 22);
            this.Exit.Text = "Выход";
            this.Exit.Click += new System.EventHandler(this.Exit_Click);
            // 
            // pPadding
            // 
            this.pPadding.Controls.Add(this.tabControl);
            this.pPadding.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pPadding.Location = new System.Drawing.Point(0, 24);
            this.pPadding.Name = "pPadding";
            this.pPadding.Padding = new System.Windows.Forms.Padding(3);
            this.pPadding.Size = new System.Drawing.Size(956, 599);
            this.pPadding.TabIndex = 4;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tpAlgorithms);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(3, 3);
            this.tabControl.Name = "tabControl";
            this.tabControl.Padding = new System.Drawing.Point(6, 4);
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(950, 593);
            this.tabControl.TabIndex = 1;
            this.tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Selecting);
            // 
            // tpAlgorithms
            // 
            this.tpAlgorithms.Controls.Add(this.scAlgorithms);
            this.tpAlgorithms.Location = new System.Drawing.Point(4, 24);
            this.tpAlgorithms.Name = "tpAlgorithms";
            this.tpAlgorithms.Padding = new System.Windows.Forms.Padding(3);
            this.tpAlgorithms.Size = new System.Drawing.Size(942, 565);
            this.tpAlgorithms.TabIndex = 0;
            this.tpAlgorithms.Text = "Общая настройка";
            this.tpAlgorithms.UseVisualStyleBackColor = true;
            // 
            // scAlgorithms
            // 
            this.scAlgorithms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scAlgorithms.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.scAlgorithms.IsSplitterFixed = true;
            this.scAlgorithms.Location = new System.Drawing.Point(3, 3);
            this.scAlgorithms.Name = "scAlgorithms";
            // 
            // scAlgorithms.Panel1
            // 
            this.scAlgorithms.Panel1.Controls.Add(this.tvAlgorithms);
            this.scAlgorithms.Panel1.Controls.Add(this.panel6);
            // 
            // scAlgorithms.Panel2
            // 
            this.scAlgorithms.Panel2.Controls.Add(this.dgvAlgorithms);
            this.scAlgorithms.Size = new System.Drawing.Size(936, 559);
            this.scAlgorithms.SplitterDistance = 250;
            this.scAlgorithms.TabIndex = 0;
            // 
            // tvAlgorithms
            // 
            this.tvAlgorithms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvAlgorithms.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.tvAlgorithms.HideSelection = false;
            this.tvAlgorithms.Location = new System.Drawing.Point(0, 0);
            this.tvAlgorithms.MinimumSize = new System.Drawing.Size(250, 150);
            this.tvAlgorithms.Name = "tvAlgorithms";
            this.tvAlgorithms.Size = new System.Drawing.Size(250, 166);
            this.tvAlgorithms.TabIndex = 0;
            this.tvAlgorithms.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvAlgorithms_AfterSelect);
            // 
            // panel6
            // 
            this.panel6.AutoScroll = true;
            this.panel6.Controls.Add(this.lHelp);
            this.panel6.Controls.Add(gbCopy);
            this.panel6.Controls.Add(gbType);
            this.panel6.Controls.Add(gbMeasurements);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel6.Location = new System.Drawing.Point(0, 166);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(250, 393);
            this.panel6.TabIndex = 1;
            // 
            // lHelp
            // 
            this.lHelp.AutoSize = true;
            this.lHelp.Location = new System.Drawing.Point(23, 372);
            this.lHelp.Name = "lHelp";
            this.lHelp.Size = new System.Drawing.Size(171, 13);
            this.lHelp.TabIndex = 5;
            this.lHelp.TabStop = true;
            this.lHelp.Text = "Справка по типам кадров ASDU";
            // 
            // gbCopy
            // 
            gbCopy.Controls.Add(this.cmbClientToCopy);
            gbCopy.Controls.Add(this.label1);
            gbCopy.Controls.Add(this.btnApplySettings);
            gbCopy.Location = new System.Drawing.Point(14, 6);
            gbCopy.Name = "gbCopy";
            gbCopy.Size = new System.Drawing.Size(223, 62);
            gbCopy.TabIndex = 0;
            gbCopy.TabStop = false;
            gbCopy.Text = "Копирование параметров";
            // 
            // cmbClientToCopy
            // 
            this.cmbClientToCopy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbClientToCopy.FormattingEnabled = true;
            this.cmbClientToCopy.Location = new System.Drawing.Point(48, 27);
            this.cmbClientToCopy.Name = "cmbClientToCopy";
            this.cmbClientToCopy.Size = new System.Drawing.Size(76, 21);
            this.cmbClientToCopy.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(21, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Из";
            // 
            // btnApplySettings
            // 
            this.btnApplySettings.Location = new System.Drawing.Point(130, 25);
            this.btnApplySettings.Name = "btnApplySettings";
            this.btnApplySettings.Size = new System.Drawing.Size(75, 24);
            this.btnApplySettings.TabIndex = 2;
            this.btnApplySettings.Text = "Копировать";
            this.btnApplySettings.UseVisualStyleBackColor = true;
            this.btnApplySettings.Click += new System.EventHandler(this.btnApplySettings_Click);
            // 
            // gbType
            // 
            gbType.Controls.Add(this.rbFloat);
            gbType.Controls.Add(this.rbShort);
            gbType.Location = new System.Drawing.Point(14, 74);
            gbType.Name = "gbType";
            gbType.Size = new System.Drawing.Size(223, 78);
            gbType.TabIndex = 1;
            gbType.TabStop = false;
            gbType.Text = "Формат значений";
            // 
            // rbFloat
            // 
            this.rbFloat.AutoSize = true;
            this.rbFloat.Location = new System.Drawing.Point(35, 47);
            this.rbFloat.Name = "rbFloat";
            this.rbFloat.Size = new System.Drawing.Size(167, 17);
            this.rbFloat.TabIndex = 1;
            this.rbFloat.Text = "С плавающей запятой (float)";
            this.rbFloat.UseVisualStyleBackColor = true;
            // 
            // rbShort
            // 
            this.rbShort.AutoSize = true;
            this.rbShort.Checked = true;
            this.rbShort.Location = new System.Drawing.Point(35, 24);
            this.rbShort.Name = "rbShort";
            this.rbShort.Size = new System.Drawing.Size(138, 17);
            this.rbShort.TabIndex = 0;
            this.rbShort.TabStop = true;
            this.rbShort.Text = "Целочисленные (short)";
            this.rbShort.UseVisualStyleBackColor = true;
            this.rbShort.CheckedChanged += new System.EventHandler(this.rbFloat_CheckedChanged);
            // 
            // gbMeasurements
            // 
            gbMeasurements.Controls.Add(this.pColor4);
            gbMeasurements.Controls.Add(this.pColor3);
            gbMeasurements.Controls.Add(this.pColor2);
            gbMeasurements.Controls.Add(this.pColor1);
            gbMeasurements.Controls.Add(this.chbTypeSlowTimeStamp);
            gbMeasurements.Controls.Add(this.chbTypeFastTimeStamp);
            gbMeasurements.Controls.Add(this.chbTypeSlowAperture);
            gbMeasurements.Controls.Add(this.chbTypeFastAperture);
            gbMeasurements.Controls.Add(this.chbTypeFixedSlow);
            gbMeasurements.Controls.Add(this.chbTypeFixedFast);
            gbMeasurements.Controls.Add(this.chbTypeSlow);
            gbMeasurements.Controls.Add(this.chbTypeFast);
            gbMeasurements.Location = new System.Drawing.Point(14, 158);
            gbMeasurements.Name = "gbMeasurements";
            gbMeasurements.Size = new System.Drawing.Size(223, 210);
            gbMeasurements.TabIndex = 2;
            gbMeasurements.TabStop = false;
            gbMeasurements.Text = "Измерения";
            // 
            // pColor4
            // 
            this.pColor4.BackColor = System.Drawing.Color.White;
            this.pColor4.Controls.Add(this.label14);
            this.pColor4.Controls.Add(this.pBrightColor4);
            this.pColor4.Location = new System.Drawing.Point(6, 181);
            this.pColor4.Name = "pColor4";
            this.pColor4.Size = new System.Drawing.Size(23, 16);
            this.pColor4.TabIndex = 10;
            // 
            // label14
            // 
            this.label14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label14.Location = new System.Drawing.Point(3, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(20, 16);
            this.label14.TabIndex = 0;
            this.label14.Text = "4";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pBrightColor4
            // 
            this.pBrightColor4.Dock = System.Windows.Forms.DockStyle.Left;
            this.pBrightColor4.Location = new System.Drawing.Point(0, 0);
            this.pBrightColor4.Name = "pBrightColor4";
            this.pBrightColor4.Size = new System.Drawing.Size(3, 16);
            this.pBrightColor4.TabIndex = 0;
            // 
            // pColor3
            // 
            this.pColor3.BackColor = System.Drawing.Color.White;
            this.pColor3.Controls.Add(this.label13);
            this.pColor3.Controls.Add(this.pBrightColor3);
            this.pColor3.Location = new System.Drawing.Point(6, 158);
            this.pColor3.Name = "pColor3";
            this.pColor3.Size = new System.Drawing.Size(23, 16);
            this.pColor3.TabIndex = 10;
            // 
            // label13
            // 
            this.label13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label13.Location = new System.Drawing.Point(3, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(20, 16);
            this.label13.TabIndex = 0;
            this.label13.Text = "3";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pBrightColor3
            // 
            this.pBrightColor3.Dock = System.Windows.Forms.DockStyle.Left;
            this.pBrightColor3.Location = new System.Drawing.Point(0, 0);
            this.pBrightColor3.Name = "pBrightColor3";
            this.pBrightColor3.Size = new System.Drawing.Size(3, 16);
            this.pBrightColor3.TabIndex = 0;
            // 
            // pColor2
            // 
            this.pColor2.BackColor = System.Drawing.Color.White;
            this.pColor2.Controls.Add(this.label12);
            this.pColor2.Controls.Add(this.pBrightColor2);
            this.pColor2.Location = new System.Drawing.Point(6, 89);
            this.pColor2.Name = "pColor2";
            this.pColor2.Size = new System.Drawing.Size(23, 16);
            this.pColor2.TabIndex = 10;
            // 
            // label12
            // 
            this.label12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label12.Location = new System.Drawing.Point(3, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(20, 16);
            this.label12.TabIndex = 0;
            this.label12.Text = "2";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pBrightColor2
            // 
            this.pBrightColor2.Dock = System.Windows.Forms.DockStyle.Left;
            this.pBrightColor2.Location = new System.Drawing.Point(0, 0);
            this.pBrightColor2.Name = "pBrightColor2";
            this.pBrightColor2.Size = new System.Drawing.Size(3, 16);
            this.pBrightColor2.TabIndex = 0;
            // 
            // pColor1
            // 
            this.pColor1.BackColor = System.Drawing.Color.White;
            this.pColor1.Controls.Add(this.label11);
            this.pColor1.Controls.Add(this.pBrightColor1);
            this.pColor1.Location = new System.Drawing.Point(6, 20);
            this.pColor1.Name = "pColor1";
            this.pColor1.Size = new System.Drawing.Size(23, 16);
            this.pColor1.TabIndex = 10;
            // 
            // label11
            // 
            this.label11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label11.Location = new System.Drawing.Point(3, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(20, 16);
            this.label11.TabIndex = 0;
            this.label11.Text = "1";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pBrightColor1
            // 
            this.pBrightColor1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pBrightColor1.Location = new System.Drawing.Point(0, 0);
            this.pBrightColor1.Name = "pBrightColor1";
            this.pBrightColor1.Size = new System.Drawing.Size(3, 16);
            this.pBrightColor1.TabIndex = 0;
            // 
            // chbTypeSlowTimeStamp
            // 
            this.chbTypeSlowTimeStamp.AutoSize = true;
            this.chbTypeSlowTimeStamp.Checked = true;
            this.chbTypeSlowTimeStamp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTypeSlowTimeStamp.Location = new System.Drawing.Point(55, 136);
            this.chbTypeSlowTimeStamp.Name = "chbTypeSlowTimeStamp";
            this.chbTypeSlowTimeStamp.Size = new System.Drawing.Size(120, 17);
            this.chbTypeSlowTimeStamp.TabIndex = 5;
            this.chbTypeSlowTimeStamp.Text = "С меткой времени";
            this.chbTypeSlowTimeStamp.UseVisualStyleBackColor = true;
            this.chbTypeSlowTimeStamp.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chbTypeFastTimeStamp
            // 
            this.chbTypeFastTimeStamp.AutoSize = true;
            this.chbTypeFastTimeStamp.Checked = true;
            this.chbTypeFastTimeStamp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTypeFastTimeStamp.Location = new System.Drawing.Point(55, 67);
            this.chbTypeFastTimeStamp.Name = "chbTypeFastTimeStamp";
            this.chbTypeFastTimeStamp.Size = new System.Drawing.Size(120, 17);
            this.chbTypeFastTimeStamp.TabIndex = 2;
            this.chbTypeFastTimeStamp.Text = "С меткой времени";
            this.chbTypeFastTimeStamp.UseVisualStyleBackColor = true;
            this.chbTypeFastTimeStamp.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chbTypeSlowAperture
            // 
            this.chbTypeSlowAperture.AutoSize = true;
            this.chbTypeSlowAperture.Checked = true;
            this.chbTypeSlowAperture.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTypeSlowAperture.Location = new System.Drawing.Point(55, 113);
            this.chbTypeSlowAperture.Name = "chbTypeSlowAperture";
            this.chbTypeSlowAperture.Size = new System.Drawing.Size(139, 17);
            this.chbTypeSlowAperture.TabIndex = 4;
            this.chbTypeSlowAperture.Text = "Адаптивный алгоритм";
            this.chbTypeSlowAperture.UseVisualStyleBackColor = true;
            this.chbTypeSlowAperture.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chbTypeFastAperture
            // 
            this.chbTypeFastAperture.AutoSize = true;
            this.chbTypeFastAperture.Checked = true;
            this.chbTypeFastAperture.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTypeFastAperture.Location = new System.Drawing.Point(55, 44);
            this.chbTypeFastAperture.Name = "chbTypeFastAperture";
            this.chbTypeFastAperture.Size = new System.Drawing.Size(139, 17);
            this.chbTypeFastAperture.TabIndex = 1;
            this.chbTypeFastAperture.Text = "Адаптивный алгоритм";
            this.chbTypeFastAperture.UseVisualStyleBackColor = true;
            this.chbTypeFastAperture.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chbTypeFixedSlow
            // 
            this.chbTypeFixedSlow.AutoSize = true;
            this.chbTypeFixedSlow.Checked = true;
            this.chbTypeFixedSlow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTypeFixedSlow.Location = new System.Drawing.Point(35, 182);
            this.chbTypeFixedSlow.Name = "chbTypeFixedSlow";
            this.chbTypeFixedSlow.Size = new System.Drawing.Size(181, 17);
            this.chbTypeFixedSlow.TabIndex = 7;
            this.chbTypeFixedSlow.Text = "Фиксированные усредненные";
            this.chbTypeFixedSlow.UseVisualStyleBackColor = true;
            this.chbTypeFixedSlow.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chbTypeFixedFast
            // 
            this.chbTypeFixedFast.AutoSize = true;
            this.chbTypeFixedFast.Checked = true;
            this.chbTypeFixedFast.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTypeFixedFast.Location = new System.Drawing.Point(35, 159);
            this.chbTypeFixedFast.Name = "chbTypeFixedFast";
            this.chbTypeFixedFast.Size = new System.Drawing.Size(159, 17);
            this.chbTypeFixedFast.TabIndex = 6;
            this.chbTypeFixedFast.Text = "Фиксированные быстрые";
            this.chbTypeFixedFast.UseVisualStyleBackColor = true;
            this.chbTypeFixedFast.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chbTypeSlow
            // 
            this.chbTypeSlow.AutoSize = true;
            this.chbTypeSlow.Checked = true;
            this.chbTypeSlow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTypeSlow.Location = new System.Drawing.Point(35, 90);
            this.chbTypeSlow.Name = "chbTypeSlow";
            this.chbTypeSlow.Size = new System.Drawing.Size(155, 17);
            this.chbTypeSlow.TabIndex = 3;
            this.chbTypeSlow.Text = "Усредненные измерения";
            this.chbTypeSlow.UseVisualStyleBackColor = true;
            this.chbTypeSlow.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chbTypeFast
            // 
            this.chbTypeFast.AutoSize = true;
            this.chbTypeFast.Checked = true;
            this.chbTypeFast.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTypeFast.Location = new System.Drawing.Point(35, 21);
            this.chbTypeFast.Name = "chbTypeFast";
            this.chbTypeFast.Size = new System.Drawing.Size(131, 17);
            this.chbTypeFast.TabIndex = 0;
            this.chbTypeFast.Text = "Быстрые измерения";
            this.chbTypeFast.UseVisualStyleBackColor = true;
            this.chbTypeFast.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // dgvAlgorithms
            // 
            this.dgvAlgorithms.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvAlgorithms.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAlgorithms.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvAlgorithms.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvAlgorithms.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.ControlLight;
            dataGridViewCellStyle3.NullValue = "—";
            this.dgvAlgorithms.InactiveCellStyle = dataGridViewCellStyle3;
            this.dgvAlgorithms.Location = new System.Drawing.Point(0, 0);
            this.dgvAlgorithms.Name = "dgvAlgorithms";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAlgorithms.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dgvAlgorithms.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvAlgorithms.RowTemplate.Height = 24;
            this.dgvAlgorithms.Size = new System.Drawing.Size(682, 559);
            this.dgvAlgorithms.TabIndex = 0;
            this.dgvAlgorithms.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseClick);
            this.dgvAlgorithms.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValidated);
            this.dgvAlgorithms.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this.dataGridView_CellParsing);
            this.dgvAlgorithms.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvAlgorithms_CellMouseDoubleClick);
            this.dgvAlgorithms.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView_CurrentCellDirtyStateChanged);
            this.dgvAlgorithms.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView_DataError);
            this.dgvAlgorithms.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvAlgorithms_KeyDown);
            this.dgvAlgorithms.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dataGridView_KeyUp);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.scMain);
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(942, 565);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Команды 100 и 101";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // scMain
            // 
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.Location = new System.Drawing.Point(3, 3);
            this.scMain.Name = "scMain";
            // 
            // scMain.Panel1
            // 
            this.scMain.Panel1.Controls.Add(this.tvGroups);
            // 
            // scMain.Panel2
            // 
            this.scMain.Panel2.Controls.Add(this.scFastSlow);
            this.scMain.Size = new System.Drawing.Size(936, 559);
            this.scMain.SplitterDistance = 198;
            this.scMain.TabIndex = 0;
            // 
            // tvGroups
            // 
            this.tvGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvGroups.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.tvGroups.HideSelection = false;
            this.tvGroups.Location = new System.Drawing.Point(0, 0);
            this.tvGroups.Name = "tvGroups";
            this.tvGroups.Size = new System.Drawing.Size(198, 559);
            this.tvGroups.TabIndex = 0;
            this.tvGroups.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvGroups_AfterSelect);
            // 
            // scFastSlow
            // 
            this.scFastSlow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scFastSlow.Location = new System.Drawing.Point(0, 0);
            this.scFastSlow.Name = "scFastSlow";
            // 
            // scFastSlow.Panel1
            // 
            this.scFastSlow.Panel1.Controls.Add(this.scFast);
            // 
            // scFastSlow.Panel2
            // 
            this.scFastSlow.Panel2.Controls.Add(this.scSlow);
            this.scFastSlow.Size = new System.Drawing.Size(734, 559);
            this.scFastSlow.SplitterDistance = 402;
            this.scFastSlow.TabIndex = 0;
            this.scFastSlow.Visible = false;
            // 
            // scFast
            // 
            this.scFast.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scFast.IsSplitterFixed = true;
            this.scFast.Location = new System.Drawing.Point(0, 0);
            this.scFast.Name = "scFast";
            this.scFast.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scFast.Panel1
            // 
            this.scFast.Panel1.Controls.Add(this.lvFast);
            this.scFast.Panel1.Controls.Add(this.panel1);
            // 
            // scFast.Panel2
            // 
            this.scFast.Panel2.Controls.Add(this.lvFixedFast);
            this.scFast.Panel2.Controls.Add(this.panel2);
            this.scFast.Size = new System.Drawing.Size(402, 559);
            this.scFast.SplitterDistance = 279;
            this.scFast.SplitterWidth = 1;
            this.scFast.TabIndex = 0;
            // 
            // lvFast
            // 
            this.lvFast.CheckBoxes = true;
            this.lvFast.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFast.Location = new System.Drawing.Point(0, 23);
            this.lvFast.Name = "lvFast";
            this.lvFast.Size = new System.Drawing.Size(402, 256);
            this.lvFast.TabIndex = 1;
            this.lvFast.UseCompatibleStateImageBehavior = false;
            this.lvFast.View = System.Windows.Forms.View.List;
            this.lvFast.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView_ItemChecked);
            this.lvFast.Leave += new System.EventHandler(this.listView_Leave);
            this.lvFast.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView_ItemSelectionChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(402, 23);
            this.panel1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(2, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(115, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Быстрые измерения:";
            // 
            // lvFixedFast
            // 
            this.lvFixedFast.CheckBoxes = true;
            this.lvFixedFast.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFixedFast.Location = new System.Drawing.Point(0, 22);
            this.lvFixedFast.Name = "lvFixedFast";
            this.lvFixedFast.Size = new System.Drawing.Size(402, 257);
            this.lvFixedFast.TabIndex = 1;
            this.lvFixedFast.UseCompatibleStateImageBehavior = false;
            this.lvFixedFast.View = System.Windows.Forms.View.List;
            this.lvFixedFast.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView_ItemChecked);
            this.lvFixedFast.Leave += new System.EventHandler(this.listView_Leave);
            this.lvFixedFast.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView_ItemSelectionChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label4);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(402, 22);
            this.panel2.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(2, 4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(143, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Фиксированные быстрые:";
            // 
            // scSlow
            // 
            this.scSlow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scSlow.IsSplitterFixed = true;
            this.scSlow.Location = new System.Drawing.Point(0, 0);
            this.scSlow.Name = "scSlow";
            this.scSlow.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scSlow.Panel1
            // 
            this.scSlow.Panel1.Controls.Add(this.lvSlow);
            this.scSlow.Panel1.Controls.Add(this.panel3);
            // 
            // scSlow.Panel2
            // 
            this.scSlow.Panel2.Controls.Add(this.lvFixedSlow);
            this.scSlow.Panel2.Controls.Add(this.panel4);
            this.scSlow.Size = new System.Drawing.Size(328, 559);
            this.scSlow.SplitterDistance = 279;
            this.scSlow.SplitterWidth = 1;
            this.scSlow.TabIndex = 1;
            // 
            // lvSlow
            // 
            this.lvSlow.CheckBoxes = true;
            this.lvSlow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvSlow.Location = new System.Drawing.Point(0, 23);
            this.lvSlow.Name = "lvSlow";
            this.lvSlow.Size = new System.Drawing.Size(328, 256);
            this.lvSlow.TabIndex = 1;
            this.lvSlow.UseCompatibleStateImageBehavior = false;
            this.lvSlow.View = System.Windows.Forms.View.List;
            this.lvSlow.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView_ItemChecked);
            this.lvSlow.Leave += new System.EventHandler(this.listView_Leave);
            this.lvSlow.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView_ItemSelectionChanged);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label3);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(328, 23);
            this.panel3.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(2, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(139, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Усредненные измерения:";
            // 
            // lvFixedSlow
            // 
            this.lvFixedSlow.CheckBoxes = true;
            this.lvFixedSlow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFixedSlow.Location = new System.Drawing.Point(0, 22);
            this.lvFixedSlow.Name = "lvFixedSlow";
            this.lvFixedSlow.Size = new System.Drawing.Size(328, 257);
            this.lvFixedSlow.TabIndex = 1;
            this.lvFixedSlow.UseCompatibleStateImageBehavior = false;
            this.lvFixedSlow.View = System.Windows.Forms.View.List;
            this.lvFixedSlow.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView_ItemChecked);
            this.lvFixedSlow.Leave += new System.EventHandler(this.listView_Leave);
            this.lvFixedSlow.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView_ItemSelectionChanged);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.label5);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(328, 22);
            this.panel4.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(2, 4);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(165, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Фиксированные усредненные:";
            // 
            // lStatus
            // 
            this.lStatus.Name = "lStatus";
            this.lStatus.Permanent = true;
            this.lStatus.Size = new System.Drawing.Size(20, 0);
            // 
            // AlgorithmSettingsDialog
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(956, 645);
            this.Controls.Add(this.pPadding);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "AlgorithmSettingsDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройка алгоритмов опроса (МЭК 60870-5-104)";
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.AlgorithmSettingsDialog_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.AlgorithmSettingsDialog_DragEnter);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AlgorithmSettingsDialog_FormClosing);
            this.algorithmContextMenuStrip.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.pPadding.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tpAlgorithms.ResumeLayout(false);
            this.scAlgorithms.Panel1.ResumeLayout(false);
            this.scAlgorithms.Panel2.ResumeLayout(false);
            this.scAlgorithms.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            gbCopy.ResumeLayout(false);
            gbCopy.PerformLayout();
            gbType.ResumeLayout(false);
            gbType.PerformLayout();
            gbMeasurements.ResumeLayout(false);
            gbMeasurements.PerformLayout();
            this.pColor4.ResumeLayout(false);
            this.pColor3.ResumeLayout(false);
            this.pColor2.ResumeLayout(false);
            this.pColor1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvAlgorithms)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            this.scMain.ResumeLayout(false);
            this.scFastSlow.Panel1.ResumeLayout(false);
            this.scFastSlow.Panel2.ResumeLayout(false);
            this.scFastSlow.ResumeLayout(false);
            this.scFast.Panel1.ResumeLayout(false);
            this.scFast.Panel2.ResumeLayout(false);
            this.scFast.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.scSlow.Panel1.ResumeLayout(false);
            this.scSlow.Panel2.ResumeLayout(false);
            this.scSlow.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private SolvoZa.DataGridViewEx dgvAlgorithms;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox chbTypeSlowAperture;
        private System.Windows.Forms.CheckBox chbTypeFastAperture;
        private System.Windows.Forms.CheckBox chbTypeFixedSlow;
        private System.Windows.Forms.CheckBox chbTypeFixedFast;
        private System.Windows.Forms.CheckBox chbTypeSlow;
        private System.Windows.Forms.CheckBox chbTypeFast;
        private System.Windows.Forms.RadioButton rbFloat;
        private System.Windows.Forms.RadioButton rbShort;
        private System.Windows.Forms.ContextMenuStrip algorithmContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem cmiSetValues;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem miFile;
        private System.Windows.Forms.ToolStripMenuItem miOpen;
        private System.Windows.Forms.ToolStripMenuItem miSave;
        private System.Windows.Forms.ToolStripMenuItem miDefault;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem Exit;
        private System.Windows.Forms.ComboBox cmbClientToCopy;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnApplySettings;
        private System.Windows.Forms.ToolStripMenuItem miRestoreAddresses;
        private System.Windows.Forms.ToolStripMenuItem miRestore;
        private System.Windows.Forms.CheckBox chbTypeFastTimeStamp;
        private System.Windows.Forms.CheckBox chbTypeSlowTimeStamp;
        private System.Windows.Forms.ToolStripMenuItem cmiGroups;
        private System.Windows.Forms.ToolStripMenuItem cmiNotAvailable;
        private System.Windows.Forms.Panel pColor1;
        private System.Windows.Forms.Panel pColor4;
        private System.Windows.Forms.Panel pColor3;
        private System.Windows.Forms.Panel pColor2;
        private System.Windows.Forms.Panel pBrightColor1;
        private System.Windows.Forms.Panel pBrightColor4;
        private System.Windows.Forms.Panel pBrightColor3;
        private System.Windows.Forms.Panel pBrightColor2;
        private SolvoZa.TabControlEx tabControl;
        private System.Windows.Forms.TabPage tpAlgorithms;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.SplitContainer scMain;
        private AlgorithmSettingsDialog.ClientTreeView tvGroups;
        private System.Windows.Forms.SplitContainer scFastSlow;
        private System.Windows.Forms.SplitContainer scFast;
        private SolvoZa.ListViewEx lvFast;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private SolvoZa.ListViewEx lvFixedFast;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.SplitContainer scSlow;
        private SolvoZa.ListViewEx lvSlow;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label3;
        private SolvoZa.ListViewEx lvFixedSlow;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panel6;
        private AlgorithmSettingsDialog.ClientTreeView tvAlgorithms;
        private System.Windows.Forms.SplitContainer scAlgorithms;
        private SolvoZa.StatusLabel lStatus;
        private System.Windows.Forms.Panel pPadding;
        private System.Windows.Forms.LinkLabel lHelp;

        private int _clientCount;
        private ExtraSettings _extraSettings;
        private OpenFileDialog openExtraSettingsDialog;
        private SaveFileDialog saveExtraSettingsDialog;
        private DataGridViewCellStyle disabledStyle;
        private DataGridViewCellStyle errorStyle;
        private DataGridViewCellStyle[] styles;
        private FileDrop fileDrop;
        private MessageBalloon balloon;

        public ExtraSettings ExtraSettings
        {
            get
            {
                return _extraSettings;
            }
        }

        public AlgorithmSettingsDialog(ExtraSettings extraSettings, int clientCount)
        {
            InitializeComponent();
            _extraSettings = extraSettings;
            _clientCount = clientCount;
            openExtraSettingsDialog = new OpenFileDialog();
            saveExtraSettingsDialog = new SaveFileDialog();
            disabledStyle = new DataGridViewCellStyle();
            errorStyle = new DataGridViewCellStyle();
            styles = new DataGridViewCellStyle[]{new DataGridViewCellStyle(), new DataGridViewCellStyle(), 
                                                 new DataGridViewCellStyle(), new DataGridViewCellStyle()};
            this.openExtraSettingsDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.openExtraSettingsDialog_FileOk);
            this.saveExtraSettingsDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.saveExtraSettingsDialog_FileOk);
            openExtraSettingsDialog.Filter = "Документ XML (*.xml)|*.xml|Параметры конфигурации (*.ini)|*.ini|HEX-файл (*.hex)|*.hex";
            saveExtraSettingsDialog.Filter = openExtraSettingsDialog.Filter;
            balloon = new MessageBalloon(lHelp);
            fileDrop = new FileDrop(new string[]{ ".xml", ".ini", ".hex" });

            errorStyle.BackColor = Color.FromArgb(255, 210, 190);
            errorStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            disabledStyle.BackColor = Color.White;
            disabledStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            styles[0].BackColor = pColor1.BackColor = Color.FromArgb(255, 255, 209);
            styles[1].BackColor = pColor2.BackColor = Color.FromArgb(230, 255, 206);
            styles[2].BackColor = pColor3.BackColor = Color.FromArgb(229, 255, 250);
            styles[3].BackColor = pColor4.BackColor = Color.FromArgb(236, 222, 255);

            pBrightColor1.BackColor = Color.FromArgb(255, 255, 118);
            pBrightColor2.BackColor = Color.FromArgb(181, 255, 109);
            pBrightColor3.BackColor = Color.FromArgb(134, 255, 232);
            pBrightColor4.BackColor = Color.FromArgb(208, 174, 255);

            balloon.Text = "Для дискретных сигналов:\r\n" +
                           "1 - без метки времени\r\n" +
                           "30 - с меткой времени\r\n" +
                           "\r\n" +
                           "Для ТИ:\r\n" +
                           "11 - масштабируемое значение без метки времени\r\n" +
                           "13 - короткий формат значения с плавающей запятой без метки времени\r\n" +
                           "35 - масштабируемое значение с меткой времени 7 байт\r\n" +
                           "36 - короткий формат значения с плавающей запятой с меткой времени 7 байт\r\n" +
                           "\r\n" +
                           "Для ТИИ:\r\n" +
                           "15 - последовательность измеряемых величин без метки времени\r\n" +
                           "37 - последовательность измеряемых величин с меткой времени 7 байт";
            balloon.Title = "Типы кадров ASDU";
            balloon.TitleIcon = TooltipIcon.None;
            balloon.Align = BalloonAlignment.TopRight;
            balloon.MaximumWidth = 450;

            Ied.ExtraSettings.AlgorithmBitSettings noneGroup = new Ied.ExtraSettings.AlgorithmBitSettings(Ied.ExtraSettings.AlgorithmGroup.None);
            for (int clientIndex = 0; clientIndex < clientCount; clientIndex++)
            {
                var connectionSetting = _extraSettings.ConnectionSettings[clientIndex + 2];
                var clientSettings = _extraSettings.ClientAlgorithmSettings[clientIndex];
                string clientName = "Клиент " + clientSettings.Name;
                ClientTreeNode clientNode = new ClientTreeNode(clientName, connectionSetting.ToString());
                
                foreach (string ag in Ied.ExtraSettings.AlgorithmSetting.AlgorithmGroupNames)
                {
                    clientNode.Nodes.Add(ag);
                }
                
                tvAlgorithms.Nodes.Add(clientNode);

                ClientTreeNode clientGroupNode = new ClientTreeNode(clientName, connectionSetting.ToString(), new TreeNode[]{ 
                    new TreeNode("Команда 100"),
                    new TreeNode("Команда 101")
                });

                // Добавляем группы в список опроса
                for (int i = 0; i < 6; i++)
                {
                    clientGroupNode.Nodes[0].Nodes.Add(noneGroup[i].Name);
                }
                // Добавляем группы в список перезаписи
                for (int i = 6; i < 8; i++)
                {
                    clientGroupNode.Nodes[1].Nodes.Add(noneGroup[i].Name);
                }

                // Добавляем узлы в дерево настроек групп
                tvGroups.Nodes.Add(clientGroupNode);
            }
            // Выбираем первый узел дерева и производим обновление
            tvAlgorithms.SelectedNode = tvAlgorithms.Nodes[0].Nodes[0];
            tvGroups.SelectedNode = tvGroups.Nodes[0].Nodes[0].Nodes[0];
            dgvAlgorithms.Columns.AddRange(CreateColumns());
			lHelp.Click += delegate(object sender, EventArgs e)
				{
					balloon.Show();
				};
            Notifier.Set(lStatus);
        }

        class ClientTreeNode : TreeNode
        {
            internal string IPAddress { get; set; }
            internal int IPAddressWidth { get; set; }

            internal ClientTreeNode(string name, string ipAddress)
                : base(name)
            {
                Initialize(ipAddress);
            }

            internal ClientTreeNode(string name, string ipAddress, TreeNode[] children)
                : base(name, children)
            {
                Initialize(ipAddress);
            }

            void Initialize(string ipAddress)
            {
                IPAddress = ipAddress;
            }
        }

        class ClientTreeView : TreeView
        {
            internal ClientTreeView()
            {
                SetStyle(ControlStyles.ResizeRedraw, true);
            }

            protected override void OnDrawNode(DrawTreeNodeEventArgs e)
            {
                e.DrawDefault = false;
                var state = e.State;
                bool focused = (state == TreeNodeStates.Focused ||
                                 state == (TreeNodeStates.Focused | TreeNodeStates.Selected));
                Color foreColor = ForeColor;
                Color backColor = BackColor;
                
                SizeF size = e.Graphics.MeasureString(e.Node.Text, Font);
                PointF point = new PointF(e.Bounds.Left, e.Bounds.Top + 0.5f * (e.Bounds.Height - size.Height));

                if (focused)
                {
                    foreColor = SystemColors.HighlightText;
                    backColor = SystemColors.Highlight;
                }

                using (Brush bgBrush = new SolidBrush(backColor))
                    e.Graphics.FillRectangle(bgBrush, e.Bounds);

                    if (Focused && (e.State & TreeNodeStates.Focused) == TreeNodeStates.Focused)
                        ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);

                using (Brush foreBrush = new SolidBrush(foreColor))
                    e.Graphics.DrawString(e.Node.Text, Font, foreBrush, point);

                ClientTreeNode cNode = e.Node as ClientTreeNode;
                if (cNode != null)
                {
                    cNode.IPAddressWidth = (int)e.Graphics.MeasureString(cNode.IPAddress, Font).Width;
                    var rect = ClientRectangle;
                    var point3 = new PointF(rect.Right - cNode.IPAddressWidth - 5, point.Y);
                    
                    if (e.Bounds.Right + cNode.IPAddressWidth + 10 < ClientRectangle.Width)
                    {

                        using (Brush removeBrush = new SolidBrush(BackColor))
                            e.Graphics.FillRectangle(removeBrush, new RectangleF(new PointF(point3.X, e.Bounds.Y), new SizeF(cNode.IPAddressWidth, size.Height)));



                        using (Brush addressBrush = new SolidBrush(ControlPaint.LightLight(ForeColor)))
                            e.Graphics.DrawString(cNode.IPAddress, Font, addressBrush, point3);
                    }
                }
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                foreach (ClientTreeNode node in Nodes)
                {
                    if (node.IPAddressWidth > 0)
                    {
                        var rect = ClientRectangle;
                        Point nodePoint = new Point(rect.Width - node.IPAddressWidth - 5, node.Bounds.Top);
                        Size nodeSize = new Size(node.IPAddressWidth, node.Bounds.Height);
                        Rectangle addressRect = new Rectangle(nodePoint, nodeSize);

                        if (addressRect.Contains(e.Location))
                        {
                            SelectedNode = node;
                            break;
                        }
                    }
                }
            }
        }

        private DataGridViewColumn[] CreateColumns()
        {
            DataGridViewColumn paramColumn = new DataGridViewTextBoxColumn(),
                               f1EnabledColumn = new DataGridViewCheckBoxColumn(),
                               f1AddressColumn = new DataGridViewTextBoxColumn(),
                               f1PeriodColumn = new DataGridViewTextBoxColumn(),
                               f1ApertureColumn = new DataGridViewTextBoxColumn(),
                               f2EnabledColumn = new DataGridViewCheckBoxColumn(),
                               f2AddressColumn = new DataGridViewTextBoxColumn(),
                               f2PeriodColumn = new DataGridViewTextBoxColumn(),
                               f2ApertureColumn = new DataGridViewTextBoxColumn(),
                               f3EnabledColumn = new DataGridViewCheckBoxColumn(),
                               f3AddressColumn = new DataGridViewTextBoxColumn(),
                               f3PeriodColumn = new DataGridViewTextBoxColumn(),
                               f4EnabledColumn = new DataGridViewCheckBoxColumn(),
                               f4AddressColumn = new DataGridViewTextBoxColumn(),
                               f4PeriodColumn = new DataGridViewTextBoxColumn();
            DataGridViewColumn[] columns = {
                paramColumn,
                f1EnabledColumn,
                f1AddressColumn,
                f1PeriodColumn,
                f1ApertureColumn,
                f2EnabledColumn,
                f2AddressColumn,
                f2PeriodColumn,
                f2ApertureColumn,
                f3EnabledColumn,
                f3AddressColumn,
                f3PeriodColumn,
                f4EnabledColumn,
                f4AddressColumn,
                f4PeriodColumn
            };

            // Header text
            paramColumn.HeaderText = "Параметр";
            f1EnabledColumn.HeaderText = "1";
            f2EnabledColumn.HeaderText = "2";
            f3EnabledColumn.HeaderText = "3";
            f4EnabledColumn.HeaderText = "4";
            f1AddressColumn.HeaderText = f2AddressColumn.HeaderText = f3AddressColumn.HeaderText = f4AddressColumn.HeaderText = "Адрес";
            f1PeriodColumn.HeaderText = f2PeriodColumn.HeaderText = "Период передачи, с";
            f3PeriodColumn.HeaderText = f4PeriodColumn.HeaderText = "Период фиксации, c";
            f1ApertureColumn.HeaderText = f2ApertureColumn.HeaderText = "Апертура";

            // Properties
            paramColumn.ReadOnly = true;
            paramColumn.Width = 80;
            f1EnabledColumn.Width = f2EnabledColumn.Width = f3EnabledColumn.Width = f4EnabledColumn.Width = 24;
            f1AddressColumn.Width = f1ApertureColumn.Width = f2AddressColumn.Width = f2ApertureColumn.Width = f3AddressColumn.Width = f4AddressColumn.Width = 75;
            f1PeriodColumn.Width = f2PeriodColumn.Width = f3PeriodColumn.Width = f4PeriodColumn.Width = 90;

            // Cell types
            paramColumn.ValueType = typeof(string);
            f1EnabledColumn.ValueType = f2EnabledColumn.ValueType = f3EnabledColumn.ValueType = f4EnabledColumn.ValueType = typeof(bool);
            f1AddressColumn.ValueType = f2AddressColumn.ValueType = f3AddressColumn.ValueType = f4AddressColumn.ValueType = typeof(ushort);
            f1PeriodColumn.ValueType = f1ApertureColumn.ValueType = f2PeriodColumn.ValueType = f2ApertureColumn.ValueType = f3PeriodColumn.ValueType = f4PeriodColumn.ValueType = typeof(float);

            // Resizing
            f1EnabledColumn.Resizable = f2EnabledColumn.Resizable = f3EnabledColumn.Resizable = f4EnabledColumn.Resizable = DataGridViewTriState.False;

            // Cell styles
            f1EnabledColumn.DefaultCellStyle = f1AddressColumn.DefaultCellStyle = f1PeriodColumn.DefaultCellStyle = f1ApertureColumn.DefaultCellStyle = styles[0];
            f2EnabledColumn.DefaultCellStyle = f2AddressColumn.DefaultCellStyle = f2PeriodColumn.DefaultCellStyle = f2ApertureColumn.DefaultCellStyle = styles[1];
            f3EnabledColumn.DefaultCellStyle = f3AddressColumn.DefaultCellStyle = f3PeriodColumn.DefaultCellStyle = styles[2];
            f4EnabledColumn.DefaultCellStyle = f4AddressColumn.DefaultCellStyle = f4PeriodColumn.DefaultCellStyle = styles[3];

            foreach (DataGridViewColumn column in columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.MinimumWidth = column.Width > 50 ? 50 : column.Width;
            }
            return columns;
        }

        private void PopulateAlgorithmDataGridView()
        {
            dgvAlgorithms.CellValidated -= new DataGridViewCellEventHandler(dataGridView_CellValidated);
            dgvAlgorithms.Rows.Clear();
            TreeNode selectedNode = tvAlgorithms.SelectedNode;
            int clientIndex = selectedNode.Level == 0 ? selectedNode.Index : selectedNode.Parent.Index;
            int algorithmIndex = selectedNode.Level == 0 ? 4 : selectedNode.Index;
            if (algorithmIndex == -1)
            {
                return;
            }
            if (clientIndex != -1 && algorithmIndex != -1)
            {
                AlgorithmSetting[,] array = _extraSettings.ClientAlgorithmSettings[clientIndex].GetSettingsByGroup(algorithmIndex);
                for (int i = 0; i < array.GetLength(1); i++)
                {
                    object[] values = new object[dgvAlgorithms.ColumnCount];
                    if (array[0, i] != null)
                    {
                        values[0] = array[0, i].Name;
                        values[1] = array[0, i].Enabled;
                        values[2] = array[0, i].Address;
                        values[3] = array[0, i].Period.ScaledValue;
                        if (array[0, i].AlgorithmGroup != AlgorithmGroup.Discrete)
                        {
                            values[4] = array[0, i].Aperture.ScaledValue;
                        }
                    }
                    if (array[1, i] != null)
                    {
                        values[5] = array[1, i].Enabled;
                        values[6] = array[1, i].Address;
                        values[7] = array[1, i].Period.ScaledValue;
                        values[8] = array[1, i].Aperture.ScaledValue;
                    }
                    if (array[2, i] != null)
                    {
                        values[9] = array[2, i].Enabled;
                        values[10] = array[2, i].Address;
                        values[11] = array[2, i].Period.ScaledValue;
                    }
                    if (array[3, i] != null)
                    {
                        values[12] = array[3, i].Enabled;
                        values[13] = array[3, i].Address;
                        values[14] = array[3, i].Period.ScaledValue;
                    }

                    int index = dgvAlgorithms.Rows.Add(values);

                    for (int j = 0; j < dgvAlgorithms.ColumnCount; j++)
                    {
                        DataGridViewCell cell = dgvAlgorithms[j, index];
                        if (dgvAlgorithms[j, index].Value == null || (j == 4 || j == 8) && (float)cell.Value == 0)
                        {
                            cell.ReadOnly = true;
                        } else if (cell.ValueType == typeof(bool))
                        {int m = j < 9 ? 4 : 3;
                            for (int k = 1; k < m; k++)
                            {
                                dgvAlgorithms[j + k, index].ReadOnly = !(bool)cell.Value;
                            }
                        }
                    }
                }
            }
            dgvAlgorithms.CellValidated += new DataGridViewCellEventHandler(dataGridView_CellValidated);
        }

        private void UpdateAlgorithmSetting(int columnIndex, int rowIndex)
        {
            TreeNode selectedNode = tvAlgorithms.SelectedNode;
            int clientIndex = selectedNode.Level == 0 ? selectedNode.Index : selectedNode.Parent.Index;
            int algorithmIndex = selectedNode.Level == 0 ? 4 : selectedNode.Index;
            if (algorithmIndex == -1)
            {
                return;
            }
            AlgorithmGroup algorithmGroup = (AlgorithmGroup)algorithmIndex;
            ClientAlgorithmSettings collection = _extraSettings.ClientAlgorithmSettings[clientIndex];
            AlgorithmSetting[,] settings = collection.GetSettingsByGroup(algorithmIndex);

            object value = dgvAlgorithms[columnIndex, rowIndex].Value;
            if (value == null)
            {
                CheckAddressUniqueness();
                return;
            }

            if (columnIndex == 1 && settings[0, rowIndex] != null)
            {
                settings[0, rowIndex].Enabled = (bool)value;
                chbTypeFast.CheckState = (CheckState)collection.GetSettingsState(algorithmGroup, MeasurementType.Fast);
                chbTypeFastAperture.CheckState = (CheckState)collection.GetApertureState(algorithmGroup, MeasurementType.Fast);
                for (int i = 1; i < 4; i++)
                {
                    dgvAlgorithms[columnIndex + i, rowIndex].ReadOnly = !(bool)value;
                }
            } else if (columnIndex == 2 && settings[0, rowIndex] != null)
            {
                settings[0, rowIndex].Address = (ushort)value;
            } else if (columnIndex == 3 && settings[0, rowIndex] != null)
            {
                settings[0, rowIndex].Period.ScaledValue = (float)value;
            } else if (columnIndex == 4 && settings[0, rowIndex] != null)
            {
                settings[0, rowIndex].Aperture.ScaledValue = (float)value;
            } else if (columnIndex == 5 && settings[1, rowIndex] != null)
            {
                settings[1, rowIndex].Enabled = (bool)value;
                chbTypeSlow.CheckState = (CheckState)collection.GetSettingsState(algorithmGroup, MeasurementType.Slow);
                chbTypeSlowAperture.CheckState = (CheckState)collection.GetApertureState(algorithmGroup, MeasurementType.Slow);
                for (int i = 1; i < 4; i++)
                {
                    dgvAlgorithms[columnIndex + i, rowIndex].ReadOnly = !(bool)value;
                }
            } else if (columnIndex == 6 && settings[1, rowIndex] != null)
            {
                settings[1, rowIndex].Address = (ushort)value;
            } else if (columnIndex == 7 && settings[1, rowIndex] != null)
            {
                settings[1, rowIndex].Period.ScaledValue = (float)value;
            } else if (columnIndex == 8 && settings[1, rowIndex] != null)
            {
                settings[1, rowIndex].Aperture.ScaledValue = (float)value;
            } else if (columnIndex == 9 && settings[2, rowIndex] != null)
            {
                settings[2, rowIndex].Enabled = (bool)value;
                for (int i = 1; i < 3; i++)
                {
                    dgvAlgorithms[columnIndex + i, rowIndex].ReadOnly = !(bool)value;
                }
            } else if (columnIndex == 10 && settings[2, rowIndex] != null)
            {
                settings[2, rowIndex].Address = (ushort)value;
            } else if (columnIndex == 11 && settings[2, rowIndex] != null)
            {
                settings[2, rowIndex].Period.ScaledValue = (float)value;
            } else if (columnIndex == 12 && settings[3, rowIndex] != null)
            {
                settings[3, rowIndex].Enabled = (bool)value;
                for (int i = 1; i < 3; i++)
                    dgvAlgorithms[columnIndex + i, rowIndex].ReadOnly = !(bool)value;
            } else if (columnIndex == 13 && settings[3, rowIndex] != null)
            {
                settings[3, rowIndex].Address = (ushort)value;
            } else if (columnIndex == 14 && settings[3, rowIndex] != null)
            {
                settings[3, rowIndex].Period.ScaledValue = (float)value;
            }
            CheckAddressUniqueness();
        }

        private float MakeValidValue(double value, int columnIndex, int rowIndex)
        {
            float multiplier = GetMultiplier(columnIndex, rowIndex);
            float maxValue = multiplier * UInt16.MaxValue;
            if (value > maxValue)
            {
                value = maxValue;
            }
            float result = (float)System.Math.Round(multiplier * System.Math.Round(value / multiplier), 3);
            if (result == 0 && (columnIndex == 4 || columnIndex == 8))
                return multiplier; // minimal nonzero value for aperture

            return result;
        }

        private float GetMultiplier(int columnIndex, int rowIndex)
        {
            TreeNode selectedNode = tvAlgorithms.SelectedNode;
            int clientIndex = selectedNode.Level == 0 ? selectedNode.Index : selectedNode.Parent.Index;
            int algorithmIndex = selectedNode.Level == 0 ? 4 : selectedNode.Index;
            if (algorithmIndex == -1)
                return 1.0f;

            AlgorithmSetting[,] settings = _extraSettings.ClientAlgorithmSettings[clientIndex].GetSettingsByGroup(algorithmIndex);
            switch (columnIndex)
            {
               case 3: return settings[0, rowIndex].Period.Multiplier;
               case 4: return settings[0, rowIndex].Aperture.Multiplier;
               case 7: return settings[1, rowIndex].Period.Multiplier;
               case 8: return settings[1, rowIndex].Aperture.Multiplier;
               case 11: return settings[2, rowIndex].Period.Multiplier;
               case 14: return settings[3, rowIndex].Period.Multiplier;
               default:return 0.01f;
            }
        }

        private void CheckAddressUniqueness()
        {
            bool format104Compatible = true;
            for (int i = 0; format104Compatible && i < _extraSettings.ClientAlgorithmSettings.Count; format104Compatible &= _extraSettings.ClientAlgorithmSettings[i].CheckAddressUniqueness(), i++) ;
            miSave.Enabled = format104Compatible;
            if (!format104Compatible)
            {
                lStatus.Text = "Ошибка: адреса не уникальны";
                lStatus.Image = Properties.Resources.Exclamation;
            }
            else
            {
                lStatus.Text = String.Empty;
                lStatus.Image = null;
            }
            ApplyStyles();
        }

        private void ApplyStyles()
        {
            TreeNode selectedNode = tvAlgorithms.SelectedNode;
            int clientIndex = selectedNode.Level == 0 ? selectedNode.Index : selectedNode.Parent.Index;
            int algorithmIndex = selectedNode.Level == 0 ? 4 : selectedNode.Index;
            if (algorithmIndex == -1)
            {
                return;
            }
            if (clientIndex != -1 && algorithmIndex != -1)
            {
                var settings = _extraSettings.ClientAlgorithmSettings[clientIndex].GetSettingsByGroup(algorithmIndex);
                for (int i = 0; i < settings.GetLength(1); i++)
                {
                    DataGridViewCellStyle defaultStyle = dgvAlgorithms.DefaultCellStyle;
                    if (settings[0, i] != null)
                    {
                        for (int j = 1; j < 5; j++)
                            dgvAlgorithms[j, i].Style = dgvAlgorithms[j, i].Value != null ?
                                (settings[0, i].IsAddressUnique ? styles[0] : errorStyle) : defaultStyle;
                    } else
                        for (int j = 1; j < 5; j++)
                            dgvAlgorithms[j, i].Style = defaultStyle;

                    if (settings[1, i] != null)
                        for (int j = 5; j < 9; j++)
                            dgvAlgorithms[j, i].Style = settings[1, i].IsAddressUnique ? styles[1] : errorStyle;
                    else
                        for (int j = 5; j < 9; j++)
                            dgvAlgorithms[j, i].Style = defaultStyle;

                    if (settings[2, i] != null)
                        for (int j = 9; j < 12; j++)
                            dgvAlgorithms[j, i].Style = settings[2, i].IsAddressUnique ? styles[2] : errorStyle;
                    else
                        for (int j = 9; j < 12; j++)
                            dgvAlgorithms[j, i].Style = defaultStyle;

                    if (settings[3, i] != null)
                        for (int j = 12; j < 15; j++)
                            dgvAlgorithms[j, i].Style = settings[3, i].IsAddressUnique ? styles[3] : errorStyle;
                    else
                        for (int j = 12; j < 15; j++)
                            dgvAlgorithms[j, i].Style = defaultStyle;
                }
            }
        }
        
        private void UpdateAfterAlgorithmNodeSelect()
        {
            TreeNode selectedNode = tvAlgorithms.SelectedNode;
            int clientIndex = selectedNode.Level == 0 ? selectedNode.Index : selectedNode.Parent.Index;
            int algorithmIndex = selectedNode.Level == 0 ? 4 : selectedNode.Index;

            rbFloat.Checked = (_extraSettings.ClientAlgorithmSettings[clientIndex].UseFloat);
            rbShort.Checked = !rbFloat.Checked;

            dgvAlgorithms.CellValidated -= new DataGridViewCellEventHandler(dataGridView_CellValidated);
            dgvAlgorithms.Rows.Clear();

            if (algorithmIndex == -1)
                return;

            this.SuspendLayout();

            AlgorithmGroup algorithmGroup = (AlgorithmGroup)algorithmIndex;
            bool discreteAvailable = (algorithmGroup != AlgorithmGroup.Energy &&
                                      algorithmGroup != AlgorithmGroup.Discrete);
            bool apertureAvailable = (algorithmGroup != AlgorithmGroup.Discrete);
            bool complexAvailable = (algorithmGroup == AlgorithmGroup.None);

            SetColumnVisibility(new int[] { 5, 6, 7, 8, 12, 13, 14 }, discreteAvailable);
            SetColumnVisibility(new int[] { 4 }, apertureAvailable);

            PopulateAlgorithmDataGridView();

            UpdateCheckBoxesState();
            chbTypeFastAperture.Enabled = chbTypeFast.Checked && apertureAvailable && !complexAvailable;
            chbTypeFastTimeStamp.Enabled = chbTypeFast.Checked && !complexAvailable;
            chbTypeSlow.Enabled = discreteAvailable;
            chbTypeFixedSlow.Enabled = discreteAvailable;
            pColor2.Visible = discreteAvailable;
            pColor4.Visible = discreteAvailable;

            chbTypeSlowAperture.Enabled =
                chbTypeSlowTimeStamp.Enabled = discreteAvailable && chbTypeSlow.Checked && !complexAvailable;

            CheckAddressUniqueness();
            this.ResumeLayout(true);
        }

        private void UpdateCheckBoxesState()
        {
            TreeNode selectedNode = tvAlgorithms.SelectedNode;
            int clientIndex = selectedNode.Level == 0 ? selectedNode.Index : selectedNode.Parent.Index;
            int algorithmIndex = selectedNode.Level == 0 ? 4 : selectedNode.Index;
            if (clientIndex != -1 && algorithmIndex != -1)
            {
                ClientAlgorithmSettings collection = _extraSettings.ClientAlgorithmSettings[clientIndex];
                AlgorithmGroup algorithmGroup = (AlgorithmGroup)algorithmIndex;

                chbTypeFast.CheckedChanged -= new EventHandler(this.CheckedChanged);
                chbTypeFastAperture.CheckedChanged -= new EventHandler(this.CheckedChanged);
                chbTypeFastTimeStamp.CheckedChanged -= new EventHandler(this.CheckedChanged);
                chbTypeSlow.CheckedChanged -= new EventHandler(this.CheckedChanged);
                chbTypeSlowAperture.CheckedChanged -= new EventHandler(this.CheckedChanged);
                chbTypeSlowTimeStamp.CheckedChanged -= new EventHandler(this.CheckedChanged);
                chbTypeFixedFast.CheckedChanged -= new EventHandler(this.CheckedChanged);
                chbTypeFixedSlow.CheckedChanged -= new EventHandler(this.CheckedChanged);

                chbTypeFast.CheckState = (CheckState)collection.GetSettingsState(algorithmGroup, MeasurementType.Fast);
                chbTypeFastAperture.CheckState = (CheckState)collection.GetApertureState(algorithmGroup, MeasurementType.Fast);
                chbTypeFastTimeStamp.CheckState = (CheckState)collection.GetTimeStampState(algorithmGroup, MeasurementType.Fast);

                chbTypeSlow.CheckState = (CheckState)collection.GetSettingsState(algorithmGroup, MeasurementType.Slow);
                chbTypeSlowAperture.CheckState = (CheckState)collection.GetApertureState(algorithmGroup, MeasurementType.Slow);
                chbTypeSlowTimeStamp.CheckState = (CheckState)collection.GetTimeStampState(algorithmGroup, MeasurementType.Slow);

                chbTypeFixedFast.CheckState = (CheckState)collection.GetSettingsState(algorithmGroup, MeasurementType.FixedFast);
                chbTypeFixedSlow.CheckState = (CheckState)collection.GetSettingsState(algorithmGroup, MeasurementType.FixedSlow);

                chbTypeFast.CheckedChanged += new EventHandler(this.CheckedChanged);
                chbTypeFastAperture.CheckedChanged += new System.EventHandler(this.CheckedChanged);
                chbTypeFastTimeStamp.CheckedChanged += new System.EventHandler(this.CheckedChanged);
                chbTypeSlow.CheckedChanged += new EventHandler(this.CheckedChanged);
                chbTypeSlowAperture.CheckedChanged += new System.EventHandler(this.CheckedChanged);
                chbTypeSlowTimeStamp.CheckedChanged += new System.EventHandler(this.CheckedChanged);
                chbTypeFixedFast.CheckedChanged += new EventHandler(this.CheckedChanged);
                chbTypeFixedSlow.CheckedChanged += new EventHandler(this.CheckedChanged);
            }
        }

        private void SetColumnsState(int[] indexes, CheckState checkState)
        {
            bool state = checkState != CheckState.Unchecked;
            for (int i = 0; i < indexes.Length; i++)
            {
                if (indexes[i] != -1 && indexes[i] < dgvAlgorithms.ColumnCount)
                {
                    if (checkState != CheckState.Indeterminate)
                    {
                        if (dgvAlgorithms.Columns[indexes[i]].ValueType == typeof(bool))
                        {
                            for (int j = 0; j < dgvAlgorithms.RowCount; j++)
                            {
                                if (dgvAlgorithms[indexes[i], j].Value != null)
                                {
                                    dgvAlgorithms[indexes[i], j].Value = state;
                                }
                            }
                        }
                        else
                        {
                            dgvAlgorithms.Columns[indexes[i]].ReadOnly = !state;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < dgvAlgorithms.RowCount; j++)
                        {
                            for (int k = 1; k < 4; k++)
                            {
                                if (dgvAlgorithms[1 + k, j].Value != null)
                                    dgvAlgorithms[1 + k, j].ReadOnly = !(bool)dgvAlgorithms[1, j].Value;
                                if (dgvAlgorithms[5 + k, j].Value != null)
                                    dgvAlgorithms[5 + k, j].ReadOnly = !(bool)dgvAlgorithms[5, j].Value;
                            }
                            for (int k = 1; k < 3; k++)
                            {
                                if (dgvAlgorithms[9 + k, j].Value != null)
                                    dgvAlgorithms[9 + k, j].ReadOnly = !(bool)dgvAlgorithms[9, j].Value;
                                if (dgvAlgorithms[12 + k, j].Value != null)
                                    dgvAlgorithms[12 + k, j].ReadOnly = !(bool)dgvAlgorithms[12, j].Value;
                            }
                        }
                    }
                }
            }
        }

        private void SetColumnVisibility(int[] indexes, bool visible)
        {
            for (int i = 0; i < indexes.Length; i++)
            {
                if (indexes[i] != -1 && indexes[i] < dgvAlgorithms.ColumnCount)
                {
                    dgvAlgorithms.Columns[indexes[i]].Visible = visible;
                }
            }
        }

        private static void NotifyReadonlyCell(DataGridViewCell cell)
        {
            if (cell.ReadOnly)
            {
                Notifier.Show("Нельзя изменить значение отключенного параметра");
            }
        }

        #region Form Events

        private void miOpen_Click(object sender, EventArgs e)
        {
            openExtraSettingsDialog.ShowDialog();
        }

        private void miSave_Click(object sender, EventArgs e)
        {
            saveExtraSettingsDialog.ShowDialog();
        }

        private void miDefault_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes ==
                MessageBox.Show("Вы уверены, что хотите восстановить настройку по умолчанию? При этом все изменения будут потеряны", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                _extraSettings.RestoreDefaults(true);
                CheckAddressUniqueness();
                if (tvAlgorithms.SelectedNode == tvAlgorithms.Nodes[0].Nodes[0])
                {
                    UpdateAfterAlgorithmNodeSelect();
                }
                else
                {
                    tvAlgorithms.SelectedNode = tvAlgorithms.Nodes[0].Nodes[0];
                }
            }
        }

        private void miRestoreAddresses_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes ==
                MessageBox.Show("Вы уверены, что хотите восстановить настройку адресов по умолчанию?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                RestoreAddresses();
            }
        }

        private void RestoreAddresses()
        {
            _extraSettings.RestoreAddresses();
            CheckAddressUniqueness();
            UpdateAfterAlgorithmNodeSelect();
        }

        private void Exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void dataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dgvAlgorithms.IsCurrentCellDirty && dgvAlgorithms.CurrentCell.GetType() == typeof(DataGridViewCheckBoxCell))
            {
                dgvAlgorithms.CommitEdit(DataGridViewDataErrorContexts.CurrentCellChange);
            }
        }

        private void dataGridView_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            // Parse logical cell value
            if (e.DesiredType == typeof(bool))
            {
                dgvAlgorithms[e.ColumnIndex, e.RowIndex].Value = e.Value;
                UpdateAlgorithmSetting(e.ColumnIndex, e.RowIndex);
                UpdateCheckBoxesState();
                return;
            }

            // Parse period/aperture float values
            object oldValue = dgvAlgorithms[e.ColumnIndex, e.RowIndex].Value;
            string input = e.Value.ToString();
            input = TextParser.RemoveNonDigits(input, e.DesiredType);
            if (input.Length > 0)
            {
                if (e.DesiredType == typeof(float))
                {
                    e.Value = MakeValidValue(Double.Parse(input), e.ColumnIndex, e.RowIndex);
                    e.ParsingApplied = true;

                }
                else if (e.DesiredType == typeof(ushort)) // parse other values
                {
                    try
                    {
                        e.Value = UInt16.Parse(input);
                    }
                    catch
                    {
                        Notifier.Show("Недопустимое значение");
                        e.Value = oldValue;
                    }
                    e.ParsingApplied = true;
                }
            }
            else
            {
                if (e.DesiredType == typeof(float))
                {
                    if (e.ColumnIndex == 4 || e.ColumnIndex == 8)
                    {
                        e.Value = GetMultiplier(e.ColumnIndex, e.RowIndex);
                    }
                    else
                    {
                        e.Value = (float)0;
                    }
                }
                else if (e.DesiredType == typeof(ushort))
                {
                    e.Value = (ushort)0;
                }
                e.ParsingApplied = true;
            }
        }

        private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        private void dataGridView_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            if (dataGridView[e.ColumnIndex, e.RowIndex].GetType() != typeof(DataGridViewCheckBoxCell))
            {
                UpdateAlgorithmSetting(e.ColumnIndex, e.RowIndex);
            }
        }

        private void dataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            if (e.Button == MouseButtons.Right)
            {
                DataGridView dataGridView = (sender as DataGridView);
                DataGridViewCell cell = dataGridView[e.ColumnIndex, e.RowIndex];
                foreach (DataGridViewCell selected in dataGridView.SelectedCells)
                {
                    selected.Selected = (cell.Selected && selected.ColumnIndex == e.ColumnIndex);
                }
                cell.Selected = true;

                if (cell.ValueType == typeof(float))
                {
                    cmiSetValues.Text = "Установить значение...";
                } else if (cell.ValueType == typeof(ushort))
                {
                    cmiSetValues.Text = "Изменить адреса...";
                }

                if (e.ColumnIndex > 0)
                {
                    if (cell.ValueType == typeof(float) || cell.ValueType == typeof(ushort))
                    {
                        cmiSetValues.Enabled = !cell.ReadOnly;
                        algorithmContextMenuStrip.Items.Clear();
                        algorithmContextMenuStrip.Items.Add(cmiSetValues);
                        algorithmContextMenuStrip.Items.Add(cmiGroups);
                        algorithmContextMenuStrip.Show(Control.MousePosition);
                    } else if (cell.ValueType == typeof(bool))
                    {
                        if (cell.Value != null)
                        {
                            CheckMultipleCells(dataGridView, cell);
                        }
                    }
                }
            }
        }

        private void dgvAlgorithms_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                NotifyReadonlyCell(dgvAlgorithms[e.ColumnIndex, e.RowIndex]);
            }
        }

        private void dgvAlgorithms_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Modifiers == 0)
            {
                NotifyReadonlyCell(dgvAlgorithms.CurrentCell);
            }
        }

        private void dataGridView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                DataGridView dataGridView = (sender as DataGridView);
                DataGridViewCell cell = dataGridView.CurrentCell;
                foreach (DataGridViewCell selected in dataGridView.SelectedCells)
                {
                    selected.Selected = (cell.Selected && selected.ColumnIndex == cell.ColumnIndex);
                }
                cell.Selected = true;

                if (cell.ColumnIndex > 0)
                {
                    CheckMultipleCells(dataGridView, cell);
                }
            }
        }

        private void CheckMultipleCells(DataGridView dataGridView, DataGridViewCell currentCell)
        {
            if (currentCell.ValueType == typeof(bool))
            {
                if (currentCell.Value != null)
                {
                    bool state = !(bool)currentCell.Value;
                    for (int i = 0; i < dataGridView.RowCount; i++)
                    {
                        var iCell = dataGridView[currentCell.ColumnIndex, i];
                        if (iCell.Selected && iCell.Value != null)
                        {
                            iCell.Value = state;
                            UpdateAlgorithmSetting(currentCell.ColumnIndex, i);
                        }
                    }
                    dataGridView.EndEdit();
                }
            }
        }

        private void cmiSetValues_Click(object sender, EventArgs e)
        {
            object firstValue = null;
            int columnIndex = dgvAlgorithms.SelectedCells[0].ColumnIndex;
            for (int rowIndex = 0; rowIndex < dgvAlgorithms.RowCount && firstValue == null; rowIndex++)
            {
                if (dgvAlgorithms[columnIndex, rowIndex].Selected)
                {
                    firstValue = dgvAlgorithms[columnIndex, rowIndex].Value;
                }
            }
            if (firstValue != null)
            {
                SetValueDialog dialog = new SetValueDialog(dgvAlgorithms.SelectedCells.Count, dgvAlgorithms.Columns[columnIndex].ValueType, firstValue);
                if (DialogResult.OK == dialog.ShowDialog())
                {
                    if (dialog.ValueType == typeof(ushort))
                    {
                        ushort value = (ushort)dialog.Value;
                        for (int rowIndex = 0; rowIndex < dgvAlgorithms.RowCount && value < UInt16.MaxValue; rowIndex++)
                        {
                            if (dgvAlgorithms[columnIndex, rowIndex].Selected && !dgvAlgorithms[columnIndex, rowIndex].ReadOnly)
                            {
                                dgvAlgorithms[columnIndex, rowIndex].Value = value++;
                                UpdateAlgorithmSetting(columnIndex, rowIndex);
                            }
                        }
                        CheckAddressUniqueness();
                    }
                    else if (dialog.ValueType == typeof(float))
                    {
                        foreach (DataGridViewCell cell in dgvAlgorithms.SelectedCells)
                        {
                            if (!cell.ReadOnly)
                            {
                                cell.Value = MakeValidValue((float)dialog.Value, cell.ColumnIndex, cell.RowIndex);
                                UpdateAlgorithmSetting(columnIndex, cell.RowIndex);
                            }
                        }
                    }
                }
            }
        }

        private void cmiGroups_Click(object sender, EventArgs e)
        {
            TreeNode selectedNode = tvAlgorithms.SelectedNode;
            int clientIndex = selectedNode.Level == 0 ? selectedNode.Index : selectedNode.Parent.Index;
            int algorithmIndex = selectedNode.Level == 0 ? 4 : selectedNode.Index;
            int columnIndex = dgvAlgorithms.SelectedCells[0].ColumnIndex;
            
            ClientAlgorithmSettings activeClientSettings = _extraSettings.ClientAlgorithmSettings[clientIndex];
            AlgorithmSetting[,] settings = activeClientSettings.GetSettingsByGroup(algorithmIndex);

            int settingsRowIndex = columnIndex < 5 ? 0 : columnIndex < 9 ? 1 : columnIndex < 12 ? 2 : 3;

            var selectedSettings = new AlgorithmSetting[dgvAlgorithms.SelectedCells.Count];
            for (int rowIndex = 0, j = 0; rowIndex < dgvAlgorithms.RowCount && j < selectedSettings.Length; rowIndex++)
            {
                if (dgvAlgorithms[columnIndex, rowIndex].Selected)
                {
                    selectedSettings[j++] = settings[settingsRowIndex, rowIndex];
                }
            }

            AlgorithmGroupsDialog dialog = new AlgorithmGroupsDialog(selectedSettings);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                foreach (AlgorithmSetting setting in selectedSettings)
                {
                    if (setting == null) continue; // пустая ячейка
                    for (int i = 0; i < 8; i++)
                    {
                        if (dialog.CheckStateArray[i] != CheckState.Indeterminate)
                        {
                            setting.BitSettings[i].Value = dialog.CheckStateArray[i] == CheckState.Checked;
                        }
                    }
                }
                UpdateListViews();
            }
        }

        private void btnApplySettings_Click(object sender, EventArgs e)
        {
            TreeNode selectedNode = tvAlgorithms.SelectedNode;
            int clientIndex = selectedNode.Level == 0 ? selectedNode.Index : selectedNode.Parent.Index;
            int sourceIndex = cmbClientToCopy.SelectedIndex;
            int destIndex = sourceIndex < clientIndex ? sourceIndex : sourceIndex + 1;
            ClientAlgorithmSettings dest = _extraSettings.ClientAlgorithmSettings[clientIndex];
            ClientAlgorithmSettings source = _extraSettings.ClientAlgorithmSettings[destIndex];
            for (int i = 0; i < dest.Length; i++)
            {
                dest[i].Enabled = source[i].Enabled;
                dest[i].Address = source[i].Address;
                dest[i].UseFloat = source[i].UseFloat;
                dest[i].TimeStamp = source[i].TimeStamp;
                dest[i].Period.ScaledValue = source[i].Period.ScaledValue;
                dest[i].Aperture.Enabled = source[i].Aperture.Enabled;
                dest[i].Aperture.ScaledValue = source[i].Aperture.ScaledValue;
                for (int j = 0; j < 8; j++)
                {
                    dest[i].BitSettings[j].Value = source[i].BitSettings[j].Value;
                }
            }
            UpdateAfterAlgorithmNodeSelect();
            UpdateListViews();
        }

        private void CheckedChanged(object sender, EventArgs e)
        {
            TreeNode selectedNode = tvAlgorithms.SelectedNode;
            int clientIndex = selectedNode.Level == 0 ? selectedNode.Index : selectedNode.Parent.Index;
            int algorithmIndex = selectedNode.Level == 0 ? 4 : selectedNode.Index;
            CheckBox checkBox = sender as CheckBox;

            ClientAlgorithmSettings collection = _extraSettings.ClientAlgorithmSettings[clientIndex];
            AlgorithmGroup algorithmGroup = (AlgorithmGroup)algorithmIndex;
            if (checkBox != null)
            {
                int[] columnIndexes = new int[] { };
                if (checkBox == chbTypeFast)
                {
                    columnIndexes = new int[] { 1, 2, 3, (chbTypeFastAperture.Checked ? 4 : -1) };
                    chbTypeFastAperture.Enabled = (checkBox.Checked && algorithmGroup != AlgorithmGroup.Discrete && algorithmGroup != AlgorithmGroup.None);
                    chbTypeFastTimeStamp.Enabled = (chbTypeFast.Checked && algorithmGroup != AlgorithmGroup.Energy && algorithmGroup != AlgorithmGroup.None);
                    collection.SetSettingsState(algorithmGroup, MeasurementType.Fast, (SettingsEnabledState)checkBox.CheckState);
                }
                else if (checkBox == chbTypeFastAperture)
                {
                    columnIndexes = new int[] { 4 };
                    collection.SetApertureState(algorithmGroup, MeasurementType.Fast, (SettingsEnabledState)checkBox.CheckState);
                    PopulateAlgorithmDataGridView();
                }
                else if (checkBox == chbTypeFastTimeStamp)
                {
                    collection.SetTimeStampState(algorithmGroup, MeasurementType.Fast, (SettingsEnabledState)checkBox.CheckState);
                }
                else if (checkBox == chbTypeSlow)
                {
                    columnIndexes = new int[] { 5, 6, 7, (chbTypeSlowAperture.Checked ? 8 : -1) };
                    chbTypeSlowAperture.Enabled =
                        chbTypeSlowTimeStamp.Enabled = (checkBox.Checked && algorithmGroup != AlgorithmGroup.Discrete && algorithmGroup != AlgorithmGroup.Energy && algorithmGroup != AlgorithmGroup.None);
                    collection.SetSettingsState(algorithmGroup, MeasurementType.Slow, (SettingsEnabledState)checkBox.CheckState);
                }
                else if (checkBox == chbTypeSlowAperture)
                {
                    columnIndexes = new int[] { 8 };
                    collection.SetApertureState(algorithmGroup, MeasurementType.Slow, (SettingsEnabledState)checkBox.CheckState);
                    PopulateAlgorithmDataGridView();
                }
                else if (checkBox == chbTypeSlowTimeStamp)
                {
                    collection.SetTimeStampState(algorithmGroup, MeasurementType.Slow, (SettingsEnabledState)checkBox.CheckState);
                }
                else if (checkBox == chbTypeFixedFast)
                {
                    columnIndexes = new int[] { 9, 10, 11 };
                    collection.SetSettingsState(algorithmGroup, MeasurementType.FixedFast, (SettingsEnabledState)checkBox.CheckState);
                }
                else if (checkBox == chbTypeFixedSlow)
                {
                    columnIndexes = new int[] { 12, 13, 14 };
                    collection.SetSettingsState(algorithmGroup, MeasurementType.FixedSlow, (SettingsEnabledState)checkBox.CheckState);
                }
                SetColumnsState(columnIndexes, checkBox.CheckState);
                CheckAddressUniqueness();
            }
        }

        private void rbFloat_CheckedChanged(object sender, EventArgs e)
        {
            TreeNode selectedNode = tvAlgorithms.SelectedNode;
            int clientIndex = selectedNode.Level == 0 ? selectedNode.Index : selectedNode.Parent.Index;
            _extraSettings.ClientAlgorithmSettings[clientIndex].UseFloat = rbFloat.Checked;
        }

        private void btnASDUInfo_Click(object sender, EventArgs e)
        {
            if (!balloon.Visible)
            {
                balloon.Show();
            }
            else
            {
                balloon.Hide();
            }
        }
                                              
        #endregion

        private enum FileType
        {
            None = 0,
            Xml = 1,
            Ini = 2,
            Hex = 3
        }

        private void OpenFile(string fileName)
        {
            switch (Path.GetExtension(fileName))
            {
                case ".xml": OpenFile(fileName, FileType.Xml); break;
                case ".hex": OpenFile(fileName, FileType.Hex); break;
                case ".ini": OpenFile(fileName, FileType.Ini); break;
            }
        }

        private void OpenFile(string fileName, FileType fileType)
        {
            ExtraSettings newExtraSettings = null;
            if (fileType == FileType.Xml)
            {
                newExtraSettings = Serializer.Deserialize<ExtraSettings>(fileName);
                if (newExtraSettings == null)
                {
                    Notifier.Show(Properties.Resources.ResourceManager.GetString("FileOpenFailed"));
                    return;
                }
            }
            else
            {
                var converter = new HexIniConverter();
                try
                {
                    if (fileType == FileType.Ini)
                    {
                        newExtraSettings = converter.ReadIniFile(fileName);
                    }
                    else if (fileType == FileType.Hex)
                    {
                        newExtraSettings = converter.ReadHexFile(fileName);
                    }
                } catch (Exception ex)
                {
                    Notifier.Show(ex.Message);
                    return;
                }
            }

            DialogResult result = MessageBox.Show("Оставить без изменений настройку Ethernet и Modbus подключений?", Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (result == DialogResult.Cancel)
            {
                return;
            }

            _extraSettings.CopyFrom(newExtraSettings, result == DialogResult.Yes);
            if (tvAlgorithms.SelectedNode == tvAlgorithms.Nodes[0].Nodes[0])
            {
                UpdateAfterAlgorithmNodeSelect();
            }
            else
            {
                tvAlgorithms.SelectedNode = tvAlgorithms.Nodes[0].Nodes[0];
            }
        }

        private void openExtraSettingsDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            OpenFile(openExtraSettingsDialog.FileName, (FileType)openExtraSettingsDialog.FilterIndex);
            saveExtraSettingsDialog.FilterIndex = openExtraSettingsDialog.FilterIndex;
        }

        private void saveExtraSettingsDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (saveExtraSettingsDialog.FilterIndex == 1)
            {
                if (!Serializer.Serialize(saveExtraSettingsDialog.FileName, _extraSettings))
                {
                    Notifier.Show(Properties.Resources.ResourceManager.GetString("FileSaveFailed"));
                    return;
                }
            }
            else
            {
                var converter = new HexIniConverter(_extraSettings);
                try
                {
                    if (saveExtraSettingsDialog.FilterIndex == 2)
                    {
                        converter.WriteIniFile(saveExtraSettingsDialog.FileName);
                    }
                    else if (saveExtraSettingsDialog.FilterIndex == 3)
                    {
                        converter.WriteHexFile(saveExtraSettingsDialog.FileName);
                    }
                } catch (Exception ex)
                {
                    Notifier.Show(ex.Message);
                    return;
                }
            }
            saveExtraSettingsDialog.FileName = String.Empty;
            openExtraSettingsDialog.FilterIndex = saveExtraSettingsDialog.FilterIndex < 3 ? saveExtraSettingsDialog.FilterIndex : 1;
        }

        private void AlgorithmSettingsDialog_DragEnter(object sender, DragEventArgs e)
        {
            fileDrop.OnDragEnter(e);
        }

        private void AlgorithmSettingsDialog_DragDrop(object sender, DragEventArgs e)
        {
            if (!String.IsNullOrEmpty(fileDrop.FileName))
            {
                OpenFile(fileDrop.FileName);
            }
        }

        private void AlgorithmSettingsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            DialogResult result = MessageBox.Show("Сохранить изменения настройки алгоритмов МЭК 104?", Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                this.DialogResult = DialogResult.OK;
                bool format104Compatible = true;
                for (int i = 0; format104Compatible && i < _extraSettings.ClientAlgorithmSettings.Count; format104Compatible &= _extraSettings.ClientAlgorithmSettings[i].CheckAddressUniqueness(), i++) ;

                if (!format104Compatible)
                {
                    if (DialogResult.Yes == MessageBox.Show("Вы не можете применить настройку, если адреса параметров не уникальны.\nХотите восстановить адреса по умолчанию и закрыть редактор?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                    {
                        RestoreAddresses();
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
            }
            else if (result == DialogResult.No)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else
            {
                e.Cancel = true;
            }
            if (!e.Cancel)
            {
                Notifier.Reset();
            }
        }

        private void UpdateListViews()
        {
            TreeNode selectedNode = tvGroups.SelectedNode;

            lvFast.Clear();
            lvSlow.Clear();
            lvFixedFast.Clear();
            lvFixedSlow.Clear();

            if (selectedNode.Level == 0)
            {
                selectedNode = selectedNode.Nodes[0].Nodes[0];
            } else if (selectedNode.Level == 1)
            {
                selectedNode = selectedNode.Nodes[0];
            }
            bool useBaseAlgorithms = (selectedNode.Parent.Index == 0);
            bool useTestAlgorithms = (selectedNode.Parent.Index == 1);
            int clientIndex = selectedNode.Parent.Parent.Index;
            int settingIndex = selectedNode.Index + (useTestAlgorithms ? 6 : 0);
            ClientAlgorithmSettings cAS = _extraSettings.ClientAlgorithmSettings[clientIndex];

            scFastSlow.Visible = true;
            scFastSlow.Panel2Collapsed = useTestAlgorithms;

            lvFast.BeginUpdate();
            lvSlow.BeginUpdate();
            lvFixedFast.BeginUpdate();
            lvFixedSlow.BeginUpdate();

            lvFast.ItemChecked -= new ItemCheckedEventHandler(listView_ItemChecked);
            lvSlow.ItemChecked -= new ItemCheckedEventHandler(listView_ItemChecked);
            lvFixedFast.ItemChecked -= new ItemCheckedEventHandler(listView_ItemChecked);
            lvFixedSlow.ItemChecked -= new ItemCheckedEventHandler(listView_ItemChecked);

            for (int i = 0; i < cAS.Length; i++)
            {
                var bitSettings = cAS[i];
                if (bitSettings != null && 
                    (useBaseAlgorithms && bitSettings.AlgorithmGroup != AlgorithmGroup.Energy ||
                     useTestAlgorithms && bitSettings.AlgorithmGroup == AlgorithmGroup.Energy))
                {
                    var item = new ListViewItem(new string[] { bitSettings.Name, i.ToString() });
                    item.Checked = bitSettings.BitSettings[settingIndex].Value;
                    item.ForeColor = (bitSettings.Enabled) ? System.Drawing.SystemColors.WindowText : System.Drawing.SystemColors.ControlDark;
                    switch (bitSettings.MeasurementType)
                    {
                        case MeasurementType.Fast: lvFast.Items.Add(item); break;
                        case MeasurementType.Slow: lvSlow.Items.Add(item); break;
                        case MeasurementType.FixedFast: lvFixedFast.Items.Add(item); break;
                        case MeasurementType.FixedSlow: lvFixedSlow.Items.Add(item); break;
                    }
                }
            }
            lvFast.ItemChecked += new ItemCheckedEventHandler(listView_ItemChecked);
            lvSlow.ItemChecked += new ItemCheckedEventHandler(listView_ItemChecked);
            lvFixedFast.ItemChecked += new ItemCheckedEventHandler(listView_ItemChecked);
            lvFixedSlow.ItemChecked += new ItemCheckedEventHandler(listView_ItemChecked);

            lvFast.EndUpdate();
            lvSlow.EndUpdate();
            lvFixedFast.EndUpdate();
            lvFixedSlow.EndUpdate();
        }

        private void tvGroups_AfterSelect(object sender, TreeViewEventArgs e)
        {
            UpdateListViews();
        }

        private void listView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            TreeNode selectedNode = tvGroups.SelectedNode;
            if (selectedNode.Level == 0)
            {
                selectedNode = selectedNode.Nodes[0].Nodes[0];
            } else if (selectedNode.Level == 1)
            {
                selectedNode = selectedNode.Nodes[0];
            }

            int index = selectedNode.Index;
            bool alternateIndex = (selectedNode.Parent.Index == 1);
            int clientIndex = selectedNode.Parent.Parent.Index;
            int longIndex = index + (alternateIndex ? 6 : 0);
            int cASIndex = Int32.Parse(e.Item.SubItems[1].Text);
            ClientAlgorithmSettings cAS = _extraSettings.ClientAlgorithmSettings[clientIndex];
            cAS[cASIndex].BitSettings[longIndex].Value = e.Item.Checked;
        }

        private void tvAlgorithms_AfterSelect(object sender, TreeViewEventArgs e)
        {
            UpdateAfterAlgorithmNodeSelect();
            TreeNode selectedNode = tvAlgorithms.SelectedNode;
            int clientIndex = selectedNode.Level == 0 ? selectedNode.Index : selectedNode.Parent.Index;
            cmbClientToCopy.Items.Clear();
            for (int i = 0; i < _clientCount; i++)
            {
                if (i != clientIndex)
                {
                    cmbClientToCopy.Items.Add(_extraSettings.ClientAlgorithmSettings[i].Name);
                }
            }
            cmbClientToCopy.SelectedIndex = 0;
        }

        private void listView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            e.Item.Focused = e.Item.Selected;
        }

        private void listView_Leave(object sender, EventArgs e)
        {
            ListView listView = (ListView)sender;
            listView.SelectedItems.Clear();
        }

        private void tabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (e.TabPageIndex == 1)
            {
                UpdateListViews();
            }
        }

        private void lHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }
    }
}
