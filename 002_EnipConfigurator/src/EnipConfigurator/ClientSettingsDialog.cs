/*
 * Edits client and synchronization settings in working copies taken from an ExtraSettings object,
 * which the caller reads back through the public properties. The constructor copies the global
 * bits, the per-client bits and protocol, the IP strings and the ASDU addresses into arrays
 * indexed by client. It then fills the client list and wires handlers that write each control
 * change straight into those copies. Several clients can be selected at once: per-client edits
 * apply to all of them, and where they disagree the checkboxes show Indeterminate and the protocol
 * list shows nothing.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using SolvoZa;
using Ied.ExtraSettings;

#endregion

namespace EnipConfigurator
{
    public class ClientSettingsDialog : Form
    {
        #region To custom

        /// <summary>
        /// These return the working copies, which handlers update as soon as a control changes, so
        /// they hold the edits whichever button closed the dialog; the ExtraSettings passed in is
        /// only read.
        /// </summary>
        public GlobalBitSettings GlobalBitSettings { get { return globalBitSettings; } }
        public ClientBitSettings[] ClientBitSettings { get { return clientBitSettings; } }
        public string[] IPAddresses { get { return ipAddresses; } }
        public byte[] AsduAddresses { get { return asduAddresses; } }

        #endregion

        #region Construction

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer layout. The protocol combo, both per-client checkboxes and the client list get
        /// their handlers here; the remaining handlers are attached in the constructor after
        /// initial values are set.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ClientSettingsDialog));
            this.gbGlobalSettings = new System.Windows.Forms.GroupBox();
            this.rbUseLocalTimeSynchronization = new System.Windows.Forms.RadioButton();
            this.rbUseStandardTimeSynchronization = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbUseLocalTime = new System.Windows.Forms.RadioButton();
            this.rbUseStandardTime = new System.Windows.Forms.RadioButton();
            this.gbSettingsByClient = new System.Windows.Forms.GroupBox();
            this.lBroadcastIpAddress = new System.Windows.Forms.Label();
            this.cmbProtocol = new System.Windows.Forms.ComboBox();
            this.nudAsduAddress = new System.Windows.Forms.NumericUpDown();
            this.lProtocol = new System.Windows.Forms.Label();
            this.lAsduAddress = new System.Windows.Forms.Label();
            this.lIpAddress = new System.Windows.Forms.Label();
            this.tbIPAddress = new SolvoZa.IPAddressTextBox();
            this.chbAllowRemoteControl = new System.Windows.Forms.CheckBox();
            this.chbAllowSynchronization = new System.Windows.Forms.CheckBox();
            this.lClientIP = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lbClientIP = new System.Windows.Forms.ListBox();
            this.gbReservation = new System.Windows.Forms.GroupBox();
            this.chbEnableEthernetPortReservation = new System.Windows.Forms.CheckBox();
            this.gbGlobalSettings.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbSettingsByClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAsduAddress)).BeginInit();
            this.gbReservation.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbGlobalSettings
            // 
            this.gbGlobalSettings.Controls.Add(this.rbUseLocalTimeSynchronization);
            this.gbGlobalSettings.Controls.Add(this.rbUseStandardTimeSynchronization);
            this.gbGlobalSettings.Location = new System.Drawing.Point(15, 216);
            this.gbGlobalSettings.Name = "gbGlobalSettings";
            this.gbGlobalSettings.Size = new System.Drawing.Size(361, 101);
            this.gbGlobalSettings.TabIndex = 3;
            this.gbGlobalSettings.TabStop = false;
            this.gbGlobalSettings.Text = "Настройка синхронизации";
            // 
            // rbUseLocalTimeSynchronization
            // 
            this.rbUseLocalTimeSynchronization.Location = new System.Drawing.Point(23, 58);
            this.rbUseLocalTimeSynchronization.Name = "rbUseLocalTimeSynchronization";
            this.rbUseLocalTimeSynchronization.Size = new System.Drawing.Size(307, 32);
            this.rbUseLocalTimeSynchronization.TabIndex = 1;
            this.rbUseLocalTimeSynchronization.Text = "Синхронизация локальным временем\r\n(бит летнего времени SU не используется)";
            this.rbUseLocalTimeSynchronization.UseVisualStyleBackColor = true;
            // 
            // rbUseStandardTimeSynchronization
            // 
            this.rbUseStandardTimeSynchronization.Checked = true;
            this.rbUseStandardTimeSynchronization.Location = new System.Drawing.Point(23, 20);
            this.rbUseStandardTimeSynchronization.Name = "rbUseStandardTimeSynchronization";
            this.rbUseStandardTimeSynchronization.Size = new System.Drawing.Size(307, 32);
            this.rbUseStandardTimeSynchronization.TabIndex = 0;
            this.rbUseStandardTimeSynchronization.TabStop = true;
            this.rbUseStandardTimeSynchronization.Text = "Синхронизация согласно МЭК 104\r\n(используется бит летнего времени SU)";
            this.rbUseStandardTimeSynchronization.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbUseLocalTime);
            this.groupBox1.Controls.Add(this.rbUseStandardTime);
            this.groupBox1.Location = new System.Drawing.Point(15, 323);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(361, 77);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Формат метки времени";
            // 
            // rbUseLocalTime
            // 
            this.rbUseLocalTime.AutoSize = true;
            this.rbUseLocalTime.Checked = true;
            this.rbUseLocalTime.Location = new System.Drawing.Point(23, 24);
            this.rbUseLocalTime.Name = "rbUseLocalTime";
            this.rbUseLocalTime.Size = new System.Drawing.Size(307, 17);
            this.rbUseLocalTime.TabIndex = 1;
            this.rbUseLocalTime.TabStop = true;
            this.rbUseLocalTime.Text = "Локальное время (с учетом перехода на летнее время)";
            this.rbUseLocalTime.UseVisualStyleBackColor = true;
            // 
            // rbUseStandardTime
            // 
            this.rbUseStandardTime.AutoSize = true;
            this.rbUseStandardTime.Location = new System.Drawing.Point(23, 47);
            this.rbUseStandardTime.Name = "rbUseStandardTime";
            this.rbUseStandardTime.Size = new System.Drawing.Size(99, 17);
            this.rbUseStandardTime.TabIndex = 0;
            this.rbUseStandardTime.Text = "Зимнее время";
            this.rbUseStandardTime.UseVisualStyleBackColor = true;
            // 
            // gbSettingsByClient
            // 
            this.gbSettingsByClient.Controls.Add(this.lBroadcastIpAddress);
            this.gbSettingsByClient.Controls.Add(this.cmbProtocol);
            this.gbSettingsByClient.Controls.Add(this.nudAsduAddress);
            this.gbSettingsByClient.Controls.Add(this.lProtocol);
            this.gbSettingsByClient.Controls.Add(this.lAsduAddress);
            this.gbSettingsByClient.Controls.Add(this.lIpAddress);
            this.gbSettingsByClient.Controls.Add(this.tbIPAddress);
            this.gbSettingsByClient.Controls.Add(this.chbAllowRemoteControl);
            this.gbSettingsByClient.Controls.Add(this.chbAllowSynchronization);
            this.gbSettingsByClient.Location = new System.Drawing.Point(141, 9);
            this.gbSettingsByClient.Name = "gbSettingsByClient";
            this.gbSettingsByClient.Size = new System.Drawing.Size(235, 201);
            this.gbSettingsByClient.TabIndex = 2;
            this.gbSettingsByClient.TabStop = false;
            this.gbSettingsByClient.Text = "Параметры клиента";
            // 
            // lBroadcastIpAddress
            // 
            this.lBroadcastIpAddress.Location = new System.Drawing.Point(26, 47);
            this.lBroadcastIpAddress.Name = "lBroadcastIpAddress";
            this.lBroadcastIpAddress.Size = new System.Drawing.Size(195, 38);
            this.lBroadcastIpAddress.TabIndex = 8;
            this.lBroadcastIpAddress.Text = "Для подключения с произвольного IP-адреса введите 255.255.255.255";
            // 
            // cmbProtocol
            // 
            this.cmbProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProtocol.FormattingEnabled = true;
            this.cmbProtocol.Location = new System.Drawing.Point(90, 115);
            this.cmbProtocol.Name = "cmbProtocol";
            this.cmbProtocol.Size = new System.Drawing.Size(131, 21);
            this.cmbProtocol.TabIndex = 5;
            this.cmbProtocol.SelectedIndexChanged += new System.EventHandler(this.cmbProtocol_SelectedIndexChanged);
            // 
            // nudAsduAddress
            // 
            this.nudAsduAddress.Location = new System.Drawing.Point(90, 88);
            this.nudAsduAddress.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudAsduAddress.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAsduAddress.Name = "nudAsduAddress";
            this.nudAsduAddress.Size = new System.Drawing.Size(131, 20);
            this.nudAsduAddress.TabIndex = 3;
            this.nudAsduAddress.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lProtocol
            // 
            this.lProtocol.AutoSize = true;
            this.lProtocol.Location = new System.Drawing.Point(13, 118);
            this.lProtocol.Name = "lProtocol";
            this.lProtocol.Size = new System.Drawing.Size(56, 13);
            this.lProtocol.TabIndex = 4;
            this.lProtocol.Text = "Протокол";
            // 
            // lAsduAddress
            // 
            this.lAsduAddress.AutoSize = true;
            this.lAsduAddress.Location = new System.Drawing.Point(13, 90);
            this.lAsduAddress.Name = "lAsduAddress";
            this.lAsduAddress.Size = new System.Drawing.Size(71, 13);
            this.lAsduAddress.TabIndex = 2;
            this.lAsduAddress.Text = "Адрес ASDU";
            // 
            // lIpAddress
            // 
            this.lIpAddress.AutoSize = true;
            this.lIpAddress.Location = new System.Drawing.Point(13, 27);
            this.lIpAddress.Name = "lIpAddress";
            this.lIpAddress.Size = new System.Drawing.Size(50, 13);
            this.lIpAddress.TabIndex = 0;
            this.lIpAddress.Text = "IP-адрес";
            // 
            // tbIPAddress
            // 
            this.tbIPAddress.IPAddress = ((System.Net.IPAddress)(resources.GetObject("tbIPAddress.IPAddress")));
            this.tbIPAddress.Location = new System.Drawing.Point(90, 24);
            this.tbIPAddress.Name = "tbIPAddress";
            this.tbIPAddress.Size = new System.Drawing.Size(131, 20);
            this.tbIPAddress.TabIndex = 1;
            this.tbIPAddress.Text = "172.17.0.1";
            // 
            // chbAllowRemoteControl
            // 
            this.chbAllowRemoteControl.AutoSize = true;
            this.chbAllowRemoteControl.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chbAllowRemoteControl.Location = new System.Drawing.Point(16, 169);
            this.chbAllowRemoteControl.Name = "chbAllowRemoteControl";
            this.chbAllowRemoteControl.Size = new System.Drawing.Size(167, 17);
            this.chbAllowRemoteControl.TabIndex = 7;
            this.chbAllowRemoteControl.Text = "Разрешить телеуправление";
            this.chbAllowRemoteControl.UseVisualStyleBackColor = true;
            this.chbAllowRemoteControl.CheckedChanged += new System.EventHandler(this._CheckedChanged);
            // 
            // chbAllowSynchronization
            // 
            this.chbAllowSynchronization.AutoSize = true;
            this.chbAllowSynchronization.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chbAllowSynchronization.Location = new System.Drawing.Point(16, 146);
            this.chbAllowSynchronization.Name = "chbAllowSynchronization";
            this.chbAllowSynchronization.Size = new System.Drawing.Size(164, 17);
            this.chbAllowSynchronization.TabIndex = 6;
            this.chbAllowSynchronization.Text = "Разрешить синхронизацию";
            this.chbAllowSynchronization.UseVisualStyleBackColor = true;
            this.chbAllowSynchronization.CheckedChanged += new System.EventHandler(this._CheckedChanged);
            // 
            // lClientIP
            // 
            this.lClientIP.AutoSize = true;
            this.lClientIP.Location = new System.Drawing.Point(12, 9);
            this.lClientIP.Name = "lClientIP";
            this.lClientIP.Size = new System.Drawing.Size(54, 13);
            this.lClientIP.TabIndex = 0;
            this.lClientIP.Text = "Клиенты:";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(97, 466);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(88, 24);
            this.btnOk.TabIndex = 5;
            this.btnOk.Text = "ОК";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(190, 466);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lbClientIP
            // 
            this.lbClientIP.FormattingEnabled = true;
            this.lbClientIP.IntegralHeight = false;
            this.lbClientIP.Location = new System.Drawing.Point(15, 25);
            this.lbClientIP.Name = "lbClientIP";
            this.lbClientIP.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbClientIP.Size = new System.Drawing.Size(120, 185);
            this.lbClientIP.TabIndex = 1;
            this.lbClientIP.SelectedIndexChanged += new System.EventHandler(this.lbClientIP_SelectedIndexChanged);
            // 
            // gbReservation
            // 
            this.gbReservation.Controls.Add(this.chbEnableEthernetPortReservation);
            this.gbReservation.Location = new System.Drawing.Point(15, 406);
            this.gbReservation.Name = "gbReservation";
            this.gbReservation.Size = new System.Drawing.Size(361, 54);
            this.gbReservation.TabIndex = 5;
            this.gbReservation.TabStop = false;
            this.gbReservation.Text = "Резервирование";
            // 
            // chbEnableEthernetPortReservation
            // 
            this.chbEnableEthernetPortReservation.AutoSize = true;
            this.chbEnableEthernetPortReservation.Location = new System.Drawing.Point(23, 25);
            this.chbEnableEthernetPortReservation.Name = "chbEnableEthernetPortReservation";
            this.chbEnableEthernetPortReservation.Size = new System.Drawing.Size(124, 17);
            this.chbEnableEthernetPortReservation.TabIndex = 2;
            this.chbEnableEthernetPortReservation.Text = "Резервирование IP";
            this.chbEnableEthernetPortReservation.UseVisualStyleBackColor = true;
            // 
            // ClientSettingsDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(385, 513);
            this.Controls.Add(this.lbClientIP);
            this.Controls.Add(this.gbReservation);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.gbSettingsByClient);
            this.Controls.Add(this.gbGlobalSettings);
            this.Controls.Add(this.lClientIP);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ClientSettingsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Параметры клиентов и синхронизации";
            this.gbGlobalSettings.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbSettingsByClient.ResumeLayout(false);
            this.gbSettingsByClient.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAsduAddress)).EndInit();
            this.gbReservation.ResumeLayout(false);
            this.gbReservation.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private GroupBox gbGlobalSettings;
        private GroupBox gbSettingsByClient;
        private Label lClientIP;
        private CheckBox chbAllowRemoteControl;
        private CheckBox chbAllowSynchronization;
        private Button btnOk;
        private Button btnCancel;
        private RadioButton rbUseStandardTimeSynchronization;
        private GroupBox groupBox1;
        private RadioButton rbUseLocalTime;
        private RadioButton rbUseStandardTime;
        private ListBox lbClientIP;
        private RadioButton rbUseLocalTimeSynchronization;
        private NumericUpDown nudAsduAddress;
        private Label lIpAddress;
        private IPAddressTextBox tbIPAddress;
        private Label lAsduAddress;
        private ComboBox cmbProtocol;
        private Label lProtocol;

        /// <summary>
        /// Working copies indexed by client: entry i of each array and item i of the client list
        /// describe the same client.
        /// </summary>
        private GlobalBitSettings globalBitSettings;
        private ClientBitSettings[] clientBitSettings;
        private string[] ipAddresses;
        private byte[] asduAddresses;
        private GroupBox gbReservation;
        private CheckBox chbEnableEthernetPortReservation;
        private Label lBroadcastIpAddress;

        #endregion

        /// <summary>
        /// clientCount caps how many clients appear in the list; the arrays still cover every entry
        /// of extraSettings.ClientBitSettings, and unlisted clients keep their copied values.
        /// </summary>
        public ClientSettingsDialog(ExtraSettings extraSettings, int clientCount)
        {
            InitializeComponent();
            globalBitSettings = new GlobalBitSettings();
            for (int i = 0; i < globalBitSettings.Length; i++)
            {
                globalBitSettings[i].Value = extraSettings.GlobalBitSettings[i].Value;
            }
            clientBitSettings = new ClientBitSettings[extraSettings.ClientBitSettings.Count];
            for (int i = 0; i < clientBitSettings.Length; i++)
            {
                clientBitSettings[i] = new ClientBitSettings();
                for (int j = 0; j < clientBitSettings[i].Length; j++)
                {
                    clientBitSettings[i][j].Value = extraSettings.ClientBitSettings[i][j].Value;
                }
                clientBitSettings[i].Protocol = extraSettings.ClientBitSettings[i].Protocol;
            }
            ipAddresses = new string[clientBitSettings.Length];
            asduAddresses = new byte[clientBitSettings.Length];
            for (int i = 0; i < clientBitSettings.Length; i++)
            {
                // Client i reads its connection from ConnectionSettings[i + 2], so that collection
                // needs at least two more entries than there are clients.
                ConnectionSetting cs = extraSettings.ConnectionSettings[i + 2];
                ipAddresses[i] = cs.ToString();
                if (i < clientCount) lbClientIP.Items.Add(String.Format("Клиент {0}", cs.IniName));
            }
            
            // The combo index is cast straight to EthernetProtocol here and in the handlers, so
            // protocolNames must stay in the enum's numeric order. Its handler may fire now, but
            // with no list selection yet it changes nothing.
            cmbProtocol.DataSource = protocolNames;
            // The second block of addresses starts at index 4; CopyTo throws if either block does
            // not fit into the array sized by the client count.
            extraSettings.ClientAsduAddresses.Value.CopyTo(asduAddresses, 0);
            extraSettings.ClientAsduAddressesCont.Value.CopyTo(asduAddresses, 4);

            // These are set before their handlers are attached below, so loading does not run
            // _CheckedChanged.
            rbUseLocalTime.Checked = globalBitSettings.UseLocalTime.Value;
            rbUseStandardTime.Checked = !globalBitSettings.UseLocalTime.Value;
            rbUseLocalTimeSynchronization.Checked = globalBitSettings.UseLocalTimeSynchronization.Value;
            rbUseStandardTimeSynchronization.Checked = !globalBitSettings.UseLocalTimeSynchronization.Value;
            chbEnableEthernetPortReservation.Checked = globalBitSettings.EnableEthernetPortReservation.Value;

            // Only one button of each pair is hooked: switching a pair changes Checked on both,
            // and _CheckedChanged reads both pairs anyway.
            rbUseLocalTime.CheckedChanged += new EventHandler(_CheckedChanged);
            rbUseLocalTimeSynchronization.CheckedChanged += new EventHandler(_CheckedChanged);

            tbIPAddress.TextChanged += new EventHandler(tbIPAddress_TextChanged);
            nudAsduAddress.ValueChanged += new EventHandler(_CheckedChanged);
            chbEnableEthernetPortReservation.CheckedChanged += new EventHandler(_CheckedChanged);
            lBroadcastIpAddress.DoubleClick += (sender, e) =>
            {
                tbIPAddress.IPAddress = IPAddress.Broadcast;
            };

            // Runs lbClientIP_SelectedIndexChanged to fill the per-client controls; with an empty
            // list this assignment throws, so at least one client must be listed.
            lbClientIP.SelectedIndex = 0;
        }

        private static string[] protocolNames = new string[] { "МЭК 104", "Modbus TCP", "МЭК 61850" };

        /// <summary>
        /// With one client selected, its IP, ASDU address and protocol are loaded with their
        /// handlers detached, so filling the controls does not write back. With several, the IP box
        /// is disabled but the ASDU spinner stays active and applies to all selected clients.
        /// </summary>
        private void lbClientIP_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbClientIP.SelectedIndices.Count == 1)
            {
                tbIPAddress.Enabled = true;

                tbIPAddress.TextChanged -= new EventHandler(tbIPAddress_TextChanged);
                nudAsduAddress.ValueChanged -= new EventHandler(_CheckedChanged);
                cmbProtocol.SelectedIndexChanged -= new EventHandler(cmbProtocol_SelectedIndexChanged);

                tbIPAddress.Text = ipAddresses[lbClientIP.SelectedIndex];
                nudAsduAddress.Value = asduAddresses[lbClientIP.SelectedIndex];
                cmbProtocol.SelectedIndex = (int)clientBitSettings[lbClientIP.SelectedIndex].Protocol;

                tbIPAddress.TextChanged += new EventHandler(tbIPAddress_TextChanged);
                nudAsduAddress.ValueChanged += new EventHandler(_CheckedChanged);
                cmbProtocol.SelectedIndexChanged += new EventHandler(cmbProtocol_SelectedIndexChanged);
            }
            else
            {
                tbIPAddress.Enabled = false;
            }

            if (lbClientIP.SelectedIndices.Count < 1)
                return;
            // Each selected client is compared with the first. Example: clients 0 and 2 selected,
            // 0 allows synchronization and 2 denies it, so allowSyncCheck ends false and the box
            // shows Indeterminate.
            int firstSelected = lbClientIP.SelectedIndices[0];
            ClientBitSettings therest = clientBitSettings[firstSelected];
            bool allowSync = !therest.DenySynchronization.Value;
            bool allowDC = !therest.DenyDiscreteControl.Value;
            EthernetProtocol protocol = therest.Protocol;
            bool allowSyncCheck = true;
            bool allowDCCheck = true;
            bool protocolCheck = true;
            foreach (int num in lbClientIP.SelectedIndices)
            {
                ClientBitSettings s = clientBitSettings[num];
                allowSyncCheck &= allowSync == !s.DenySynchronization.Value;
                allowDCCheck &= allowDC == !s.DenyDiscreteControl.Value;
                protocolCheck &= protocol == s.Protocol;
            }

            // Detached so that showing the combined state does not write it into every selected
            // client.
            chbAllowSynchronization.CheckedChanged -= new EventHandler(_CheckedChanged);
            chbAllowRemoteControl.CheckedChanged -= new EventHandler(_CheckedChanged);
            cmbProtocol.SelectedIndexChanged -= new EventHandler(cmbProtocol_SelectedIndexChanged);

            chbAllowSynchronization.CheckState = allowSyncCheck ? (allowSync ? CheckState.Checked : CheckState.Unchecked) : CheckState.Indeterminate;
            chbAllowRemoteControl.CheckState = allowDCCheck ? (allowDC ? CheckState.Checked : CheckState.Unchecked) : CheckState.Indeterminate;
            // -1 leaves the combo empty when the selected protocols differ.
            cmbProtocol.SelectedIndex = protocolCheck ? (int)protocol : -1;

            chbAllowSynchronization.CheckedChanged += new EventHandler(_CheckedChanged);
            chbAllowRemoteControl.CheckedChanged += new EventHandler(_CheckedChanged);
            cmbProtocol.SelectedIndexChanged += new EventHandler(cmbProtocol_SelectedIndexChanged);
        }

        private void tbIPAddress_TextChanged(object sender, EventArgs e)
        {
            foreach (int num in lbClientIP.SelectedIndices)
            {
                ipAddresses[num] = tbIPAddress.Text;
            }
        }

        /// <summary>
        /// Shared handler: it always refreshes the three global bits from their controls, whatever
        /// the sender, then updates each selected client.
        /// </summary>
        private void _CheckedChanged(object sender, EventArgs e)
        {
            globalBitSettings.UseLocalTime.Value = rbUseLocalTime.Checked;
            globalBitSettings.UseLocalTimeSynchronization.Value = rbUseLocalTimeSynchronization.Checked;
            globalBitSettings.EnableEthernetPortReservation.Value = chbEnableEthernetPortReservation.Checked;
            if (lbClientIP.SelectedIndices.Count < 1)
                return;
            foreach (int num in lbClientIP.SelectedIndices)
            {
                ClientBitSettings s = clientBitSettings[num];
                // The address is copied only when the spinner itself changed, so toggling a
                // checkbox with several clients selected does not give them all one address. The
                // spinner range 1 to 255 keeps the byte cast in range.
                if (sender == nudAsduAddress)
                {
                    asduAddresses[num] = (byte)nudAsduAddress.Value;
                }
                // An Indeterminate box is skipped because Checked reads true in that state; mixed
                // values stay until the user picks a state.
                if (chbAllowSynchronization.CheckState != CheckState.Indeterminate)
                {
                    s.DenySynchronization.Value = !chbAllowSynchronization.Checked;
                }
                if (chbAllowRemoteControl.CheckState != CheckState.Indeterminate)
                {
                    s.DenyDiscreteControl.Value = !chbAllowRemoteControl.Checked;
                }
            }
        }

        private void cmbProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any index whose cast falls outside Iec104..Iec61850 is replaced with Iec104 before
            // being applied to every selected client.
            EthernetProtocol protocol = (EthernetProtocol)cmbProtocol.SelectedIndex;
            if (protocol < EthernetProtocol.Iec104 || protocol > EthernetProtocol.Iec61850)
                protocol = EthernetProtocol.Iec104;
            foreach (int num in lbClientIP.SelectedIndices)
            {
                ClientBitSettings s = clientBitSettings[num];
                s.Protocol = protocol;
            }
        }
    }
}
