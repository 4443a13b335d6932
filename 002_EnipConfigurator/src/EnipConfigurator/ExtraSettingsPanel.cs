/*
 * A Windows Forms panel that edits the extra communication settings of one Enip device and runs
 * reading, writing and port configuration through service dialogs over USB, a serial port or
 * Ethernet. SetDevice stores the device, and UpdateControls copies its values into the controls
 * while the updating flag is raised. The change handlers UpdateSettings and UpdateServiceSettings
 * write control values back into the device, and they skip those programmatic changes. The Read
 * and Write buttons go through RunService, which checks access, builds an EnipServicePortDialog
 * for the chosen link and, on a read, replaces the device's ExtraSettings. Import and export
 * choose XML serialization or HexIniConverter by the file filter index, and a list of USB devices
 * that answer a connection probe is kept for the USB choice.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

using SolvoZa;
using SolvoZa;

using Ied;
using UsbHid;

namespace EnipConfigurator
{
    public class ExtraSettingsPanel : UserControl
    {
        /// <summary>
        /// Selects which operation RunService performs: only Read copies the dialog's result into
        /// the device, and only Write runs the access checks and passes the current settings to the
        /// dialog.
        /// </summary>
        private enum ServiceAction
        {
            None,
            Read,
            Write
        }

        /// <summary>
        /// Raised with the selected serial port name just before a service dialog or the port
        /// configuration dialog opens; RunService skips it when Ethernet is selected, while the
        /// port configuration link always raises it.
        /// </summary>
        public event EventHandler<StringEventArgs> PortNeeded;

        /// <summary>
        /// USB devices whose connection probe succeeded; it is bound to cmbUsbDevices when not
        /// empty, and an empty list stops every USB action before a dialog is built.
        /// </summary>
        private System.Collections.Generic.List<EnipUsb> _usbDevices = new System.Collections.Generic.List<EnipUsb>();
        /// <summary>
        /// While true, the settings handlers return at once, so values that code writes into
        /// controls are not copied back into the device; chbServiceRs485_CheckedChanged ignores it,
        /// so the baud rate box still follows programmatic changes.
        /// </summary>
        private bool updating; //Признак обработки события обновления элементов управления
        private OpenFileDialog openFileDialog; //Диалог открытия файла с настройками
        private SaveFileDialog saveFileDialog; //Диалог сохранения файла с настройками
        /// <summary>
        /// Set only through SetDevice; while it is null, UpdateControls leaves the settings panel
        /// unchecked and disabled.
        /// </summary>
        private Enip _device; //Текущий ЭНИП

        #region Конфигурирование элементов формы
        #region Designer generated code - ВСТАВЛЯТЬ СЮДА НИЧЕГО НЕ НАДО

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lCurrentCoefficient;
        private System.Windows.Forms.Label lVoltageCoefficient;
        private System.Windows.Forms.Label lIndicatorCompatibility;
        private System.Windows.Forms.Label lModbusBaudRate;
        private System.Windows.Forms.Label lModbusAddress;
        private System.Windows.Forms.Label lIPAddress2;
        private System.Windows.Forms.Label lIPAddress1;
        private System.Windows.Forms.GroupBox gbExtraReadWrite;
        private SolvoZa.IPAddressTextBox tbServiceIPAddress;
        private System.Windows.Forms.LinkLabel lPortConfiguration;
        private System.Windows.Forms.RadioButton rbServiceEthernet;
        private System.Windows.Forms.CheckBox chbServiceRs485;
        private System.Windows.Forms.RadioButton rbServiceRs232;
        private System.Windows.Forms.ComboBox cmbServiceBaudRate;
        private System.Windows.Forms.ComboBox cmbServicePortName;
        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.NumericUpDown nudServiceAsduAddress;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.CheckBox chbExtraSettingsEnabled;
        private System.Windows.Forms.GroupBox gbCoefficients;
        private System.Windows.Forms.NumericUpDown nudCurrentCoefficient;
        private System.Windows.Forms.NumericUpDown nudVoltageCoefficient;
        private System.Windows.Forms.GroupBox gbExtraSettingsFile;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.GroupBox gbExtraModbus;
        private System.Windows.Forms.CheckBox chbModbusLinearVoltage;
        private System.Windows.Forms.CheckBox chbModbusPeriodical;
        private System.Windows.Forms.NumericUpDown nudModbusAddress;
        private System.Windows.Forms.ComboBox cmbModbusBaudRate;
        private System.Windows.Forms.GroupBox gbExtraIEC104;
        private System.Windows.Forms.Button btnClientSettings;
        private System.Windows.Forms.Button btnAlgorithmSettings;
        private SolvoZa.IPAddressTextBox tbIPAddress2;
        private SolvoZa.IPAddressTextBox tbIPAddress1;
        private System.Windows.Forms.Panel pIPAddress2;
        private System.Windows.Forms.Panel pIecControls;
        private System.Windows.Forms.Label lIPAddress1Details;
        private System.Windows.Forms.Panel pControls;
        private System.Windows.Forms.Panel pIPAddress1;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button btnCalculator;
        private System.Windows.Forms.RadioButton rbServiceUsb;
        private System.Windows.Forms.ComboBox cmbUsbDevices;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtraSettingsPanel));
            this.lCurrentCoefficient = new System.Windows.Forms.Label();
            this.lVoltageCoefficient = new System.Windows.Forms.Label();
            this.lIndicatorCompatibility = new System.Windows.Forms.Label();
            this.lModbusBaudRate = new System.Windows.Forms.Label();
            this.lModbusAddress = new System.Windows.Forms.Label();
            this.lIPAddress2 = new System.Windows.Forms.Label();
            this.lIPAddress1 = new System.Windows.Forms.Label();
            this.gbExtraReadWrite = new System.Windows.Forms.GroupBox();
            this.tbServiceIPAddress = new SolvoZa.IPAddressTextBox();
            this.lPortConfiguration = new System.Windows.Forms.LinkLabel();
            this.rbServiceEthernet = new System.Windows.Forms.RadioButton();
            this.chbServiceRs485 = new System.Windows.Forms.CheckBox();
            this.rbServiceRs232 = new System.Windows.Forms.RadioButton();
            this.cmbServiceBaudRate = new System.Windows.Forms.ComboBox();
            this.cmbServicePortName = new System.Windows.Forms.ComboBox();
            this.btnRead = new System.Windows.Forms.Button();
            this.nudServiceAsduAddress = new System.Windows.Forms.NumericUpDown();
            this.btnWrite = new System.Windows.Forms.Button();
            this.chbExtraSettingsEnabled = new System.Windows.Forms.CheckBox();
            this.gbCoefficients = new System.Windows.Forms.GroupBox();
            this.btnCalculator = new System.Windows.Forms.Button();
            this.nudCurrentCoefficient = new System.Windows.Forms.NumericUpDown();
            this.nudVoltageCoefficient = new System.Windows.Forms.NumericUpDown();
            this.gbExtraSettingsFile = new System.Windows.Forms.GroupBox();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.gbExtraModbus = new System.Windows.Forms.GroupBox();
            this.chbModbusLinearVoltage = new System.Windows.Forms.CheckBox();
            this.chbModbusPeriodical = new System.Windows.Forms.CheckBox();
            this.nudModbusAddress = new System.Windows.Forms.NumericUpDown();
            this.cmbModbusBaudRate = new System.Windows.Forms.ComboBox();
            this.gbExtraIEC104 = new System.Windows.Forms.GroupBox();
            this.pIecControls = new System.Windows.Forms.Panel();
            this.btnClientSettings = new System.Windows.Forms.Button();
            this.btnAlgorithmSettings = new System.Windows.Forms.Button();
            this.pIPAddress2 = new System.Windows.Forms.Panel();
            this.tbIPAddress2 = new SolvoZa.IPAddressTextBox();
            this.pIPAddress1 = new System.Windows.Forms.Panel();
            this.tbIPAddress1 = new SolvoZa.IPAddressTextBox();
            this.lIPAddress1Details = new System.Windows.Forms.Label();
            this.pControls = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.cmbUsbDevices = new System.Windows.Forms.ComboBox();
            this.rbServiceUsb = new System.Windows.Forms.RadioButton();
            this.gbExtraReadWrite.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudServiceAsduAddress)).BeginInit();
            this.gbCoefficients.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurrentCoefficient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVoltageCoefficient)).BeginInit();
            this.gbExtraSettingsFile.SuspendLayout();
            this.gbExtraModbus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudModbusAddress)).BeginInit();
            this.gbExtraIEC104.SuspendLayout();
            this.pIecControls.SuspendLayout();
            this.pIPAddress2.SuspendLayout();
            this.pIPAddress1.SuspendLayout();
            this.pControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // lCurrentCoefficient
            // 
            this.lCurrentCoefficient.AutoSize = true;
            this.lCurrentCoefficient.Location = new System.Drawing.Point(19, 22);
            this.lCurrentCoefficient.Name = "lCurrentCoefficient";
            this.lCurrentCoefficient.Size = new System.Drawing.Size(117, 13);
            this.lCurrentCoefficient.TabIndex = 0;
            this.lCurrentCoefficient.Text = "Коэффициент по току";
            // 
            // lVoltageCoefficient
            // 
            this.lVoltageCoefficient.AutoSize = true;
            this.lVoltageCoefficient.Location = new System.Drawing.Point(19, 48);
            this.lVoltageCoefficient.Name = "lVoltageCoefficient";
            this.lVoltageCoefficient.Size = new System.Drawing.Size(127, 13);
            this.lVoltageCoefficient.TabIndex = 3;
            this.lVoltageCoefficient.Text = "Коэфф. по напряжению";
            // 
            // lIndicatorCompatibility
            // 
            this.lIndicatorCompatibility.AutoSize = true;
            this.lIndicatorCompatibility.Location = new System.Drawing.Point(19, 74);
            this.lIndicatorCompatibility.Name = "lIndicatorCompatibility";
            this.lIndicatorCompatibility.Size = new System.Drawing.Size(221, 13);
            this.lIndicatorCompatibility.TabIndex = 4;
            this.lIndicatorCompatibility.Text = "Режимы совместимости с индикаторами:";
            // 
            // lModbusBaudRate
            // 
            this.lModbusBaudRate.AutoSize = true;
            this.lModbusBaudRate.Location = new System.Drawing.Point(19, 22);
            this.lModbusBaudRate.Name = "lModbusBaudRate";
            this.lModbusBaudRate.Size = new System.Drawing.Size(55, 13);
            this.lModbusBaudRate.TabIndex = 0;
            this.lModbusBaudRate.Text = "Скорость";
            // 
            // lModbusAddress
            // 
            this.lModbusAddress.AutoSize = true;
            this.lModbusAddress.Location = new System.Drawing.Point(19, 48);
            this.lModbusAddress.Name = "lModbusAddress";
            this.lModbusAddress.Size = new System.Drawing.Size(38, 13);
            this.lModbusAddress.TabIndex = 2;
            this.lModbusAddress.Text = "Адрес";
            // 
            // lIPAddress2
            // 
            this.lIPAddress2.AutoSize = true;
            this.lIPAddress2.Location = new System.Drawing.Point(19, 7);
            this.lIPAddress2.Name = "lIPAddress2";
            this.lIPAddress2.Size = new System.Drawing.Size(129, 13);
            this.lIPAddress2.TabIndex = 0;
            this.lIPAddress2.Text = "IP-адрес 2 (клиенты 5-8)";
            // 
            // lIPAddress1
            // 
            this.lIPAddress1.AutoSize = true;
            this.lIPAddress1.Location = new System.Drawing.Point(19, 13);
            this.lIPAddress1.Name = "lIPAddress1";
            this.lIPAddress1.Size = new System.Drawing.Size(50, 13);
            this.lIPAddress1.TabIndex = 0;
            this.lIPAddress1.Text = "IP-адрес";
            // 
            // gbExtraReadWrite
            // 
            this.gbExtraReadWrite.Controls.Add(this.tbServiceIPAddress);
            this.gbExtraReadWrite.Controls.Add(this.lPortConfiguration);
            this.gbExtraReadWrite.Controls.Add(this.rbServiceEthernet);
            this.gbExtraReadWrite.Controls.Add(this.chbServiceRs485);
            this.gbExtraReadWrite.Controls.Add(this.rbServiceUsb);
            this.gbExtraReadWrite.Controls.Add(this.rbServiceRs232);
            this.gbExtraReadWrite.Controls.Add(this.cmbServiceBaudRate);
            this.gbExtraReadWrite.Controls.Add(this.cmbUsbDevices);
            this.gbExtraReadWrite.Controls.Add(this.cmbServicePortName);
            this.gbExtraReadWrite.Controls.Add(this.btnRead);
            this.gbExtraReadWrite.Controls.Add(this.nudServiceAsduAddress);
            this.gbExtraReadWrite.Controls.Add(this.btnWrite);
            this.gbExtraReadWrite.Location = new System.Drawing.Point(3, 70);
            this.gbExtraReadWrite.Name = "gbExtraReadWrite";
            this.gbExtraReadWrite.Size = new System.Drawing.Size(307, 182);
            this.gbExtraReadWrite.TabIndex = 1;
            this.gbExtraReadWrite.TabStop = false;
            this.gbExtraReadWrite.Text = "Конфигурация ЭНИП";
            // 
            // tbServiceIPAddress
            // 
            this.tbServiceIPAddress.IPAddress = ((System.Net.IPAddress)(resources.GetObject("tbServiceIPAddress.IPAddress")));
            this.tbServiceIPAddress.Location = new System.Drawing.Point(158, 101);
            this.tbServiceIPAddress.Name = "tbServiceIPAddress";
            this.tbServiceIPAddress.Size = new System.Drawing.Size(87, 20);
            this.tbServiceIPAddress.TabIndex = 5;
            this.tbServiceIPAddress.Text = "172.17.0.73";
            // 
            // lPortConfiguration
            // 
            this.lPortConfiguration.AutoSize = true;
            this.lPortConfiguration.Location = new System.Drawing.Point(19, 157);
            this.lPortConfiguration.Name = "lPortConfiguration";
            this.lPortConfiguration.Size = new System.Drawing.Size(154, 13);
            this.lPortConfiguration.TabIndex = 9;
            this.lPortConfiguration.TabStop = true;
            this.lPortConfiguration.Text = "Конфигурация портов 1 и 2...";
            // 
            // rbServiceEthernet
            // 
            this.rbServiceEthernet.AutoSize = true;
            this.rbServiceEthernet.Location = new System.Drawing.Point(22, 102);
            this.rbServiceEthernet.Name = "rbServiceEthernet";
            this.rbServiceEthernet.Size = new System.Drawing.Size(118, 17);
            this.rbServiceEthernet.TabIndex = 4;
            this.rbServiceEthernet.Text = "Ethernet (МЭК 104)";
            this.rbServiceEthernet.UseVisualStyleBackColor = true;
            // 
            // chbServiceRs485
            // 
            this.chbServiceRs485.AutoSize = true;
            this.chbServiceRs485.Location = new System.Drawing.Point(30, 76);
            this.chbServiceRs485.Name = "chbServiceRs485";
            this.chbServiceRs485.Size = new System.Drawing.Size(115, 17);
            this.chbServiceRs485.TabIndex = 2;
            this.chbServiceRs485.Text = "RS-485, cкорость";
            this.chbServiceRs485.UseVisualStyleBackColor = true;
            // 
            // rbServiceRs232
            // 
            this.rbServiceRs232.AutoSize = true;
            this.rbServiceRs232.Location = new System.Drawing.Point(22, 50);
            this.rbServiceRs232.Name = "rbServiceRs232";
            this.rbServiceRs232.Size = new System.Drawing.Size(127, 17);
            this.rbServiceRs232.TabIndex = 0;
            this.rbServiceRs232.Text = "Порт 3 (RS-232/485)";
            this.rbServiceRs232.UseVisualStyleBackColor = true;
            // 
            // cmbServiceBaudRate
            // 
            this.cmbServiceBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbServiceBaudRate.Enabled = false;
            this.cmbServiceBaudRate.FormattingEnabled = true;
            this.cmbServiceBaudRate.Location = new System.Drawing.Point(158, 74);
            this.cmbServiceBaudRate.Name = "cmbServiceBaudRate";
            this.cmbServiceBaudRate.Size = new System.Drawing.Size(131, 21);
            this.cmbServiceBaudRate.TabIndex = 3;
            this.toolTip.SetToolTip(this.cmbServiceBaudRate, "Скорость указывается для моделей с двумя портами Ethernet");
            // 
            // cmbServicePortName
            // 
            this.cmbServicePortName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbServicePortName.FormattingEnabled = true;
            this.cmbServicePortName.Location = new System.Drawing.Point(158, 49);
            this.cmbServicePortName.Name = "cmbServicePortName";
            this.cmbServicePortName.Size = new System.Drawing.Size(131, 21);
            this.cmbServicePortName.TabIndex = 1;
            // 
            // btnRead
            // 
            this.btnRead.Image = global::EnipConfigurator.Properties.Resources.BookOpen;
            this.btnRead.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRead.Location = new System.Drawing.Point(30, 127);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(119, 24);
            this.btnRead.TabIndex = 7;
            this.btnRead.Text = "Прочитать...";
            this.btnRead.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRead.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnRead.UseVisualStyleBackColor = true;
            // 
            // nudServiceAsduAddress
            // 
            this.nudServiceAsduAddress.Location = new System.Drawing.Point(249, 101);
            this.nudServiceAsduAddress.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudServiceAsduAddress.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudServiceAsduAddress.Name = "nudServiceAsduAddress";
            this.nudServiceAsduAddress.Size = new System.Drawing.Size(40, 20);
            this.nudServiceAsduAddress.TabIndex = 6;
            this.toolTip.SetToolTip(this.nudServiceAsduAddress, "Адрес ASDU");
            this.nudServiceAsduAddress.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btnWrite
            // 
            this.btnWrite.Image = global::EnipConfigurator.Properties.Resources.Pencil;
            this.btnWrite.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnWrite.Location = new System.Drawing.Point(158, 127);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(119, 24);
            this.btnWrite.TabIndex = 8;
            this.btnWrite.Text = "Записать...";
            this.btnWrite.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnWrite.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnWrite.UseVisualStyleBackColor = true;
            // 
            // chbExtraSettingsEnabled
            // 
            this.chbExtraSettingsEnabled.AutoSize = true;
            this.chbExtraSettingsEnabled.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chbExtraSettingsEnabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.chbExtraSettingsEnabled.Location = new System.Drawing.Point(0, 0);
            this.chbExtraSettingsEnabled.Name = "chbExtraSettingsEnabled";
            this.chbExtraSettingsEnabled.Size = new System.Drawing.Size(350, 30);
            this.chbExtraSettingsEnabled.TabIndex = 0;
            this.chbExtraSettingsEnabled.Text = "Настройка дополнительных коммуникаций\r\n (порты 3 и Ethernet)";
            this.chbExtraSettingsEnabled.UseVisualStyleBackColor = true;
            // 
            // gbCoefficients
            // 
            this.gbCoefficients.Controls.Add(this.btnCalculator);
            this.gbCoefficients.Controls.Add(this.lCurrentCoefficient);
            this.gbCoefficients.Controls.Add(this.lVoltageCoefficient);
            this.gbCoefficients.Controls.Add(this.nudCurrentCoefficient);
            this.gbCoefficients.Controls.Add(this.nudVoltageCoefficient);
            this.gbCoefficients.Location = new System.Drawing.Point(3, 258);
            this.gbCoefficients.Name = "gbCoefficients";
            this.gbCoefficients.Size = new System.Drawing.Size(307, 78);
            this.gbCoefficients.TabIndex = 2;
            this.gbCoefficients.TabStop = false;
            this.gbCoefficients.Text = "Коэффициенты";
            // 
            // btnCalculator
            // 
            this.btnCalculator.Image = global::EnipConfigurator.Properties.Resources.Calculator;
            this.btnCalculator.Location = new System.Drawing.Point(261, 27);
            this.btnCalculator.Name = "btnCalculator";
            this.btnCalculator.Size = new System.Drawing.Size(28, 26);
            this.btnCalculator.TabIndex = 2;
            this.btnCalculator.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCalculator.UseVisualStyleBackColor = true;
            this.btnCalculator.Click += new System.EventHandler(this.btnCalculator_Click);
            // 
            // nudCurrentCoefficient
            // 
            this.nudCurrentCoefficient.Location = new System.Drawing.Point(158, 20);
            this.nudCurrentCoefficient.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudCurrentCoefficient.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCurrentCoefficient.Name = "nudCurrentCoefficient";
            this.nudCurrentCoefficient.Size = new System.Drawing.Size(97, 20);
            this.nudCurrentCoefficient.TabIndex = 1;
            this.nudCurrentCoefficient.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nudVoltageCoefficient
            // 
            this.nudVoltageCoefficient.Location = new System.Drawing.Point(158, 46);
            this.nudVoltageCoefficient.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudVoltageCoefficient.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudVoltageCoefficient.Name = "nudVoltageCoefficient";
            this.nudVoltageCoefficient.Size = new System.Drawing.Size(97, 20);
            this.nudVoltageCoefficient.TabIndex = 4;
            this.nudVoltageCoefficient.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // gbExtraSettingsFile
            // 
            this.gbExtraSettingsFile.Controls.Add(this.btnExport);
            this.gbExtraSettingsFile.Controls.Add(this.btnImport);
            this.gbExtraSettingsFile.Location = new System.Drawing.Point(3, 6);
            this.gbExtraSettingsFile.Name = "gbExtraSettingsFile";
            this.gbExtraSettingsFile.Size = new System.Drawing.Size(314, 58);
            this.gbExtraSettingsFile.TabIndex = 0;
            this.gbExtraSettingsFile.TabStop = false;
            this.gbExtraSettingsFile.Text = "Файл конфигурации";
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(158, 22);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(119, 24);
            this.btnExport.TabIndex = 1;
            this.btnExport.Text = "Экспорт...";
            this.btnExport.UseVisualStyleBackColor = true;
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(30, 22);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(119, 24);
            this.btnImport.TabIndex = 0;
            this.btnImport.Text = "Импорт...";
            this.btnImport.UseVisualStyleBackColor = true;
            // 
            // gbExtraModbus
            // 
            this.gbExtraModbus.Controls.Add(this.chbModbusLinearVoltage);
            this.gbExtraModbus.Controls.Add(this.lIndicatorCompatibility);
            this.gbExtraModbus.Controls.Add(this.chbModbusPeriodical);
            this.gbExtraModbus.Controls.Add(this.nudModbusAddress);
            this.gbExtraModbus.Controls.Add(this.lModbusBaudRate);
            this.gbExtraModbus.Controls.Add(this.cmbModbusBaudRate);
            this.gbExtraModbus.Controls.Add(this.lModbusAddress);
            this.gbExtraModbus.Location = new System.Drawing.Point(3, 342);
            this.gbExtraModbus.Name = "gbExtraModbus";
            this.gbExtraModbus.Size = new System.Drawing.Size(307, 143);
            this.gbExtraModbus.TabIndex = 3;
            this.gbExtraModbus.TabStop = false;
            this.gbExtraModbus.Text = "Порт 3 - Modbus";
            // 
            // chbModbusLinearVoltage
            // 
            this.chbModbusLinearVoltage.AutoSize = true;
            this.chbModbusLinearVoltage.Location = new System.Drawing.Point(36, 117);
            this.chbModbusLinearVoltage.Name = "chbModbusLinearVoltage";
            this.chbModbusLinearVoltage.Size = new System.Drawing.Size(141, 17);
            this.chbModbusLinearVoltage.TabIndex = 6;
            this.chbModbusLinearVoltage.Text = "Линейное напряжение";
            this.chbModbusLinearVoltage.UseVisualStyleBackColor = true;
            // 
            // chbModbusPeriodical
            // 
            this.chbModbusPeriodical.AutoSize = true;
            this.chbModbusPeriodical.Location = new System.Drawing.Point(36, 94);
            this.chbModbusPeriodical.Name = "chbModbusPeriodical";
            this.chbModbusPeriodical.Size = new System.Drawing.Size(155, 17);
            this.chbModbusPeriodical.TabIndex = 5;
            this.chbModbusPeriodical.Text = "Периодическая передача";
            this.chbModbusPeriodical.UseVisualStyleBackColor = true;
            // 
            // nudModbusAddress
            // 
            this.nudModbusAddress.Location = new System.Drawing.Point(158, 46);
            this.nudModbusAddress.Maximum = new decimal(new int[] {
            254,
            0,
            0,
            0});
            this.nudModbusAddress.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudModbusAddress.Name = "nudModbusAddress";
            this.nudModbusAddress.Size = new System.Drawing.Size(131, 20);
            this.nudModbusAddress.TabIndex = 3;
            this.nudModbusAddress.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cmbModbusBaudRate
            // 
            this.cmbModbusBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbModbusBaudRate.FormattingEnabled = true;
            this.cmbModbusBaudRate.Location = new System.Drawing.Point(158, 19);
            this.cmbModbusBaudRate.Name = "cmbModbusBaudRate";
            this.cmbModbusBaudRate.Size = new System.Drawing.Size(131, 21);
            this.cmbModbusBaudRate.TabIndex = 1;
            // 
            // gbExtraIEC104
            // 
            this.gbExtraIEC104.Controls.Add(this.pIecControls);
            this.gbExtraIEC104.Controls.Add(this.pIPAddress2);
            this.gbExtraIEC104.Controls.Add(this.pIPAddress1);
            this.gbExtraIEC104.Location = new System.Drawing.Point(3, 491);
            this.gbExtraIEC104.Name = "gbExtraIEC104";
            this.gbExtraIEC104.Size = new System.Drawing.Size(307, 118);
            this.gbExtraIEC104.TabIndex = 4;
            this.gbExtraIEC104.TabStop = false;
            this.gbExtraIEC104.Text = "Ethernet - МЭК 104";
            // 
            // pIecControls
            // 
            this.pIecControls.Controls.Add(this.btnClientSettings);
            this.pIecControls.Controls.Add(this.btnAlgorithmSettings);
            this.pIecControls.Dock = System.Windows.Forms.DockStyle.Top;
            this.pIecControls.Location = new System.Drawing.Point(3, 76);
            this.pIecControls.MinimumSize = new System.Drawing.Size(301, 40);
            this.pIecControls.Name = "pIecControls";
            this.pIecControls.Size = new System.Drawing.Size(301, 40);
            this.pIecControls.TabIndex = 2;
            // 
            // btnClientSettings
            // 
            this.btnClientSettings.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnClientSettings.Location = new System.Drawing.Point(30, 2);
            this.btnClientSettings.Name = "btnClientSettings";
            this.btnClientSettings.Size = new System.Drawing.Size(119, 24);
            this.btnClientSettings.TabIndex = 0;
            this.btnClientSettings.Text = "Клиенты...";
            this.btnClientSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnClientSettings.UseVisualStyleBackColor = true;
            // 
            // btnAlgorithmSettings
            // 
            this.btnAlgorithmSettings.Image = global::EnipConfigurator.Properties.Resources.BulletGo;
            this.btnAlgorithmSettings.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAlgorithmSettings.Location = new System.Drawing.Point(158, 2);
            this.btnAlgorithmSettings.Name = "btnAlgorithmSettings";
            this.btnAlgorithmSettings.Size = new System.Drawing.Size(119, 24);
            this.btnAlgorithmSettings.TabIndex = 1;
            this.btnAlgorithmSettings.Text = "Алгоритмы...";
            this.btnAlgorithmSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnAlgorithmSettings.UseVisualStyleBackColor = true;
            // 
            // pIPAddress2
            // 
            this.pIPAddress2.Controls.Add(this.tbIPAddress2);
            this.pIPAddress2.Controls.Add(this.lIPAddress2);
            this.pIPAddress2.Dock = System.Windows.Forms.DockStyle.Top;
            this.pIPAddress2.Location = new System.Drawing.Point(3, 48);
            this.pIPAddress2.MinimumSize = new System.Drawing.Size(301, 28);
            this.pIPAddress2.Name = "pIPAddress2";
            this.pIPAddress2.Size = new System.Drawing.Size(301, 28);
            this.pIPAddress2.TabIndex = 1;
            // 
            // tbIPAddress2
            // 
            this.tbIPAddress2.IPAddress = ((System.Net.IPAddress)(resources.GetObject("tbIPAddress2.IPAddress")));
            this.tbIPAddress2.Location = new System.Drawing.Point(158, 4);
            this.tbIPAddress2.Name = "tbIPAddress2";
            this.tbIPAddress2.Size = new System.Drawing.Size(131, 20);
            this.tbIPAddress2.TabIndex = 1;
            this.tbIPAddress2.Text = "172.17.0.74";
            // 
            // pIPAddress1
            // 
            this.pIPAddress1.Controls.Add(this.tbIPAddress1);
            this.pIPAddress1.Controls.Add(this.lIPAddress1Details);
            this.pIPAddress1.Controls.Add(this.lIPAddress1);
            this.pIPAddress1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pIPAddress1.Location = new System.Drawing.Point(3, 16);
            this.pIPAddress1.MinimumSize = new System.Drawing.Size(301, 32);
            this.pIPAddress1.Name = "pIPAddress1";
            this.pIPAddress1.Size = new System.Drawing.Size(301, 32);
            this.pIPAddress1.TabIndex = 0;
            // 
            // tbIPAddress1
            // 
            this.tbIPAddress1.IPAddress = ((System.Net.IPAddress)(resources.GetObject("tbIPAddress1.IPAddress")));
            this.tbIPAddress1.Location = new System.Drawing.Point(158, 10);
            this.tbIPAddress1.Name = "tbIPAddress1";
            this.tbIPAddress1.Size = new System.Drawing.Size(131, 20);
            this.tbIPAddress1.TabIndex = 2;
            this.tbIPAddress1.Text = "172.17.0.73";
            // 
            // lIPAddress1Details
            // 
            this.lIPAddress1Details.AutoSize = true;
            this.lIPAddress1Details.Location = new System.Drawing.Point(65, 13);
            this.lIPAddress1Details.Name = "lIPAddress1Details";
            this.lIPAddress1Details.Size = new System.Drawing.Size(83, 13);
            this.lIPAddress1Details.TabIndex = 1;
            this.lIPAddress1Details.Text = "1 (клиенты 1-4)";
            // 
            // pControls
            // 
            this.pControls.Controls.Add(this.gbExtraIEC104);
            this.pControls.Controls.Add(this.gbExtraModbus);
            this.pControls.Controls.Add(this.gbCoefficients);
            this.pControls.Controls.Add(this.gbExtraReadWrite);
            this.pControls.Controls.Add(this.gbExtraSettingsFile);
            this.pControls.Dock = System.Windows.Forms.DockStyle.Left;
            this.pControls.Enabled = false;
            this.pControls.Location = new System.Drawing.Point(0, 30);
            this.pControls.Name = "pControls";
            this.pControls.Padding = new System.Windows.Forms.Padding(3, 12, 3, 0);
            this.pControls.Size = new System.Drawing.Size(314, 684);
            this.pControls.TabIndex = 1;
            // 
            // cmbUsbDevices
            // 
            this.cmbUsbDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUsbDevices.FormattingEnabled = true;
            this.cmbUsbDevices.Location = new System.Drawing.Point(158, 22);
            this.cmbUsbDevices.Name = "cmbUsbDevices";
            this.cmbUsbDevices.Size = new System.Drawing.Size(131, 21);
            this.cmbUsbDevices.TabIndex = 1;
            // 
            // rbServiceUsb
            // 
            this.rbServiceUsb.AutoSize = true;
            this.rbServiceUsb.Checked = true;
            this.rbServiceUsb.Location = new System.Drawing.Point(22, 23);
            this.rbServiceUsb.Name = "rbUsb";
            this.rbServiceUsb.Size = new System.Drawing.Size(47, 17);
            this.rbServiceUsb.TabIndex = 0;
            this.rbServiceUsb.TabStop = true;
            this.rbServiceUsb.Text = "USB";
            this.rbServiceUsb.UseVisualStyleBackColor = true;
            // 
            // ExtraSettingsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pControls);
            this.Controls.Add(this.chbExtraSettingsEnabled);
            this.MinimumSize = new System.Drawing.Size(313, 618);
            this.Name = "ExtraSettingsPanel";
            this.Size = new System.Drawing.Size(350, 714);
            this.gbExtraReadWrite.ResumeLayout(false);
            this.gbExtraReadWrite.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudServiceAsduAddress)).EndInit();
            this.gbCoefficients.ResumeLayout(false);
            this.gbCoefficients.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurrentCoefficient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVoltageCoefficient)).EndInit();
            this.gbExtraSettingsFile.ResumeLayout(false);
            this.gbExtraModbus.ResumeLayout(false);
            this.gbExtraModbus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudModbusAddress)).EndInit();
            this.gbExtraIEC104.ResumeLayout(false);
            this.pIecControls.ResumeLayout(false);
            this.pIPAddress2.ResumeLayout(false);
            this.pIPAddress2.PerformLayout();
            this.pIPAddress1.ResumeLayout(false);
            this.pIPAddress1.PerformLayout();
            this.pControls.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #endregion
        #endregion


        /// <summary>
        /// Builds the controls, fills the baud rate and port lists, wires every handler and runs
        /// the first USB scan, in that order, so the lists exist before any handler can read them.
        /// </summary>
        public ExtraSettingsPanel()
        {
            InitializeComponent();

            openFileDialog = new OpenFileDialog();
            saveFileDialog = new SaveFileDialog();

            // Привязка события к FileOk
            openFileDialog.FileOk += openFileDialog_FileOk;
            saveFileDialog.FileOk += saveFileDialog_FileOk;

            // Установка свойств файлового диалога
            openFileDialog.Filter = "Документ XML (*.xml)|*.xml|Параметры конфигурации (*.ini)|*.ini|HEX-файл (*.hex)|*.hex";
            // The filter order fixes FilterIndex 1 = XML, 2 = INI, 3 = HEX; both FileOk handlers
            // branch on these numbers and copy the index from one dialog to the other, so both
            // filters must keep the same order.
            saveFileDialog.Filter = "Документ XML (*.xml)|*.xml|Параметры конфигурации (*.ini)|*.ini|HEX-файл (*.hex)|*.hex";
            openFileDialog.DefaultExt = "xml";
            saveFileDialog.DefaultExt = "xml";

            // Добавление в списки доступных скоростей стандартных скоростей из Modbus
            foreach (int rate in Ied.Protocol.Modbus.BaudRates)
            {
                // Items are boxed ints, so selecting 19200 below and later casting SelectedItem
                // back to int both depend on the list holding int values.
                cmbServiceBaudRate.Items.Add(rate);
                cmbModbusBaudRate.Items.Add(rate);
            }

            // Установка по умолчанию скорости 19200
            cmbServiceBaudRate.SelectedItem = 19200;
            cmbModbusBaudRate.SelectedItem = 19200;

            // Добавление в список доступных COM-портов всех портов данного компьютера
            foreach (string portName in EsSerialPort.GetPortNames())
                cmbServicePortName.Items.Add(portName);

            // Установка по умолчанию первого порта из списка компьютера
            if (cmbServicePortName.Items.Count > 0)
                cmbServicePortName.SelectedIndex = 0;

            // Привязка событий
            chbExtraSettingsEnabled.CheckedChanged += chbExtraSettingsEnabled_CheckedChanged;
            btnImport.Click += btnImport_Click;
            btnExport.Click += btnExport_Click;
            btnRead.Click += btnRead_Click;
            btnWrite.Click += btnWrite_Click;
            btnClientSettings.Click += btnClientSettings_Click;
            btnAlgorithmSettings.Click += btnAlgorithmSettings_Click;

            // Handlers run in the order they are subscribed, so the baud rate box is enabled or
            // disabled before UpdateServiceSettings stores the new link type.
            chbServiceRs485.CheckedChanged += chbServiceRs485_CheckedChanged;

            // Every control of the service link feeds one handler that rebuilds all the service
            // fields of the device from the full control state, so the order in which these events
            // fire does not matter.
            rbServiceUsb.CheckedChanged += UpdateServiceSettings;
            cmbServicePortName.SelectedIndexChanged += UpdateServiceSettings;
            rbServiceRs232.CheckedChanged += UpdateServiceSettings;
            chbServiceRs485.CheckedChanged += UpdateServiceSettings;
            cmbServiceBaudRate.SelectedIndexChanged += UpdateServiceSettings;
            rbServiceEthernet.CheckedChanged += UpdateServiceSettings;
            nudServiceAsduAddress.ValueChanged += UpdateServiceSettings;
            tbServiceIPAddress.TextChanged += UpdateServiceSettings;

            lPortConfiguration.LinkClicked += lPortConfiguration_LinkClicked;
            // The coefficient, Modbus and IP address controls share UpdateSettings, which tells
            // them apart by the sender.
            nudCurrentCoefficient.ValueChanged += UpdateSettings;
            nudVoltageCoefficient.ValueChanged += UpdateSettings;

            cmbModbusBaudRate.SelectedIndexChanged += UpdateSettings;
            nudModbusAddress.ValueChanged += UpdateSettings;
            chbModbusPeriodical.CheckedChanged += UpdateSettings;
            chbModbusLinearVoltage.CheckedChanged += UpdateSettings;

            tbIPAddress1.TextChanged += UpdateSettings;
            tbIPAddress2.TextChanged += UpdateSettings;

            // Each HID arrival or removal probes only the path that changed; the combo is
            // refreshed only when that probe changes the list.
            Hid.DeviceArrived += (sender, e) => { UpdateDeviceList(e.Path); };
            Hid.DeviceRemoveComplete += (sender, e) => { UpdateDeviceList(e.Path); };
            // The full scan refreshes the combo even when no device answers, so at start it holds
            // either the found devices or the placeholder item.
            UpdateDeviceList();
        }

        /// <summary>
        /// Устанавливает обрабатываемый ЭНИП.
        /// </summary>
        public void SetDevice(Enip device)
        {
            // The device is kept by reference, so every later handler edits this same object.
            _device = device;

            // Redraws the whole panel from the new device, which may also fill defaults into its
            // service fields.
            UpdateControls();
        }

        /// <summary>
        /// Обновляет интерфейс.
        /// </summary>
        private void UpdateControls()
        {
            // Layout is suspended because UpdateServiceControls can add or remove the second IP
            // address row and change the group box height.
            SuspendLayout();


            // Service controls are refreshed from any non-null device, even when its extra
            // settings are disabled; UpdateServiceControls raises and clears updating itself, so
            // it is raised again below.
            if (_device != null)
                UpdateServiceControls();

            updating = true;
            // With no device or with extra settings off, the panel is unchecked and disabled but
            // the numeric and address fields keep whatever values they last showed.
            if (_device == null || !_device.ExtraSettingsEnabled)
            {
                chbExtraSettingsEnabled.Checked = false;
                pControls.Enabled = false;

                updating = false;
                ResumeLayout();

                return;
            }
            else
            {
                chbExtraSettingsEnabled.Checked = true;
                pControls.Enabled = true;

                // Guarantees the object read below exists, so enabling the settings on a device
                // that has none creates a fresh default set.
                if (_device.ExtraSettings == null)
                    _device.ExtraSettings = new Ied.ExtraSettings.ExtraSettings();
            }

            updating = true;
            // NumericUpDown throws when a value lies outside its range, so stored coefficients
            // must be 1..65535 and the Modbus address 1..254 to be shown.
            nudCurrentCoefficient.Value = _device.ExtraSettings.ModbusSettings.CurrentCoefficient;
            nudVoltageCoefficient.Value = _device.ExtraSettings.ModbusSettings.VoltageCoefficient;
            nudModbusAddress.Value = _device.ExtraSettings.ModbusSettings.Address;
            cmbModbusBaudRate.SelectedItem = _device.ExtraSettings.ModbusSettings.BaudRate;
            chbModbusPeriodical.Checked = _device.ExtraSettings.ModbusSettings.Periodical;
            chbModbusLinearVoltage.Checked = _device.ExtraSettings.ModbusSettings.LineVoltage;
            tbIPAddress1.Text = _device.ExtraSettings.IPAddress1.ToString();
            tbIPAddress2.Text = _device.ExtraSettings.IPAddress2.ToString();
            // Lowering the flag only after all assignments keeps the handlers from writing
            // half-updated values back into the device.
            updating = false; ResumeLayout();
        }

        /// <summary>
        /// Обновляет элементы интерфейса связанные с сервисными функциями.
        /// </summary>
        private void UpdateServiceControls()
        {
            // With two user-defined Ethernet ports the second IP address row is shown; the
            // Contains checks make both branches idempotent, so the height changes only once per
            // switch.
            if (_device.UserDefinedEthernetPorts == 2)
            {
                lIPAddress1Details.Visible = true;
                if (!gbExtraIEC104.Controls.Contains(pIPAddress2))
                {
                    gbExtraIEC104.Controls.Clear();
                    // Re-adding in the designer's order keeps the Top-docked rows as address 1,
                    // then address 2, then the buttons.
                    gbExtraIEC104.Controls.AddRange(new Control[] { pIecControls, pIPAddress2, pIPAddress1 });
                    // With the 28-pixel row, the group box goes from 90 to 118 pixels here and
                    // back from 118 to 90 when the row is removed.
                    gbExtraIEC104.Height += pIPAddress2.Height;
                }
            }
            else
            {
                lIPAddress1Details.Visible = false;
                if (gbExtraIEC104.Controls.Contains(pIPAddress2))
                {
                    gbExtraIEC104.Controls.Remove(pIPAddress2);
                    gbExtraIEC104.Height -= pIPAddress2.Height;
                }
            }

            // These lines fill missing service values into the device itself: None becomes RS232,
            // an empty port name becomes the first port listed, baud rate 0 becomes 19200, a
            // missing IP address becomes a copy of IP address 1, and ASDU address 0 becomes 1.
            if (_device.ServiceConnectionType == EnipServiceConnectionType.None) _device.ServiceConnectionType = EnipServiceConnectionType.RS232;
            if (string.IsNullOrEmpty(_device.ServicePortName) && cmbServicePortName.SelectedItem == null && cmbServicePortName.Items.Count > 0) _device.ServicePortName = cmbServicePortName.Items[0].ToString();
            if (_device.ServiceBaudRate == 0) _device.ServiceBaudRate = 19200;
            // IPAddress.Parse throws a FormatException if the text form of IP address 1 is not a
            // valid address.
            if (_device.ServiceIPAddress == null && _device.ExtraSettings != null) _device.ServiceIPAddress = IPAddress.Parse(_device.ExtraSettings.IPAddress1.ToString());
            if (_device.ServiceAsduAddress == 0) _device.ServiceAsduAddress = 0x01;

            updating = true;
            rbServiceUsb.Checked = _device.ServiceConnectionType == EnipServiceConnectionType.Usb;
            // RS485 has no radio button of its own: it is shown as the port 3 radio button plus
            // the RS-485 checkbox.
            rbServiceRs232.Checked = _device.ServiceConnectionType == EnipServiceConnectionType.RS232 || _device.ServiceConnectionType == EnipServiceConnectionType.RS485;
            chbServiceRs485.Checked = _device.ServiceConnectionType == EnipServiceConnectionType.RS485;
            rbServiceEthernet.Checked = _device.ServiceConnectionType == EnipServiceConnectionType.Ethernet;
            cmbServicePortName.SelectedItem = _device.ServicePortName;
            cmbServiceBaudRate.SelectedItem = _device.ServiceBaudRate;
            if (_device.ServiceIPAddress != null)
                tbServiceIPAddress.Text = _device.ServiceIPAddress.ToString();
            // The ASDU address is a byte and 0 was replaced above, so it fits the control's 1..255
            // range.
            nudServiceAsduAddress.Value = _device.ServiceAsduAddress;
            updating = false;
        }

        /// <summary>
        /// Выполняет действия с дополнительными настройками с помощью ЭНИП-конфигуратора.
        /// </summary>
        private void RunService(ServiceAction action)
        {
            // The USB choice is refused before anything else when the probe found no device, since
            // the combo then holds only the placeholder string.
            if (rbServiceUsb.Checked && _usbDevices.Count == 0)
            {
                Notifier.Show("Не обнаружено ни одного USB-устройства");
                return;
            }

            // Проверка доступа в зависимости от способа записи
            if (action == ServiceAction.Write)
            {
                // An Ethernet write needs remote permission and then also local permission,
                // because the local check below runs for every kind of link.
                if (rbServiceEthernet.Checked && !CanWriteRemote())
                    return;

                if (!CanWriteLocal())
                    return;
            }

            // Both values are read for every link; IPAddress.Parse throws if the service address
            // text is not a valid address.
            string portName = (string)cmbServicePortName.SelectedItem;
            IPAddress ipAddress = IPAddress.Parse(tbServiceIPAddress.Text);
            Ied.ExtraSettings.ExtraSettings newSettings = null;
            EnipServicePortDialog dialog = null;

            // Вызов события для других устройств
            if (!rbServiceEthernet.Checked)
                OnPortNeeded(portName);

            // A null newSettings makes the dialog read; only a write hands it the device's current
            // settings.
            if (action == ServiceAction.Write)
                newSettings = _device.ExtraSettings;

            // Создание диалогового окна
            if (rbServiceUsb.Checked)
                dialog = new EnipServicePortDialog(cmbUsbDevices.SelectedItem as EnipUsb, newSettings);
            else if (rbServiceRs232.Checked && !chbServiceRs485.Checked)
                dialog = new EnipServicePortDialog(portName, newSettings);
            else if (rbServiceRs232.Checked && chbServiceRs485.Checked)
                dialog = new EnipServicePortDialog(portName, (int)cmbServiceBaudRate.SelectedItem, newSettings);
            else
            {
                // Any state not matched above (USB, port 3, port 3 with RS-485) falls through to
                // Ethernet, using the address and ASDU address from the service controls.
                dialog = new EnipServicePortDialog(ipAddress, (byte)nudServiceAsduAddress.Value, newSettings);

                // Предупреждение пользователя, если запись будет заблокирована
                if (action == ServiceAction.Write)
                {
                    bool clientOfThis = false;
                    bool thisPc = false;
                    string thisPcIpText = string.Empty;
                    System.Collections.Generic.List<string> addressList = new System.Collections.Generic.List<string>();
                    // Client slots checked: 8 with two Ethernet ports, otherwise 4, matching the
                    // count used by the client settings dialog.
                    int n = _device.UserDefinedEthernetPorts == 2 ? 8 : 4;

                    // Only this computer's IPv4 addresses are compared with the client entries.
                    foreach (var ip in Dns.GetHostAddresses(Dns.GetHostName()))
                        if (ip.AddressFamily == AddressFamily.InterNetwork)
                            addressList.Add(ip.ToString());

                    for (int i = 0; i < addressList.Count; i++)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            // Client addresses start at index 2 of ConnectionSettings, the same
                            // offset btnClientSettings_Click writes to.
                            string cAddressText = newSettings.ConnectionSettings[j + 2].ToString();
                            bool addressIsClient = addressList[i] == cAddressText || IPAddress.Broadcast.ToString() == cAddressText;
                            thisPc |= addressIsClient;
                            clientOfThis |= addressIsClient && newSettings.ClientBitSettings[j].Protocol == Ied.ExtraSettings.EthernetProtocol.Iec104;
                        }

                        // Builds the comma-separated list of local addresses shown in the first
                        // warning.
                        if (i > 0) thisPcIpText += ", ";
                        thisPcIpText += addressList[i];
                    }

                    // The warning only asks; answering Yes goes on to the write.
                    if (!thisPc || !clientOfThis)
                    {
                        string message;

                        // The opening phrase switches between singular and plural wording
                        // depending on how many local IPv4 addresses were found.
                        if (!thisPc)
                            message = string.Format("{0} данного компьютера ({1}) не указан как клиентский. После записи соединение по Ethernet будет недоступно.\nВы уверены, что хотите записать текущую конфигурацию?",
                                (addressList.Count > 1 ? "Ни один из IP-адресов" : "IP-адрес"),
                                thisPcIpText);
                        else
                            message = "После записи чтение и запись конфигурации по МЭК 104 с данного компьютера будет недоступно.\nВы уверены, что хотите записать текущую конфигурацию?";

                        if (DialogResult.No == MessageBox.Show(
                                                message,
                                                Application.ProductName,
                                                MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Warning))
                            return;
                    }
                }
            }

            // The dialog is modal and does the exchange itself; the panel acts only on what it
            // returns.
            dialog.ShowDialog();

            // A read replaces the device's settings object with the one the dialog returned, then
            // redraws the panel; after a write the device is left as it was.
            if (dialog.ExtraSettings != null && action == ServiceAction.Read)
            {
                _device.ExtraSettings = dialog.ExtraSettings;

                UpdateControls();
            }
        }

        /// <summary>
        /// Вызывает событие PortNeeded.
        /// </summary>
        /// <param name="portName">Имя порта.</param>
        private void OnPortNeeded(string portName)
        {
            // Raises the event only when it has subscribers.
            if (PortNeeded != null)
                PortNeeded(this, new StringEventArgs(portName));
        }

        #region Обработчики событий элементов управления

        /// <summary>
        /// Обеспечивает обновление конфигурации.
        /// </summary>
        private void UpdateServiceSettings(object sender, EventArgs e)
        {
            // The link type follows a fixed precedence: Ethernet, then the RS-485 checkbox, then
            // the port 3 radio button, otherwise USB. Switching radio buttons fires this twice,
            // once for each button, and the second call sees the final state.
            if (updating) return;

            // Установка соответствующего метода связи.
            if (rbServiceEthernet.Checked) _device.ServiceConnectionType = EnipServiceConnectionType.Ethernet;
            else if (chbServiceRs485.Checked) _device.ServiceConnectionType = EnipServiceConnectionType.RS485;
            else if (rbServiceRs232.Checked) _device.ServiceConnectionType = EnipServiceConnectionType.RS232;
            else _device.ServiceConnectionType = EnipServiceConnectionType.Usb;

            // Сохранение настроек связи.
            if (cmbServicePortName.SelectedItem != null)
                _device.ServicePortName = cmbServicePortName.SelectedItem.ToString();
            // The cast needs a selected baud rate; the combo is filled and set to 19200 in the
            // constructor.
            _device.ServiceBaudRate = (int)cmbServiceBaudRate.SelectedItem;
            _device.ServiceIPAddress = tbServiceIPAddress.IPAddress;
            // The control's 1..255 range always fits the byte cast.
            _device.ServiceAsduAddress = (byte)nudServiceAsduAddress.Value;
        }

        /// <summary>
        /// Обеспечивает обновление конфигурации.
        /// </summary>
        private void UpdateSettings(object sender, EventArgs e)
        {
            // Changes are stored only for a device with extra settings enabled, and only the one
            // field belonging to the sender is written.
            if (updating) return;

            IPAddress addr = null;

            // Сохранение настроек Modbus и МЭК 104, если они включены.
            if (_device != null && _device.ExtraSettingsEnabled)
            {
                if (sender == nudModbusAddress) _device.ExtraSettings.ModbusSettings.Address = (byte)nudModbusAddress.Value;
                else if (sender == cmbModbusBaudRate) _device.ExtraSettings.ModbusSettings.BaudRate = (int)cmbModbusBaudRate.SelectedItem;
                else if (sender == nudCurrentCoefficient)
                {
                    // A hand-edited coefficient clears the Resolution that the calculator stores,
                    // so the calculator does not receive a stale resolution next time.
                    _device.ExtraSettings.ModbusSettings.Resolution = null;
                    // The control's 1..65535 range fits a ushort.
                    _device.ExtraSettings.ModbusSettings.CurrentCoefficient = (ushort)nudCurrentCoefficient.Value;
                }
                else if (sender == nudVoltageCoefficient)
                {
                    _device.ExtraSettings.ModbusSettings.Resolution = null;
                    _device.ExtraSettings.ModbusSettings.VoltageCoefficient = (ushort)nudVoltageCoefficient.Value;
                }
                else if (sender == chbModbusPeriodical) _device.ExtraSettings.ModbusSettings.Periodical = chbModbusPeriodical.Checked;
                else if (sender == chbModbusLinearVoltage) _device.ExtraSettings.ModbusSettings.LineVoltage = chbModbusLinearVoltage.Checked;
                else if (sender == tbIPAddress1)
                {
                    // The address is stored only when both parses succeed, so an incomplete entry
                    // typed so far leaves the stored address unchanged; a trailing dot is trimmed
                    // before the standard parse, and addr.ToString gives the normalized dotted
                    // form that is stored.
                    if (Ied.ExtraSettings.ConnectionSetting.TryParse(tbIPAddress1.Text.Split('.')))
                    {
                        if (IPAddress.TryParse(tbIPAddress1.Text.TrimEnd('.'), out addr))
                            _device.ExtraSettings.IPAddress1.SetValue(addr.ToString(), '.');
                    }
                }
                else if (sender == tbIPAddress2)
                {
                    if (Ied.ExtraSettings.ConnectionSetting.TryParse(tbIPAddress2.Text.Split('.')))
                    {
                        if (IPAddress.TryParse(tbIPAddress2.Text.TrimEnd('.'), out addr))
                            _device.ExtraSettings.IPAddress2.SetValue(addr.ToString(), '.');
                    }
                }
            }
        }

        /// <summary>
        /// Toggling the checkbox enables the panel and sets the device flag; turning it on redraws
        /// from the device and creates settings if missing, while turning it off keeps the device's
        /// settings object.
        /// </summary>
        private void chbExtraSettingsEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (updating) return;

            pControls.Enabled = chbExtraSettingsEnabled.Checked;

            if (_device != null)
            {
                _device.ExtraSettingsEnabled = chbExtraSettingsEnabled.Checked;

                if (chbExtraSettingsEnabled.Checked)
                {
                    UpdateControls();
                }
            }
        }

        private void chbServiceRs485_CheckedChanged(object sender, EventArgs e)
        {
            // The baud rate applies only to the RS-485 link, so it is editable only while that box
            // is checked.
            cmbServiceBaudRate.Enabled = chbServiceRs485.Checked;
        }

        private void ExtraSettingsControl_Leave(object sender, EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Открывает калькулятор.
        /// </summary>
        private void btnCalculator_Click(object sender, EventArgs e)
        {
            // The calculator starts from the stored coefficients and resolution; on OK its three
            // results are written through ms.
            Ied.ExtraSettings.ModbusSettings ms = _device.ExtraSettings.ModbusSettings;
            CoefficientsCalculator calc = new CoefficientsCalculator(ms.CurrentCoefficient, ms.VoltageCoefficient, ms.Resolution);

            if (calc.ShowDialog() == DialogResult.OK)
            {
                // Сохранение результата
                ms.CurrentCoefficient = calc.CurrentCoefficient;
                ms.VoltageCoefficient = calc.VoltageCoefficient;
                ms.Resolution = calc.Resolution;

                // The flag is raised so that UpdateSettings does not clear the Resolution the
                // calculator has just set when the numeric boxes change.
                updating = true;
                nudCurrentCoefficient.Value = ms.CurrentCoefficient;
                nudVoltageCoefficient.Value = ms.VoltageCoefficient;
                updating = false;
            }
        }

        /// <summary>
        /// Открывает "Условия передачи" для клиентов Ethernet.
        /// </summary>
        private void btnClientSettings_Click(object sender, EventArgs e)
        {
            Ied.ExtraSettings.ExtraSettings es = _device.ExtraSettings;
            // Eight clients with two Ethernet ports, otherwise four.
            int clientCount = _device.UserDefinedEthernetPorts == 2 ? 8 : 4;
            ClientSettingsDialog dialog = new ClientSettingsDialog(_device.ExtraSettings, clientCount);

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                es.GlobalBitSettings.UseLocalTime.Value = dialog.GlobalBitSettings.UseLocalTime.Value;
                es.GlobalBitSettings.UseLocalTimeSynchronization.Value = dialog.GlobalBitSettings.UseLocalTimeSynchronization.Value;
                es.GlobalBitSettings.EnableEthernetPortReservation.Value = dialog.GlobalBitSettings.EnableEthernetPortReservation.Value;

                // The loop runs over every client entry of the device, not clientCount, so the
                // dialog's ClientBitSettings must be at least that long.
                for (int i = 0; i < _device.ExtraSettings.ClientBitSettings.Count; i++)
                {
                    Ied.ExtraSettings.ClientBitSettings cbs = es.ClientBitSettings[i];
                    cbs.DenySynchronization.Value = dialog.ClientBitSettings[i].DenySynchronization.Value;
                    cbs.DenyDiscreteControl.Value = dialog.ClientBitSettings[i].DenyDiscreteControl.Value;
                    cbs.Protocol = dialog.ClientBitSettings[i].Protocol;
                }

                for (int i = 0; i < dialog.IPAddresses.Length; i++)
                    es.ConnectionSettings[i + 2].SetValue(dialog.IPAddresses[i]);

                // The dialog returns eight ASDU addresses: the first four go to
                // ClientAsduAddresses, and the next four go to ClientAsduAddressesCont, so dialog
                // index 5 lands in Cont[1]. Array.Copy throws if fewer than eight are returned.
                Array.Copy(dialog.AsduAddresses, es.ClientAsduAddresses.Value, 4);
                Array.Copy(dialog.AsduAddresses, 4, es.ClientAsduAddressesCont.Value, 0, 4);
            }
        }

        /// <summary>
        /// Открывает "Управление алгоритмами".
        /// </summary>
        private void btnAlgorithmSettings_Click(object sender, EventArgs e)
        {
            if (_device != null)
            {
                // The dialog edits a clone, so Cancel leaves the device untouched; OK swaps in the
                // dialog's settings object. The panel is redrawn in both cases.
                Ied.ExtraSettings.ExtraSettings s = ObjectCopier.Clone(_device.ExtraSettings);
                int n = _device.UserDefinedEthernetPorts == 2 ? 8 : 4;
                AlgorithmSettingsDialog dialog = new AlgorithmSettingsDialog(s, n);

                if (dialog.ShowDialog() == DialogResult.OK)
                    _device.ExtraSettings = dialog.ExtraSettings;

                UpdateControls();
            }
        }

        /// <summary>
        /// Открывает диалог загрузки файла.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            // Запуск диалога открытия файла
            openFileDialog.ShowDialog();
        }

        /// <summary>
        /// Открывает диалог сохранения файла.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            // Запуск диалога сохранения файла
            saveFileDialog.ShowDialog();
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            RunService(ServiceAction.Read);
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            RunService(ServiceAction.Write);
        }

        /// <summary>
        /// Загружает конфигурацию в зависимости от выбранного типа файла - XML, INI (IedAssistant) либо HEX.
        /// </summary>
        void openFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Ied.ExtraSettings.ExtraSettings loadedSettings = null;

            // XML goes through Serializer, which reports failure here by returning null.
            if (openFileDialog.FilterIndex == 1)
            {
                // XML
                loadedSettings = Serializer.Deserialize<Ied.ExtraSettings.ExtraSettings>(openFileDialog.FileName);

                if (loadedSettings == null)
                {
                    // Returning without setting e.Cancel lets the file dialog close; the device
                    // keeps its old settings.
                    Notifier.Show(Properties.Resources.ResourceManager.GetString("FileOpenFailed"));
                    return;
                }
            }
            else
            {
                Ied.ExtraSettings.HexIniConverter hic = new Ied.ExtraSettings.HexIniConverter();

                // INI and HEX parse errors surface as exceptions, and their messages are shown to
                // the user.
                try
                {
                    if (openFileDialog.FilterIndex == 2) // INI
                        loadedSettings = hic.ReadIniFile(openFileDialog.FileName);
                    else // HEX
                        loadedSettings = hic.ReadHexFile(openFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    Notifier.Show(ex.Message);
                    return;
                }
            }

            // The next export offers the same format as the file just imported.
            saveFileDialog.FilterIndex = openFileDialog.FilterIndex;

            // Without a device the loaded settings are discarded, though the panel is still
            // redrawn.
            if (_device != null)
                _device.ExtraSettings = loadedSettings;

            UpdateControls();
        }

        /// <summary>
        /// Сохраняет конфигурацию в выбранном типе файла - XML, INI (IedAssistant) либо HEX.
        /// </summary>
        void saveFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With no device nothing is written, even though the user has already confirmed a file
            // name.
            if (_device == null) return;

            if (saveFileDialog.FilterIndex == 1)
            {
                // Сохранение настроек в XML-файл
                if (!Serializer.Serialize(saveFileDialog.FileName, _device.ExtraSettings))
                {
                    Notifier.Show(Properties.Resources.ResourceManager.GetString("FileSaveFailed"));
                    return;
                }
            }
            else
            {
                Ied.ExtraSettings.HexIniConverter hic = new Ied.ExtraSettings.HexIniConverter(_device.ExtraSettings);

                try
                {
                    // Only index 3 writes HEX; any other index besides 1 and 2 writes nothing.
                    if (saveFileDialog.FilterIndex == 2) // INI
                        hic.WriteIniFile(saveFileDialog.FileName);
                    else if (saveFileDialog.FilterIndex == 3) // HEX
                        hic.WriteHexFile(saveFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    Notifier.Show(ex.Message);
                    return;
                }
            }

            // Clearing the name makes the next export start without the previous file name.
            saveFileDialog.FileName = string.Empty;
            // The import dialog follows the last export format, except HEX, which maps back to
            // XML: exporting with index 3 leaves import on index 1.
            openFileDialog.FilterIndex = (saveFileDialog.FilterIndex < 3) ? saveFileDialog.FilterIndex : 1;
        }
        #endregion

        /// <summary>
        /// Uses the same USB check and the same link precedence as RunService, but with no access
        /// check, and it raises PortNeeded even for Ethernet.
        /// </summary>
        private void lPortConfiguration_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (rbServiceUsb.Checked && _usbDevices.Count == 0)
            {
                Notifier.Show("Не обнаружено ни одного USB-устройства");
                return;
            }

            string portName = (string)cmbServicePortName.SelectedItem;
            IPAddress ipAddress = IPAddress.Parse(tbServiceIPAddress.Text);
            PortConfigurationDialog dialog = null;

            // Вызов события для других устройств
            OnPortNeeded(portName);

            // Создание диалогового окна
            if (rbServiceUsb.Checked)
                dialog = new PortConfigurationDialog(cmbUsbDevices.SelectedItem as EnipUsb);
            else if (rbServiceRs232.Checked && !chbServiceRs485.Checked)
                dialog = new PortConfigurationDialog(portName);
            else if (rbServiceRs232.Checked && chbServiceRs485.Checked)
                dialog = new PortConfigurationDialog(portName, (int)cmbServiceBaudRate.SelectedItem);
            else
                dialog = new PortConfigurationDialog(ipAddress, (byte)nudServiceAsduAddress.Value);

            dialog.ShowDialog();
        }

        /// <summary>
        /// If writing is not yet allowed, the authorization dialog is offered; a denial after OK is
        /// reported, a Cancel is silent, and the result is always the permission as it stands
        /// afterwards.
        /// </summary>
        private bool CanWriteLocal()
        {
            if (!Security.CanWriteLocal)
            {
                AuthorizationDialog authorizationDialog = new AuthorizationDialog();
                if (authorizationDialog.ShowDialog() == DialogResult.OK)
                    if (!Security.CanWriteLocal)
                        Notifier.Show(Properties.Resources.ResourceManager.GetString("AccessDeniedLocal"));
            }
            return Security.CanWriteLocal;
        }

        /// <summary>
        /// Same sequence as CanWriteLocal, for the remote write permission.
        /// </summary>
        private bool CanWriteRemote()
        {
            if (!Security.CanWriteRemote)
            {
                AuthorizationDialog authorizationDialog = new AuthorizationDialog();
                if (authorizationDialog.ShowDialog() == DialogResult.OK)
                    if (!Security.CanWriteRemote)
                        Notifier.Show(Properties.Resources.ResourceManager.GetString("AccessDeniedRemote"));
            }
            return Security.CanWriteRemote;
        }

        /// <summary>
        /// Probes one HID path and returns whether _usbDevices changed. The device is disconnected
        /// first so the probe starts fresh; on success it is added if new and disconnected again so
        /// it is not held open, and on failure it is removed, which returns true only if it was
        /// listed.
        /// </summary>
        private bool DeviceUpdated(string path)
        {
            bool deviceListUpdated = false;
            EnipUsb currentDevice = GetDevice(path);
            currentDevice.Disconnect();

            if (TryConnect(currentDevice))
            {
                if (!_usbDevices.Contains(currentDevice))
                {
                    _usbDevices.Add(currentDevice);
                    deviceListUpdated = true;
                }
                currentDevice.Disconnect();
            }
            else
            {
                deviceListUpdated = _usbDevices.Remove(currentDevice);
            }

            return deviceListUpdated;
        }
        /// <summary>
        /// Refreshes the combo only when the probe changed the list.
        /// </summary>
        private void UpdateDeviceList(string path)
        {
            bool deviceListUpdated = DeviceUpdated(path);

            if (deviceListUpdated)
                OnDeviceListUpdated();
        }
        /// <summary>
        /// Probes every current HID path, then refreshes the combo unconditionally.
        /// </summary>
        private void UpdateDeviceList()
        {
            foreach (string path in Hid.GetDevicePaths())
                DeviceUpdated(path);

            OnDeviceListUpdated();
        }
        private void OnDeviceListUpdated()
        {
            if (_usbDevices.Count > 0)
            {
                // Setting DataSource to null first forces the combo to re-read the list, because
                // assigning the same list instance again would not refresh it.
                cmbUsbDevices.DataSource = null;
                cmbUsbDevices.DataSource = _usbDevices;
            }
            else
            {
                // Items cannot be edited while a DataSource is bound, so the binding is cleared
                // before the placeholder string is added.
                cmbUsbDevices.DataSource = null;
                cmbUsbDevices.Items.Clear();
                cmbUsbDevices.Items.Add("Нет устройств");
                cmbUsbDevices.SelectedIndex = 0;
            }
        }

        private EnipUsb GetDevice(string path)
        {
            EnipUsb device = null;

            // Если устройство уже подключено, его объект обрабатывается дважды; повторная обработка удаляет этот объект из списка.
            foreach (EnipUsb d in _usbDevices)
            {
                // Paths are compared without case; if several match, the last one in the list is
                // used.
                if (String.Compare(d.Path, path, true) == 0)
                    device = d;
            }

            // A path not in the list gets a new object, which is added only if it then connects.
            if (device == null)
                device = new EnipUsb(path);

            return device;
        }

        private bool TryConnect(EnipUsb device)
        {
            try
            {
                // Any connection exception is ignored; the result comes only from IsConnected.
                device.Connect();
            }
            catch (Exception)
            { }

            return device.IsConnected;
        }
    }
}
