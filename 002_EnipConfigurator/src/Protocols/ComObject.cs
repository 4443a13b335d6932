using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Globalization;
using Ied.Protocols.Modbus;
using Ied.ExtraSettings;
using SolvoZa;

namespace Ied
{
    /// <summary>
    /// Holds a named list of ComGroup and reads and writes it as XML in two layouts. The current
    /// layout uses ComGroup elements with attributes; the older one uses ECGroup elements. Only the
    /// older writer emits an Index attribute, which tells them apart.
    /// </summary>
    public class ComObject : IDisposable, IXmlSerializable
    {
        private List<ComGroup> groups;
        private ReadOnlyList<ComGroup> readOnlyGroups;

        public int Index { get; internal set; }
        public string Name { get; set; }
        public ReadOnlyList<ComGroup> Groups { get { return readOnlyGroups; } }

        public ComObject()
        {
            groups = new List<ComGroup>();
            // Built once here. Every method below changes groups in place and never replaces it,
            // so this wrapper stays over the same list.
            readOnlyGroups = new ReadOnlyList<ComGroup>(groups);
        }

        public ComObject(string name) : this()
        {
            Name = name;
        }

        public int IndexOf(ComGroup group)
        {
            return groups.IndexOf(group);
        }

        /// <summary>
        /// Nothing rejects null or duplicates. A group added twice is disconnected twice by Clear
        /// and disposed twice by Dispose.
        /// </summary>
        public void Add(ComGroup group)
        {
            groups.Add(group);
        }

        public bool Remove(ComGroup group)
        {
            return groups.Remove(group);
        }

        /// <summary>
        /// Each group is disconnected before the list is emptied. Remove only takes a group out of
        /// the list.
        /// </summary>
        public void Clear()
        {
            foreach (ComGroup group in groups)
                group.Disconnect();

            groups.Clear();
        }

        /// <summary>
        /// Disposes each group but leaves it in the list.
        /// </summary>
        public void Dispose()
        {
            foreach (ComGroup group in groups)
                group.Dispose();
        }

        #region XML

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Only the older layout writes an Index attribute, so its presence selects version 0.
            // Anything else is read as the current ComTree.Version.
            ReadXml(reader, reader["Index"] != null ? 0 : ComTree.Version);
        }

