using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EnipConfigurator.Properties;

namespace EnipConfigurator
{
	public partial class EnipServicePortDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(Boolean disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.lStatus = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(10, 45);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(311, 15);
			this.progressBar.TabIndex = 1;
			// 
			// lStatus
			// 
			this.lStatus.Location = new System.Drawing.Point(9, 9);
			this.lStatus.Name = "lStatus";
			this.lStatus.Size = new System.Drawing.Size(405, 27);
			this.lStatus.TabIndex = 0;
			this.lStatus.Text = "Подключение к служебному порту...";
			this.lStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnOk
			// 
			this.btnOk.Enabled = false;
			this.btnOk.Location = new System.Drawing.Point(327, 40);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(87, 24);
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// EnipServicePortDialog
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(424, 75);
			this.ControlBox = false;
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.lStatus);
			this.Controls.Add(this.progressBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "EnipServicePortDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Конфигурация ЭНИП";
			this.Load += new System.EventHandler(this.EnipServicePortDialog_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EnipServicePortDialog_FormClosing);
			this.ResumeLayout(false);
		}

		#endregion

		private ProgressBar progressBar;
		private Label lStatus;
		private Button btnOk;
	}
}
