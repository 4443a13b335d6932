/*
 * Main window of the configurator. It keeps a three-level model of objects, groups and devices
 * (comTree) in step with the TreeView. Node levels 0, 1 and 2 map to ComObject, ComGroup and Enip
 * purely by index position. Each polled device also owns one column, at the same index, in the
 * measurement, first-harmonic and discrete grids; hidden row 0 of the measurement grid holds the
 * Enip that finds that column. Device events may arrive off the UI thread and are re-posted with
 * BeginInvoke before they touch controls. The project loads from an autosave XML at startup, the
 * tree is rebuilt from comTree after every load, and the project is saved back when the form
 * closes.
 */
using Ied;

using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.Resources;
using System.Threading;
using System.Diagnostics;
using System.Security.Permissions;
using System.Linq;
using System.Collections.Generic;

using UsbHid;

using SolvoZa;

namespace EnipConfigurator
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Settings file beside the executable, named after it. For an executable Cfg.exe in folder
        /// D this is D\Cfg.config.xml.
        /// </summary>
        private static readonly string SettingsPath =
            string.Format("{0}\\{1}.config.xml", Application.StartupPath, Path.GetFileNameWithoutExtension(Application.ExecutablePath));

        /// <summary>
        /// Project file saved on close and tried first at startup, built the same way as the
        /// settings path: D\Cfg.autosave.xml for the example above.
        /// </summary>
        private static readonly string AutosavePath =
            string.Format("{0}\\{1}.autosave.xml", Application.StartupPath, Path.GetFileNameWithoutExtension(Application.ExecutablePath));
        /// <summary>
        /// Old application autosave file path. Old way of doing stuff. Used to convert into new name, after which is deleted.
        /// </summary>
        private static readonly string ObsoleteAutosavePath = string.Concat(Application.StartupPath, "\\default.xml");

        #region CircleBitmaps

        /// <summary>
        /// Discrete-state images. Gray is used for an unknown (null) value and is also the default
        /// image of a new discrete column; red is used for true and green for false.
        /// </summary>
        private static Bitmap bmpCircleGreen = EnipConfigurator.Properties.Resources.CircleGreen;
        private static Bitmap bmpCircleRed = EnipConfigurator.Properties.Resources.CircleRed;
        private static Bitmap bmpCircleGray = EnipConfigurator.Properties.Resources.CircleGray;

        #endregion

        #region Variables
        /// <summary>
        /// Gate read by treeView_BeforeLabelEdit. While it is true every label edit is cancelled,
        /// so typing or clicking cannot start an edit; only RenameNode clears it, and
        /// treeView_AfterLabelEdit sets it back after the edit.
        /// </summary>
        private bool treeNodeLabelEditCancel;

        /// <summary>
        /// Port of the last connection error. A group check compares it with String.Empty and, once
        /// one device on the port has failed, stops trying to connect the remaining devices.
        /// </summary>
        private string failedPort;

        /// <summary>
        /// Model behind the tree. Its object, group and device lists must stay in the same order as
        /// the tree nodes, because every lookup between the two goes by index.
        /// </summary>
        private ComTree comTree = new ComTree();
        /// <summary>
        /// Serial port names present on the machine and not held by any group. AddGroup refuses to
        /// add a group while this list is empty.
        /// </summary>
        private List<string> unusedPorts;
        /// <summary>
        /// Ports whose group connection check is still running. While a port is listed, the context
        /// menu disables connection checks and device search on it.
        /// </summary>
        private List<string> portsBeingChecked = new List<string>();
        #endregion

        #region CommonDialogs

        private OpenFileDialog openFileDialog = new OpenFileDialog();
        private SaveFileDialog saveFileDialog = new SaveFileDialog();

        #endregion

        #region Other

        /// <summary>
        /// Limits drag-and-drop onto the tree to .xml files and remembers the dropped file name.
        /// </summary>
        private FileDrop fileDrop;
        /// <summary>
        /// The four graph panels, kept together so DrawGraph can switch all of them to one view at
        /// once.
        /// </summary>
        private GraphPanel[] graphPanels;

        #endregion

        #region Constructor

        public MainForm()
        {
            // Controls must exist before anything below touches them. Device-change registration
            // pairs with the Hid.WndProc call in WndProc, which receives the resulting window
            // messages.
            InitializeComponent();
            Hid.RegisterDeviceNotification(this);

            treeNodeLabelEditCancel = true;

            openFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(openFileDialog_FileOk);
            saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(saveFileDialog_FileOk);

            saveFileDialog.Filter = "Документ XML (*.xml)|*.xml";
            openFileDialog.Filter = saveFileDialog.Filter;
            saveFileDialog.DefaultExt = "xml";
            openFileDialog.DefaultExt = saveFileDialog.DefaultExt;

            fileDrop = new FileDrop(new string[] {".xml"});

            graphPanels = new GraphPanel[] {gpCurrent, gpVoltage, gpActivePower, gpReactivePower};

            // Each panel gets two views in the same order. View 0, added in this block, shows the
            // three phase values; view 1, added below, is the layout DrawGraph selects when the
            // first sample reports IsThreeWire.
            gpCurrent.AddView(new QuantityDefinition[]
            {
                QuantityDefinition.PhaseACurrent,
                QuantityDefinition.PhaseBCurrent,
                QuantityDefinition.PhaseCCurrent
            });
            gpVoltage.AddView(new QuantityDefinition[]
            {
                QuantityDefinition.PhaseAVoltage,
                QuantityDefinition.PhaseBVoltage,
                QuantityDefinition.PhaseCVoltage
            });
            gpActivePower.AddView(new QuantityDefinition[]
            {
                QuantityDefinition.PhaseAActivePower,
                QuantityDefinition.PhaseBActivePower,
                QuantityDefinition.PhaseCActivePower
            });
            gpReactivePower.AddView(new QuantityDefinition[]
            {
                QuantityDefinition.PhaseAReactivePower,
                QuantityDefinition.PhaseBReactivePower,
                QuantityDefinition.PhaseCReactivePower
            });

            // View 1: phase A and C currents, the three line voltages, and total active and
            // reactive power.
            gpCurrent.AddView(new QuantityDefinition[]
            {
                QuantityDefinition.PhaseACurrent,
                QuantityDefinition.PhaseCCurrent
            });
            gpVoltage.AddView(new QuantityDefinition[]
            {
                QuantityDefinition.LineVoltageAB,
                QuantityDefinition.LineVoltageBC,
                QuantityDefinition.LineVoltageAC
            });
            gpActivePower.AddView(new QuantityDefinition[]
            {
                QuantityDefinition.ActivePower
            });
            gpReactivePower.AddView(new QuantityDefinition[]
            {
                QuantityDefinition.ReactivePower
            });

            // The baud-rate choices are the FT3 rates stored as boxed ints. This is why the
            // handlers read SelectedItem back with an (int) cast, and why a device's int BaudRate
            // can be assigned to SelectedItem.
            foreach (int rate in Protocol.FT3.BaudRates)
            {
                cmbBaudRate.Items.Add(rate);
            }

            // Column 0 of each grid holds the row labels. DemandData appends device columns after
            // it, so index 0 is never a device column and several handlers skip it.
            string qName;
            DataGridViewColumn nameColumn = new DataGridViewTextBoxColumn();
            nameColumn.HeaderText = "Физическая величина";
            DataGridViewColumn harmonicColumn = new DataGridViewTextBoxColumn();
            harmonicColumn.HeaderText = nameColumn.HeaderText;
            DataGridViewColumn discreteColumn = new DataGridViewTextBoxColumn();
            discreteColumn.HeaderText = "Дискретный сигнал";
            nameColumn.Width = 135;
            harmonicColumn.Width = nameColumn.Width;
            discreteColumn.Width = nameColumn.Width;
            dgvMeasurements.Columns.Add(nameColumn);
            dgvFirstHarmonics.Columns.Add(harmonicColumn);
            dgvDiscretes.Columns.Add(discreteColumn);

            // Hidden row 0 of the measurement grid carries each device column's Enip object in its
            // cell. GetColumnIndex and SelectNode read it, and visible value rows therefore start
            // at 1.
            DataGridViewRow dataGridViewRow = new DataGridViewRow();
            dataGridViewRow.Visible = false;
            dgvMeasurements.Rows.Add(dataGridViewRow);

            // Rows follow the enumeration order of a fresh MeasurementData. First-harmonic
            // quantities go to their own grid and all others to the measurement grid.
            // device_MeasurementDataReceived writes values in the same order, so both enumerations
            // must agree.
            foreach (Quantity q in new MeasurementData())
            {
                // The label is the short name, then r for RMS or 1 for the first harmonic, then
                // the unit after a comma if one exists. Short name X, RMS, unit U gives "Xr, U";
                // no unit gives "Xr".
                qName = q.Definition.ShortName + (q.Definition.Harmonic == Harmonic.RMS ? "r" :
                    (q.Definition.Harmonic == Harmonic.First ? "1" : String.Empty)) +
                    (string.IsNullOrEmpty(q.Definition.Unit) ? string.Empty : ", " + q.Definition.Unit);

                if (q.Definition.Harmonic != Harmonic.First)
                {
                    dgvMeasurements.Rows.Add(new object[] { qName });
                }
                else if (q.Definition.Harmonic == Harmonic.First)
                {
                    dgvFirstHarmonics.Rows.Add(new object[] { qName });
                }
            }

            {
                // Discrete rows follow the order of MeasurementData.Discretes, which is also the
                // order in which received discrete values are written.
                MeasurementData mData = new MeasurementData();
                foreach (Discrete discrete in mData.Discretes)
                {
                    dgvDiscretes.Rows.Add(new object[] { discrete.Name });
                }
            }

            // Centred alignment on the row template. UpdateCellsStyle reuses this template style
            // for the cells of an active discrete column.
            dgvDiscretes.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // Sorting is disabled in all grids because row positions are tied to quantity order
            // and row 0 is the hidden device row.
            foreach (DataGridViewColumn column in dgvMeasurements.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            foreach (DataGridViewColumn column in dgvFirstHarmonics.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            foreach (DataGridViewColumn column in dgvDiscretes.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Initial menu contents. contextMenuStrip_Opening clears and refills both menus each
            // time they open, because a ToolStripItem can belong to only one strip at a time and
            // items such as cmiProperties are shared between the two menus.
            cmsTreeView.Items.AddRange(new ToolStripItem[]
            {
                cmiAddObject, cmiAddGroup, new ToolStripSeparator(),
                cmiRename, cmiRemoveNode
            });

            cmsDataGridView.Items.AddRange(new ToolStripItem[]
            {
                cmiProperties
            });

            // Notifier receives lStatus before the autosave load below, because the connection
            // checks that load starts can report errors through Notifier.Show.
            Notifier.Set(lStatus);

            // The extra settings panel asks for a port by name; the handler stops any group
            // polling that port.
            pExtra.PortNeeded += new EventHandler<StringEventArgs>(pExtra_PortNeeded);

            // The current autosave is tried first, then the older default.xml. If neither
            // deserializes, a fresh project with one object, one group and one device is created.
            if (!Deserialize(AutosavePath) && !Deserialize(ObsoleteAutosavePath))
            {
                InitializeProject();
            }
        }

        #endregion

        #region InitializeProject
        /// <summary>
        /// Builds the default project. Each Add call selects the node it created, so AddGroup lands
        /// under the new object and AddDevice under the new group.
        /// </summary>
        private void InitializeProject()
        {
            // The free-port list is refilled with every port, since the model holds no groups at
            // this point.
            ResetUnusedPorts();

            AddObject();
            AddGroup();
            AddDevice();
        }
        #endregion

        #region Tree Node Manipulation

        /// <summary>
        /// Adds a top-level object numbered from the current node count plus one, so with two
        /// objects present it becomes number 3. The ComObject is appended to comTree, so its index
        /// matches that of the new node.
        /// </summary>
        private void AddObject()
        {
            string name = String.Format("Объект {0}", treeView.Nodes.Count + 1);

            TreeNode node = treeView.Nodes.Add("", name, 0, 0);
            node.ContextMenuStrip = cmsTreeView;
            comTree.Add(new ComObject(name));

            treeView.SelectedNode = node;
            ToggleToolStripButtons();
        }

        private void AddGroup()
        {
            AddGroup(false);
        }

        /// <summary>
        /// Adds a group under the object that owns the selected node. Without a dialog it takes the
        /// first free port and FT3. With a dialog, Cancel leaves the model and the tree unchanged.
        /// </summary>
        private void AddGroup(bool showDialog)
        {
            // Free ports are recomputed from comTree. At least one is required, even if the dialog
            // later chooses a protocol that does not use a serial port.
            UpdateUnusedPorts();
            if (unusedPorts.Count < 1)
            {
                Notifier.Show("Нет свободных портов");
                return;
            }

            TreeNode parentNode = treeView.SelectedNode;
            if (parentNode == null)
            {
                return;
            }
            // Climbs to level 0, so a selected group or device still adds the new group to its
            // object.
            while (parentNode.Level != 0)
            {
                parentNode = parentNode.Parent;
            }
            bool accept = !showDialog;

            string name = "Группа " + (parentNode.Nodes.Count + 1);
            string portName = unusedPorts[0];
            Protocol protocol = Protocol.FT3;

            if (showDialog)
            {
                GroupPropertiesDialog dialog = new GroupPropertiesDialog(name, unusedPorts);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    accept = true;
                    name = dialog.GroupName;
                    portName = dialog.PortName;
                    protocol = dialog.Protocol;
                }
            }

            if (accept)
            {
                parentNode.Expand();
                ComObject parent = GetObject(parentNode);
                ComGroup group = new ComGroup(parent, name, protocol, portName);
                parent.Add(group);

                // Only serial groups occupy a port; groups with other connection types leave the
                // port in the free list.
                if (group.Protocol.ConnectionType == ConnectionType.Serial)
                {
                    unusedPorts.Remove(portName);
                }

                // The node is appended last, matching parent.Add, so group indices in the tree and
                // in the model stay aligned.
                parentNode = parentNode.Nodes.Add("", MakeNodeName(group), 1, 1);
                parentNode.ContextMenuStrip = cmsTreeView;
                treeView.SelectedNode = parentNode;
                ToggleToolStripButtons();
            }
        }

        private void AddDevice()
        {
            AddDevice(false);
        }

        /// <summary>
        /// Adds a device to the selected group, or to the group of the selected device. Nothing
        /// happens when nothing or an object is selected. A new device is checked for connection
        /// right away.
        /// </summary>
        private void AddDevice(bool showDialog)
        {
            TreeNode parentNode = treeView.SelectedNode;
            if (parentNode == null || parentNode.Level == 0)
            {
                return;
            }
            else if (parentNode.Level == 2)
            {
                parentNode = parentNode.Parent;
            }

            bool accept = !showDialog;
            ComGroup group = GetGroup(parentNode);
            string name = "Устройство " + (parentNode.Nodes.Count + 1);

            // Defaults are 19200 baud, address 1, no IP address and port 2404. The dialog may
            // override the baud rate and address, and adds resolution and Ethernet port settings.
            Connection conn = new Connection(group.Protocol, 19200, 1, null, 2404);
            EnipResolution settings = null;
            int ethernetPorts = 1;

            if (showDialog)
            {
                DevicePropertiesDialog dialog = new DevicePropertiesDialog(name, group.Protocol);
                // This is an assignment, not a comparison: accept becomes true only when the
                // dialog returns OK.
                if (accept = (dialog.ShowDialog() == DialogResult.OK))
                {
                    name = dialog.DeviceName;
                    conn.BaudRate = dialog.BaudRate;
                    conn.Address = dialog.Address;
                    settings = dialog.EnipResolution;
                    ethernetPorts = dialog.EthernetPorts;
                }
            }

            if (accept)
            {
                int index = -1;
                // On a serial line a device is identified by its connection, so a match means the
                // same baud rate and address already exist in this group. For other connection
                // types no duplicate check is made here.
                if (group.Protocol.ConnectionType == ConnectionType.Serial)
                {
                    index = group.IndexOf(conn);
                }

                if (index == -1)
                {
                    Enip device = Enip.Create(group, name, conn.BaudRate, conn.Address);
                    device.UserDefinedResolution = settings;
                    device.UserDefinedEthernetPorts = ethernetPorts;

                    // Events are hooked before the connection check below, so the results of that
                    // check reach device_Updated.
                    SubscribeToEvents(device);
                    group.Add(device);

                    parentNode.Expand();
                    // Index 3 is the initial device image; CheckConnection below switches it to
                    // the searching image at once.
                    parentNode = parentNode.Nodes.Add("", MakeNodeName(device), 3, 3);
                    parentNode.ContextMenuStrip = cmsTreeView;
                    treeView.SelectedNode = parentNode;

                    CheckConnection(device);
                }
                else
                {
                    // The clashing device already in the group is selected instead, so the user
                    // can see which one it is.
                    Notifier.Show(Properties.Resources.DeviceAlreadyExists);
                    treeView.SelectedNode = parentNode.Nodes[index];
                }
            }
        }

        /// <summary>
        /// Connected and ConnectionFailed share device_Updated with Updated, so image, cells and
        /// the configuration tab refresh whatever the outcome. MainForm_FormClosing detaches the
        /// same four handlers.
        /// </summary>
        private void SubscribeToEvents(Enip device)
        {
            device.Updated += new EventHandler(device_Updated);
            device.Connected += new EventHandler(device_Updated);
            device.ConnectionFailed += new EventHandler(device_Updated);
            device.ProtocolChanged += new EventHandler(device_ProtocolChanged);
        }

        /// <summary>
        /// Serial groups show the group name, port and protocol in brackets; groups of other
        /// connection types show only the protocol.
        /// </summary>
        private string MakeNodeName(ComGroup group)
        {
            if (group.Protocol.ConnectionType == ConnectionType.Serial)
            {
                return String.Format("{0} ({1}, {2})", group.Name, group.PortName, group.Protocol);
            }
            return String.Format("{0} ({1})", group.Name, group.Protocol);
        }

        /// <summary>
        /// Serial devices show baud rate and address, so 19200 and 1 give "Name (19200, 1)";
        /// devices of other connection types show their IP address.
        /// </summary>
        private string MakeNodeName(Enip device)
        {
            if (device.Parent.Protocol.ConnectionType == ConnectionType.Serial)
            {
                return String.Format("{0} ({1}, {2})", device.Name, device.BaudRate, device.Address);
            }
            return String.Format("{0} ({1})", device.Name, device.IPAddress);
        }

        /// <summary>
        /// Action for Enter and double-click. A group gets a connection check, a connected device
        /// has polling toggled through DemandData, and an unconnected device is connected. Objects
        /// do nothing.
        /// </summary>
        private void PerformDefaultNodeAction()
        {
            TreeNode node = treeView.SelectedNode;
            if (node.Level == 1)
            {
                CheckConnection(node);
            }
            else
            {
                if (node.Level == 2)
                {
                    Enip device = GetDevice(node);
                    if (device.IsConnected)
                    {
                        DemandData(device);
                    }
                    else
                    {
                        CheckConnection(device);
                    }
                }
            }
        }

        /// <summary>
        /// The node text is reset to the bare name before editing, so the user does not edit the
        /// bracketed suffix; AfterLabelEdit rebuilds the suffix with MakeNodeName.
        /// </summary>
        private void RenameNode()
        {
            TreeNode node = treeView.SelectedNode;
            if (node.Level == 1)
            {
                node.Text = GetGroup(node).Name;
            }
            else if (node.Level == 2)
            {
                node.Text = GetDevice(node).Name;
            }

            // Unlocks BeforeLabelEdit for this one edit only.
            treeNodeLabelEditCancel = false;
            node.BeginEdit();
        }

        /// <summary>
        /// Removes the selected node after a confirmation. The matching part of the model is torn
        /// down first: polling stops, grid columns are removed and serial ports return to the
        /// sorted free list.
        /// </summary>
        private void RemoveNode()
        {
            if (treeView.Nodes.Count == 0)
            {
                return;
            }

            if (treeView.SelectedNode == null)
            {
                return;
            }

            if (DialogResult.Yes != MessageBox.Show(String.Format("Вы действительно желаете удалить \"{0}\"",
                treeView.SelectedNode.Text), Application.ProductName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
            {
                return;
            }

            TreeNode node = treeView.SelectedNode;

            // A device's polling stops and its columns are dropped before it leaves its group.
            if (node.Level == 2)
            {
                Enip device = GetDevice(node);
                StopDataDemand(device);
                RemoveColumn(device);
                device.Parent.Remove(device);
            }
            else if (node.Level == 1)
            {
                // The group is disposed and its devices' columns removed. Its port returns to the
                // free list only when the group is serial, and the list is sorted again.
                ComGroup group = GetGroup(node);
                group.Dispose();
                foreach (Enip device in group.Devices)
                {
                    RemoveColumn(device);
                }

                if (group.Protocol.ConnectionType == ConnectionType.Serial)
                {
                    unusedPorts.Add(group.PortName);
                    unusedPorts.Sort(EsSerialPort.ComparePortNames);
                }
                group.Parent.Remove(group);
            }
            else if (node.Level == 0)
            {
                // Every serial port of every group of the object is returned, and the list is
                // sorted once after the loop.
                ComObject obj = GetObject(node);
                obj.Dispose();
                foreach (ComGroup group in obj.Groups)
                {
                    if (group.Protocol.ConnectionType == ConnectionType.Serial)
                    {
                        unusedPorts.Add(group.PortName);
                    }

                    foreach (Enip device in group.Devices)
                    {
                        RemoveColumn(device);
                    }
                }
                unusedPorts.Sort(EsSerialPort.ComparePortNames);

                comTree.Remove(obj);
            }

            // The tree node is removed last, because GetDevice, GetGroup and GetObject above need
            // its index and parent.
            node.Remove();

            // The title shows an empty marker once no objects remain.
            if (comTree.Objects.Count == 0)
            {
                lName.Text = "(пусто)";
            }
            ToggleToolStripButtons();
        }

        /// <summary>
        /// A device that was never polled has no column, and nothing is removed.
        /// </summary>
        private void RemoveColumn(Enip device)
        {
            int index = GetColumnIndex(device);
            if (index != -1)
            {
                RemoveColumn(index);
            }
        }

        /// <summary>
        /// The same index is removed in all three grids, which keeps their device columns aligned.
        /// </summary>
        private void RemoveColumn(int columnIndex)
        {
            dgvMeasurements.Columns.RemoveAt(columnIndex);
            dgvFirstHarmonics.Columns.RemoveAt(columnIndex);
            dgvDiscretes.Columns.RemoveAt(columnIndex);
        }

        /// <summary>
        /// Save and Remove both need at least one object in the tree.
        /// </summary>
        private void ToggleToolStripButtons()
        {
            btnSaveToFile.Enabled = treeView.Nodes.Count > 0;
            btnRemoveNode.Enabled = btnSaveToFile.Enabled;
        }
        #endregion

        #region Utility Methods

        /// <summary>
        /// Safe to call from any thread in the sense that off the UI thread it re-posts itself with
        /// BeginInvoke before touching the label.
        /// </summary>
        private void ResetStatus()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(ResetStatus));
                return;
            }

            statusLabel.Text = String.Empty;
        }

        /// <summary>
        /// Maps a node to its ComObject by walking up to level 0 and using that node's index in
        /// comTree.Objects. Any deeper level returns null.
        /// </summary>
        private ComObject GetObject(TreeNode node)
        {
            switch (node.Level)
            {
                case 0:
                    return comTree.Objects[node.Index];
                case 1:
                    return comTree.Objects[node.Parent.Index];
                case 2:
                    return comTree.Objects[node.Parent.Parent.Index];
                default:
                    return null;
            }
        }

        /// <summary>
        /// Finds the group of a group or device node by object index and group index. Object nodes
        /// and any other level return null.
        /// </summary>
        private ComGroup GetGroup(TreeNode node)
        {
            switch (node.Level)
            {
                case 1:
                    return comTree.Objects[node.Parent.Index].Groups[node.Index];
                case 2:
                    return comTree.Objects[node.Parent.Parent.Index].Groups[node.Parent.Index];
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only level-2 nodes resolve to a device. A null node or any other level returns null,
        /// which several callers check.
        /// </summary>
        private Enip GetDevice(TreeNode node)
        {
            if (node != null && node.Level == 2)
            {
                return comTree.Objects[node.Parent.Parent.Index].Groups[node.Parent.Index].Devices[node.Index];
            }
            return null;
        }

        /// <summary>
        /// Inverse lookup from the model's indices. It returns null when the tree does not yet hold
        /// that position, for example while the tree is being rebuilt.
        /// </summary>
        private TreeNode GetNode(Enip device)
        {
            int objectIndex = device.Parent.Parent.Index;
            int groupIndex = device.Parent.Index;
            int deviceIndex = device.Index;

            if (objectIndex >= treeView.Nodes.Count)
                return null;
            if (groupIndex >= treeView.Nodes[objectIndex].Nodes.Count)
                return null;
            if (deviceIndex >= treeView.Nodes[objectIndex].Nodes[groupIndex].Nodes.Count)
                return null;

            return treeView.Nodes[objectIndex].Nodes[groupIndex].Nodes[deviceIndex];
        }

        /// <summary>
        /// Same inverse lookup for a group node, returning null when the object or group index is
        /// beyond the current tree.
        /// </summary>
        private TreeNode GetNode(ComGroup group)
        {
            int objectIndex = group.Parent.Index;
            int groupIndex = group.Index;

            if (objectIndex >= treeView.Nodes.Count)
                return null;
            if (groupIndex >= treeView.Nodes[objectIndex].Nodes.Count)
                return null;

            return treeView.Nodes[objectIndex].Nodes[groupIndex];
        }

        /// <summary>
        /// Linear scan of hidden row 0 starting at column 1. Returns -1 when the device has no
        /// column.
        /// </summary>
        private int GetColumnIndex(Enip device)
        {
            for (int i = 1; i < dgvMeasurements.ColumnCount; i++)
            {
                if ((Enip)dgvMeasurements[i, 0].Value == device)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Column 0 is the label column and is ignored. Any other column selects its device's tree
        /// node, and focus moves to the tree only when asked.
        /// </summary>
        private void SelectNode(int columnIndex, bool focus)
        {
            if (columnIndex == 0)
            {
                return;
            }

            Enip device = dgvMeasurements[columnIndex, 0].Value as Enip;
            if (device != null)
            {
                treeView.SelectedNode = GetNode(device);
                if (focus) treeView.Focus();
            }
        }

        /// <summary>
        /// For a device node this connects that one device. For a group it resets DefinedCount,
        /// marks the port as being checked and connects devices in order. Once a device's attempt
        /// throws and sets failedPort, the remaining devices only get their image refreshed.
        /// </summary>
        private void CheckConnection(TreeNode node)
        {
            // Cleared first, so a failure from an earlier run does not skip devices in this one.
            failedPort = String.Empty;

            if (node.Level == 2)
            {
                CheckConnection(GetDevice(node));
            }
            else if (node.Level == 1)
            {
                ComGroup group = GetGroup(node);
                if (group.Devices.Count > 0)
                {
                    // DefinedCount counts devices that have reported back; IncreaseDefinedCount
                    // releases the port once it reaches the device count.
                    group.DefinedCount = 0;
                    portsBeingChecked.Add(group.PortName);
                    foreach (Enip device in group.Devices)
                    {
                        if (failedPort == String.Empty)
                        {
                            CheckConnection(device);
                        }
                        else
                        {
                            UpdateImage(device);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a connect and shows the searching image. A device that is polling is not
        /// reconnected but counted as already reported, so the group's count can still complete.
        /// Port access errors get their own message; any other exception gets a generic one.
        /// </summary>
        private void CheckConnection(Enip device)
        {
            if (!device.DataDemandInProgress)
            {
                SetSearchImage(GetNode(device));

                try
                {
                    device.Connect();
                }
                catch (UnauthorizedAccessException)
                {
                    ConnectionErrorOccured(device, String.Format(Properties.Resources.PortUnauthorizedAccess, device.PortName));
                }
                catch (Exception)
                {
                    ConnectionErrorOccured(device, Properties.Resources.PortException);
                }
            }
            else
            {
                IncreaseDefinedCount(device.Parent);
            }
        }

        /// <summary>
        /// With three devices, the third report brings DefinedCount to 3 and frees the port for new
        /// checks and searches.
        /// </summary>
        private void IncreaseDefinedCount(ComGroup group)
        {
            group.DefinedCount++;
            if (group.DefinedCount >= group.Devices.Count)
            {
                portsBeingChecked.Remove(group.PortName);
            }
        }

        /// <summary>
        /// EventHandler-shaped overload, so BeginInvoke can carry the node back to the UI thread.
        /// </summary>
        private void SetSearchImage(object sender, EventArgs e)
            => SetSearchImage((TreeNode)sender);

        /// <summary>
        /// Shows the searching image on a node, re-posting to the UI thread when called from
        /// elsewhere. Both images are set so selection keeps the same icon.
        /// </summary>
        private void SetSearchImage(TreeNode treeNode)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(SetSearchImage), treeNode, EventArgs.Empty);
                return;
            }

            treeNode.ImageIndex = treeNode.SelectedImageIndex = (int)Images.DeviceSearching;
        }

        /// <summary>
        /// Reports an error. With a device it also records the failed port, refreshes the image,
        /// resets the group's count and frees the port. A null device, as passed by the group
        /// baud-rate handler, only shows the message.
        /// </summary>
        private void ConnectionErrorOccured(Enip device, string message)
        {
            Notifier.Show(message);
            if (device != null)
            {
                failedPort = device.PortName;
                UpdateImage(device);
                device.Parent.DefinedCount = 0;
                portsBeingChecked.Remove(device.PortName);
            }
        }
        
        private void DemandData(TreeNode node)
            => DemandData(GetDevice(node));
        
        /// <summary>
        /// Toggles polling. When not polling, the device gets a column in each grid if it has none,
        /// its Enip is stored in hidden row 0, polling starts with argument 100, and the view
        /// leaves the configuration tab. When polling, it stops. Styles and the image refresh in
        /// both cases.
        /// </summary>
        private void DemandData(Enip device)
        {
            if (device == null)
            {
                return;
            }

            // Detached first, so the += below never leaves two subscriptions on the same device.
            device.MeasurementDataReceived -= device_MeasurementDataReceived;

            if (!device.DataDemandInProgress)
            {
                if (GetColumnIndex(device) == -1)
                {
                    DataGridViewTextBoxColumn dType = new DataGridViewTextBoxColumn();
                    DataGridViewTextBoxColumn akType = new DataGridViewTextBoxColumn();
                    DataGridViewImageColumn descreteType = new DataGridViewImageColumn();
                    dType.HeaderText = device.ToString();
                    akType.HeaderText = dType.HeaderText;
                    descreteType.HeaderText = dType.HeaderText;
                    descreteType.Image = bmpCircleGray;
                    dType.Width = 125;
                    akType.Width = dType.Width;
                    descreteType.Width = dType.Width;
                    dType.SortMode = DataGridViewColumnSortMode.NotSortable;
                    akType.SortMode = DataGridViewColumnSortMode.NotSortable;
                    descreteType.SortMode = DataGridViewColumnSortMode.NotSortable;
                    int index = dgvMeasurements.Columns.Add(dType);
                    dgvFirstHarmonics.Columns.Add(akType);
                    dgvDiscretes.Columns.Add(descreteType);
                    dgvMeasurements[index, 0].Value = device;
                }

                device.MeasurementDataReceived += new EventHandler(device_MeasurementDataReceived);

                try
                {
                    device.StartDataDemand(100);
                }
                catch (UnauthorizedAccessException)
                {
                    ConnectionErrorOccured(device, String.Format(Properties.Resources.PortUnauthorizedAccess, device.PortName));
                }
                catch (Exception)
                {
                    ConnectionErrorOccured(device, Properties.Resources.PortException);
                }

                // The view switches to the measurement tab only from the configuration tab; any
                // other data tab stays selected.
                if (tabControl.SelectedTab == tpConfiguration)
                {
                    tabControl.SelectedTab = tpMeasurementData;
                }
                tabControl.SelectedTab.Focus();
            }
            else
            {
                StopDataDemand(device);
            }

            UpdateCellsStyle(device);
            UpdateImage(device);
        }

        /// <summary>
        /// Stops every group of the object in turn.
        /// </summary>
        private void StopDataDemand(ComObject obj)
        {
            foreach (ComGroup group in obj.Groups)
            {
                StopDataDemand(group);
            }
        }

        /// <summary>
        /// Drops the port from the check list, disconnects the whole group and detaches grid
        /// updates. The 200 ms Thread.Sleep blocks the UI thread before callers such as the dialog
        /// handlers continue.
        /// </summary>
        private void StopDataDemand(ComGroup group)
        {
            portsBeingChecked.Remove(group.PortName);
            group.Disconnect();
            foreach (Enip device in group.Devices)
            {
                device.MeasurementDataReceived -= device_MeasurementDataReceived;
            }
            Thread.Sleep(200);
        }

        /// <summary>
        /// Single-device stop: only this device disconnects and stops feeding the grids.
        /// </summary>
        private void StopDataDemand(Enip device)
        {
            device.MeasurementDataReceived -= device_MeasurementDataReceived;
            device.Disconnect();
        }

        /// <summary>
        /// Fills the configuration tab and the status bar for one device. Serial number and
        /// firmware labels stay blank for a zero value, and a missing model name shows the default
        /// model label.
        /// </summary>
        private void UpdateConfigurationTab(Enip device)
        {
            ComGroup group = device.Parent;
            tpConfiguration.SuspendLayout();

            lName.Text = device.Name;
            lModelName.Text = string.IsNullOrEmpty(device.ModelName) ? "ЭНИП-2" : device.ModelName;
            lSerialNumber.Text = (device.Description.SerialNumber == 0) ? string.Empty : string.Format("№ {0}", device.Description.SerialNumber);
            lFirmwareVersion.Text = (device.Description.SoftVersion == 0) ? string.Empty : string.Format("v. {0}", device.Description.SoftVersion);

            // Baud rate and address apply only to FT3 and Modbus. The baud-rate box is enabled
            // only for a connected device, and under Modbus only for the Base model; the address
            // box follows it. The extra box shows for Modbus or when the device can change
            // protocol.
            if (group.Protocol == Protocol.FT3 || group.Protocol == Protocol.Modbus)
            {
                gbAddress.Visible = true;
                gbBaudRate.Visible = true;
                lBaudRateValue.Text = device.BaudRate.ToString();
                cmbBaudRate.SelectedItem = device.BaudRate;
                lAddressValue.Text = device.Address.ToString();
                nudAddress.Value = device.Address;
                btnConfigureModbus.Visible = device.Parent.Protocol == Protocol.Modbus;
                btnFT3Specials.Visible = device.Parent.Protocol == Protocol.FT3;
                gbBaudRate.Enabled = device.IsConnected;
                if (device.Parent.Protocol == Protocol.FT3)
                {
                    gbBaudRate.Enabled &= gbBaudRate.Enabled;
                }
                else if (device.Parent.Protocol == Protocol.Modbus)
                {
                    gbBaudRate.Enabled &= (device.Description.Model == EnipModel.Base);
                }
                gbAddress.Enabled = gbBaudRate.Enabled;
                gbAdditional.Visible = device.Parent.Protocol == Protocol.Modbus || device.Description.CanChangeProtocol;
                btnApplyProtocol.Enabled = device.IsConnected && device.Description.CanChangeProtocol;
            }

            // The extra settings panel is updated for every protocol.
            pExtra.SetDevice(device);

            tpConfiguration.ResumeLayout(true);
        }

        /// <summary>
        /// Image priority is polling, then connected, then disconnected. Both the normal and the
        /// selected image are set, so selection does not change the icon.
        /// </summary>
        private void UpdateImage(Enip device)
        {
            TreeNode node = GetNode(device);
            if (device.DataDemandInProgress)
            {
                node.ImageIndex = (int)Images.DataTransmission;
            }
            else
            {
                if (device.IsConnected)
                {
                    node.ImageIndex = (int)Images.DeviceConnected;
                }
                else
                {
                    node.ImageIndex = (int)Images.DeviceDisconnected;
                }
            }
            node.SelectedImageIndex = node.ImageIndex;
        }

        /// <summary>
        /// Cells of the device's column use the normal style while it is both connected and
        /// polling, and the grids' InactiveCellStyle otherwise. Active discrete cells use the
        /// centred row-template style.
        /// </summary>
        private void UpdateCellsStyle(Enip device)
        {
            int index = GetColumnIndex(device);
            if (index != -1)
            {
                bool active = device.IsConnected && device.DataDemandInProgress;

                for (int i = 0; i < dgvMeasurements.RowCount; i++)
                {
                    dgvMeasurements[index, i].Style = active ? dgvMeasurements.DefaultCellStyle : dgvMeasurements.InactiveCellStyle;
                }
                for (int i = 0; i < dgvFirstHarmonics.RowCount; i++)
                {
                    dgvFirstHarmonics[index, i].Style = (active) ? dgvFirstHarmonics.DefaultCellStyle : dgvFirstHarmonics.InactiveCellStyle;
                }
                for (int i = 0; i < dgvDiscretes.RowCount; i++)
                {
                    dgvDiscretes[index, i].Style = (active) ? dgvDiscretes.RowTemplate.DefaultCellStyle : dgvDiscretes.InactiveCellStyle;
                }
            }
        }

        /// <summary>
        /// Every port EsSerialPort reports, without regard to which groups use them.
        /// </summary>
        private void ResetUnusedPorts()
        {
            unusedPorts = new List<string>(EsSerialPort.GetPortNames());
        }

        /// <summary>
        /// Free ports are all ports minus the port of every group in comTree, whatever the group's
        /// connection type.
        /// </summary>
        private void UpdateUnusedPorts()
        {
            ResetUnusedPorts();
            foreach (ComObject obj in comTree.Objects)
            {
                foreach (ComGroup group in obj.Groups)
                {
                    unusedPorts.Remove(group.PortName);
                }
            }
        }

        /// <summary>
        /// Rebuilds the tree and clears device columns from comTree after a load or a new project.
        /// Nodes are added in model order so index lookups hold, and each group's connection is
        /// checked as soon as its device nodes exist.
        /// </summary>
        private void SynchronizeTreeView()
        {
            treeView.Nodes.Clear();
            // Column 0 is kept; removing index 1 repeatedly drops every device column in all three
            // grids.
            while (dgvMeasurements.ColumnCount > 1)
            {
                dgvFirstHarmonics.Columns.RemoveAt(1);
                dgvMeasurements.Columns.RemoveAt(1);
                dgvDiscretes.Columns.RemoveAt(1);
            }
            foreach (ComObject obj in comTree.Objects)
            {
                TreeNode objectNode = treeView.Nodes.Add("", obj.Name, 0, 0);
                foreach (ComGroup group in obj.Groups)
                {
                    TreeNode groupNode = objectNode.Nodes.Add("", MakeNodeName(group), 1, 1);
                    foreach (Enip device in group.Devices)
                    {
                        groupNode.Nodes.Add("", MakeNodeName(device), 3, 3);
                    }
                    CheckConnection(groupNode);
                }
            }

            // Searching for the first child node at the third level
            if (treeView.Nodes.Count > 0)
            {
                // Walks down at most two levels, taking the first child each time. An object whose
                // first group has a device selects that device; an object without groups stays
                // selected.
                TreeNode node = treeView.Nodes[0];
                for (int i = 0; i < 2; i++)
                {
                    if (node.Nodes.Count > 0)
                    {
                        node = node.Nodes[0];
                    }
                }
                treeView.SelectedNode = node;
                treeView.ExpandAll();
            }

            ToggleToolStripButtons();
        }

        /// <summary>
        /// Opens the search dialog for the selected object, covering all its groups, or for the
        /// group of a selected group or device. Polling stops on the searched ports first. On OK,
        /// each found device that matches a group by port and protocol and is not already in it is
        /// renamed by count, attached to that group and connected.
        /// </summary>
        private void SearchDevices()
        {
            DeviceSearchDialog dialog;

            TreeNode selectedNode = treeView.SelectedNode;
            ComObject obj = GetObject(selectedNode);

            if (treeView.SelectedNode.Level == 0)
            {
                StopDataDemand(obj);
                dialog = new DeviceSearchDialog(obj);
            }
            else
            {
                ComGroup group = GetGroup(selectedNode);
                StopDataDemand(group);
                dialog = new DeviceSearchDialog(group);
            }

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                foreach (ComGroup group in obj.Groups)
                {
                    foreach (ComGroup result in dialog.SearchResult.Groups)
                    {
                        if (group.PortName == result.PortName && group.Protocol == result.Protocol)
                        {
                            foreach (Enip device in result.Devices)
                            {
                                if (group.IndexOf(device) == -1)
                                {
                                    SubscribeToEvents(device);
                                    device.Parent = group;
                                    device.Name = String.Format("Устройство {0}", group.Devices.Count + 1);
                                    group.Add(device);

                                    GetNode(group).Nodes.Add("", MakeNodeName(device), 3, 3);
                                    CheckConnection(device);
                                }
                            }
                        }
                        // Each found group is disposed once its devices have been merged.
                        result.Dispose();
                    }
                }
                treeView.ExpandAll();
            }
        }

        /// <summary>
        /// View 1 is used when the first sample is three-wire, view 0 otherwise. A null or empty
        /// array still resets the views. The vector diagram shows only the newest sample, the last
        /// one in the array.
        /// </summary>
        private void DrawGraph(MeasurementData[] measurements)
        {
            int viewNumber = 0;
            if (measurements != null && measurements.Length > 0 && measurements[0].IsThreeWire())
            {
                viewNumber = 1;
            }

            foreach (GraphPanel graphPanel in graphPanels)
            {
                graphPanel.SetView(viewNumber);
                graphPanel.SetMeasurementDataArray(measurements);
            }

            if (measurements == null || measurements.Length == 0)
            {
                pDiagram.SetMeasurementData(null);
            }
            else
            {
                pDiagram.SetMeasurementData(measurements[measurements.Length - 1]);
            }
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Runs for Updated, Connected and ConnectionFailed. On a worker thread it first moves the
        /// group to its next device or disconnects, counts the report and re-posts itself. On the
        /// UI thread it refreshes the node, cells and, for the selected node, the configuration tab
        /// and graphs.
        /// </summary>
        private void device_Updated(object sender, EventArgs e)
        {
            Enip device = sender as Enip;
            if (device == null)
            {
                return;
            }

            if (!this.InvokeRequired)
            {
                TreeNode node = GetNode(device);
                // The node can be missing while the tree is being rebuilt; nothing is refreshed
                // then.
                if (node != null)
                {
                    UpdateImage(device);
                    UpdateCellsStyle(device);
                    node.Text = MakeNodeName(device);
                    if (node == treeView.SelectedNode)
                    {
                        UpdateConfigurationTab(device);
                        DrawGraph(device.MeasurementDataArray);
                    }
                }
            }
            else
            {
                if (device.Parent != null)
                {
                    device.Parent.NextOrDisconnect(device);
                    IncreaseDefinedCount(device.Parent);
                }
                this.BeginInvoke(new EventHandler(device_Updated), sender, e);
            }
        }

        /// <summary>
        /// Writes one received sample into the grids. The graphs redraw only for the selected
        /// device. The averaged sample is used when the checkbox is set and one exists.
        /// Non-first-harmonic values fill rows from 1, first-harmonic values and discretes from 0,
        /// in the same enumeration order the constructor used to build the rows.
        /// </summary>
        private void device_MeasurementDataReceived(object sender, EventArgs e)
        {
            Enip device = sender as Enip;
            if (device == null)
            {
                return;
            }

            if (!InvokeRequired)
            {
                if (GetNode(device) == treeView.SelectedNode)
                {
                    DrawGraph(device.MeasurementDataArray);
                }

                int column = GetColumnIndex(device);
                if (column == -1)
                {
                    return;
                }

                MeasurementData data = (chbAveragedData.Checked && device.AveragedData != null) ?
                    device.AveragedData : device.MeasurementData;
                if (data == null)
                {
                    return;
                }

                int row = 1;
                foreach (Quantity quantity in data)
                {
                    if (quantity.Definition.Harmonic != Harmonic.First)
                    {
                        dgvMeasurements[column, row++].Value = quantity.DisplayValue;
                    }
                }

                row = 0;
                foreach (Quantity quantity in data)
                {
                    if (quantity.Definition.Harmonic == Harmonic.First)
                    {
                        dgvFirstHarmonics[column, row++].Value = quantity.DisplayValue;
                    }
                }

                row = 0;
                foreach (Discrete discrete in data.Discretes)
                {
                    // A null value shows gray, true shows red and false shows green.
                    dgvDiscretes[column, row++].Value = discrete.Value == null ? bmpCircleGray : (bool)discrete.Value ? bmpCircleRed : bmpCircleGreen;
                }
            }
            else
            {
                // Off the UI thread the group advances to its next device first, then the handler
                // re-posts itself.
                if (device.Parent != null)
                {
                    device.Parent.NextOrDisconnect(device);
                }
                this.BeginInvoke(new EventHandler(device_MeasurementDataReceived), sender, e);
            }
        }

        /// <summary>
        /// Handles a device that switched protocol: its node, column and model entry are removed.
        /// If that empties the group, the group flips between Modbus and FT3 and a new device with
        /// the same name, rate, address and user settings is added and checked; otherwise the
        /// group's last device is selected.
        /// </summary>
        private void device_ProtocolChanged(object sender, EventArgs e)
        {
            Enip device = sender as Enip;
            if (device == null)
            {
                return;
            }

            if (!this.InvokeRequired)
            {
                ComGroup group = device.Parent;

                // GetNode must run before group.Remove, while the device still has its index in
                // the group.
                TreeNode node = GetNode(device);
                if (node != null)
                {
                    node.Remove();
                }
                RemoveColumn(device);
                group.Remove(device);

                if (group.Devices.Count == 0)
                {
                    node = GetNode(group);
                    if (group.Protocol == Protocol.Modbus)
                    {
                        group.Protocol = Protocol.FT3;
                    }
                    else if (group.Protocol == Protocol.FT3)
                    {
                        group.Protocol = Protocol.Modbus;
                    }
                    Enip newDevice = Enip.Create(group, device.Name, device.BaudRate, device.Address);
                    SubscribeToEvents(newDevice);
                    newDevice.UserDefinedEthernetPorts = device.UserDefinedEthernetPorts;
                    newDevice.UserDefinedResolution = device.UserDefinedResolution;
                    newDevice.ExtraSettingsEnabled = device.ExtraSettingsEnabled;
                    newDevice.ExtraSettings = device.ExtraSettings;
                    newDevice.ModbusAddressConfiguration = device.ModbusAddressConfiguration;
                    // The extra settings object now belongs to the new device; the old device's
                    // reference to it is cleared.
                    device.ExtraSettings = null;
                    group.Add(newDevice);

                    node.Text = MakeNodeName(group);
                    // The group node was emptied above, so the new device node lands at index 0,
                    // matching group.Devices[0].
                    node.Nodes.Add("", MakeNodeName(group.Devices[0]), 3, 3);
                    treeView.SelectedNode = GetNode(newDevice);
                    CheckConnection(treeView.SelectedNode);
                }
                else
                {
                    treeView.SelectedNode = GetNode(group.Devices[group.Devices.Count - 1]);
                }
            }
            else
            {
                this.BeginInvoke(new EventHandler(device_ProtocolChanged), sender, e);
            }
        }
        #endregion

        #region Handlers

        #region ToolStrip Buttons Handlers
        /// <summary>
        /// The old tree is disposed, the view is cleared from the empty tree, and then the default
        /// project is built.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            comTree.Dispose();
            comTree = new ComTree();
            SynchronizeTreeView();
            InitializeProject();
        }

        private void btnOpenFile_Click(object sender, EventArgs e)
        {
            openFileDialog.ShowDialog();
        }

        private void btnSaveToFile_Click(object sender, EventArgs e)
        {
            saveFileDialog.ShowDialog();
        }

        private void btnAddObject_Click(object sender, EventArgs e)
        {
            AddObject();
        }

        private void btnAddGroup_Click(object sender, EventArgs e)
        {
            AddGroup(true);
        }

        private void btnAddDevice_Click(object sender, EventArgs e)
        {
            AddDevice(true);
        }

        private void btnRemoveNode_Click(object sender, EventArgs e)
        {
            RemoveNode();
        }
        #endregion

        private void miExit_Click(object sender, EventArgs e)
            => Close();

        /// <summary>
        /// Opens the mail client with a bug-report message whose subject carries the product
        /// version. If no client can start, the contact address is shown in a notice instead.
        /// </summary>
        private void miBugReport_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Uri.EscapeUriString("mailto:Разработчик <developer@example.com>?cc=Разработчик <developer.copy@example.com>&subject=Ошибка в ЭНИП Конфигураторе ") + Application.ProductVersion);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                Notifier.Show("Не удалось запустить почтовый клиент. Эл. почта разработчика: developer@example.com.");
            }
        }

        private void miAbout_Click(object sender, EventArgs e)
            => new AboutBox().ShowDialog();

        /// <summary>
        /// Shows controls by depth: baud rate from level 1 up, address, extras and the device
        /// status labels only at level 2. Level 1 summarises its devices; level 2 loads the
        /// device's tab and graphs. Other levels clear the graphs through a null array.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode node = treeView.SelectedNode;
            MeasurementData[] measurementDataArray = null;

            int level = node.Level;

            btnAddDevice.Enabled = (level > 0);
            gbBaudRate.Visible = (level > 0);
            gbAddress.Visible = (level == 2);
            gbAdditional.Visible = (level == 2);
            btnApplyBaudRateToDevice.Visible = (level == 2);
            btnConfigureModbus.Visible = (level == 2);
            pExtra.Visible = (level == 2);
            lModelName.Visible = (level == 2);
            lSerialNumber.Visible = (level == 2);
            lFirmwareVersion.Visible = (level == 2);
            if (level == 0)
            {
                ComObject obj = GetObject(node);
                lName.Text = obj.Name;
            }
            else if (level == 1)
            {
                ComGroup group = GetGroup(node);
                lName.Text = group.Name;
                if (group.Devices.Count > 0)
                {
                    bool b1 = false;
                    gbBaudRate.Visible = true;

                    // Rates match when every device equals its predecessor. For 19200, 19200 and
                    // 38400 the check fails at the third device, and the label reads as not set.
                    bool baudRatesMatch = group.Devices.Count > 0;
                    for (int i = 1; baudRatesMatch && i < group.Devices.Count; i++)
                    {
                        baudRatesMatch &= (group.Devices[i - 1].BaudRate == group.Devices[i].BaudRate);
                    }

                    // b1 becomes true once any device is connected; it enables the baud-rate and
                    // address boxes.
                    for (int i = 0; !b1 && i < group.Devices.Count; i++)
                    {
                        b1 |= group.Devices[i].IsConnected;
                    }

                    lBaudRateValue.Text = (baudRatesMatch) ? group.Devices[0].BaudRate.ToString() : "Не установлена";
                    // With mismatched rates the first listed rate is preselected.
                    cmbBaudRate.SelectedItem = (baudRatesMatch) ? group.Devices[0].BaudRate : cmbBaudRate.Items[0];

                    gbBaudRate.Enabled = b1;
                    gbAddress.Enabled = b1;
                }
            }
            else if (level == 2)
            {
                Enip device = GetDevice(node);
                measurementDataArray = device.MeasurementDataArray;
                UpdateConfigurationTab(device);
            }

            DrawGraph(measurementDataArray);
        }

        #region treeView
        /// <summary>
        /// F2 renames. Enter or Escape while editing ends the edit, Escape discarding it. Delete
        /// removes. Enter otherwise runs the default action, and Ctrl+F searches. Editing is tested
        /// before the plain Enter branch, so ending an edit does not also trigger the default
        /// action.
        /// </summary>
        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                RenameNode();
            }
            else if ((e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape) && (treeView.SelectedNode == null || treeView.SelectedNode.IsEditing))
            {
                treeView.SelectedNode?.EndEdit(e.KeyCode == Keys.Escape);
            }
            else if (e.KeyCode == Keys.Delete)
            {
                RemoveNode();
            }
            else if (e.KeyCode == Keys.Return)
            {
                PerformDefaultNodeAction();
            }
            else if (e.KeyCode == Keys.F && e.Control)
            {
                SearchDevices();
            }
        }

        /// <summary>
        /// Selects the clicked node first, so a right-click menu acts on that node, and opens the
        /// tree menu at the cursor.
        /// </summary>
        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            treeView.SelectedNode = e.Node;
            if (e.Button == MouseButtons.Right)
            {
                cmsTreeView.Show(Control.MousePosition);
            }
        }

        /// <summary>
        /// Only device nodes react to a double-click.
        /// </summary>
        private void treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            treeView.SelectedNode = e.Node;
            if (e.Node.Level == 2)
            {
                PerformDefaultNodeAction();
            }
        }

        private void treeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
            => e.CancelEdit = treeNodeLabelEditCancel;

        /// <summary>
        /// e.Label is null when the edit ends with no change or is cancelled; then nothing is
        /// written. For groups and devices the edit is cancelled after the name is stored, because
        /// MakeNodeName rebuilds the text with its suffix. Object labels are kept as typed. The
        /// lock is restored in every case.
        /// </summary>
        private void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Label != null)
            {
                TreeNode node = treeView.SelectedNode;
                if (node.Level == 2)
                {
                    Enip device = GetDevice(node);
                    device.Name = e.Label;
                    e.Node.Text = MakeNodeName(device);

                    e.CancelEdit = true;

                    // Grid headers follow the new device name when the device has a column.
                    int colIndex = GetColumnIndex(device);
                    if (colIndex != -1)
                    {
                        dgvMeasurements.Columns[colIndex].HeaderText = e.Label;
                        dgvFirstHarmonics.Columns[colIndex].HeaderText = e.Label;
                        dgvDiscretes.Columns[colIndex].HeaderText = e.Label;
                    }
                }
                else if (node.Level == 1)
                {
                    ComGroup group = GetGroup(node);
                    group.Name = e.Label;
                    e.Node.Text = MakeNodeName(GetGroup(node));

                    e.CancelEdit = true;
                }
                else if (node.Level == 0)
                {
                    ComObject obj = GetObject(node);
                    obj.Name = e.Label;
                }

                lName.Text = e.Label;
            }

            treeNodeLabelEditCancel = true;
        }

        private void treeView_DragEnter(object sender, DragEventArgs e)
            => fileDrop.OnDragEnter(e);
       
        /// <summary>
        /// Only a file name accepted by FileDrop is opened.
        /// </summary>
        private void treeView_DragDrop(object sender, DragEventArgs e)
        {
            if (!string.IsNullOrEmpty(fileDrop.FileName))
            {
                OpenFile(fileDrop.FileName);
            }
        }
        #endregion
        #region contextMenuStrip

        /// <summary>
        /// Shared by both menus. Items are cleared and re-added each time because shared items move
        /// between strips. Opening is cancelled when no node is selected.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ContextMenuStrip cms = sender as ContextMenuStrip;
            TreeNode node = treeView.SelectedNode;

            if (node == null)
            {
                e.Cancel = true;
                return;
            }

            cms.Items.Clear();

            if (cms == cmsTreeView)
            {
                int level = node.Level;
                
                // Device search is offered only if the object has a serial group whose port is not
                // already being checked.
                if (level == 0)
                {
                    ComObject obj = GetObject(node);

                    bool b = false;
                    foreach (ComGroup group in obj.Groups)
                    {
                        if (group.Protocol.ConnectionType == ConnectionType.Serial && !portsBeingChecked.Contains(group.PortName))
                        {
                            b = true;
                            break;
                        }
                    }
                    cmiDeviceSearch.Enabled = b;

                    cmsTreeView.Items.AddRange(new ToolStripItem[]
                        {                        
                            cmiAddGroup, new ToolStripSeparator(),
                            cmiDeviceSearch, new ToolStripSeparator(),
                            cmiRename, cmiRemoveNode
                        });
                }
                else if (level == 1)
                {
                    ComGroup group = GetGroup(node);
                    cmiCheckConnection.Font = new Font(cmiCheckConnection.Font, FontStyle.Bold);
                    // A connection check needs devices and no check already running on the port;
                    // device search is offered only for serial groups.
                    cmiCheckConnection.Enabled = (group.Devices.Count > 0) && !portsBeingChecked.Contains(group.PortName);
                    cmiDeviceSearch.Enabled = (group.Protocol.ConnectionType == ConnectionType.Serial);
                    cmsTreeView.Items.AddRange(new ToolStripItem[]
                        {                        
                            cmiAddDevice, cmiDeviceSearch, new ToolStripSeparator(), 
                            cmiCheckConnection, new ToolStripSeparator(), 
                            cmiRename, cmiRemoveNode, new ToolStripSeparator(),
                            cmiProperties
                        });
                }
                else if (level == 2)
                {
                    cmsTreeView.Items.AddRange(new ToolStripItem[]
                        {                        
                            cmiCheckConnection, new ToolStripSeparator(), 
                            cmiRename, cmiRemoveNode, new ToolStripSeparator(), 
                            cmiProperties
                        });
                    Enip device = GetDevice(node);
                    if (device.IsConnected)
                    {
                        // Insert order matters. After GetData at 0 and a separator at 2, each item
                        // inserted at 3 pushes earlier ones down, so the final order is write
                        // coefficients, float values, discrete control, date and time, energy
                        // reset, then watch values.
                        cmsTreeView.Items.Insert(0, cmiGetData);

                        cmsTreeView.Items.Insert(2, new ToolStripSeparator());
                        cmsTreeView.Items.Insert(3, cmiWatchValuesChange);

                        if (device.Parent.Protocol == Protocol.FT3)
                        {
                            cmsTreeView.Items.Insert(3, cmiResetEnergyCounters);
                        }
                        if (device.Parent.Protocol == Protocol.FT3 && device.Description.RealTimeClock)
                        {
                            cmsTreeView.Items.Insert(3, cmiSetDateTime);
                        }
                        if (device.Parent.Protocol == Protocol.FT3 || device.Parent.Protocol == Protocol.Modbus)
                        {
                            cmsTreeView.Items.Insert(3, cmiDiscreteControl);
                        }
                        if (device.Parent.Protocol == Protocol.Modbus && device.Description.Model == EnipModel.Extended)
                        {
                            cmiFloatValues.Checked = device.FloatValues;
                            cmsTreeView.Items.Insert(3, cmiFloatValues);
                        }
                        // Coefficients need firmware 5 or newer on any protocol, or 4 or newer on
                        // FT3: FT3 with version 4 qualifies, Modbus with version 4 does not.
                        if ((device.Description.SoftVersion >= 5) ||
                            (device.Parent.Protocol == Protocol.FT3 && device.Description.SoftVersion >= 4))
                        {
                            cmsTreeView.Items.Insert(3, cmiWriteCoefficients);
                        }

                        // Bold marks the default action: the connection check for a disconnected
                        // device, polling for a connected one.
                        cmiCheckConnection.Font = new Font(cmiCheckConnection.Font, FontStyle.Regular);
                    }
                    else
                    {
                        cmiCheckConnection.Font = new Font(cmiCheckConnection.Font, FontStyle.Bold);
                    }
                    // Checking a connection is disabled while the device is polling.
                    cmiCheckConnection.Enabled = !device.DataDemandInProgress;
                    cmiGetData.Text = device.DataDemandInProgress ? "Остановить опрос" : "Начать опрос";
                }
            }
            else if (cms == cmsDataGridView)
            {
                // The grid menu acts on the device SelectNode selected. It offers polling for a
                // connected device or a connection check otherwise, followed by properties.
                Enip device = GetDevice(treeView.SelectedNode);
                cmiGetData.Text = device.DataDemandInProgress ? "Остановить опрос" : "Начать опрос";
                cmsDataGridView.Items.AddRange(new ToolStripItem[]
                    {
                        device.IsConnected ? cmiGetData : cmiCheckConnection,
                        new ToolStripSeparator(), cmiProperties
                    });
                // Discrete control is inserted after the first item for FT3 and Modbus devices.
                if (device.Parent.Protocol == Protocol.FT3 || device.Parent.Protocol == Protocol.Modbus)
                {
                    cmsDataGridView.Items.Insert(1, cmiDiscreteControl);
                }
            }
        }
        #endregion

        private void cmiCheckConnection_Click(object sender, EventArgs e)
        {
            CheckConnection(treeView.SelectedNode);
        }

        /// <summary>
        /// The menu's version rule is checked again here, and the group's polling stops before the
        /// dialog opens.
        /// </summary>
        private void cmiWriteCoefficients_Click(object sender, EventArgs e)
        {
            Enip device = GetDevice(treeView.SelectedNode);
            if ((device.Description.SoftVersion >= 5) ||
                (device.Parent.Protocol == Protocol.FT3 && device.Description.SoftVersion >= 4))
            {
                StopDataDemand(device.Parent);
                CoefficientsDialog dialog = new CoefficientsDialog(device);
                dialog.ShowDialog();
            }
        }

        private void cmiFloatValues_Click(object sender, EventArgs e)
        {
            Enip device = GetDevice(treeView.SelectedNode);
            device.FloatValues = !device.FloatValues;
        }

        private void cmiDeviceSearch_Click(object sender, EventArgs e)
        {
            SearchDevices();
        }

        private void cmiRename_Click(object sender, EventArgs e)
        {
            RenameNode();
        }

        /// <summary>
        /// For a group, its own port is added back to the free list so the dialog can keep it;
        /// afterwards the chosen port is removed again. Protocol and port change only for serial
        /// groups, and a different port triggers a group connection check.
        /// </summary>
        private void cmiProperties_Click(object sender, EventArgs e)
        {
            TreeNode node = treeView.SelectedNode;

            if (node.Level == 1)
            {
                ComGroup group = GetGroup(node);
                string portName = group.PortName;
                UpdateUnusedPorts();
                if (group.Protocol.ConnectionType == ConnectionType.Serial)
                {
                    unusedPorts.Add(portName);
                    unusedPorts.Sort(EsSerialPort.ComparePortNames);
                }

                GroupPropertiesDialog dialog = new GroupPropertiesDialog(group, unusedPorts);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    group.Name = dialog.GroupName;
                    if (group.Protocol.ConnectionType == ConnectionType.Serial)
                    {
                        group.Protocol = dialog.Protocol;
                        group.PortName = dialog.PortName;

                        if (portName != group.PortName)
                        {
                            CheckConnection(node);
                        }
                    }
                    node.Text = MakeNodeName(group);
                }
                if (group.Protocol.ConnectionType == ConnectionType.Serial)
                {
                    unusedPorts.Remove(group.PortName);
                }
                ToggleToolStripButtons();
            }
            else if (node.Level == 2)
            {
                // Device properties. A new rate and address pair must not clash with another
                // device: within the group on serial lines, across all groups otherwise. The
                // device itself may match. connect is set when rate or address change, change when
                // anything shown changes.
                Enip device = GetDevice(node);
                ComGroup group = device.Parent;

                DevicePropertiesDialog dialog = new DevicePropertiesDialog(device);

                bool change = false;
                bool connect = false;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    Connection conn = new Connection(group.Protocol, dialog.BaudRate, dialog.Address);

                    int index = -1;
                    if (group.Protocol.ConnectionType == ConnectionType.Serial)
                    {
                        index = group.IndexOf(conn);
                    }
                    else
                    {
                        // Searches all groups; the outer check leaves once a match is found, with
                        // group then pointing at the group that holds it.
                        foreach (ComObject obj in comTree.Objects)
                        {
                            if (index != -1)
                            {
                                break;
                            }
                            foreach (ComGroup gr in obj.Groups)
                            {
                                index = gr.IndexOf(conn);
                                if (index != -1)
                                {
                                    group = gr;
                                    break;
                                }
                            }
                        }
                    }

                    // No clash, or the clash is the device itself in its own group: the dialog
                    // values are applied.
                    if (index == -1 || (index == device.Index && group == device.Parent))
                    {
                        connect = (device.BaudRate != conn.BaudRate || device.Address != conn.Address);
                        change = connect || device.Name != dialog.DeviceName || device.UserDefinedEthernetPorts != dialog.EthernetPorts ||
                                 device.UserDefinedResolution != dialog.EnipResolution;

                        device.Name = dialog.DeviceName;
                        device.BaudRate = conn.BaudRate;
                        device.Address = conn.Address;
                        device.IPAddress = conn.IPAddress;
                        device.UserDefinedResolution = dialog.EnipResolution;
                        device.UserDefinedEthernetPorts = dialog.EthernetPorts;
                    }
                    else
                    {
                        // On a clash the existing device is selected, with a message unless it was
                        // already selected.
                        if (treeView.SelectedNode != GetNode(group).Nodes[index])
                        {
                            Notifier.Show(Properties.Resources.DeviceAlreadyExists);
                        }
                        treeView.SelectedNode = GetNode(group).Nodes[index];
                    }
                };

                // Node text, grid headers and the configuration tab are refreshed only when
                // something changed.
                if (change)
                {
                    node.Text = MakeNodeName(device);

                    int colIndex = GetColumnIndex(device);
                    if (colIndex != -1)
                    {
                        dgvMeasurements.Columns[colIndex].HeaderText = device.Name;
                        dgvFirstHarmonics.Columns[colIndex].HeaderText = device.Name;
                        dgvDiscretes.Columns[colIndex].HeaderText = device.Name;
                    }
                    UpdateConfigurationTab(device);
                }

                if (connect)
                {
                    CheckConnection(device);
                }

            }
            treeView.Focus();
        }

        private void cmiDemandData_Click(object sender, EventArgs e)
        {
            DemandData(treeView.SelectedNode);
        }

        private void cmiResetEnergyCounters_Click(object sender, EventArgs e)
        {
            Enip device = GetDevice(treeView.SelectedNode);
            // Energy counters are reset only for FT3 devices.
            if (device.Parent.Protocol == Protocol.FT3)
            {
                device.ResetEnergyCounters();
            }
        }

        /// <summary>
        /// Polling stops while the dialog runs, and its earlier state is remembered. From the grid
        /// menu on the discrete tab with one cell selected, that row becomes the default discrete.
        /// On OK the discrete tab is shown and DemandData is called; on cancel DemandData runs only
        /// if polling was on before.
        /// </summary>
        private void cmiDiscreteControl_Click(object sender, EventArgs e)
        {
            Enip device = GetDevice(treeView.SelectedNode);
            if (device.Parent.Protocol == Protocol.FT3 || device.Parent.Protocol == Protocol.Modbus)
            {
                bool dataDemand = device.DataDemandInProgress;

                int defaultDiscreteIndex = 0;
                if (cmiDiscreteControl.Owner == cmsDataGridView &&
                    tabControl.SelectedTab == tpDiscretes &&
                    dgvDiscretes.SelectedCells.Count == 1)
                {
                    defaultDiscreteIndex = dgvDiscretes.SelectedCells[0].RowIndex;
                }

                StopDataDemand(device);
                SetDiscreteDialog dialog = new SetDiscreteDialog(device, defaultDiscreteIndex);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    tabControl.SelectedTab = tpDiscretes;
                    DemandData(device);
                }
                else
                {
                    if (dataDemand)
                    {
                        DemandData(device);
                    }
                }
            }
        }

        private void cmiSetDateTime_Click(object sender, EventArgs e)
        {
            Enip device = GetDevice(treeView.SelectedNode);
            // The whole group stops polling before the date and time dialog opens.
            StopDataDemand(device.Parent);
            SetDateTimeDialog dialog = new SetDateTimeDialog(device);
            dialog.ShowDialog();
        }

        private void cmiWatchValuesChange_Click(object sender, EventArgs e)
        {
            Enip device = GetDevice(treeView.SelectedNode);
            // The grid handler is detached while the watch dialog runs and attached again when it
            // closes.
            StopDataDemand(device.Parent);
            device.MeasurementDataReceived -= device_MeasurementDataReceived;
            WatchValuesChangeDialog dialog = new WatchValuesChangeDialog(device);
            dialog.ShowDialog();
            device.MeasurementDataReceived += device_MeasurementDataReceived;
        }

        /// <summary>
        /// Requires local write rights. The new rate must differ from the current one and, with the
        /// current address, must not match a connection already used in the group. The group stops
        /// polling before the write.
        /// </summary>
        private void btnApplyBaudRateToDevice_Click(object sender, EventArgs e)
        {
            if (!CanWriteLocal())
            {
                return;
            }

            Enip device = GetDevice(treeView.SelectedNode);
            int newValue = (int)cmbBaudRate.SelectedItem;
            if (device.BaudRate != newValue)
            {
                if (device.Parent.IndexOf(new Connection(device.Parent.Protocol, newValue, device.Address)) == -1)
                {
                    StopDataDemand(device.Parent);

                    try
                    {
                        device.SetBaudRate(newValue);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        ConnectionErrorOccured(device, String.Format(Properties.Resources.PortUnauthorizedAccess, device.PortName));
                    }
                    catch (Exception)
                    {
                        ConnectionErrorOccured(device, Properties.Resources.PortException);
                    }
                }
                else
                {
                    Notifier.Show(Properties.Resources.DeviceAlreadyExists);
                }
            }
        }

        /// <summary>
        /// Sets the rate on every connected device whose rate differs, unless the new rate and
        /// address are taken or the device is an Extended model on a non-FT3 group. notSet counts
        /// connected, differing devices that were skipped; -1 marks an exception and leaves the
        /// label untouched. Three devices with one skipped give notSet 1 and a message.
        /// </summary>
        private void btnApplyBaudRateToGroup_Click(object sender, EventArgs e)
        {
            if (!CanWriteLocal())
            {
                return;
            }

            int newValue = (int)cmbBaudRate.SelectedItem;
            int notSet = 0, set = 0;
            TreeNode node = treeView.SelectedNode;
            ComGroup group = GetGroup(node);

            StopDataDemand(group);

            try
            {
                foreach (Enip device in group.Devices)
                {
                    if (device.IsConnected && device.BaudRate != newValue &&
                        group.IndexOf(new Connection(device.Parent.Protocol, newValue, device.Address)) == -1 &&
                        (group.Protocol == Protocol.FT3 || device.Description.Model != EnipModel.Extended))
                    {
                        device.SetBaudRate(newValue);
                        SetSearchImage(GetNode(device));
                        set++;
                    }
                    else
                    {
                        if (device.IsConnected && device.BaudRate != newValue) notSet++;
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                ConnectionErrorOccured(null, String.Format(Properties.Resources.PortUnauthorizedAccess, group.PortName));
                notSet = -1;
            }
            catch (Exception)
            {
                ConnectionErrorOccured(null, Properties.Resources.PortException);
                notSet = -1;
            }

            if (notSet > 0)
            {
                lBaudRateValue.Text = "Не установлена";
                Notifier.Show(String.Format("Скорость не была установлена на {0} устройствах", notSet));
            }
            else if (notSet == 0)
            {
                lBaudRateValue.Text = newValue.ToString();
            }
        }

        private void btnApplyAddress_Click(object sender, EventArgs e)
        {
            if (!CanWriteLocal())
            {
                return;
            }

            Enip device = GetDevice(treeView.SelectedNode);
            // nudAddress is limited to 1–254 in the designer, so the byte cast keeps the value.
            byte newValue = (byte)nudAddress.Value;
            if (device.Address != newValue)
            {
                if (device.Parent.IndexOf(new Connection(device.Parent.Protocol, device.BaudRate, newValue)) == -1)
                {
                    StopDataDemand(device.Parent);
                    try
                    {
                        device.SetAddress(newValue);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        ConnectionErrorOccured(device, String.Format(Properties.Resources.PortUnauthorizedAccess, device.PortName));
                    }
                    catch (Exception)
                    {
                        ConnectionErrorOccured(device, Properties.Resources.PortException);
                    }
                }
                else
                {
                    Notifier.Show(Properties.Resources.DeviceAlreadyExists);
                }
            }
        }

        /// <summary>
        /// Polling stops before the confirmation. After Yes, the tree change happens in
        /// device_ProtocolChanged once the device reports the change; errors are reported with the
        /// same port messages as the other writes.
        /// </summary>
        private void btnChangeProtocol_Click(object sender, EventArgs e)
        {
            if (!CanWriteLocal())
            {
                return;
            }

            Enip device = GetDevice(treeView.SelectedNode);
            if (device != null)
            {
                StopDataDemand(device.Parent);
                DialogResult result = MessageBox.Show("При смене протокола устройство будет удалено из дерева." +
                    "\nВы уверены, что хотите произвести смену протокола?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

                if (result == DialogResult.Yes)
                {
                    try
                    {
                        device.ToggleProtocol();
                    }
                    catch (UnauthorizedAccessException)
                    {
                        ConnectionErrorOccured(device, String.Format(Properties.Resources.PortUnauthorizedAccess, device.PortName));
                    }
                    catch (Exception)
                    {
                        ConnectionErrorOccured(device, Properties.Resources.PortException);
                    }
                }
            }
        }

        /// <summary>
        /// Stops the first group found on the requested port; the outer break ends the search right
        /// after it.
        /// </summary>
        private void pExtra_PortNeeded(object sender, StringEventArgs e)
        {
            bool stop = false;
            foreach (ComObject obj in comTree.Objects)
            {
                foreach (ComGroup group in obj.Groups)
                {
                    if (group.PortName == e.Value)
                    {
                        StopDataDemand(group);
                        stop = true;
                        break;
                    }
                }
                if (stop)
                {
                    break;
                }
            }
        }

        private void btnFT3Specials_Click(object sender, EventArgs e)
        {
            // The group stops polling before the special-functions dialog opens.
            Enip device = GetDevice(treeView.SelectedNode);
            StopDataDemand(device.Parent);
            FT3SpecialsDialog dialog = new FT3SpecialsDialog(device);
            dialog.ShowDialog();
        }

        private void btnConfigureModbus_Click(object sender, EventArgs e)
        {
            // A null device is ignored; otherwise the group stops polling before the Modbus
            // addressing dialog opens.
            Enip device = GetDevice(treeView.SelectedNode);
            if (device != null)
            {
                StopDataDemand(device.Parent);

                ModbusConfigurationDialog dialog = new ModbusConfigurationDialog(device);
                dialog.ShowDialog();
            }
        }

        #region dataGridView
        /// <summary>
        /// A left click on a header selects that device's node and focuses the tree.
        /// </summary>
        private void dataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                SelectNode(e.ColumnIndex, true);
            }
        }

        /// <summary>
        /// A double click on a header selects the device and runs its default action.
        /// </summary>
        private void dataGridView_ColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            SelectNode(e.ColumnIndex, true);
            PerformDefaultNodeAction();
        }

        /// <summary>
        /// A right click selects only the clicked cell, none for a header where RowIndex is -1. It
        /// selects the device node without focus and opens the grid menu except on column 0.
        /// </summary>
        private void dataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                DataGridView dataGridView = (DataGridView)sender;
                foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                {
                    cell.Selected = false;
                }
                if (e.RowIndex > -1)
                {
                    dataGridView[e.ColumnIndex, e.RowIndex].Selected = true;
                }

                SelectNode(e.ColumnIndex, false);
                if (e.ColumnIndex != 0)
                {
                    cmsDataGridView.Show(Control.MousePosition);
                }
            }
        }

        private void dataGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            SelectNode(e.ColumnIndex, false);
        }

        /// <summary>
        /// Mirrors a column move into all three grids. Handlers are detached during the change
        /// because setting DisplayIndex raises the same event again.
        /// </summary>
        private void dataGridView_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            dgvMeasurements.ColumnDisplayIndexChanged -= dataGridView_ColumnDisplayIndexChanged;
            dgvFirstHarmonics.ColumnDisplayIndexChanged -= dataGridView_ColumnDisplayIndexChanged;
            dgvDiscretes.ColumnDisplayIndexChanged -= dataGridView_ColumnDisplayIndexChanged;

            dgvMeasurements.Columns[e.Column.Index].DisplayIndex = e.Column.DisplayIndex;
            dgvFirstHarmonics.Columns[e.Column.Index].DisplayIndex = e.Column.DisplayIndex;
            dgvDiscretes.Columns[e.Column.Index].DisplayIndex = e.Column.DisplayIndex;

            dgvMeasurements.ColumnDisplayIndexChanged += dataGridView_ColumnDisplayIndexChanged;
            dgvFirstHarmonics.ColumnDisplayIndexChanged += dataGridView_ColumnDisplayIndexChanged;
            dgvDiscretes.ColumnDisplayIndexChanged += dataGridView_ColumnDisplayIndexChanged;
        }

        /// <summary>
        /// Mirrors a column width into all three grids, detached for the same reason as the
        /// display-index handler.
        /// </summary>
        private void dataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            dgvMeasurements.ColumnWidthChanged -= dataGridView_ColumnWidthChanged;
            dgvFirstHarmonics.ColumnWidthChanged -= dataGridView_ColumnWidthChanged;
            dgvDiscretes.ColumnWidthChanged -= dataGridView_ColumnWidthChanged;

            dgvMeasurements.Columns[e.Column.Index].Width = e.Column.Width;
            dgvFirstHarmonics.Columns[e.Column.Index].Width = e.Column.Width;
            dgvDiscretes.Columns[e.Column.Index].Width = e.Column.Width;

            dgvMeasurements.ColumnWidthChanged += dataGridView_ColumnWidthChanged;
            dgvFirstHarmonics.ColumnWidthChanged += dataGridView_ColumnWidthChanged;
            dgvDiscretes.ColumnWidthChanged += dataGridView_ColumnWidthChanged;
        }

        #endregion

        /// <summary>
        /// Stops polling and detaches handlers; a new delegate with the same target and method
        /// removes the existing one. Then the project is saved to the autosave file and the older
        /// default.xml is deleted, ignoring delete errors.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (ComObject obj in comTree.Objects)
            {
                StopDataDemand(obj);
                foreach (ComGroup group in obj.Groups)
                {
                    foreach (Enip device in group.Devices)
                    {
                        device.Updated -= new EventHandler(device_Updated);
                        device.Connected -= new EventHandler(device_Updated);
                        device.ConnectionFailed -= new EventHandler(device_Updated);
                        device.ProtocolChanged -= new EventHandler(device_ProtocolChanged);
                        device.MeasurementDataReceived -= device_MeasurementDataReceived;
                    }
                }
            }

            Serializer.Serialize(AutosavePath, comTree);
            if (File.Exists(ObsoleteAutosavePath))
            {
                try
                {
                    File.Delete(ObsoleteAutosavePath);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Opens a project file and reports success in the status bar, or failure through Notifier.
        /// </summary>
        private void OpenFile(string fileName)
        {
            if (Deserialize(fileName))
            {
                lStatus.Text = Properties.Resources.FileOpened;
            }
            else
            {
                Notifier.Show(Properties.Resources.FileOpenFailed);
            }
        }

        // This is the place where things happen when tree is loaded
        private bool Deserialize(string path)
        {
            // Deserialize returns null on any failure, which leaves the current project untouched.
            ComTree tree = Serializer.Deserialize<ComTree>(path);

            if (tree == null)
            {
                return false;
            }

            // The old tree is disposed only after the new one has loaded.
            comTree.Dispose();
            comTree = tree;

            // Free ports are recomputed as all ports minus those of serial groups. Every device is
            // subscribed before SynchronizeTreeView starts its connection checks.
            ResetUnusedPorts();

            foreach (ComObject obj in comTree.Objects)
            {
                foreach (ComGroup group in obj.Groups)
                {
                    if (group.Protocol.ConnectionType == ConnectionType.Serial)
                    {
                        unusedPorts.Remove(group.PortName);
                    }

                    foreach (Enip device in group.Devices)
                    {
                        SubscribeToEvents(device);
                    }
                }
            }
            SynchronizeTreeView();
            return true;
        }

        /// <summary>
        /// Saves the current model to the chosen path and reports the outcome.
        /// </summary>
        private void saveFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Serializer.Serialize(saveFileDialog.FileName, comTree))
            {
                lStatus.Text = Properties.Resources.FileSaved;
            }
            else
            {
                Notifier.Show(Properties.Resources.FileSaveFailed);
            }
        }

        private void openFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            OpenFile(openFileDialog.FileName);
        }

        /// <summary>
        /// Returns the current write permission. If it is missing, the authorization dialog is
        /// shown once, and a denial is reported when OK still leaves no permission.
        /// </summary>
        private bool CanWriteLocal()
        {
            if (!Security.CanWriteLocal)
            {
                AuthorizationDialog authorizationDialog = new AuthorizationDialog();
                if (authorizationDialog.ShowDialog() == DialogResult.OK && !Security.CanWriteLocal)
                {
                    Notifier.Show(Properties.Resources.AccessDeniedLocal);
                }
            }
            return Security.CanWriteLocal;
        }

        #endregion

        /// <summary>
        /// Hid sees every window message after normal processing, including the device
        /// notifications registered in the constructor.
        /// </summary>
        protected override void WndProc(ref Message msg)
        {
            base.WndProc(ref msg);
            Hid.WndProc(ref msg);
        }
    }
}
