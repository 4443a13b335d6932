/*
 * Holds the device's extra settings (port and client addresses, per-client ASDU addresses, Modbus,
 * global and per-client flags, and per-client algorithm tables) and moves them to and from XML.
 * The constructor fills every member through RestoreDefaults. The ConnectionSettings collection it
 * builds fixes a positional layout: two port entries, eight client entries, then two four-byte
 * blocks of client ASDU addresses. ReadXml and WriteXml walk that layout by index in a fixed
 * element order, so reading needs exactly the sequence the writer emits. ReadXml sends input
 * without a Version attribute to ReadObsoleteXml, which follows the older layout that
 * WriteObsoleteXml produces. CopyFrom and RestoreDefaults each take a flag that limits them to the
 * algorithm tables and ExtraInfo.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using System.Globalization;

namespace Ied.ExtraSettings
{
    [Serializable]
    public class ExtraSettings : IXmlSerializable
    {
        /// <summary>
        /// Running totals that only CountBytesAndParameters adds to.
        /// </summary>
        private int _bytesCount;
        private int _parametersCount;

        /// <summary>
        /// Адрес 1-го IP порта
        /// </summary>
        /// <value>Адрес 1-го IP порта</value>
        public ConnectionSetting IPAddress1 { get; private set; }

        /// <summary>
        /// Адрес 2-го IP порта
        /// </summary>
        /// <value>Адрес 2-го IP порта</value>
        public ConnectionSetting IPAddress2 { get; private set; }

        /// <summary>
        /// Eight client address entries. In ConnectionSettings they sit at indices 2 to 9, so
        /// client i (counted from 0) is entry i + 2.
        /// </summary>
        public ConnectionSetting ClientIP1 { get; private set; }
        public ConnectionSetting ClientIP2 { get; private set; }
        public ConnectionSetting ClientIP3 { get; private set; }
        public ConnectionSetting ClientIP4 { get; private set; }
        public ConnectionSetting ClientIP5 { get; private set; }
        public ConnectionSetting ClientIP6 { get; private set; }
        public ConnectionSetting ClientIP7 { get; private set; }
        public ConnectionSetting ClientIP8 { get; private set; }

        /// <summary>
        /// Two four-byte blocks of client ASDU addresses, one byte per client: the first block
        /// serves clients 1 to 4 and the second clients 5 to 8. They are ConnectionSettings entries
        /// 10 and 11.
        /// </summary>
        public ConnectionSetting ClientAsduAddresses { get; private set; }
        public ConnectionSetting ClientAsduAddressesCont { get; private set; }

        /// <summary>
        /// Positional view over the twelve connection entries built in RestoreDefaults. The XML
        /// readers and writers address entries by index, so their order must stay as built.
        /// </summary>
        public ReadOnlyCollection<ConnectionSetting> ConnectionSettings { get; private set; }
        public ExtraInfo ExtraInfo { get; private set; }
        public ModbusSettings ModbusSettings { get; private set; }
        public GlobalBitSettings GlobalBitSettings { get; private set; }
        public ReadOnlyCollection<ClientBitSettings> ClientBitSettings { get; private set; }
        /// <summary>
        /// One algorithm table per client, in client order. Its Count drives the client loops of
        /// ReadXml and WriteXml.
        /// </summary>
        public ReadOnlyCollection<ClientAlgorithmSettings> ClientAlgorithmSettings { get; private set; }

        /// <summary>
        /// Only the obsolete reader and writer use this; the current XML format neither stores nor
        /// restores it.
        /// </summary>
        public EnipTopBoardVersion EnipVersion { get; set; }

        /// <summary>
        /// Builds the full default state first, so every collection and sub-object exists before an
        /// XML read writes into it. The version then starts as the first known entry.
        /// </summary>
        public ExtraSettings()
        {
            RestoreDefaults();
            this.EnipVersion = EnipTopBoardVersion.KnownVersions[0];
        }

        /// <summary>
        /// Adds one parameter and its byte size for each connection entry, then a fixed 3 more
        /// parameters. It adds the byte sizes of the Modbus, ExtraInfo, global and per-client bit
        /// blocks, then one parameter per algorithm.
        /// </summary>
        private void CountBytesAndParameters()
        {
            foreach (ConnectionSetting setting in this.ConnectionSettings)
            {
                _parametersCount++;
                _bytesCount += setting.BytesCount;
            }

            this._parametersCount += 3;

            _bytesCount += this.ModbusSettings.BytesCount;
            _bytesCount += this.ExtraInfo.BytesCount;
            _bytesCount += this.GlobalBitSettings.BytesCount;

            foreach (ClientBitSettings settings in this.ClientBitSettings)
            {
                _bytesCount += settings.BytesCount;
            }

            foreach (ClientAlgorithmSettings settings in this.ClientAlgorithmSettings)
            {
                foreach (AlgorithmSetting algSetting in settings)
                {
                    _parametersCount++;
                    _bytesCount += algSetting.BytesCount;

                    // The aperture counts only for non-fixed measurements. A Fixed-typed algorithm
                    // adds one parameter, any other adds two plus its aperture bytes.
                    if((algSetting.MeasurementType & MeasurementType.Fixed) == 0) 
                    {
                        _parametersCount++;
                        _bytesCount += algSetting.Aperture.BytesCount;
                    }
                }
            }
        }

        /// <summary>
        /// With algoritmsOnly set, only the ExtraInfo text and the algorithm tables are taken.
        /// Otherwise the addresses, connection list, Modbus, global and client bit settings are
        /// also assigned from the source, keeping the named address properties and the collection
        /// in step. EnipVersion is never copied.
        /// </summary>
        public void CopyFrom(ExtraSettings settings, bool algoritmsOnly)
        {
            if (!algoritmsOnly)
            {
                this.IPAddress1 = settings.IPAddress1;
                this.IPAddress2 = settings.IPAddress2;

                this.ClientIP1 = settings.ClientIP1;
                this.ClientIP2 = settings.ClientIP2;
                this.ClientIP3 = settings.ClientIP3;
                this.ClientIP4 = settings.ClientIP4;
                this.ClientIP5 = settings.ClientIP5;
                this.ClientIP6 = settings.ClientIP6;
                this.ClientIP7 = settings.ClientIP7;
                this.ClientIP8 = settings.ClientIP8;

                this.ClientAsduAddresses = settings.ClientAsduAddresses;
                this.ClientAsduAddressesCont = settings.ClientAsduAddressesCont;

                this.ConnectionSettings = settings.ConnectionSettings;
                this.ModbusSettings = settings.ModbusSettings;
                this.GlobalBitSettings = settings.GlobalBitSettings;
                this.ClientBitSettings = settings.ClientBitSettings;
            }

            // The text is copied into this instance's own ExtraInfo object rather than replacing
            // that object.
            this.ExtraInfo.Text = settings.ExtraInfo.Text;
            this.ClientAlgorithmSettings = settings.ClientAlgorithmSettings;
        }
        public void RestoreDefaults()
        {
            this.RestoreDefaults(false);
        }
        /// <summary>
        /// With algorithmsOnly set, the addresses, Modbus, global and client bit settings keep
        /// their current values. ExtraInfo and the eight algorithm tables are recreated in both
        /// cases.
        /// </summary>
        public void RestoreDefaults(bool algorithmsOnly)
        {
            if (!algorithmsOnly)
            {
                this.IPAddress1 =
                    new ConnectionSetting("IP", "IPSetting", new byte[] { 172, 17, 0, 73 });
                this.IPAddress2 =
                    new ConnectionSetting("IP", "IPSetting", new byte[] { 172, 17, 0, 74 });

                this.ClientIP1 = new ConnectionSetting("IP1", "IP1Setting", new byte[] { 172, 17, 0, 1 });
                this.ClientIP2 = new ConnectionSetting("IP2", "IP2Setting", new byte[] { 172, 17, 0, 2 });
                this.ClientIP3 = new ConnectionSetting("IP3", "IP3Setting", new byte[] { 172, 17, 0, 3 });
                this.ClientIP4 = new ConnectionSetting("IP4", "IP4Setting", new byte[] { 172, 17, 0, 4 });
                this.ClientIP5 = new ConnectionSetting("IP5", "IP4Setting", new byte[] { 172, 17, 0, 5 });
                this.ClientIP6 = new ConnectionSetting("IP6", "IP4Setting", new byte[] { 172, 17, 0, 6 });
                this.ClientIP7 = new ConnectionSetting("IP7", "IP4Setting", new byte[] { 172, 17, 0, 7 });
                this.ClientIP8 = new ConnectionSetting("IP8", "IP4Setting", new byte[] { 172, 17, 0, 8 });

                this.ClientAsduAddresses = new ConnectionSetting("Address", "AdrSetting", new byte[] { 1, 1, 1, 1 });
                this.ClientAsduAddressesCont = new ConnectionSetting("Address", "AdrSetting", new byte[] { 1, 1, 1, 1 });

                this.ModbusSettings = new ModbusSettings();
                this.GlobalBitSettings = new GlobalBitSettings();

                // Built from the properties just assigned, so the collection and the named
                // properties start out as the same entries. This order is the index layout the XML
                // code depends on.
                ConnectionSettings =
                    new ReadOnlyCollection<ConnectionSetting>(
                        new[]
                        {
                            this.IPAddress1, this.IPAddress2,
                            this.ClientIP1, this.ClientIP2, this.ClientIP3, this.ClientIP4,
                            this.ClientIP5, this.ClientIP6, this.ClientIP7, this.ClientIP8,
                            this.ClientAsduAddresses, this.ClientAsduAddressesCont,
                        });
                // One bit-settings block per client. Its Count of 8 is part of the ASDU block
                // index formula in ReadXml and WriteXml.
                this.ClientBitSettings =
                    new ReadOnlyCollection<ClientBitSettings>(
                        new[]
                        {
                            new ClientBitSettings(), 
                            new ClientBitSettings(), 
                            new ClientBitSettings(),
                            new ClientBitSettings(), 
                            new ClientBitSettings(), 
                            new ClientBitSettings(),
                            new ClientBitSettings(), 
                            new ClientBitSettings()
                        });
            }
            this.ExtraInfo = new ExtraInfo();
            this.ClientAlgorithmSettings =
                new ReadOnlyCollection<ClientAlgorithmSettings>(
                    new[]
                    {
                        new ClientAlgorithmSettings("IP1"),
                        new ClientAlgorithmSettings("IP2"),
                        new ClientAlgorithmSettings("IP3"),
                        new ClientAlgorithmSettings("IP4"),
                        new ClientAlgorithmSettings("IP5"),
                        new ClientAlgorithmSettings("IP6"),
                        new ClientAlgorithmSettings("IP7"),
                        new ClientAlgorithmSettings("IP8")
                    });
        }

        /// <summary>
        /// Resets only each algorithm's Address, taking the value at the same position in a freshly
        /// built default table. Enable flags, periods, apertures and groups are left as they are.
        /// Position j must exist in the default table, so every client table is expected to have
        /// the default length.
        /// </summary>
        public void RestoreAddresses()
        {
            var defSettings = new ClientAlgorithmSettings(string.Empty);

            for (int i = 0; i < this.ClientAlgorithmSettings.Count; i++)
            {
                for (int j = 0; j < this.ClientAlgorithmSettings[i].Length; j++)
                {
                    this.ClientAlgorithmSettings[i][j].Address = defSettings[j].Address;
                }
            }
        }

        /// <summary>
        /// Returns null, which the IXmlSerializable contract allows; no schema is supplied.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }
        public void ReadXml(XmlReader reader)
        {
            // Convert.ToInt32 turns a missing Version attribute (null) into 0, so such input goes
            // to the obsolete parser.
            this.ReadXml(reader, Convert.ToInt32(reader["Version"]));
        }
        /// <summary>
        /// Expects the reader on the wrapper element that carries the Version attribute, and
        /// consumes its children in exactly the order WriteXml writes them. An extra, missing or
        /// reordered element breaks the positional reads. Numbers parse with the current culture,
        /// and a missing required attribute makes Parse throw.
        /// </summary>
        public void ReadXml(XmlReader reader, int version)
        {
            if (version == 0)
            {
                this.ReadObsoleteXml(reader);
                return;
            }

            // Moves from the wrapper's start tag to its first child.
            reader.Read();
            // ReadStartElement checks the name and throws XmlException when the first child is not
            // Coefficients.
            reader.ReadStartElement("Coefficients");
            reader.MoveToContent();
            this.ModbusSettings.CurrentCoefficient = ushort.Parse(reader["Value"]);
            reader.Read();
            reader.MoveToContent();
            this.ModbusSettings.VoltageCoefficient = ushort.Parse(reader["Value"]);
            reader.Read();
            // Current and Voltage are empty elements, so after the second Read the reader sits on
            // the closing Coefficients tag.
            reader.ReadEndElement();
            reader.MoveToContent();

            this.ModbusSettings.BaudRate = int.Parse(reader["BaudRate"]);
            this.ModbusSettings.Address = byte.Parse(reader["Address"]);
            // IndicatorCompatibility has no content. The Read after its attributes lands on the
            // ModbusSettings end tag, which ReadEndElement consumes.
            reader.ReadToDescendant("IndicatorCompatibility");
            reader.MoveToContent();
            this.ModbusSettings.Periodical = bool.Parse(reader["Periodical"]);
            this.ModbusSettings.LineVoltage = bool.Parse(reader["LineVoltage"]);
            reader.Read();
            reader.ReadEndElement();

            // Entries 0 and 1 are the two ports, read from the next two elements by position;
            // their names are not checked.
            for (int i = 0; i < 2; i++)
            {
                reader.MoveToContent();
                this.ConnectionSettings[i].SetValue(reader["IPAddress"], '.');
                reader.Read();
            }

            reader.MoveToContent();
            this.GlobalBitSettings.UseLocalTime.Value = bool.Parse(reader["UseLocalTime"]);
            this.GlobalBitSettings.UseLocalTimeSynchronization.Value = bool.Parse(reader["UseLocalTimeSync"]);
            // The reservation flag is optional. When it is absent, the current value is kept.
            if (reader["EnableEthernetPortReservation"] != null)
            {
                this.GlobalBitSettings.EnableEthernetPortReservation.Value = bool.Parse(reader["EnableEthernetPortReservation"]);
            }
            reader.Read();

            // Client i feeds connection entry i + 2, bit settings i and algorithm table i, so all
            // three collections must be long enough for the algorithm table count.
            for (int i = 0; i < this.ClientAlgorithmSettings.Count; i++)
            {
                reader.MoveToContent();
                this.ConnectionSettings[i + 2].SetValue(reader["IPAddress"], '.');
                // Client ASDU addresses are packed four per block. The index 2 + 8 + i / 4 selects
                // entry 10 or 11, and i - 4 * (i / 4) is i mod 4. For client index 5 this gives
                // entry 11, byte 1.
                this.ConnectionSettings[2 + this.ClientBitSettings.Count + (i / 4)].Value[i - 4 * (i / 4)] = byte.Parse(reader["AsduAddress"]);
                this.ClientBitSettings[i].DenySynchronization.Value = bool.Parse(reader["DenySync"]);
                this.ClientBitSettings[i].DenyDiscreteControl.Value = bool.Parse(reader["DenyDiscreteControl"]);
                // Protocol is optional. When it is absent, the client keeps its current protocol.
                if (reader["Protocol"] != null)
                {
                    this.ClientBitSettings[i].Protocol = (EthernetProtocol)Enum.Parse(typeof(EthernetProtocol), reader["Protocol"]);
                }
                reader.Read();
                // Read moves onto the AlgorithmSettings start tag, which ReadStartElement then
                // consumes.
                reader.ReadStartElement();
                // Settings are matched by position. The Name and Type attributes are ignored here,
                // so the input must hold exactly as many Setting elements as the table has
                // entries.
                foreach (AlgorithmSetting setting in this.ClientAlgorithmSettings[i])
                {
                    reader.MoveToContent();
                    setting.Enabled = bool.Parse(reader["Enabled"]);
                    setting.Address = ushort.Parse(reader["Address"]);
                    setting.Period.RealValue = ushort.Parse(reader["Period"]);
                    setting.AsduCode = byte.Parse(reader["AsduCode"]);
                    // Groups is the digit string WriteXml builds, one character per group bit.
                    setting.BitSettings.SetValue(reader["Groups"]);

                    reader.Read();
                    reader.MoveToContent();
                    setting.Aperture.Enabled = bool.Parse(reader["Enabled"]);
                    setting.Aperture.RealValue = ushort.Parse(reader["Value"]);
                    // The empty Aperture element is passed by Read, which leaves the Setting end
                    // tag for ReadEndElement.
                    reader.Read();
                    reader.ReadEndElement();
                }
                // Closes AlgorithmSettings, then the Client element.
                reader.ReadEndElement();
                reader.ReadEndElement();
            }

            // Closes the wrapper element whose start tag was passed at the top.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes the current layout as version 1.
            this.WriteXml(writer, 1);
        }
        /// <summary>
        /// Writes elements in the fixed order ReadXml consumes: Coefficients, ModbusSettings, two
        /// EthernetPort elements, GlobalSettings, then one Client element per algorithm table.
        /// Booleans are lower-cased to true and false, and numbers use the invariant culture.
        /// </summary>
        public void WriteXml(XmlWriter writer, int version)
        {
            // The attribute is written only for positive versions; ReadXml reads it to choose a
            // parser.
            if (version > 0)
            {
                writer.WriteAttributeString("Version", version.ToString());
            }

            #region Коэффициенты

            writer.WriteStartElement("Coefficients");

            writer.WriteStartElement("Current");
            writer.WriteAttributeString("Value", this.ModbusSettings.CurrentCoefficient.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();

            writer.WriteStartElement("Voltage");
            writer.WriteAttributeString("Value", this.ModbusSettings.VoltageCoefficient.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();

            writer.WriteEndElement();

            #endregion

            #region Расширенные параметры

            writer.WriteStartElement("ModbusSettings");

            writer.WriteAttributeString("BaudRate", this.ModbusSettings.BaudRate.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Address", this.ModbusSettings.Address.ToString(CultureInfo.InvariantCulture));

            writer.WriteStartElement("IndicatorCompatibility");
            writer.WriteAttributeString("Periodical", this.ModbusSettings.Periodical.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            writer.WriteAttributeString("LineVoltage", this.ModbusSettings.LineVoltage.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            writer.WriteEndElement();

            writer.WriteEndElement();

            #endregion

            #region IP-адреса

            for (int i = 0; i < 2; i++)
            {
                ConnectionSetting setting = this.ConnectionSettings[i];
                // Element names count from 1, while the ports are entries 0 and 1.
                writer.WriteStartElement(string.Format("EthernetPort{0}", i + 1));
                writer.WriteAttributeString("IPAddress", setting.ToString());
                writer.WriteEndElement();
            }

            writer.WriteStartElement("GlobalSettings");
            writer.WriteAttributeString("UseLocalTime", this.GlobalBitSettings.UseLocalTime.Value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            writer.WriteAttributeString("UseLocalTimeSync", this.GlobalBitSettings.UseLocalTimeSynchronization.Value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            writer.WriteAttributeString("EnableEthernetPortReservation", this.GlobalBitSettings.EnableEthernetPortReservation.Value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            writer.WriteEndElement();

            #endregion
            
            #region 104-й (поля устройств)

            for (int i = 0; i < this.ClientAlgorithmSettings.Count; i++)
            {
                ConnectionSetting setting = this.ConnectionSettings[i + 2];
                // Uses the same packing as ReadXml. For client index 6 this reads byte 2 of entry
                // 11.
                byte asduAddress =
                    this.ConnectionSettings[2 + this.ClientBitSettings.Count + (i / 4)].Value[i - 4 * (i / 4)];

                writer.WriteStartElement(string.Format("Client{0}", i + 1));
                writer.WriteAttributeString("IPAddress", setting.ToString());
                writer.WriteAttributeString("AsduAddress", asduAddress.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString(
                    "DenySync",
                    this.ClientBitSettings[i].DenySynchronization.Value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
                writer.WriteAttributeString(
                    "DenyDiscreteControl",
                    this.ClientBitSettings[i].DenyDiscreteControl.Value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
                // Protocol is written by enum name, which ReadXml parses back with Enum.Parse.
                writer.WriteAttributeString("Protocol", this.ClientBitSettings[i].Protocol.ToString());

                writer.WriteStartElement("AlgorithmSettings");

                {
                    foreach (AlgorithmSetting algSetting in this.ClientAlgorithmSettings[i])
                    {
                        writer.WriteStartElement("Setting");
                        writer.WriteAttributeString("Name", algSetting.Name);
                        // Name and Type are not read back, because ReadXml matches settings by
                        // position.
                        writer.WriteAttributeString("Type", algSetting.Period.MeasurementType.ToString());
                        
                        writer.WriteAttributeString("Enabled", algSetting.Enabled.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
                        writer.WriteAttributeString("Address", algSetting.Address.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Period", algSetting.Period.RealValue.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("AsduCode", algSetting.AsduCode.ToString(CultureInfo.InvariantCulture));
                        // Each WriteValue call appends one digit to the same attribute. For
                        // example, three groups set, unset and set give the attribute value 101.
                        writer.WriteStartAttribute("Groups");
                        foreach (BitSetting groupSetting in algSetting.BitSettings)
                        {
                            writer.WriteValue(groupSetting.Value ? 1 : 0);
                        }
                        writer.WriteEndAttribute();

                        // Aperture has no content, so ReadXml reads its attributes and steps past
                        // it with a single Read.
                        writer.WriteStartElement("Aperture");
                        writer.WriteAttributeString("Enabled", algSetting.Aperture.Enabled.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
                        writer.WriteAttributeString("Value", algSetting.Aperture.RealValue.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            #endregion
        }

        /// <summary>
        /// Reads the older layout in the order WriteObsoleteXml writes it: connection entries,
        /// EnipVersion, Modbus values as child elements, global flags, per-client bit flags, then
        /// the algorithm tables. Values this layout lacks, such as port reservation and client
        /// protocol, keep their current values.
        /// </summary>
        private void ReadObsoleteXml(XmlReader reader)
        {
            #region Адреса подключений

            // Steps from the wrapper start tag to its first child.
            reader.Read();
            foreach (ConnectionSetting setting in this.ConnectionSettings)
            {
                reader.MoveToContent();
                // An entry may carry its address as a dotted Value attribute or only as a Value
                // child element. When the attribute is missing, MoveToAttribute leaves the reader
                // on the element, and the NodeType test detects this.
                reader.MoveToAttribute("Value");

                if (reader.NodeType == XmlNodeType.Attribute)
                {
                    setting.SetValue(reader["Value"], '.');

                    reader.MoveToElement();
                    // Skip passes the whole entry, including any Value child, once the attribute
                    // has been used.
                    reader.Skip();
                }
                else
                {
                    // Fallback: the Value child holds the bytes as base64 text, the form
                    // XmlWriter.WriteValue produces for a byte array.
                    reader.Read();
                    setting.Value = (byte[])reader.ReadElementContentAs(typeof(byte[]), null);
                    reader.ReadEndElement();
                    reader.Read();
                }
            }

            #endregion

            #region Версия ЭНИП

            reader.MoveToContent();
            // The number is cast straight to EnipTopBoardVersion; only this obsolete path restores
            // the version.
            this.EnipVersion = (EnipTopBoardVersion)int.Parse(reader["Number"]);
            reader.Read();

            #endregion

            #region Настройки Modbus

            // Modbus values are child elements read strictly in the order the obsolete writer
            // emits them.
            reader.Read();
            this.ModbusSettings.BaudRate = reader.ReadElementContentAsInt();
            this.ModbusSettings.Address = (byte)reader.ReadElementContentAs(typeof(byte), null);
            this.ModbusSettings.CurrentCoefficient = (ushort)reader.ReadElementContentAs(typeof(ushort), null);
            this.ModbusSettings.VoltageCoefficient = (ushort)reader.ReadElementContentAs(typeof(ushort), null);
            this.ModbusSettings.Periodical = reader.ReadElementContentAsBoolean();
            this.ModbusSettings.LineVoltage = reader.ReadElementContentAsBoolean();
            // These are the two index fields the obsolete writer always writes as 0; they are read
            // and discarded.
            reader.ReadElementContentAsInt();
            reader.ReadElementContentAsInt();
            reader.ReadEndElement();

            #endregion

            #region Глобальные настройки

            // Each global flag sits in its own element with a Value child. The IniName attributes
            // are not read.
            reader.Read();
            reader.Read();
            this.GlobalBitSettings.UseLocalTime.Value = reader.ReadElementContentAsBoolean();
            reader.ReadEndElement();

            reader.Read();
            this.GlobalBitSettings.UseLocalTimeSynchronization.Value = reader.ReadElementContentAsBoolean();
            reader.ReadEndElement();

            reader.ReadEndElement();

            #endregion

            #region Настройки по устройствам

            // Per-client Synchronization and TU flags are read in ClientBitSettings order. This
            // layout has no protocol.
            reader.Read();
            foreach (ClientBitSettings setting in this.ClientBitSettings)
            {
                reader.Read();
                reader.Read();
                setting.DenySynchronization.Value = reader.ReadElementContentAsBoolean();
                reader.ReadEndElement();

                reader.Read();
                setting.DenyDiscreteControl.Value = reader.ReadElementContentAsBoolean();
                reader.ReadEndElement();
                reader.ReadEndElement();
            }

            #endregion

            #region Настройки параметров устройств

            // Closes the outer AdditionalBitSettings element before moving to the algorithm
            // section.
            reader.ReadEndElement();
            reader.Read();
            foreach (ClientAlgorithmSettings settings in this.ClientAlgorithmSettings)
            {
                // The table's Name element is read and discarded, because tables are matched by
                // position.
                reader.Read();
                reader.ReadElementContentAsString();
                foreach (AlgorithmSetting setting in settings)
                {
                    reader.MoveToContent();
                    setting.Enabled = bool.Parse(reader["Enabled"]);
                    setting.Address = ushort.Parse(reader["Address"]);
                    setting.AsduCode = byte.Parse(reader["AsduCode"]);
                    reader.Read();
                    reader.Read();

                    // MeasurementType is discarded; only the period's RealValue is kept.
                    reader.ReadElementContentAsString();
                    setting.Period.RealValue = (ushort)reader.ReadElementContentAs(typeof(ushort), null);
                    reader.ReadEndElement();

                    reader.MoveToContent();
                    setting.Aperture.Enabled = bool.Parse(reader["Enabled"]);
                    reader.Read();

                    // PhysicalMeaning is discarded the same way before the aperture's RealValue.
                    reader.ReadElementContentAsString();
                    setting.Aperture.RealValue = (ushort)reader.ReadElementContentAs(typeof(ushort), null);
                    reader.ReadEndElement();

                    // AlgorithmGroup is discarded, then the Groups digit string is read from its
                    // Value attribute.
                    reader.ReadElementContentAsString();
                    reader.MoveToContent();
                    setting.BitSettings.SetValue(reader["Value"]);
                    reader.Read();
                    reader.Read();
                }
                reader.ReadEndElement();
            }
            reader.ReadEndElement();
            reader.ReadEndElement();

            #endregion
        }
        /// <summary>
        /// Writes the older layout that ReadObsoleteXml reads. It includes IniName attributes and
        /// several elements that the reader skips.
        /// </summary>
        private void WriteObsoleteXml(XmlWriter writer)
        {
            #region Адреса подключений

            // Each address is written twice: as dotted text in an attribute and as base64 bytes in
            // a Value child. ReadObsoleteXml uses the attribute when it is present.
            foreach (ConnectionSetting setting in this.ConnectionSettings)
            {
                writer.WriteStartElement(setting.XmlName);
                writer.WriteAttributeString("IniName", setting.IniName);
                writer.WriteAttributeString("Value", setting.ToString());

                writer.WriteStartElement("Value");
                writer.WriteValue(setting.Value);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            #endregion

            #region Версия ЭНИП

            // Only this layout records the board version.
            writer.WriteStartElement("EnipVersion");
            writer.WriteAttributeString("Number", this.EnipVersion.Number.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();

            #endregion

            #region Настройки Modbus

            writer.WriteStartElement("ModbusSettings");

            writer.WriteElementString(
                "BaudRate", 
                this.ModbusSettings.BaudRate.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(
                "Address",
                this.ModbusSettings.Address.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(
                "CurrentCoefficient",
                this.ModbusSettings.CurrentCoefficient.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(
                "VoltageCoefficient",
                this.ModbusSettings.VoltageCoefficient.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(
                "CycleSend",
                this.ModbusSettings.Periodical.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            writer.WriteElementString(
                "LinearVoltage",
                this.ModbusSettings.LineVoltage.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());

            // Both index fields are always written as 0 and are discarded on reading.
            writer.WriteElementString("RatedCurrentIndex", "0");
            writer.WriteElementString("RatedVoltageIndex", "0");

            writer.WriteEndElement();

            #endregion

            #region Глобальные настройки

            writer.WriteStartElement("GlobalBitSettings");

            writer.WriteStartElement("LocalTime");
            writer.WriteAttributeString("IniName", this.GlobalBitSettings.UseLocalTime.IniName);
            writer.WriteElementString(
                "Value", 
                this.GlobalBitSettings.UseLocalTime.Value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            writer.WriteEndElement();

            writer.WriteStartElement("LocalTimeSynchronization");
            writer.WriteAttributeString("IniName", this.GlobalBitSettings.UseLocalTimeSynchronization.IniName);
            writer.WriteElementString(
                "Value",
                this.GlobalBitSettings.UseLocalTimeSynchronization.Value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            writer.WriteEndElement();

            writer.WriteEndElement();

            #endregion

            #region Настройки по устройствам

            // The outer and inner elements share the name AdditionalBitSettings. The reader goes
            // by position, not by name.
            writer.WriteStartElement("AdditionalBitSettings");
            foreach (ClientBitSettings setting in this.ClientBitSettings)
            {
                writer.WriteStartElement("AdditionalBitSettings");

                writer.WriteStartElement("Synchronization");
                writer.WriteAttributeString("IniName", setting.DenySynchronization.IniName);
                writer.WriteElementString(
                    "Value",
                    setting.DenySynchronization.Value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
                writer.WriteEndElement();

                writer.WriteStartElement("TU");
                writer.WriteAttributeString("IniName", setting.DenyDiscreteControl.IniName);
                writer.WriteElementString(
                    "Value",
                    setting.DenyDiscreteControl.Value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            #endregion

            #region Настройки параметров устройств

            // The outer and per-client elements both use IEC104AlgorithmSettings. The per-client
            // Name element is written but ignored on reading.
            writer.WriteStartElement("IEC104AlgorithmSettings");
            foreach (ClientAlgorithmSettings settings in this.ClientAlgorithmSettings)
            {
                writer.WriteStartElement("IEC104AlgorithmSettings");
                writer.WriteElementString("Name", settings.Name);
                foreach (AlgorithmSetting setting in settings)
                {
                    writer.WriteStartElement(setting.XmlName);
                    writer.WriteAttributeString("Name", setting.Name);
                    writer.WriteAttributeString("IniName", setting.IniName);
                    writer.WriteAttributeString("Enabled", setting.Enabled.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
                    writer.WriteAttributeString("Address", setting.Address.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("AsduCode", setting.AsduCode.ToString(CultureInfo.InvariantCulture));

                    writer.WriteStartElement("Period");
                    writer.WriteElementString(
                        "MeasurementType",
                        setting.Period.MeasurementType.ToString());
                    writer.WriteElementString(
                        "RealValue",
                        setting.Period.RealValue.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();

                    writer.WriteStartElement("Aperture");
                    writer.WriteAttributeString("IniName", setting.Aperture.IniName);
                    writer.WriteAttributeString("Enabled", setting.Aperture.Enabled.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
                    writer.WriteElementString("PhysicalMeaning", setting.Aperture.PhysicalMeaning.ToString());
                    writer.WriteElementString(
                        "RealValue",
                        setting.Aperture.RealValue.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                    writer.WriteElementString("AlgorithmGroup", setting.AlgorithmGroup.ToString());

                    // Group bits become a digit string in the Value attribute, one digit per bit,
                    // as in WriteXml.
                    writer.WriteStartElement("Groups");
                    writer.WriteStartAttribute("Value");
                    foreach (BitSetting groupSetting in setting.BitSettings)
                    {
                        writer.WriteValue(groupSetting.Value ? 1 : 0);
                    }
                    writer.WriteEndAttribute();
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            #endregion
        }
    }
}
