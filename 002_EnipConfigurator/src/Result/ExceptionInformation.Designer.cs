namespace EnipConfigurator
{
    partial class ExceptionInformation : System.Windows.Forms.Form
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
            this.btnSendReport = new System.Windows.Forms.Button();
            this.pGeneral = new System.Windows.Forms.Panel();
            this.pbError = new System.Windows.Forms.PictureBox();
            this.lGeneral = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.pControls = new System.Windows.Forms.Panel();
            this.pSending = new System.Windows.Forms.Panel();
            this.pReport = new System.Windows.Forms.Panel();
            this.tbReport = new System.Windows.Forms.TextBox();
            this.pResult = new System.Windows.Forms.Panel();
            this.btnFinallyClose = new System.Windows.Forms.Button();
            this.lResult = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lSending = new System.Windows.Forms.Label();
            this.pGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbError)).BeginInit();
            this.pControls.SuspendLayout();
            this.pSending.SuspendLayout();
            this.pReport.SuspendLayout();
            this.pResult.SuspendLayout();
            this.SuspendLayout();
            // 
            // lSending
            // 
            lSending.Anchor = System.Windows.Forms.AnchorStyles.Top;
            lSending.AutoSize = true;
            lSending.Location = new System.Drawing.Point(9, 11);
            lSending.Name = "lSending";
            lSending.Size = new System.Drawing.Size(92, 13);
            lSending.TabIndex = 0;
            lSending.Text = "Отправка отчета";
            // 
            // btnSendReport
            // 
            this.btnSendReport.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnSendReport.Location = new System.Drawing.Point(147, 6);
            this.btnSendReport.Name = "btnSendReport";
            this.btnSendReport.Size = new System.Drawing.Size(119, 24);
            this.btnSendReport.TabIndex = 0;
            this.btnSendReport.Text = "Отправить отчет";
            this.btnSendReport.UseVisualStyleBackColor = true;
            this.btnSendReport.Click += new System.EventHandler(this.btnSendReport_Click);
            // 
            // pGeneral
            // 
            this.pGeneral.Controls.Add(this.pbError);
            this.pGeneral.Controls.Add(this.lGeneral);
            this.pGeneral.Dock = System.Windows.Forms.DockStyle.Top;
            this.pGeneral.Location = new System.Drawing.Point(0, 0);
            this.pGeneral.Name = "pGeneral";
            this.pGeneral.Padding = new System.Windows.Forms.Padding(10);
            this.pGeneral.Size = new System.Drawing.Size(288, 59);
            this.pGeneral.TabIndex = 0;
            // 
            // pbError
            // 
            this.pbError.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pbError.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbError.Image = global::EnipConfigurator.Properties.Resources.Exclamation;
            this.pbError.Location = new System.Drawing.Point(20, 15);
            this.pbError.Name = "pbError";
            this.pbError.Size = new System.Drawing.Size(32, 27);
            this.pbError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbError.TabIndex = 1;
            this.pbError.TabStop = false;
            // 
            // lGeneral
            // 
            this.lGeneral.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lGeneral.Location = new System.Drawing.Point(58, 14);
            this.lGeneral.Name = "lGeneral";
            this.lGeneral.Size = new System.Drawing.Size(211, 30);
            this.lGeneral.TabIndex = 0;
            this.lGeneral.Text = "Продолжение работы программы невозможно из-за возникшей ошибки";
            this.lGeneral.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(22, 6);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(119, 24);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Закрыть";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // progressBar
            // 
            this.progressBar.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.progressBar.Location = new System.Drawing.Point(110, 10);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(169, 17);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 1;
            // 
            // pControls
            // 
            this.pControls.Controls.Add(this.btnClose);
            this.pControls.Controls.Add(this.btnSendReport);
            this.pControls.Dock = System.Windows.Forms.DockStyle.Top;
            this.pControls.Location = new System.Drawing.Point(0, 59);
            this.pControls.Name = "pControls";
            this.pControls.Size = new System.Drawing.Size(288, 36);
            this.pControls.TabIndex = 1;
            // 
            // pSending
            // 
            this.pSending.Controls.Add(this.progressBar);
            this.pSending.Controls.Add(lSending);
            this.pSending.Dock = System.Windows.Forms.DockStyle.Top;
            this.pSending.Location = new System.Drawing.Point(0, 95);
            this.pSending.Name = "pSending";
            this.pSending.Size = new System.Drawing.Size(288, 36);
            this.pSending.TabIndex = 2;
            // 
            // pReport
            // 
            this.pReport.Controls.Add(this.tbReport);
            this.pReport.Dock = System.Windows.Forms.DockStyle.Top;
            this.pReport.Location = new System.Drawing.Point(0, 167);
            this.pReport.Name = "pReport";
            this.pReport.Padding = new System.Windows.Forms.Padding(5);
            this.pReport.Size = new System.Drawing.Size(288, 255);
            this.pReport.TabIndex = 3;
            // 
            // tbReport
            // 
            this.tbReport.BackColor = System.Drawing.SystemColors.Window;
            this.tbReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbReport.Location = new System.Drawing.Point(5, 5);
            this.tbReport.Multiline = true;
            this.tbReport.Name = "tbReport";
            this.tbReport.ReadOnly = true;
            this.tbReport.Size = new System.Drawing.Size(278, 245);
            this.tbReport.TabIndex = 0;
            // 
            // pResult
            // 
            this.pResult.Controls.Add(this.btnFinallyClose);
            this.pResult.Controls.Add(this.lResult);
            this.pResult.Dock = System.Windows.Forms.DockStyle.Top;
            this.pResult.Location = new System.Drawing.Point(0, 131);
            this.pResult.Name = "pResult";
            this.pResult.Size = new System.Drawing.Size(288, 36);
            this.pResult.TabIndex = 4;
            // 
            // btnFinallyClose
            // 
            this.btnFinallyClose.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnFinallyClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnFinallyClose.Location = new System.Drawing.Point(147, 6);
            this.btnFinallyClose.Name = "btnFinallyClose";
            this.btnFinallyClose.Size = new System.Drawing.Size(119, 24);
            this.btnFinallyClose.TabIndex = 1;
            this.btnFinallyClose.Text = "Закрыть";
            this.btnFinallyClose.UseVisualStyleBackColor = true;
            // 
            // lResult
            // 
            this.lResult.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lResult.AutoSize = true;
            this.lResult.Location = new System.Drawing.Point(9, 12);
            this.lResult.Name = "lResult";
            this.lResult.Size = new System.Drawing.Size(92, 13);
            this.lResult.TabIndex = 0;
            this.lResult.Text = "Отчет отправлен";
            // 
            // ExceptionInformation
            // 
            this.AcceptButton = this.btnSendReport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(288, 418);
            this.ControlBox = false;
            this.Controls.Add(this.pReport);
            this.Controls.Add(this.pResult);
            this.Controls.Add(this.pSending);
            this.Controls.Add(this.pControls);
            this.Controls.Add(this.pGeneral);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ExceptionInformation";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ошибка приложения";
            this.pGeneral.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbError)).EndInit();
            this.pControls.ResumeLayout(false);
            this.pSending.ResumeLayout(false);
            this.pSending.PerformLayout();
            this.pReport.ResumeLayout(false);
            this.pReport.PerformLayout();
            this.pResult.ResumeLayout(false);
            this.pResult.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnSendReport;
        private System.Windows.Forms.Panel pGeneral;
        private System.Windows.Forms.Label lGeneral;
        private System.Windows.Forms.PictureBox pbError;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Panel pControls;
        private System.Windows.Forms.Panel pSending;
        private System.Windows.Forms.Panel pReport;
        private System.Windows.Forms.TextBox tbReport;
        private System.Windows.Forms.Panel pResult;
        private System.Windows.Forms.Button btnFinallyClose;
        private System.Windows.Forms.Label lResult;
    }
}
