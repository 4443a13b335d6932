namespace EnipConfigurator
{
    partial class CoefficientsCalculator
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
            this.gbCurrent = new System.Windows.Forms.GroupBox();
            this.gbVoltage = new System.Windows.Forms.GroupBox();
            this.nudPrimaryCurrent = new System.Windows.Forms.NumericUpDown();
            this.nudSecondaryCurrent = new System.Windows.Forms.NumericUpDown();
            this.nudPrimaryVoltage = new System.Windows.Forms.NumericUpDown();
            this.nudSecondaryVoltage = new System.Windows.Forms.NumericUpDown();
            this.cmbResolution = new System.Windows.Forms.ComboBox();
            this.lCurrentCoefficient = new System.Windows.Forms.Label();
            this.lVoltageCoefficient = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            this.gbCurrent.SuspendLayout();
            this.gbVoltage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrimaryCurrent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSecondaryCurrent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrimaryVoltage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSecondaryVoltage)).BeginInit();
            this.SuspendLayout();
            // 
            // gbCurrent
            // 
            this.gbCurrent.Controls.Add(label1);
            this.gbCurrent.Controls.Add(label2);
            this.gbCurrent.Controls.Add(this.nudPrimaryCurrent);
            this.gbCurrent.Controls.Add(this.nudSecondaryCurrent);
            this.gbCurrent.Location = new System.Drawing.Point(12, 12);
            this.gbCurrent.Name = "gbCurrent";
            this.gbCurrent.Size = new System.Drawing.Size(290, 74);
            this.gbCurrent.TabIndex = 0;
            this.gbCurrent.TabStop = false;
            this.gbCurrent.Text = "Трансформатор тока";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(15, 22);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(140, 13);
            label1.Text = "Первичный ток, А";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(15, 48);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(140, 13);
            label2.Text = "Вторичный ток, А";
            // 
            // nudPrimaryCurrent
            // 
            this.nudPrimaryCurrent.DecimalPlaces = 2;
            this.nudPrimaryCurrent.Location = new System.Drawing.Point(175, 20);
            this.nudPrimaryCurrent.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.nudPrimaryCurrent.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudPrimaryCurrent.Name = "nudPrimaryCurrent";
            this.nudPrimaryCurrent.Size = new System.Drawing.Size(100, 20);
            this.nudPrimaryCurrent.TabIndex = 0;
            this.nudPrimaryCurrent.ThousandsSeparator = true;
            this.nudPrimaryCurrent.ValueChanged += new System.EventHandler(this.UpdateCoefficients);
            // 
            // nudSecondaryCurrent
            // 
            this.nudSecondaryCurrent.DecimalPlaces = 2;
            this.nudSecondaryCurrent.Location = new System.Drawing.Point(175, 46);
            this.nudSecondaryCurrent.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudSecondaryCurrent.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudSecondaryCurrent.Name = "nudSecondaryCurrent";
            this.nudSecondaryCurrent.Size = new System.Drawing.Size(100, 20);
            this.nudSecondaryCurrent.TabIndex = 1;
            this.nudSecondaryCurrent.ThousandsSeparator = true;
            this.nudSecondaryCurrent.ValueChanged += new System.EventHandler(this.UpdateCoefficients);
            // 
            // gbVoltage
            // 
            this.gbVoltage.Controls.Add(label3);
            this.gbVoltage.Controls.Add(label4);
            this.gbVoltage.Controls.Add(this.nudPrimaryVoltage);
            this.gbVoltage.Controls.Add(this.nudSecondaryVoltage);
            this.gbVoltage.Location = new System.Drawing.Point(12, 92);
            this.gbVoltage.Name = "gbVoltage";
            this.gbVoltage.Size = new System.Drawing.Size(290, 74);
            this.gbVoltage.TabIndex = 1;
            this.gbVoltage.TabStop = false;
            this.gbVoltage.Text = "Трансформатор напряжения (линейное)";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(15, 22);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(150, 13);
            label3.Text = "Первичное напряжение, В";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(15, 48);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(150, 13);
            label4.Text = "Вторичное напряжение, В";
            // 
            // nudPrimaryVoltage
            // 
            this.nudPrimaryVoltage.DecimalPlaces = 2;
            this.nudPrimaryVoltage.Location = new System.Drawing.Point(175, 20);
            this.nudPrimaryVoltage.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.nudPrimaryVoltage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudPrimaryVoltage.Name = "nudPrimaryVoltage";
            this.nudPrimaryVoltage.Size = new System.Drawing.Size(100, 20);
            this.nudPrimaryVoltage.TabIndex = 0;
            this.nudPrimaryVoltage.ThousandsSeparator = true;
            this.nudPrimaryVoltage.ValueChanged += new System.EventHandler(this.UpdateCoefficients);
            // 
            // nudSecondaryVoltage
            // 
            this.nudSecondaryVoltage.DecimalPlaces = 2;
            this.nudSecondaryVoltage.Location = new System.Drawing.Point(175, 46);
            this.nudSecondaryVoltage.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudSecondaryVoltage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudSecondaryVoltage.Name = "nudSecondaryVoltage";
            this.nudSecondaryVoltage.Size = new System.Drawing.Size(100, 20);
            this.nudSecondaryVoltage.TabIndex = 1;
            this.nudSecondaryVoltage.ThousandsSeparator = true;
            this.nudSecondaryVoltage.ValueChanged += new System.EventHandler(this.UpdateCoefficients);
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(15, 178);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(140, 13);
            label5.Text = "Номинал ЭНИП";
            // 
            // cmbResolution
            // 
            this.cmbResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbResolution.FormattingEnabled = true;
            this.cmbResolution.Location = new System.Drawing.Point(187, 175);
            this.cmbResolution.Name = "cmbResolution";
            this.cmbResolution.Size = new System.Drawing.Size(115, 21);
            this.cmbResolution.TabIndex = 2;
            this.cmbResolution.SelectedIndexChanged += new System.EventHandler(this.UpdateCoefficients);
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(15, 208);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(140, 13);
            label6.Text = "Коэффициент по току:";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(15, 230);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(140, 13);
            label7.Text = "Коэфф. по напряжению:";
            // 
            // lCurrentCoefficient
            // 
            this.lCurrentCoefficient.AutoSize = true;
            this.lCurrentCoefficient.Location = new System.Drawing.Point(187, 208);
            this.lCurrentCoefficient.Name = "lCurrentCoefficient";
            this.lCurrentCoefficient.Size = new System.Drawing.Size(13, 13);
            this.lCurrentCoefficient.Text = "1";
            // 
            // lVoltageCoefficient
            // 
            this.lVoltageCoefficient.AutoSize = true;
            this.lVoltageCoefficient.Location = new System.Drawing.Point(187, 230);
            this.lVoltageCoefficient.Name = "lVoltageCoefficient";
            this.lVoltageCoefficient.Size = new System.Drawing.Size(13, 13);
            this.lVoltageCoefficient.Text = "1";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(122, 258);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(87, 24);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(215, 258);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 24);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // CoefficientsCalculator
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(314, 294);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lVoltageCoefficient);
            this.Controls.Add(this.lCurrentCoefficient);
            this.Controls.Add(label7);
            this.Controls.Add(label6);
            this.Controls.Add(this.cmbResolution);
            this.Controls.Add(label5);
            this.Controls.Add(this.gbVoltage);
            this.Controls.Add(this.gbCurrent);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CoefficientsCalculator";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Калькулятор коэффициентов";
            this.gbCurrent.ResumeLayout(false);
            this.gbCurrent.PerformLayout();
            this.gbVoltage.ResumeLayout(false);
            this.gbVoltage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrimaryCurrent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSecondaryCurrent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrimaryVoltage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSecondaryVoltage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox gbCurrent;
        private System.Windows.Forms.GroupBox gbVoltage;
        private System.Windows.Forms.NumericUpDown nudPrimaryCurrent;
        private System.Windows.Forms.NumericUpDown nudSecondaryCurrent;
        private System.Windows.Forms.NumericUpDown nudPrimaryVoltage;
        private System.Windows.Forms.NumericUpDown nudSecondaryVoltage;
        private System.Windows.Forms.ComboBox cmbResolution;
        private System.Windows.Forms.Label lCurrentCoefficient;
        private System.Windows.Forms.Label lVoltageCoefficient;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
