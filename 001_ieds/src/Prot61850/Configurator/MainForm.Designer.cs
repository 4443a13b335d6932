namespace SM120Configurator {
	partial class MainForm {
		/// <summary>
		/// Требуется переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing) {
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором форм Windows

		/// <summary>
		/// Метод поддержки конструктора — не изменяйте
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.cmbPortName = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbBaudRate = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.nudAddress = new System.Windows.Forms.NumericUpDown();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.miFile = new System.Windows.Forms.ToolStripMenuItem();
            this.miOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.miSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.miRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.miDefault = new System.Windows.Forms.ToolStripMenuItem();
            this.miIndicatorCompatible = new System.Windows.Forms.ToolStripMenuItem();
            this.miExit = new System.Windows.Forms.ToolStripMenuItem();
            this.miHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.miAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.lProgress = new System.Windows.Forms.ToolStripStatusLabel();
            this.lStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.pButtons = new System.Windows.Forms.Panel();
            this.pControls = new System.Windows.Forms.Panel();
            this.btnChangeBaudRateOrAddress = new System.Windows.Forms.Button();
            this.btnStartDataDemand = new System.Windows.Forms.Button();
            this.btnWrite = new System.Windows.Forms.Button();
            this.btnRead = new System.Windows.Forms.Button();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDuplicate = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpMeasurementConfig = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lvMeasurementRegisterAddressConfiguration = new SolvoZa.ListViewEx();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.panel8 = new System.Windows.Forms.Panel();
            this.chbPeriodicalModbus = new System.Windows.Forms.CheckBox();
            this.nudPeriodicalModbusStartingAddress = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.nudPeriodicalModbusInterval = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.nudPeriodicalModbusEndingAddress = new System.Windows.Forms.NumericUpDown();
            this.panel3 = new System.Windows.Forms.Panel();
            this.nudVoltageCoefficient = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.nudCurrentCoefficient = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.nudMeasurementDataStartingAddress = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.tpDiscretesConfig = new System.Windows.Forms.TabPage();
            this.panel4 = new System.Windows.Forms.Panel();
            this.lvDiscreteRegisterAddressConfiguration = new SolvoZa.ListViewEx();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.panel5 = new System.Windows.Forms.Panel();
            this.nudDiscreteDataStartingAddress = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.tpData = new System.Windows.Forms.TabPage();
            this.panel7 = new System.Windows.Forms.Panel();
            this.dgvMeasurements = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel6 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lDiscrete1 = new System.Windows.Forms.Label();
            this.lDiscrete2 = new System.Windows.Forms.Label();
            this.lDiscrete3 = new System.Windows.Forms.Label();
            this.lDiscrete4 = new System.Windows.Forms.Label();
            this.lDiscrete5 = new System.Windows.Forms.Label();
            this.lDiscrete6 = new System.Windows.Forms.Label();
            this.pbDiscrete1 = new System.Windows.Forms.PictureBox();
            this.pbDiscrete2 = new System.Windows.Forms.PictureBox();
            this.pbDiscrete3 = new System.Windows.Forms.PictureBox();
            this.pbDiscrete4 = new System.Windows.Forms.PictureBox();
            this.pbDiscrete5 = new System.Windows.Forms.PictureBox();
            this.pbDiscrete6 = new System.Windows.Forms.PictureBox();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.nudAddress)).BeginInit();
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.pButtons.SuspendLayout();
            this.pControls.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tpMeasurementConfig.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusStartingAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusEndingAddress)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVoltageCoefficient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurrentCoefficient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMeasurementDataStartingAddress)).BeginInit();
            this.tpDiscretesConfig.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDiscreteDataStartingAddress)).BeginInit();
            this.tpData.SuspendLayout();
            this.panel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMeasurements)).BeginInit();
            this.panel6.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDiscrete1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDiscrete2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDiscrete3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDiscrete4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDiscrete5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDiscrete6)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Порт";
            // 
            // cmbPortName
            // 
            this.cmbPortName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cmbPortName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPortName.FormattingEnabled = true;
            this.cmbPortName.Location = new System.Drawing.Point(74, 6);
            this.cmbPortName.Name = "cmbPortName";
            this.cmbPortName.Size = new System.Drawing.Size(108, 21);
            this.cmbPortName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Скорость";
            // 
            // cmbBaudRate
            // 
            this.cmbBaudRate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cmbBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBaudRate.FormattingEnabled = true;
            this.cmbBaudRate.Location = new System.Drawing.Point(74, 32);
            this.cmbBaudRate.Name = "cmbBaudRate";
            this.cmbBaudRate.Size = new System.Drawing.Size(108, 21);
            this.cmbBaudRate.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 61);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(38, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Адрес";
            // 
            // nudAddress
            // 
            this.nudAddress.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.nudAddress.Location = new System.Drawing.Point(74, 59);
            this.nudAddress.Maximum = new decimal(new int[] {
            254,
            0,
            0,
            0});
            this.nudAddress.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAddress.Name = "nudAddress";
            this.nudAddress.Size = new System.Drawing.Size(108, 20);
            this.nudAddress.TabIndex = 5;
            this.nudAddress.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFile,
            this.miHelp});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStrip.Size = new System.Drawing.Size(770, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip";
            // 
            // miFile
            // 
            this.miFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miOpen,
            this.miSave,
            this.toolStripSeparator2,
            this.miRestore,
            this.toolStripSeparator1,
            this.miExit});
            this.miFile.Name = "miFile";
            this.miFile.Size = new System.Drawing.Size(48, 20);
            this.miFile.Text = "Файл";
            // 
            // miOpen
            // 
            this.miOpen.Name = "miOpen";
            this.miOpen.Size = new System.Drawing.Size(159, 22);
            this.miOpen.Text = "Открыть...";
            this.miOpen.Click += new System.EventHandler(this.miOpen_Click);
            // 
            // miSave
            // 
            this.miSave.Name = "miSave";
            this.miSave.Size = new System.Drawing.Size(159, 22);
            this.miSave.Text = "Сохранить...";
            this.miSave.Click += new System.EventHandler(this.miSave_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(156, 6);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(156, 6);
            // 
            // miRestore
            // 
            this.miRestore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDefault,
            this.miIndicatorCompatible});
            this.miRestore.Name = "miRestore";
            this.miRestore.Size = new System.Drawing.Size(159, 22);
            this.miRestore.Text = "По умолчанию";
            // 
            // miDefault
            // 
            this.miDefault.Name = "miDefault";
            this.miDefault.Size = new System.Drawing.Size(241, 22);
            this.miDefault.Text = "Стандартная";
            this.miDefault.Click += new System.EventHandler(this.miDefault_Click);
            // 
            // miIndicatorCompatible
            // 
            this.miIndicatorCompatible.Name = "miIndicatorCompatible";
            this.miIndicatorCompatible.Size = new System.Drawing.Size(241, 22);
            this.miIndicatorCompatible.Text = "Совместимая с индикаторами";
            this.miIndicatorCompatible.Click += new System.EventHandler(this.miIndicatorCompatible_Click);
            // 
            // miExit
            // 
            this.miExit.Name = "miExit";
            this.miExit.Size = new System.Drawing.Size(159, 22);
            this.miExit.Text = "Выход";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // miHelp
            // 
            this.miHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miAbout});
            this.miHelp.Name = "miHelp";
            this.miHelp.Size = new System.Drawing.Size(65, 20);
            this.miHelp.Text = "Справка";
            // 
            // miAbout
            // 
            this.miAbout.Name = "miAbout";
            this.miAbout.Size = new System.Drawing.Size(158, 22);
            this.miAbout.Text = "О программе...";
            this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar,
            this.lProgress,
            this.lStatus});
            this.statusStrip.Location = new System.Drawing.Point(0, 587);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(770, 22);
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Text = "statusStrip1";
            // 
            // progressBar
            // 
            this.progressBar.Maximum = 254;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(100, 16);
            this.progressBar.Visible = false;
            // 
            // lProgress
            // 
            this.lProgress.AutoSize = false;
            this.lProgress.Margin = new System.Windows.Forms.Padding(0, 3, 8, 2);
            this.lProgress.Name = "lProgress";
            this.lProgress.Size = new System.Drawing.Size(35, 17);
            this.lProgress.Text = "0%";
            this.lProgress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lProgress.Visible = false;
            // 
            // lStatus
            // 
            this.lStatus.Name = "lStatus";
            this.lStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // pButtons
            // 
            this.pButtons.BackColor = System.Drawing.Color.Transparent;
            this.pButtons.Controls.Add(this.pControls);
            this.pButtons.Controls.Add(this.btnMoveUp);
            this.pButtons.Controls.Add(this.btnMoveDown);
            this.pButtons.Controls.Add(this.btnDelete);
            this.pButtons.Controls.Add(this.btnAdd);
            this.pButtons.Controls.Add(this.btnDuplicate);
            this.pButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.pButtons.Location = new System.Drawing.Point(575, 24);
            this.pButtons.Name = "pButtons";
            this.pButtons.Size = new System.Drawing.Size(195, 563);
            this.pButtons.TabIndex = 2;
            // 
            // pControls
            // 
            this.pControls.Controls.Add(this.btnChangeBaudRateOrAddress);
            this.pControls.Controls.Add(this.cmbPortName);
            this.pControls.Controls.Add(this.nudAddress);
            this.pControls.Controls.Add(this.label1);
            this.pControls.Controls.Add(this.btnStartDataDemand);
            this.pControls.Controls.Add(this.btnWrite);
            this.pControls.Controls.Add(this.label2);
            this.pControls.Controls.Add(this.cmbBaudRate);
            this.pControls.Controls.Add(this.btnRead);
            this.pControls.Controls.Add(this.label3);
            this.pControls.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pControls.Location = new System.Drawing.Point(0, 349);
            this.pControls.Name = "pControls";
            this.pControls.Size = new System.Drawing.Size(195, 214);
            this.pControls.TabIndex = 14;
            // 
            // btnChangeBaudRateOrAddress
            // 
            this.btnChangeBaudRateOrAddress.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnChangeBaudRateOrAddress.Location = new System.Drawing.Point(13, 176);
            this.btnChangeBaudRateOrAddress.Name = "btnChangeBaudRateOrAddress";
            this.btnChangeBaudRateOrAddress.Size = new System.Drawing.Size(169, 24);
            this.btnChangeBaudRateOrAddress.TabIndex = 9;
            this.btnChangeBaudRateOrAddress.Text = "Изменить скорость и адрес...";
            this.btnChangeBaudRateOrAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnChangeBaudRateOrAddress.UseVisualStyleBackColor = true;
            this.btnChangeBaudRateOrAddress.Click += new System.EventHandler(this.btnChangeBaudRateOrAddress_Click);
            // 
            // btnStartDataDemand
            // 
            this.btnStartDataDemand.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnStartDataDemand.Location = new System.Drawing.Point(13, 146);
            this.btnStartDataDemand.Name = "btnStartDataDemand";
            this.btnStartDataDemand.Size = new System.Drawing.Size(169, 24);
            this.btnStartDataDemand.TabIndex = 8;
            this.btnStartDataDemand.Text = "Начать опрос";
            this.btnStartDataDemand.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnStartDataDemand.UseVisualStyleBackColor = true;
            this.btnStartDataDemand.Click += new System.EventHandler(this.btnStartDataDemand_Click);
            // 
            // btnWrite
            // 
            this.btnWrite.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnWrite.Location = new System.Drawing.Point(13, 116);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(169, 24);
            this.btnWrite.TabIndex = 7;
            this.btnWrite.Text = "Записать настройку";
            this.btnWrite.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // btnRead
            // 
            this.btnRead.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnRead.Location = new System.Drawing.Point(13, 88);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(169, 24);
            this.btnRead.TabIndex = 6;
            this.btnRead.Text = "Прочитать настройку";
            this.btnRead.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRead.UseVisualStyleBackColor = true;
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnMoveUp.Location = new System.Drawing.Point(13, 12);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new System.Drawing.Size(169, 24);
            this.btnMoveUp.TabIndex = 0;
            this.btnMoveUp.Text = "Вверх";
            this.btnMoveUp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMoveUp.UseVisualStyleBackColor = true;
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnMoveDown.Location = new System.Drawing.Point(13, 39);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Size = new System.Drawing.Size(169, 24);
            this.btnMoveDown.TabIndex = 1;
            this.btnMoveDown.Text = "Вниз";
            this.btnMoveDown.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMoveDown.UseVisualStyleBackColor = true;
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnDelete.Location = new System.Drawing.Point(13, 155);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(169, 24);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.Text = "Удалить";
            this.btnDelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnAdd.Location = new System.Drawing.Point(13, 95);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(169, 24);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "Добавить...";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDuplicate
            // 
            this.btnDuplicate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnDuplicate.Location = new System.Drawing.Point(13, 125);
            this.btnDuplicate.Name = "btnDuplicate";
            this.btnDuplicate.Size = new System.Drawing.Size(169, 24);
            this.btnDuplicate.TabIndex = 3;
            this.btnDuplicate.Text = "Создать дубликат";
            this.btnDuplicate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDuplicate.UseVisualStyleBackColor = true;
            this.btnDuplicate.Click += new System.EventHandler(this.btnDuplicate_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tabControl);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 24);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(4, 2, 0, 2);
            this.panel1.Size = new System.Drawing.Size(575, 563);
            this.panel1.TabIndex = 1;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tpMeasurementConfig);
            this.tabControl.Controls.Add(this.tpDiscretesConfig);
            this.tabControl.Controls.Add(this.tpData);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(4, 2);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(571, 559);
            this.tabControl.TabIndex = 0;
            // 
            // tpMeasurementConfig
            // 
            this.tpMeasurementConfig.Controls.Add(this.panel2);
            this.tpMeasurementConfig.Location = new System.Drawing.Point(4, 22);
            this.tpMeasurementConfig.Name = "tpMeasurementConfig";
            this.tpMeasurementConfig.Padding = new System.Windows.Forms.Padding(3);
            this.tpMeasurementConfig.Size = new System.Drawing.Size(563, 533);
            this.tpMeasurementConfig.TabIndex = 0;
            this.tpMeasurementConfig.Text = "Настройка ТИ";
            this.tpMeasurementConfig.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lvMeasurementRegisterAddressConfiguration);
            this.panel2.Controls.Add(this.panel8);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(2);
            this.panel2.Size = new System.Drawing.Size(557, 527);
            this.panel2.TabIndex = 0;
            // 
            // lvMeasurementRegisterAddressConfiguration
            // 
            this.lvMeasurementRegisterAddressConfiguration.AllowColumnReorder = true;
            this.lvMeasurementRegisterAddressConfiguration.AllowDrop = true;
            this.lvMeasurementRegisterAddressConfiguration.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader7,
            this.columnHeader9,
            this.columnHeader10,
            this.columnHeader11});
            this.lvMeasurementRegisterAddressConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvMeasurementRegisterAddressConfiguration.FullRowSelect = true;
            this.lvMeasurementRegisterAddressConfiguration.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvMeasurementRegisterAddressConfiguration.HideSelection = false;
            this.lvMeasurementRegisterAddressConfiguration.Location = new System.Drawing.Point(2, 47);
            this.lvMeasurementRegisterAddressConfiguration.Name = "lvMeasurementRegisterAddressConfiguration";
            this.lvMeasurementRegisterAddressConfiguration.ShowGroups = false;
            this.lvMeasurementRegisterAddressConfiguration.Size = new System.Drawing.Size(553, 433);
            this.lvMeasurementRegisterAddressConfiguration.TabIndex = 1;
            this.lvMeasurementRegisterAddressConfiguration.UseCompatibleStateImageBehavior = false;
            this.lvMeasurementRegisterAddressConfiguration.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Адрес";
            this.columnHeader7.Width = 100;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Физическая величина";
            this.columnHeader9.Width = 150;
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Тип значения";
            this.columnHeader10.Width = 100;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Идентификатор";
            this.columnHeader11.Width = 100;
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
            this.panel8.Location = new System.Drawing.Point(2, 480);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(553, 45);
            this.panel8.TabIndex = 2;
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
            this.nudPeriodicalModbusEndingAddress.ValueChanged += new System.EventHandler(this.nudPeriodicalModusEndingAddress_ValueChanged);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.nudVoltageCoefficient);
            this.panel3.Controls.Add(this.label7);
            this.panel3.Controls.Add(this.nudCurrentCoefficient);
            this.panel3.Controls.Add(this.label12);
            this.panel3.Controls.Add(this.nudMeasurementDataStartingAddress);
            this.panel3.Controls.Add(this.label4);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(2, 2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(553, 45);
            this.panel3.TabIndex = 0;
            // 
            // nudVoltageCoefficient
            // 
            this.nudVoltageCoefficient.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudVoltageCoefficient.Location = new System.Drawing.Point(376, 12);
            this.nudVoltageCoefficient.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudVoltageCoefficient.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudVoltageCoefficient.Name = "nudVoltageCoefficient";
            this.nudVoltageCoefficient.Size = new System.Drawing.Size(60, 20);
            this.nudVoltageCoefficient.TabIndex = 3;
            this.nudVoltageCoefficient.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(351, 14);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(22, 13);
            this.label7.TabIndex = 2;
            this.label7.Text = "KU";
            // 
            // nudCurrentCoefficient
            // 
            this.nudCurrentCoefficient.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudCurrentCoefficient.Location = new System.Drawing.Point(480, 12);
            this.nudCurrentCoefficient.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudCurrentCoefficient.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCurrentCoefficient.Name = "nudCurrentCoefficient";
            this.nudCurrentCoefficient.Size = new System.Drawing.Size(60, 20);
            this.nudCurrentCoefficient.TabIndex = 5;
            this.nudCurrentCoefficient.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // label12
            // 
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(460, 14);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(17, 13);
            this.label12.TabIndex = 4;
            this.label12.Text = "KI";
            // 
            // nudMeasurementDataStartingAddress
            // 
            this.nudMeasurementDataStartingAddress.Location = new System.Drawing.Point(110, 12);
            this.nudMeasurementDataStartingAddress.Maximum = new decimal(new int[] {
            59764,
            0,
            0,
            0});
            this.nudMeasurementDataStartingAddress.Name = "nudMeasurementDataStartingAddress";
            this.nudMeasurementDataStartingAddress.Size = new System.Drawing.Size(60, 20);
            this.nudMeasurementDataStartingAddress.TabIndex = 1;
            this.nudMeasurementDataStartingAddress.Value = new decimal(new int[] {
            304,
            0,
            0,
            0});
            this.nudMeasurementDataStartingAddress.ValueChanged += new System.EventHandler(this.nudMeasurementDataStartingAddress_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 14);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(97, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Начальный адрес";
            // 
            // tpDiscretesConfig
            // 
            this.tpDiscretesConfig.Controls.Add(this.panel4);
            this.tpDiscretesConfig.Location = new System.Drawing.Point(4, 22);
            this.tpDiscretesConfig.Name = "tpDiscretesConfig";
            this.tpDiscretesConfig.Padding = new System.Windows.Forms.Padding(3);
            this.tpDiscretesConfig.Size = new System.Drawing.Size(563, 533);
            this.tpDiscretesConfig.TabIndex = 1;
            this.tpDiscretesConfig.Text = "Настройка ТС";
            this.tpDiscretesConfig.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.lvDiscreteRegisterAddressConfiguration);
            this.panel4.Controls.Add(this.panel5);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(3, 3);
            this.panel4.Name = "panel4";
            this.panel4.Padding = new System.Windows.Forms.Padding(2);
            this.panel4.Size = new System.Drawing.Size(557, 527);
            this.panel4.TabIndex = 1;
            // 
            // lvDiscreteRegisterAddressConfiguration
            // 
            this.lvDiscreteRegisterAddressConfiguration.AllowColumnReorder = true;
            this.lvDiscreteRegisterAddressConfiguration.AllowDrop = true;
            this.lvDiscreteRegisterAddressConfiguration.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader12,
            this.columnHeader13,
            this.columnHeader14});
            this.lvDiscreteRegisterAddressConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDiscreteRegisterAddressConfiguration.FullRowSelect = true;
            this.lvDiscreteRegisterAddressConfiguration.HideSelection = false;
            this.lvDiscreteRegisterAddressConfiguration.Location = new System.Drawing.Point(2, 47);
            this.lvDiscreteRegisterAddressConfiguration.Name = "lvDiscreteRegisterAddressConfiguration";
            this.lvDiscreteRegisterAddressConfiguration.ShowGroups = false;
            this.lvDiscreteRegisterAddressConfiguration.Size = new System.Drawing.Size(553, 478);
            this.lvDiscreteRegisterAddressConfiguration.TabIndex = 2;
            this.lvDiscreteRegisterAddressConfiguration.UseCompatibleStateImageBehavior = false;
            this.lvDiscreteRegisterAddressConfiguration.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Адрес";
            this.columnHeader12.Width = 100;
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "Дискретный сигнал";
            this.columnHeader13.Width = 150;
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "Идентификатор";
            this.columnHeader14.Width = 100;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.nudDiscreteDataStartingAddress);
            this.panel5.Controls.Add(this.label5);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(2, 2);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(553, 45);
            this.panel5.TabIndex = 1;
            // 
            // nudDiscreteDataStartingAddress
            // 
            this.nudDiscreteDataStartingAddress.Location = new System.Drawing.Point(110, 12);
            this.nudDiscreteDataStartingAddress.Maximum = new decimal(new int[] {
            53383,
            0,
            0,
            0});
            this.nudDiscreteDataStartingAddress.Name = "nudDiscreteDataStartingAddress";
            this.nudDiscreteDataStartingAddress.Size = new System.Drawing.Size(60, 20);
            this.nudDiscreteDataStartingAddress.TabIndex = 1;
            this.nudDiscreteDataStartingAddress.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.nudDiscreteDataStartingAddress.ValueChanged += new System.EventHandler(this.nudDiscreteDataStartingAddress_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 14);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(97, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Начальный адрес";
            // 
            // tpData
            // 
            this.tpData.Controls.Add(this.panel7);
            this.tpData.Controls.Add(this.panel6);
            this.tpData.Location = new System.Drawing.Point(4, 22);
            this.tpData.Name = "tpData";
            this.tpData.Padding = new System.Windows.Forms.Padding(3);
            this.tpData.Size = new System.Drawing.Size(563, 533);
            this.tpData.TabIndex = 2;
            this.tpData.Text = "Данные опроса";
            this.tpData.UseVisualStyleBackColor = true;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.dgvMeasurements);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(3, 48);
            this.panel7.Name = "panel7";
            this.panel7.Padding = new System.Windows.Forms.Padding(2);
            this.panel7.Size = new System.Drawing.Size(557, 482);
            this.panel7.TabIndex = 0;
            // 
            // dgvMeasurements
            // 
            this.dgvMeasurements.AllowUserToAddRows = false;
            this.dgvMeasurements.AllowUserToDeleteRows = false;
            this.dgvMeasurements.AllowUserToOrderColumns = true;
            this.dgvMeasurements.AllowUserToResizeRows = false;
            this.dgvMeasurements.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvMeasurements.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvMeasurements.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvMeasurements.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMeasurements.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4,
            this.Column5});
            this.dgvMeasurements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvMeasurements.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvMeasurements.Location = new System.Drawing.Point(2, 2);
            this.dgvMeasurements.Name = "dgvMeasurements";
            this.dgvMeasurements.ReadOnly = true;
            this.dgvMeasurements.RowHeadersVisible = false;
            this.dgvMeasurements.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvMeasurements.Size = new System.Drawing.Size(553, 478);
            this.dgvMeasurements.StandardTab = true;
            this.dgvMeasurements.TabIndex = 0;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column1.HeaderText = "Физическая величина";
            this.Column1.MinimumWidth = 130;
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column1.Width = 130;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column2.HeaderText = "Быстр.";
            this.Column2.MinimumWidth = 65;
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column2.Width = 78;
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column3.HeaderText = "Усредн.";
            this.Column3.MinimumWidth = 70;
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column3.Width = 77;
            // 
            // Column4
            // 
            this.Column4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column4.HeaderText = "Быстр. (осн.\u00A0гарм.)";
            this.Column4.MinimumWidth = 110;
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            this.Column4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column4.Width = 110;
            // 
            // Column5
            // 
            this.Column5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column5.HeaderText = "Усредн. (осн.\u00A0гарм.)";
            this.Column5.MinimumWidth = 115;
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            this.Column5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column5.Width = 115;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.tableLayoutPanel1);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel6.Location = new System.Drawing.Point(3, 3);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(557, 45);
            this.panel6.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanel1.Controls.Add(this.lDiscrete1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lDiscrete2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lDiscrete3, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.lDiscrete4, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.lDiscrete5, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.lDiscrete6, 5, 1);
            this.tableLayoutPanel1.Controls.Add(this.pbDiscrete1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.pbDiscrete2, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.pbDiscrete3, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.pbDiscrete4, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.pbDiscrete5, 4, 2);
            this.tableLayoutPanel1.Controls.Add(this.pbDiscrete6, 5, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(257, 45);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lDiscrete1
            // 
            this.lDiscrete1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lDiscrete1.Location = new System.Drawing.Point(3, 4);
            this.lDiscrete1.Name = "lDiscrete1";
            this.lDiscrete1.Size = new System.Drawing.Size(36, 14);
            this.lDiscrete1.TabIndex = 0;
            this.lDiscrete1.Text = "ТС1";
            this.lDiscrete1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lDiscrete2
            // 
            this.lDiscrete2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lDiscrete2.Location = new System.Drawing.Point(45, 4);
            this.lDiscrete2.Name = "lDiscrete2";
            this.lDiscrete2.Size = new System.Drawing.Size(36, 14);
            this.lDiscrete2.TabIndex = 0;
            this.lDiscrete2.Text = "ТС2";
            this.lDiscrete2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lDiscrete3
            // 
            this.lDiscrete3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lDiscrete3.Location = new System.Drawing.Point(87, 4);
            this.lDiscrete3.Name = "lDiscrete3";
            this.lDiscrete3.Size = new System.Drawing.Size(36, 14);
            this.lDiscrete3.TabIndex = 0;
            this.lDiscrete3.Text = "ТС3";
            this.lDiscrete3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lDiscrete4
            // 
            this.lDiscrete4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lDiscrete4.Location = new System.Drawing.Point(129, 4);
            this.lDiscrete4.Name = "lDiscrete4";
            this.lDiscrete4.Size = new System.Drawing.Size(36, 14);
            this.lDiscrete4.TabIndex = 0;
            this.lDiscrete4.Text = "ТС4";
            this.lDiscrete4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lDiscrete5
            // 
            this.lDiscrete5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lDiscrete5.Location = new System.Drawing.Point(171, 4);
            this.lDiscrete5.Name = "lDiscrete5";
            this.lDiscrete5.Size = new System.Drawing.Size(36, 14);
            this.lDiscrete5.TabIndex = 0;
            this.lDiscrete5.Text = "ТС5";
            this.lDiscrete5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lDiscrete6
            // 
            this.lDiscrete6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lDiscrete6.Location = new System.Drawing.Point(213, 4);
            this.lDiscrete6.Name = "lDiscrete6";
            this.lDiscrete6.Size = new System.Drawing.Size(41, 14);
            this.lDiscrete6.TabIndex = 0;
            this.lDiscrete6.Text = "ТС6";
            this.lDiscrete6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbDiscrete1
            // 
            this.pbDiscrete1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbDiscrete1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbDiscrete1.Image = global::SM120Configurator.Properties.Resources.discrete_na;
            this.pbDiscrete1.Location = new System.Drawing.Point(3, 21);
            this.pbDiscrete1.Name = "pbDiscrete1";
            this.pbDiscrete1.Size = new System.Drawing.Size(36, 16);
            this.pbDiscrete1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbDiscrete1.TabIndex = 1;
            this.pbDiscrete1.TabStop = false;
            // 
            // pbDiscrete2
            // 
            this.pbDiscrete2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbDiscrete2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbDiscrete2.Image = global::SM120Configurator.Properties.Resources.discrete_na;
            this.pbDiscrete2.Location = new System.Drawing.Point(45, 21);
            this.pbDiscrete2.Name = "pbDiscrete2";
            this.pbDiscrete2.Size = new System.Drawing.Size(36, 16);
            this.pbDiscrete2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbDiscrete2.TabIndex = 1;
            this.pbDiscrete2.TabStop = false;
            // 
            // pbDiscrete3
            // 
            this.pbDiscrete3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbDiscrete3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbDiscrete3.Image = global::SM120Configurator.Properties.Resources.discrete_na;
            this.pbDiscrete3.Location = new System.Drawing.Point(87, 21);
            this.pbDiscrete3.Name = "pbDiscrete3";
            this.pbDiscrete3.Size = new System.Drawing.Size(36, 16);
            this.pbDiscrete3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbDiscrete3.TabIndex = 1;
            this.pbDiscrete3.TabStop = false;
            // 
            // pbDiscrete4
            // 
            this.pbDiscrete4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbDiscrete4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbDiscrete4.Image = global::SM120Configurator.Properties.Resources.discrete_na;
            this.pbDiscrete4.Location = new System.Drawing.Point(129, 21);
            this.pbDiscrete4.Name = "pbDiscrete4";
            this.pbDiscrete4.Size = new System.Drawing.Size(36, 16);
            this.pbDiscrete4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbDiscrete4.TabIndex = 1;
            this.pbDiscrete4.TabStop = false;
            // 
            // pbDiscrete5
            // 
            this.pbDiscrete5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbDiscrete5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbDiscrete5.Image = global::SM120Configurator.Properties.Resources.discrete_na;
            this.pbDiscrete5.Location = new System.Drawing.Point(171, 21);
            this.pbDiscrete5.Name = "pbDiscrete5";
            this.pbDiscrete5.Size = new System.Drawing.Size(36, 16);
            this.pbDiscrete5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbDiscrete5.TabIndex = 1;
            this.pbDiscrete5.TabStop = false;
            // 
            // pbDiscrete6
            // 
            this.pbDiscrete6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbDiscrete6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbDiscrete6.Image = global::SM120Configurator.Properties.Resources.discrete_na;
            this.pbDiscrete6.Location = new System.Drawing.Point(213, 21);
            this.pbDiscrete6.Name = "pbDiscrete6";
            this.pbDiscrete6.Size = new System.Drawing.Size(41, 16);
            this.pbDiscrete6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbDiscrete6.TabIndex = 1;
            this.pbDiscrete6.TabStop = false;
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
            // MainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(770, 609);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pButtons);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.statusStrip);
            this.MainMenuStrip = this.menuStrip;
            this.MinimumSize = new System.Drawing.Size(786, 475);
            this.Name = "MainForm";
            this.Text = "Конфигуратор ЩМ120";
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.nudAddress)).EndInit();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.pButtons.ResumeLayout(false);
            this.pControls.ResumeLayout(false);
            this.pControls.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tpMeasurementConfig.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusStartingAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPeriodicalModbusEndingAddress)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVoltageCoefficient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurrentCoefficient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMeasurementDataStartingAddress)).EndInit();
            this.tpDiscretesConfig.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDiscreteDataStartingAddress)).EndInit();
            this.tpData.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMeasurements)).EndInit();
            this.panel6.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbDiscrete1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDiscrete2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDiscrete3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDiscrete4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDiscrete5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDiscrete6)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.NumericUpDown nudAddress;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cmbBaudRate;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cmbPortName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.MenuStrip menuStrip;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.Panel pButtons;
		private System.Windows.Forms.Button btnMoveUp;
		private System.Windows.Forms.Button btnMoveDown;
		private System.Windows.Forms.Button btnWrite;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnDuplicate;
		private System.Windows.Forms.Button btnRead;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tpMeasurementConfig;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.NumericUpDown nudMeasurementDataStartingAddress;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TabPage tpDiscretesConfig;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.NumericUpDown nudDiscreteDataStartingAddress;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ToolStripMenuItem miFile;
		private System.Windows.Forms.ToolStripMenuItem miOpen;
		private System.Windows.Forms.ToolStripMenuItem miSave;
		private System.Windows.Forms.ToolStripMenuItem miExit;
		private System.Windows.Forms.ToolStripMenuItem miHelp;
		private System.Windows.Forms.ToolStripMenuItem miAbout;
		private System.Windows.Forms.Button btnChangeBaudRateOrAddress;
		private SolvoZa.ListViewEx lvMeasurementRegisterAddressConfiguration;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private SolvoZa.ListViewEx lvDiscreteRegisterAddressConfiguration;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ToolStripStatusLabel lStatus;
		private System.Windows.Forms.ToolStripMenuItem miRestore;
		private System.Windows.Forms.NumericUpDown nudVoltageCoefficient;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown nudCurrentCoefficient;
		private System.Windows.Forms.ToolStripProgressBar progressBar;
		private System.Windows.Forms.ToolStripStatusLabel lProgress;
		private System.Windows.Forms.Panel pControls;
		private System.Windows.Forms.TabPage tpData;
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.DataGridView dgvMeasurements;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label lDiscrete1;
		private System.Windows.Forms.Label lDiscrete2;
		private System.Windows.Forms.Label lDiscrete3;
		private System.Windows.Forms.Label lDiscrete4;
		private System.Windows.Forms.Label lDiscrete5;
		private System.Windows.Forms.Label lDiscrete6;
		private System.Windows.Forms.PictureBox pbDiscrete1;
		private System.Windows.Forms.PictureBox pbDiscrete2;
		private System.Windows.Forms.PictureBox pbDiscrete3;
		private System.Windows.Forms.PictureBox pbDiscrete4;
		private System.Windows.Forms.PictureBox pbDiscrete5;
		private System.Windows.Forms.PictureBox pbDiscrete6;
		private System.Windows.Forms.Button btnStartDataDemand;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column5;
		private System.Windows.Forms.NumericUpDown nudPeriodicalModbusStartingAddress;
		private System.Windows.Forms.NumericUpDown nudPeriodicalModbusEndingAddress;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Panel panel8;
		private System.Windows.Forms.CheckBox chbPeriodicalModbus;
		private System.Windows.Forms.NumericUpDown nudPeriodicalModbusInterval;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem miDefault;
		private System.Windows.Forms.ToolStripMenuItem miIndicatorCompatible;

	}
}
