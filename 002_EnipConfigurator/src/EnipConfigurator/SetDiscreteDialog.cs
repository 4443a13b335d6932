/*
 * Modal dialog that sends one discrete telecontrol command to an Enip device. The constructor
 * preselects a radio button from an index and enables the hold-time field only for FT3. The send
 * button's click handler checks local write permission, maps the chosen button to a command code
 * and passes it with the hold time to enip.SetDiscrete. Any refusal or failure turns the send
 * button's OK result into Cancel, so the caller can tell from ShowDialog whether the command went
 * out.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SolvoZa;
using Ied;
using EnipConfigurator.Properties;

namespace EnipConfigurator
{
    public class SetDiscreteDialog : Form
    {
        #region Windows Forms Designer-generated code

        private IContainer components;
        private Button btnSendTU;
        private Button btnCancel;
        private NumericUpDown nudDelay;
        private RadioButton rbTU2;
        private RadioButton rbTU1;
        private Label label3;
        private Label label1;
        private RadioButton rbEnmvOff;
        private RadioButton rbEnmvOn;
        private Label label2;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            btnSendTU = new Button();
            btnCancel = new Button();
            nudDelay = new NumericUpDown();
            rbTU2 = new RadioButton();
            rbTU1 = new RadioButton();
            label3 = new Label();
            label1 = new Label();
            rbEnmvOff = new RadioButton();
            rbEnmvOn = new RadioButton();
            label2 = new Label();
            ((ISupportInitialize)(nudDelay)).BeginInit();
            SuspendLayout();
            // 
            // btnSendTU
            // 
            btnSendTU.DialogResult = DialogResult.OK;
            btnSendTU.Location = new Point(11, 192);
            btnSendTU.Margin = new Padding(3, 6, 3, 10);
            btnSendTU.Name = "btnSendTU";
            btnSendTU.Size = new Size(87, 24);
            btnSendTU.TabIndex = 8;
            btnSendTU.Text = "Отправить";
            btnSendTU.UseVisualStyleBackColor = true;
            btnSendTU.Click += btnSendTU_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(104, 192);
            btnCancel.Margin = new Padding(3, 6, 3, 10);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(87, 24);
            btnCancel.TabIndex = 9;
            btnCancel.Text = "Отмена";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // nudDelay
            // 
            nudDelay.Location = new Point(104, 152);
            nudDelay.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            nudDelay.Name = "nudDelay";
            nudDelay.Size = new Size(47, 20);
            nudDelay.TabIndex = 7;
            nudDelay.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // rbTU2
            // 
            rbTU2.AutoSize = true;
            rbTU2.Location = new Point(45, 53);
            rbTU2.Name = "rbTU2";
            rbTU2.Size = new Size(46, 17);
            rbTU2.TabIndex = 2;
            rbTU2.Text = "ТУ2";
            rbTU2.UseVisualStyleBackColor = true;
            // 
            // rbTU1
            // 
            rbTU1.AutoSize = true;
            rbTU1.Checked = true;
            rbTU1.Location = new Point(45, 30);
            rbTU1.Name = "rbTU1";
            rbTU1.Size = new Size(46, 17);
            rbTU1.TabIndex = 1;
            rbTU1.TabStop = true;
            rbTU1.Text = "ТУ1";
            rbTU1.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(13, 154);
            label3.Name = "label3";
            label3.Size = new Size(82, 13);
            label3.TabIndex = 6;
            label3.Text = "Удерживать, с";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(13, 9);
            label1.Name = "label1";
            label1.Size = new Size(125, 13);
            label1.TabIndex = 0;
            label1.Text = "Телеуправление ЭНИП";
            // 
            // rbEnmvOff
            // 
            rbEnmvOff.AutoSize = true;
            rbEnmvOff.Location = new Point(45, 123);
            rbEnmvOff.Name = "rbEnmvOff";
            rbEnmvOff.Size = new Size(80, 17);
            rbEnmvOff.TabIndex = 5;
            rbEnmvOff.Text = "Отключить";
            rbEnmvOff.UseVisualStyleBackColor = true;
            // 
            // rbEnmvOn
            // 
            rbEnmvOn.AutoSize = true;
            rbEnmvOn.Location = new Point(45, 100);
            rbEnmvOn.Name = "rbEnmvOn";
            rbEnmvOn.Size = new Size(74, 17);
            rbEnmvOn.TabIndex = 4;
            rbEnmvOn.Text = "Включить";
            rbEnmvOn.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(13, 79);
            label2.Name = "label2";
            label2.Size = new Size(154, 13);
            label2.TabIndex = 3;
            label2.Text = "Телеуправление ЭНМВ-1-0/3";
            // 
            // SetTUDialog
            // 
            AcceptButton = btnSendTU;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(209, 229);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(label3);
            Controls.Add(rbEnmvOn);
            Controls.Add(rbTU1);
            Controls.Add(rbEnmvOff);
            Controls.Add(btnCancel);
            Controls.Add(rbTU2);
            Controls.Add(btnSendTU);
            Controls.Add(nudDelay);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SetTUDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Телеуправление";
            ((ISupportInitialize)(nudDelay)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Enip enip;

        public SetDiscreteDialog(Enip device, int index)
        {
            InitializeComponent();

            enip = device;

            // The hold time is editable only for FT3; for other protocols the field stays
            // disabled, but its value (1 by default) is still read and sent.
            nudDelay.Enabled = (device.Parent.Protocol == Protocol.FT3);

            // Index 1 selects ТУ2, 3 and 4 select the ЭНМВ on and off buttons, and any other
            // value, including 0 and 2, falls back to ТУ1.
            switch (index)
            {
                case 1:
                    rbTU2.Checked = true;
                    break;
                case 3:
                    rbEnmvOn.Checked = true;
                    break;
                case 4:
                    rbEnmvOff.Checked = true;
                    break;
                default:
                    rbTU1.Checked = true;
                    break;
            }

            Text = @"Телеуправление - " + device.Name;
        }

        private void btnSendTU_Click(object sender, EventArgs e)
        {
            // btnSendTU has DialogResult.OK, so without resetting it to Cancel the dialog would
            // close as if the command had been sent.
            if (!CanWriteLocal())
            {
                DialogResult = DialogResult.Cancel;
                return;
            }

            var v = (byte)1;
            // The spin box maximum is 255, so the cast to byte cannot overflow.
            var d = (byte)nudDelay.Value;

            // Command codes are ТУ1 → 1, ТУ2 → 2, on → 4 and off → 5; v keeps 1 if no button is
            // checked.
            if (rbTU1.Checked)
                v = 1;
            else if (rbTU2.Checked)
                v = 2;
            else if (rbEnmvOn.Checked)
                v = 4;
            else if (rbEnmvOff.Checked)
                v = 5;

            // Port errors are reported to the user and turn the result into Cancel; an access
            // error names the port through enip.PortName.
            try
            {
                enip.SetDiscrete(v, d);
            }
            catch (UnauthorizedAccessException)
            {
                Notifier.Show(string.Format(Resources.PortUnauthorizedAccess, enip.PortName));
                DialogResult = DialogResult.Cancel;
            }
            catch (Exception)
            {
                Notifier.Show(Resources.PortException);
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Returns the permission after giving the user one chance to authorize. The denial message
        /// appears only when the authorization dialog returns OK and the permission is still
        /// missing, so a cancelled login closes silently.
        /// </summary>
        private bool CanWriteLocal()
        {
            if (!Security.CanWriteLocal)
            {
                var authDlg = new AuthorizationDialog();
                if ((authDlg.ShowDialog() == DialogResult.OK) && !Security.CanWriteLocal)
                {
                    Notifier.Show(Resources.AccessDeniedLocal);
                }
            }

            return (Security.CanWriteLocal);
        }
    }
}