        public void ReadXml(XmlReader reader, int version)
        {
            if (version == 0)
            {
                ReadObsoleteXml(reader);
                return;
            }

            // Reading replaces the groups already held.
            groups.Clear();

            //Attributes
            this.Name = reader["Name"];
            // The attributes must be read before this Read moves off the ComObject start tag.
            // Groups must then be the first child, or ReadStartElement throws.
            reader.Read();

            reader.ReadStartElement("Groups");
            // MoveToContent skips whitespace and comments. The loop ends at the first node that is
            // not a ComGroup start tag.
            while (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "ComGroup")
            {
                // Protocol holds the ProtocolType name as WriteXml writes it; a missing or unknown
                // name throws.
                ProtocolType protocolType = (ProtocolType)Enum.Parse(typeof(ProtocolType), reader["Protocol"]);
                ComGroup group = new ComGroup(this, reader["Name"], (Protocol)protocolType, reader["PortName"]);
                reader.Read();

                reader.ReadStartElement("Devices");
                while (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "Enip")
                {
                    // Address must fit in a byte (0 to 255), or Byte.Parse throws.
                    Enip enip = Enip.Create(group, reader["Name"], Int32.Parse(reader["BaudRate"]), Byte.Parse(reader["Address"]));
                    reader.Read();

                    // Children are only picked up in the order WriteXml writes them:
                    // UserDefinedParameters, Service, ModbusAddressConfiguration, ExtraSettings.
                    // One out of that order is skipped by these checks, and ReadEndElement then
                    // throws on it.
                    if (reader.Name == "UserDefinedParameters")
                    {
                        reader.ReadStartElement();

                        if (reader.Name == "Resolution")
                        {
                            UInt16 current = UInt16.Parse(reader["Current"]);
                            UInt16 voltage = UInt16.Parse(reader["Voltage"]);
                            reader.Skip();

                            // The first listed resolution with the same current and voltage wins.
                            // With no match, UserDefinedResolution keeps the value Create gave it.
                            foreach (EnipResolution res in EnipResolution.Resolutions)
                                if ((Resolution)res.Current == current && (Resolution)res.Voltage == voltage)
                                {
                                    enip.UserDefinedResolution = res.Clone();
                                    break;
                                }
                        }

                        // EthernetPorts is required; ReadElementString throws if another element
                        // comes first.
                        enip.UserDefinedEthernetPorts = Int32.Parse(reader.ReadElementString("EthernetPorts"));

                        reader.ReadEndElement();
                    }


                    if (reader.Name == "Service")
                    {
                        // Boolean.Parse ignores case, so the lowercase true or false written below
                        // reads back.
                        enip.ExtraSettingsEnabled = Boolean.Parse(reader["Enabled"]);
                        enip.ServiceConnectionType = (EnipServiceConnectionType)Enum.Parse(typeof(EnipServiceConnectionType), reader["Type"]);
                        enip.ServicePortName = reader["PortName"];                        
                        enip.ServiceBaudRate = Int32.Parse(reader["BaudRate"]);
                        // IPAddress is optional and is only written when set.
                        if (reader["IPAddress"] != null)
                            enip.ServiceIPAddress = System.Net.IPAddress.Parse(reader["IPAddress"]);
                        enip.ServiceAsduAddress = Byte.Parse(reader["AsduAddress"]);
                        // Service carries only attributes, so a single Read steps past it.
                        reader.Read();
                    }

                    if (reader.Name == "ModbusAddressConfiguration")
                    {
                        reader.MoveToContent();

                        if (enip.ModbusAddressConfiguration == null)
                            enip.ModbusAddressConfiguration = new ModbusAddressConfiguration();

                        // The checks after this rely on ReadXml leaving the reader past its
                        // element.
                        enip.ModbusAddressConfiguration.ReadXml(reader, version);
                    }

                    if (reader.Name == "ExtraSettings")
                    {
                        if (enip.ExtraSettings == null)
                            enip.ExtraSettings = new Ied.ExtraSettings.ExtraSettings();

                        reader.MoveToContent();
                        enip.ExtraSettings.ReadXml(reader, version);
                    }

                    //End Enip
                    reader.ReadEndElement();
                    // A device joins its group only once it is fully read; a parse error leaves it
                    // out.
                    group.Add(enip);
                }

                // A group with no devices is written as a self-closing Devices element.
                // ReadStartElement has already consumed it and it has no end tag, so
                // ReadEndElement is skipped then. The same holds for Groups below.
                if (reader.Name == "Devices")
                    reader.ReadEndElement();

                //End ComGroup
                reader.ReadEndElement();
                groups.Add(group);
            }

            if (reader.Name == "Groups")
                reader.ReadEndElement();

            //End ComObject
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // The caller opens the enclosing element, and Name must be written before any child.
            // No Index attribute is written, which makes ReadXml treat this as the current layout.
            writer.WriteAttributeString("Name", Name);

            //Groups
            writer.WriteStartElement("Groups");
            foreach (ComGroup group in groups)
            {
                //Group
                writer.WriteStartElement("ComGroup");
                writer.WriteAttributeString("Name", group.Name);
                writer.WriteAttributeString("Protocol", group.Protocol.Type.ToString());
                writer.WriteAttributeString("PortName", group.PortName);

                //Devices
                writer.WriteStartElement("Devices");
                foreach (Enip enip in group.Devices)
                {
                    //Device
                    writer.WriteStartElement("Enip");
                    writer.WriteAttributeString("Name", enip.Name);
                    writer.WriteAttributeString("BaudRate", enip.BaudRate.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("Address", enip.Address.ToString(CultureInfo.InvariantCulture));

                    // Always written and always holding EthernetPorts, which the reader requires
                    // inside it.
                    writer.WriteStartElement("UserDefinedParameters");
                    if (enip.UserDefinedResolution != null)
                    {
                        writer.WriteStartElement("Resolution");
                        writer.WriteAttributeString("Current", enip.UserDefinedResolution.Current.Value.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Voltage", enip.UserDefinedResolution.Voltage.Value.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }
                    writer.WriteElementString("EthernetPorts", enip.UserDefinedEthernetPorts.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();

                    // Left out for None. On reading, the service properties then keep the values
                    // Enip.Create gave them.
                    if (enip.ServiceConnectionType != EnipServiceConnectionType.None)
                    {
                        writer.WriteStartElement("Service");
                        // Lowercase matches xs:boolean; Boolean.Parse accepts either case.
                        writer.WriteAttributeString("Enabled", enip.ExtraSettingsEnabled.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
                        writer.WriteAttributeString("Type", enip.ServiceConnectionType.ToString());
                        writer.WriteAttributeString("PortName", enip.ServicePortName);
                        writer.WriteAttributeString("BaudRate", enip.ServiceBaudRate.ToString());
                        if (enip.ServiceIPAddress != null)
                            writer.WriteAttributeString("IPAddress", enip.ServiceIPAddress.ToString());
                        writer.WriteAttributeString("AsduAddress", enip.ServiceAsduAddress.ToString());
                        writer.WriteEndElement();
                    }
                

                    if (enip.ModbusAddressConfiguration != null)
                    {
                        writer.WriteStartElement("ModbusAddressConfiguration");
                        enip.ModbusAddressConfiguration.WriteXml(writer, 0);
                        writer.WriteEndElement();
                    }

                    if (enip.ExtraSettings != null)
                    {
                        writer.WriteStartElement("ExtraSettings");
                        enip.ExtraSettings.WriteXml(writer, 0);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                //ComGroup
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the older layout, where groups are ECGroup elements and Enip settings are child
        /// elements instead of attributes. The Enip is created only after BaudRate and Address have
        /// been read from those children.
        /// </summary>
        private void ReadObsoleteXml(XmlReader reader)
        {
            groups.Clear();

            //Attributes
            this.Name = reader["Name"];
            reader.Read();

            reader.ReadStartElement("Groups");
            while (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "ECGroup")
            {
                ProtocolType protocolType = (ProtocolType)Enum.Parse(typeof(ProtocolType), reader["Protocol"]);
                ComGroup group = new ComGroup(this, reader["Name"], (Protocol)protocolType, reader["PortName"]);
                reader.Read();

                reader.ReadStartElement("Devices");
                while (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "Enip")
                {
                    string name;
                    bool extraSettingsEnabled;
                    int baudRate;
                    byte address;

                    EnipResolution resolution = null;

                    name = reader["Name"];
                    extraSettingsEnabled = Boolean.Parse(reader["ExtraSettingsEnabled"]);
                    reader.Read();

                    // A Name element inside UserDefinedResolution is optional and discarded.
                    if (reader.Name == "UserDefinedResolution")
                    {
                        reader.ReadStartElement("UserDefinedResolution");

                        if (reader.Name == "Name")
                            reader.ReadElementString();

                        UInt16 current = UInt16.Parse(reader.ReadElementString("Current"));
                        UInt16 voltage = UInt16.Parse(reader.ReadElementString("Voltage"));
                        reader.ReadEndElement();

                        foreach (EnipResolution res in EnipResolution.Resolutions)
                            if ((Resolution)res.Current == current && (Resolution)res.Voltage == voltage)
                            {
                                resolution = res.Clone();
                                break;
                            }
                    }

                    // UserDefinedDiscretesNumber, PortName and IPAddress are read only to move
                    // past them. PortName is required; the other two are optional.
                    if (reader.Name == "UserDefinedDiscretesNumber")
                        reader.ReadElementString("UserDefinedDiscretesNumber");

                    reader.ReadElementString("PortName");
                    baudRate = Int32.Parse(reader.ReadElementString("BaudRate"));
                    address = Byte.Parse(reader.ReadElementString("Address"));

                    if (reader.Name == "IPAddress")
                        reader.ReadElementString("IPAddress");


                    Enip enip = Enip.Create(group, name, baudRate, address);
                    enip.ExtraSettingsEnabled = extraSettingsEnabled;
                    enip.UserDefinedResolution = resolution;

                    // In this layout ExtraSettings comes before ModbusAddressConfiguration, the
                    // reverse of the current one.
                    if (reader.Name == "ExtraSettings")
                    {
                        reader.MoveToContent();

                        if (enip.ExtraSettings == null)
                            enip.ExtraSettings = new Ied.ExtraSettings.ExtraSettings();

                        enip.ExtraSettings.ReadXml(reader);
                    }

                    if (reader.Name == "ModbusAddressConfiguration")
                    {
                        reader.MoveToContent();

                        if (enip.ModbusAddressConfiguration == null)
                            enip.ModbusAddressConfiguration = new ModbusAddressConfiguration();

                        enip.ModbusAddressConfiguration.ReadXml(reader);
                    }

                    reader.ReadEndElement();
                    group.Add(enip);
                }

                if (reader.Name == "Devices")
                    reader.ReadEndElement();

                reader.ReadEndElement();
                groups.Add(group);
            }

            if (reader.Name == "Groups")
                reader.ReadEndElement();

            reader.ReadEndElement();
        }

        private void WriteObsoleteXml(XmlWriter writer)
        {
            // Writes the older layout. The Index attribute is what makes ReadXml read it back
            // through ReadObsoleteXml.
            writer.WriteAttributeString("Index", this.Index.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Name", Name);

            //Groups
            writer.WriteStartElement("Groups");
            foreach (ComGroup group in groups)
            {
                //Group
                writer.WriteStartElement("ECGroup");
                writer.WriteAttributeString("Name", group.Name);
                writer.WriteAttributeString("Protocol", group.Protocol.Type.ToString());
                writer.WriteAttributeString("PortName", group.PortName);

                //Devices
                writer.WriteStartElement("Devices");
                foreach (Enip enip in group.Devices)
                {
                    //Device
                    writer.WriteStartElement("Enip");

                    writer.WriteAttributeString("Name", enip.Name);
                    // ReadObsoleteXml does not read this attribute; it takes the protocol from the
                    // ECGroup element.
                    writer.WriteAttributeString("Protocol", group.Protocol.Type.ToString());
                    writer.WriteAttributeString("ExtraSettingsEnabled", enip.ExtraSettingsEnabled.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());

                    if (enip.UserDefinedResolution != null)
                    {
                        writer.WriteStartElement("UserDefinedResolution");
                        writer.WriteElementString("Current", enip.UserDefinedResolution.Current.Value.ToString(CultureInfo.InvariantCulture));
                        writer.WriteElementString("Voltage", enip.UserDefinedResolution.Voltage.Value.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }                    

                    writer.WriteElementString("UserDefinedDiscretesNumber", "4");
                    writer.WriteElementString("PortName", enip.PortName);
                    writer.WriteElementString("BaudRate", enip.BaudRate.ToString(CultureInfo.InvariantCulture));
                    writer.WriteElementString("Address", enip.Address.ToString(CultureInfo.InvariantCulture));
                    

                    if (enip.IPAddress != null)
                        writer.WriteElementString("IPAddress", enip.IPAddress.ToString());

                    if (enip.ExtraSettings != null)
                    {
                        writer.WriteStartElement("ExtraSettings");
                        enip.ExtraSettings.WriteXml(writer, 0);
                        writer.WriteEndElement();
                    }

                    if (enip.ModbusAddressConfiguration != null)
                    {
                        writer.WriteStartElement("ModbusAddressConfiguration");
                        enip.ModbusAddressConfiguration.WriteXml(writer, 0);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                //ECGroup
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }


        #endregion
    }
}
