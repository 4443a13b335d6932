namespace EnipConfigurator
{
    partial class FT3SpecialsDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.gbMask = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.rbMaskSlow = new System.Windows.Forms.RadioButton();
            this.rbMaskFast = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmbSyncPort = new System.Windows.Forms.ComboBox();
            this.nudFixationPeriod = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRead = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnWrite = new System.Windows.Forms.Button();
            this.gbMask.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFixationPeriod)).BeginInit();
            this.SuspendLayout();
            // 
            // gbMask
            // 
            this.gbMask.Controls.Add(this.label4);
            this.gbMask.Controls.Add(this.rbMaskSlow);
            this.gbMask.Controls.Add(this.rbMaskFast);
            this.gbMask.Location = new System.Drawing.Point(12, 12);
            this.gbMask.Name = "gbMask";
            this.gbMask.Size = new System.Drawing.Size(314, 88);
            this.gbMask.TabIndex = 0;
            this.gbMask.TabStop = false;
            this.gbMask.Text = "Последовательность значений в маске";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(210, 23);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(87, 26);
            this.label4.TabIndex = 2;
            this.label4.Text = "Маска, 4 байта:\r\nXX XX YY YY";
            // 
            // rbMaskSlow
            // 
            this.rbMaskSlow.AutoSize = true;
            this.rbMaskSlow.Location = new System.Drawing.Point(24, 52);
            this.rbMaskSlow.Name = "rbMaskSlow";
            this.rbMaskSlow.Size = new System.Drawing.Size(175, 17);
            this.rbMaskSlow.TabIndex = 1;
            this.rbMaskSlow.Text = "X - усредненные, Y - быстрые";
            this.rbMaskSlow.UseVisualStyleBackColor = true;
            // 
            // rbMaskFast
            // 
            this.rbMaskFast.AutoSize = true;
            this.rbMaskFast.Checked = true;
            this.rbMaskFast.Location = new System.Drawing.Point(24, 29);
            this.rbMaskFast.Name = "rbMaskFast";
            this.rbMaskFast.Size = new System.Drawing.Size(175, 17);
            this.rbMaskFast.TabIndex = 0;
            this.rbMaskFast.TabStop = true;
            this.rbMaskFast.Text = "X - быстрые, Y - усредненные";
            this.rbMaskFast.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmbSyncPort);
            this.groupBox2.Controls.Add(this.nudFixationPeriod);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(12, 106);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(314, 88);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Прочее";
            // 
            // cmbSyncPort
            // 
            this.cmbSyncPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSyncPort.FormattingEnabled = true;
            this.cmbSyncPort.Location = new System.Drawing.Point(213, 52);
            this.cmbSyncPort.Name = "cmbSyncPort";
            this.cmbSyncPort.Size = new System.Drawing.Size(84, 21);
            this.cmbSyncPort.TabIndex = 3;
            // 
            // nudFixationPeriod
            // 
            this.nudFixationPeriod.Location = new System.Drawing.Point(213, 26);
            this.nudFixationPeriod.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudFixationPeriod.Name = "nudFixationPeriod";
            this.nudFixationPeriod.Size = new System.Drawing.Size(84, 20);
            this.nudFixationPeriod.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(27, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Порт синхронизации";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(27, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(160, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Период фиксации значений, с";
            // 
            // btnRead
            // 
            this.btnRead.Location = new System.Drawing.Point(18, 203);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(97, 24);
            this.btnRead.TabIndex = 2;
            this.btnRead.Text = "Прочитать";
            this.btnRead.UseVisualStyleBackColor = true;
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(224, 203);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(97, 24);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Закрыть";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnWrite
            // 
            this.btnWrite.Location = new System.Drawing.Point(121, 203);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(97, 24);
            this.btnWrite.TabIndex = 2;
            this.btnWrite.Text = "Записать";
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // FT3SpecialsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(338, 237);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnWrite);
            this.Controls.Add(this.btnRead);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.gbMask);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FT3SpecialsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Особые функции";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FT3SpecialsDialog_FormClosing);
            this.gbMask.ResumeLayout(false);
            this.gbMask.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFixationPeriod)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbMask;
        private System.Windows.Forms.RadioButton rbMaskSlow;
        private System.Windows.Forms.RadioButton rbMaskFast;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox cmbSyncPort;
        private System.Windows.Forms.NumericUpDown nudFixationPeriod;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.Label label4;
    }
}
