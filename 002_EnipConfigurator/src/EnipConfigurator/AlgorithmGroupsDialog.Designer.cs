namespace EnipConfigurator
{
    partial class AlgorithmGroupsDialog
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
            this.gbC100 = new System.Windows.Forms.GroupBox();
            this.gbC101 = new System.Windows.Forms.GroupBox();
            this.chbGeneralC100 = new System.Windows.Forms.CheckBox();
            this.chbGroup1C100 = new System.Windows.Forms.CheckBox();
            this.chbGroup2C100 = new System.Windows.Forms.CheckBox();
            this.chbGroup3C100 = new System.Windows.Forms.CheckBox();
            this.chbGroup4C100 = new System.Windows.Forms.CheckBox();
            this.chbGroup5C100 = new System.Windows.Forms.CheckBox();
            this.chbGeneralC101 = new System.Windows.Forms.CheckBox();
            this.chbGroup1C101 = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbC100.SuspendLayout();
            this.gbC101.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbC100
            // 
            this.gbC100.Controls.Add(this.chbGeneralC100);
            this.gbC100.Controls.Add(this.chbGroup1C100);
            this.gbC100.Controls.Add(this.chbGroup2C100);
            this.gbC100.Controls.Add(this.chbGroup3C100);
            this.gbC100.Controls.Add(this.chbGroup4C100);
            this.gbC100.Controls.Add(this.chbGroup5C100);
            this.gbC100.Location = new System.Drawing.Point(12, 12);
            this.gbC100.Name = "gbC100";
            this.gbC100.Size = new System.Drawing.Size(150, 160);
            this.gbC100.TabIndex = 0;
            this.gbC100.TabStop = false;
            this.gbC100.Text = "Общий опрос (C100)";
            // 
            // gbC101
            // 
            this.gbC101.Controls.Add(this.chbGeneralC101);
            this.gbC101.Controls.Add(this.chbGroup1C101);
            this.gbC101.Location = new System.Drawing.Point(168, 12);
            this.gbC101.Name = "gbC101";
            this.gbC101.Size = new System.Drawing.Size(150, 160);
            this.gbC101.TabIndex = 1;
            this.gbC101.TabStop = false;
            this.gbC101.Text = "Опрос счётчиков (C101)";
            // 
            // chbGeneralC100
            // 
            this.chbGeneralC100.AutoSize = true;
            this.chbGeneralC100.Location = new System.Drawing.Point(15, 19);
            this.chbGeneralC100.Name = "chbGeneralC100";
            this.chbGeneralC100.Size = new System.Drawing.Size(80, 17);
            this.chbGeneralC100.TabIndex = 0;
            this.chbGeneralC100.Text = "Общий";
            this.chbGeneralC100.UseVisualStyleBackColor = true;
            // 
            // chbGroup1C100
            // 
            this.chbGroup1C100.AutoSize = true;
            this.chbGroup1C100.Location = new System.Drawing.Point(15, 42);
            this.chbGroup1C100.Name = "chbGroup1C100";
            this.chbGroup1C100.Size = new System.Drawing.Size(80, 17);
            this.chbGroup1C100.TabIndex = 1;
            this.chbGroup1C100.Text = "Группа 1";
            this.chbGroup1C100.UseVisualStyleBackColor = true;
            // 
            // chbGroup2C100
            // 
            this.chbGroup2C100.AutoSize = true;
            this.chbGroup2C100.Location = new System.Drawing.Point(15, 65);
            this.chbGroup2C100.Name = "chbGroup2C100";
            this.chbGroup2C100.Size = new System.Drawing.Size(80, 17);
            this.chbGroup2C100.TabIndex = 2;
            this.chbGroup2C100.Text = "Группа 2";
            this.chbGroup2C100.UseVisualStyleBackColor = true;
            // 
            // chbGroup3C100
            // 
            this.chbGroup3C100.AutoSize = true;
            this.chbGroup3C100.Location = new System.Drawing.Point(15, 88);
            this.chbGroup3C100.Name = "chbGroup3C100";
            this.chbGroup3C100.Size = new System.Drawing.Size(80, 17);
            this.chbGroup3C100.TabIndex = 3;
            this.chbGroup3C100.Text = "Группа 3";
            this.chbGroup3C100.UseVisualStyleBackColor = true;
            // 
            // chbGroup4C100
            // 
            this.chbGroup4C100.AutoSize = true;
            this.chbGroup4C100.Location = new System.Drawing.Point(15, 111);
            this.chbGroup4C100.Name = "chbGroup4C100";
            this.chbGroup4C100.Size = new System.Drawing.Size(80, 17);
            this.chbGroup4C100.TabIndex = 4;
            this.chbGroup4C100.Text = "Группа 4";
            this.chbGroup4C100.UseVisualStyleBackColor = true;
            // 
            // chbGroup5C100
            // 
            this.chbGroup5C100.AutoSize = true;
            this.chbGroup5C100.Location = new System.Drawing.Point(15, 134);
            this.chbGroup5C100.Name = "chbGroup5C100";
            this.chbGroup5C100.Size = new System.Drawing.Size(80, 17);
            this.chbGroup5C100.TabIndex = 5;
            this.chbGroup5C100.Text = "Группа 5";
            this.chbGroup5C100.UseVisualStyleBackColor = true;
            // 
            // chbGeneralC101
            // 
            this.chbGeneralC101.AutoSize = true;
            this.chbGeneralC101.Location = new System.Drawing.Point(15, 19);
            this.chbGeneralC101.Name = "chbGeneralC101";
            this.chbGeneralC101.Size = new System.Drawing.Size(80, 17);
            this.chbGeneralC101.TabIndex = 0;
            this.chbGeneralC101.Text = "Общий";
            this.chbGeneralC101.UseVisualStyleBackColor = true;
            // 
            // chbGroup1C101
            // 
            this.chbGroup1C101.AutoSize = true;
            this.chbGroup1C101.Location = new System.Drawing.Point(15, 42);
            this.chbGroup1C101.Name = "chbGroup1C101";
            this.chbGroup1C101.Size = new System.Drawing.Size(80, 17);
            this.chbGroup1C101.TabIndex = 1;
            this.chbGroup1C101.Text = "Группа 1";
            this.chbGroup1C101.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(138, 184);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(87, 24);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(231, 184);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // AlgorithmGroupsDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(330, 220);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.gbC101);
            this.Controls.Add(this.gbC100);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlgorithmGroupsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Группы опроса";
            this.gbC100.ResumeLayout(false);
            this.gbC100.PerformLayout();
            this.gbC101.ResumeLayout(false);
            this.gbC101.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox gbC100;
        private System.Windows.Forms.GroupBox gbC101;
        private System.Windows.Forms.CheckBox chbGeneralC100;
        private System.Windows.Forms.CheckBox chbGroup1C100;
        private System.Windows.Forms.CheckBox chbGroup2C100;
        private System.Windows.Forms.CheckBox chbGroup3C100;
        private System.Windows.Forms.CheckBox chbGroup4C100;
        private System.Windows.Forms.CheckBox chbGroup5C100;
        private System.Windows.Forms.CheckBox chbGeneralC101;
        private System.Windows.Forms.CheckBox chbGroup1C101;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
