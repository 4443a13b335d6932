using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Ied;

namespace EnipConfigurator
{
    /// <summary>
    /// Свойства группы устройств: имя, COM-порт и протокол обмена
    /// </summary>
    public partial class GroupPropertiesDialog : Form
    {
        /// <summary>
        /// Диалог для новой группы
        /// </summary>
        /// <param name="name">Имя группы</param>
        /// <param name="unusedPorts">Свободные порты</param>
        public GroupPropertiesDialog(string name, List<string> unusedPorts)
            : this(name, unusedPorts, unusedPorts.Count > 0 ? unusedPorts[0] : null, Protocol.FT3)
        {
        }

        /// <summary>
        /// Диалог для существующей группы
        /// </summary>
        /// <param name="group">Группа</param>
        /// <param name="unusedPorts">Свободные порты, включая порт группы</param>
        public GroupPropertiesDialog(ComGroup group, List<string> unusedPorts)
            : this(group.Name, unusedPorts, group.PortName, group.Protocol)
        {
            // протокол устройств меняется командой «Сменить протокол»
            cmbProtocol.Enabled = group.Devices.Count == 0;
        }

        private GroupPropertiesDialog(string name, List<string> unusedPorts, string portName, Protocol protocol)
        {
            InitializeComponent();

            tbName.Text = name;
            cmbPortName.Items.AddRange(unusedPorts.ToArray());
            cmbPortName.SelectedItem = portName;
            foreach (Protocol p in Protocol.Protocols)
            {
                cmbProtocol.Items.Add(p);
            }
            cmbProtocol.SelectedItem = protocol;
        }

        /// <summary>
        /// Имя группы
        /// </summary>
        public string GroupName
        {
            get { return tbName.Text.Trim(); }
        }

        /// <summary>
        /// Имя COM-порта группы
        /// </summary>
        public string PortName
        {
            get { return (string)cmbPortName.SelectedItem; }
        }

        /// <summary>
        /// Протокол обмена в группе
        /// </summary>
        public Protocol Protocol
        {
            get { return (Protocol)cmbProtocol.SelectedItem; }
        }

        private void Value_Changed(object sender, EventArgs e)
        {
            btnOK.Enabled = GroupName.Length > 0 && PortName != null && Protocol != null;
        }
    }
}
