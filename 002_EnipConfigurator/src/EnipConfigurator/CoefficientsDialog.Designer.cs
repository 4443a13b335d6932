namespace EnipConfigurator
{
    partial class CoefficientsDialog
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
            this.nudCurrentCoefficient = new System.Windows.Forms.NumericUpDown();
            this.nudVoltageCoefficient = new System.Windows.Forms.NumericUpDown();
            this.btnRead = new System.Windows.Forms.Button();
            this.btnWrite = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lStatus = new SolvoZa.StatusLabel();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurrentCoefficient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVoltageCoefficient)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 14);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(190, 13);
            label1.TabIndex = 0;
            label1.Text = "Коэффициент трансформации по току:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 40);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(226, 13);
            label2.TabIndex = 2;
            label2.Text = "Коэффициент трансформации по напряжению:";
            // 
            // nudCurrentCoefficient
            // 
            this.nudCurrentCoefficient.Location = new System.Drawing.Point(250, 12);
            this.nudCurrentCoefficient.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nudCurrentCoefficient.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudCurrentCoefficient.Name = "nudCurrentCoefficient";
            this.nudCurrentCoefficient.Size = new System.Drawing.Size(80, 20);
            this.nudCurrentCoefficient.TabIndex = 1;
            this.nudCurrentCoefficient.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // nudVoltageCoefficient
            // 
            this.nudVoltageCoefficient.Location = new System.Drawing.Point(250, 38);
            this.nudVoltageCoefficient.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nudVoltageCoefficient.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudVoltageCoefficient.Name = "nudVoltageCoefficient";
            this.nudVoltageCoefficient.Size = new System.Drawing.Size(80, 20);
            this.nudVoltageCoefficient.TabIndex = 3;
            this.nudVoltageCoefficient.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // btnRead
            // 
            this.btnRead.Location = new System.Drawing.Point(57, 74);
            this.btnRead.Margin = new System.Windows.Forms.Padding(3, 6, 3, 10);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(87, 24);
            this.btnRead.TabIndex = 4;
            this.btnRead.Text = "Прочитать";
            this.btnRead.UseVisualStyleBackColor = true;
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // btnWrite
            // 
            this.btnWrite.Location = new System.Drawing.Point(150, 74);
            this.btnWrite.Margin = new System.Windows.Forms.Padding(3, 6, 3, 10);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(87, 24);
            this.btnWrite.TabIndex = 5;
            this.btnWrite.Text = "Записать";
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(243, 74);
            this.btnClose.Margin = new System.Windows.Forms.Padding(3, 6, 3, 10);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(87, 24);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Закрыть";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.Color.Transparent;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 110);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.statusStrip1.Size = new System.Drawing.Size(342, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lStatus
            // 
            this.lStatus.Name = "lStatus";
            this.lStatus.Padding = new System.Windows.Forms.Padding(0);
            this.lStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // CoefficientsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(342, 132);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnWrite);
            this.Controls.Add(this.btnRead);
            this.Controls.Add(this.nudVoltageCoefficient);
            this.Controls.Add(label2);
            this.Controls.Add(this.nudCurrentCoefficient);
            this.Controls.Add(label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CoefficientsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Коэффициенты трансформации";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CoefficientsDialog_FormClosing);
            this.Load += new System.EventHandler(this.CoefficientsDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudCurrentCoefficient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVoltageCoefficient)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.NumericUpDown nudCurrentCoefficient;
        private System.Windows.Forms.NumericUpDown nudVoltageCoefficient;
        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private SolvoZa.StatusLabel lStatus;
    }
}
