using System;
using System.Windows.Forms;

using Ied;

namespace EnipConfigurator
{
    /// <summary>
    /// Свойства устройства: имя, скорость обмена, адрес, номинальные значения и число портов Ethernet
    /// </summary>
    public partial class DevicePropertiesDialog : Form
    {
        /// <summary>
        /// Диалог для нового устройства
        /// </summary>
        /// <param name="name">Имя устройства</param>
        /// <param name="protocol">Протокол группы, в которую добавляется устройство</param>
        public DevicePropertiesDialog(string name, Protocol protocol)
            : this(name, protocol, 19200, 1, null, 1)
        {
        }

        /// <summary>
        /// Диалог для существующего устройства
        /// </summary>
        /// <param name="device">Устройство</param>
        public DevicePropertiesDialog(Enip device)
            : this(device.Name, device.Parent.Protocol, device.BaudRate, device.Address,
                   device.UserDefinedResolution, device.UserDefinedEthernetPorts)
        {
        }

        private DevicePropertiesDialog(string name, Protocol protocol, int baudRate, byte address,
                                       EnipResolution resolution, int ethernetPorts)
        {
            InitializeComponent();

            tbName.Text = name;

            foreach (int rate in protocol.BaudRates)
            {
                cmbBaudRate.Items.Add(rate);
            }
            cmbBaudRate.SelectedItem = baudRate;
            if (cmbBaudRate.SelectedIndex == -1)
            {
                cmbBaudRate.SelectedIndex = 0;
            }

            nudAddress.Value = Math.Max(nudAddress.Minimum, Math.Min(nudAddress.Maximum, address));

            // Первый пункт - номинальные значения, сообщаемые устройством
            cmbResolution.Items.Add("по данным устройства");
            foreach (EnipResolution r in EnipResolution.Resolutions)
            {
                cmbResolution.Items.Add(r.Name);
            }
            cmbResolution.SelectedIndex = resolution == null ? 0 : EnipResolution.IndexOf(resolution) + 1;

            cmbEthernetPorts.SelectedIndex = ethernetPorts;
        }

        /// <summary>
        /// Имя устройства
        /// </summary>
        public string DeviceName
        {
            get { return tbName.Text.Trim(); }
        }

        /// <summary>
        /// Скорость обмена, бит/с
        /// </summary>
        public int BaudRate
        {
            get { return (int)cmbBaudRate.SelectedItem; }
        }

        /// <summary>
        /// Адрес устройства (1-254)
        /// </summary>
        public byte Address
        {
            get { return (byte)nudAddress.Value; }
        }

        /// <summary>
        /// Номинальные значения, заданные пользователем; <c>null</c> - по данным устройства
        /// </summary>
        public EnipResolution EnipResolution
        {
            get
            {
                int index = cmbResolution.SelectedIndex - 1;
                return index < 0 ? null : EnipResolution.Resolutions[index].Clone();
            }
        }

        /// <summary>
        /// Число портов Ethernet (0, 1 или 2)
        /// </summary>
        public int EthernetPorts
        {
            get { return cmbEthernetPorts.SelectedIndex; }
        }

        private void Value_Changed(object sender, EventArgs e)
        {
            btnOK.Enabled = DeviceName.Length > 0;
        }
    }
}
