namespace EnipConfigurator
{
    partial class PortConfigurationDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.gbPort1 = new System.Windows.Forms.GroupBox();
            this.gbPort2 = new System.Windows.Forms.GroupBox();
            this.nudAddress1 = new System.Windows.Forms.NumericUpDown();
            this.cmbBaudRate1 = new System.Windows.Forms.ComboBox();
            this.cmbProtocol1 = new System.Windows.Forms.ComboBox();
            this.nudAddress2 = new System.Windows.Forms.NumericUpDown();
            this.cmbBaudRate2 = new System.Windows.Forms.ComboBox();
            this.cmbProtocol2 = new System.Windows.Forms.ComboBox();
            this.lStatus = new System.Windows.Forms.Label();
            this.btnWrite = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            System.Windows.Forms.Label label11 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label12 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label13 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label21 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label22 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label23 = new System.Windows.Forms.Label();
            this.gbPort1.SuspendLayout();
            this.gbPort2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAddress1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAddress2)).BeginInit();
            this.SuspendLayout();
            // 
            // gbPort1
            // 
            this.gbPort1.Controls.Add(label11);
            this.gbPort1.Controls.Add(label12);
            this.gbPort1.Controls.Add(label13);
            this.gbPort1.Controls.Add(this.nudAddress1);
            this.gbPort1.Controls.Add(this.cmbBaudRate1);
            this.gbPort1.Controls.Add(this.cmbProtocol1);
            this.gbPort1.Enabled = false;
            this.gbPort1.Location = new System.Drawing.Point(12, 12);
            this.gbPort1.Name = "gbPort1";
            this.gbPort1.Size = new System.Drawing.Size(200, 105);
            this.gbPort1.TabIndex = 0;
            this.gbPort1.TabStop = false;
            this.gbPort1.Text = "Порт 1";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(12, 22);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(38, 13);
            label11.Text = "Адрес";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(12, 48);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(55, 13);
            label12.Text = "Скорость";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new System.Drawing.Point(12, 75);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(59, 13);
            label13.Text = "Протокол";
            // 
            // nudAddress1
            // 
            this.nudAddress1.Location = new System.Drawing.Point(90, 20);
            this.nudAddress1.Maximum = new decimal(new int[] {
            253,
            0,
            0,
            0});
            this.nudAddress1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAddress1.Name = "nudAddress1";
            this.nudAddress1.Size = new System.Drawing.Size(95, 20);
            this.nudAddress1.TabIndex = 0;
            this.nudAddress1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cmbBaudRate1
            // 
            this.cmbBaudRate1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBaudRate1.FormattingEnabled = true;
            this.cmbBaudRate1.Items.AddRange(new object[] {
            38400,
            19200,
            9600,
            4800,
            2400,
            1200});
            this.cmbBaudRate1.Location = new System.Drawing.Point(90, 45);
            this.cmbBaudRate1.Name = "cmbBaudRate1";
            this.cmbBaudRate1.Size = new System.Drawing.Size(95, 21);
            this.cmbBaudRate1.TabIndex = 1;
            // 
            // cmbProtocol1
            // 
            this.cmbProtocol1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProtocol1.FormattingEnabled = true;
            this.cmbProtocol1.Items.AddRange(new object[] {
            "FT3",
            "Modbus"});
            this.cmbProtocol1.Location = new System.Drawing.Point(90, 72);
            this.cmbProtocol1.Name = "cmbProtocol1";
            this.cmbProtocol1.Size = new System.Drawing.Size(95, 21);
            this.cmbProtocol1.TabIndex = 2;
            // 
            // gbPort2
            // 
            this.gbPort2.Controls.Add(label21);
            this.gbPort2.Controls.Add(label22);
            this.gbPort2.Controls.Add(label23);
            this.gbPort2.Controls.Add(this.nudAddress2);
            this.gbPort2.Controls.Add(this.cmbBaudRate2);
            this.gbPort2.Controls.Add(this.cmbProtocol2);
            this.gbPort2.Enabled = false;
            this.gbPort2.Location = new System.Drawing.Point(218, 12);
            this.gbPort2.Name = "gbPort2";
            this.gbPort2.Size = new System.Drawing.Size(200, 105);
            this.gbPort2.TabIndex = 1;
            this.gbPort2.TabStop = false;
            this.gbPort2.Text = "Порт 2";
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new System.Drawing.Point(12, 22);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(38, 13);
            label21.Text = "Адрес";
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new System.Drawing.Point(12, 48);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(55, 13);
            label22.Text = "Скорость";
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Location = new System.Drawing.Point(12, 75);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(59, 13);
            label23.Text = "Протокол";
            // 
            // nudAddress2
            // 
            this.nudAddress2.Location = new System.Drawing.Point(90, 20);
            this.nudAddress2.Maximum = new decimal(new int[] {
            253,
            0,
            0,
            0});
            this.nudAddress2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAddress2.Name = "nudAddress2";
            this.nudAddress2.Size = new System.Drawing.Size(95, 20);
            this.nudAddress2.TabIndex = 0;
            this.nudAddress2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cmbBaudRate2
            // 
            this.cmbBaudRate2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBaudRate2.FormattingEnabled = true;
            this.cmbBaudRate2.Items.AddRange(new object[] {
            38400,
            19200,
            9600,
            4800,
            2400,
            1200});
            this.cmbBaudRate2.Location = new System.Drawing.Point(90, 45);
            this.cmbBaudRate2.Name = "cmbBaudRate2";
            this.cmbBaudRate2.Size = new System.Drawing.Size(95, 21);
            this.cmbBaudRate2.TabIndex = 1;
            // 
            // cmbProtocol2
            // 
            this.cmbProtocol2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProtocol2.FormattingEnabled = true;
            this.cmbProtocol2.Items.AddRange(new object[] {
            "FT3",
            "Modbus"});
            this.cmbProtocol2.Location = new System.Drawing.Point(90, 72);
            this.cmbProtocol2.Name = "cmbProtocol2";
            this.cmbProtocol2.Size = new System.Drawing.Size(95, 21);
            this.cmbProtocol2.TabIndex = 2;
            // 
            // lStatus
            // 
            this.lStatus.Location = new System.Drawing.Point(9, 123);
            this.lStatus.Name = "lStatus";
            this.lStatus.Size = new System.Drawing.Size(409, 27);
            this.lStatus.TabIndex = 4;
            this.lStatus.Text = "Подключение к служебному порту...";
            this.lStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnWrite
            // 
            this.btnWrite.Enabled = false;
            this.btnWrite.Location = new System.Drawing.Point(238, 156);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(87, 24);
            this.btnWrite.TabIndex = 2;
            this.btnWrite.Text = "Записать";
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(331, 156);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(87, 24);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Закрыть";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // PortConfigurationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(430, 192);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnWrite);
            this.Controls.Add(this.lStatus);
            this.Controls.Add(this.gbPort2);
            this.Controls.Add(this.gbPort1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PortConfigurationDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Конфигурация портов 1 и 2";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PortConfigurationDialog_FormClosing);
            this.Load += new System.EventHandler(this.PortConfigurationDialog_Load);
            this.gbPort1.ResumeLayout(false);
            this.gbPort1.PerformLayout();
            this.gbPort2.ResumeLayout(false);
            this.gbPort2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAddress1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAddress2)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox gbPort1;
        private System.Windows.Forms.GroupBox gbPort2;
        private System.Windows.Forms.NumericUpDown nudAddress1;
        private System.Windows.Forms.ComboBox cmbBaudRate1;
        private System.Windows.Forms.ComboBox cmbProtocol1;
        private System.Windows.Forms.NumericUpDown nudAddress2;
        private System.Windows.Forms.ComboBox cmbBaudRate2;
        private System.Windows.Forms.ComboBox cmbProtocol2;
        private System.Windows.Forms.Label lStatus;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.Button btnClose;
    }
}
