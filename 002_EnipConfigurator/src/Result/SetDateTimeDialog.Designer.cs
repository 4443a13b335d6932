namespace EnipConfigurator
{
    partial class SetDateTimeDialog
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
            this.lCurrentDateTime = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnWrite = new System.Windows.Forms.Button();
            this.dtpDateTime = new System.Windows.Forms.DateTimePicker();
            this.rbSystem = new System.Windows.Forms.RadioButton();
            this.rbCustom = new System.Windows.Forms.RadioButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lStatus = new SolvoZa.StatusLabel();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(12, 126);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(61, 13);
            label3.TabIndex = 8;
            label3.Text = "Внимание!";
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(13, 147);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(264, 46);
            label4.TabIndex = 9;
            label4.Text = "Установка даты и времени производится только по Порту 2, при этом ЭНИП принимает зимнее время.";
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(13, 193);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(264, 58);
            label5.TabIndex = 10;
            label5.Text = "ЭНИП Конфигуратор не рекомендуется использовать в целях синхронизации, так как при записи могут возникнуть отклонения порядка секунды.";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(102, 13);
            label1.TabIndex = 0;
            label1.Text = "Текущее значение";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 49);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(118, 13);
            label2.TabIndex = 2;
            label2.Text = "Значение для записи:";
            // 
            // lCurrentDateTime
            // 
            this.lCurrentDateTime.AutoSize = true;
            this.lCurrentDateTime.Location = new System.Drawing.Point(123, 9);
            this.lCurrentDateTime.Name = "lCurrentDateTime";
            this.lCurrentDateTime.Size = new System.Drawing.Size(13, 13);
            this.lCurrentDateTime.TabIndex = 1;
            this.lCurrentDateTime.Text = "?";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(142, 260);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 10);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 24);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Закрыть";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnWrite
            // 
            this.btnWrite.Location = new System.Drawing.Point(49, 260);
            this.btnWrite.Margin = new System.Windows.Forms.Padding(3, 6, 3, 10);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(87, 24);
            this.btnWrite.TabIndex = 6;
            this.btnWrite.Text = "Установить";
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // dtpDateTime
            // 
            this.dtpDateTime.CustomFormat = "dd.MM.yyyy HH:mm:ss";
            this.dtpDateTime.Enabled = false;
            this.dtpDateTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDateTime.Location = new System.Drawing.Point(103, 91);
            this.dtpDateTime.MinDate = new System.DateTime(2008, 1, 1, 0, 0, 0, 0);
            this.dtpDateTime.Name = "dtpDateTime";
            this.dtpDateTime.ShowUpDown = true;
            this.dtpDateTime.Size = new System.Drawing.Size(139, 20);
            this.dtpDateTime.TabIndex = 5;
            // 
            // rbSystem
            // 
            this.rbSystem.AutoSize = true;
            this.rbSystem.Checked = true;
            this.rbSystem.Location = new System.Drawing.Point(26, 68);
            this.rbSystem.Name = "rbSystem";
            this.rbSystem.Size = new System.Drawing.Size(110, 17);
            this.rbSystem.TabIndex = 3;
            this.rbSystem.TabStop = true;
            this.rbSystem.Text = "дата и время ОС";
            this.rbSystem.UseVisualStyleBackColor = true;
            this.rbSystem.CheckedChanged += new System.EventHandler(this.rbSystem_CheckedChanged);
            // 
            // rbCustom
            // 
            this.rbCustom.AutoSize = true;
            this.rbCustom.Location = new System.Drawing.Point(26, 91);
            this.rbCustom.Name = "rbCustom";
            this.rbCustom.Size = new System.Drawing.Size(76, 17);
            this.rbCustom.TabIndex = 4;
            this.rbCustom.Text = "заданное:";
            this.rbCustom.UseVisualStyleBackColor = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.Color.Transparent;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 293);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.statusStrip1.Size = new System.Drawing.Size(294, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 11;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lStatus
            // 
            this.lStatus.Name = "lStatus";
            this.lStatus.Padding = new System.Windows.Forms.Padding(0);
            this.lStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // SetDateTimeDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(294, 315);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.rbCustom);
            this.Controls.Add(this.rbSystem);
            this.Controls.Add(this.dtpDateTime);
            this.Controls.Add(label5);
            this.Controls.Add(label4);
            this.Controls.Add(label3);
            this.Controls.Add(this.lCurrentDateTime);
            this.Controls.Add(label1);
            this.Controls.Add(label2);
            this.Controls.Add(this.btnWrite);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetDateTimeDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Дата и время";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WriteCoefficientsDialog_FormClosing);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.DateTimePicker dtpDateTime;
        private System.Windows.Forms.RadioButton rbSystem;
        private System.Windows.Forms.RadioButton rbCustom;
        private System.Windows.Forms.Label lCurrentDateTime;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private SolvoZa.StatusLabel lStatus;
    }
}
