/*
 * Drives a meter over Modbus RTU as a request/response state machine. Each operation records its
 * kind of request in sentRequest and sends one frame. Analyze (on a reply) or
 * OnResponseTimerElapsed (on a timeout) then branches on that same field to parse, resend or send
 * the next frame of a chain. Connecting probes the settings, the measurement starting address and
 * one measurement register, and falls back to the extended model when the probe fails. Polling
 * reads the settings and the full address configuration once, derives the register window holding
 * the wanted measurements, then repeatedly reads 16 discretes and that window. Multi-frame reads
 * and writes share readWriteIndex as their cursor, so only one chain can run at a time.
 */
namespace Ied
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Ied.Protocols.Modbus;

    using SolvoZa;

    /// <summary>
    /// Failures counts consecutive timeouts of the current step. Analyze zeroes it on any reply
    /// from the right address, and each timeout branch compares it with its own limit.
    /// </summary>
    public sealed class EnipModbus : Enip
    {
        private enum RequestType
        {
            None,

            TryReadPeriodicalModbusSettings,
            TryReadStartingAddress,
            TryReadMeasurementData,

            ReadStartingAddresses,
            ReadAddressConfiguration,
            ReadPeriodicalModbusSettings,
            ReadCoefficients,
            ReadDiscretes,
            ReadMeasurementData,
            ReadMeasurementDataFloat,
            
            ChangeAddressOrBaudRate,
            Reset,
            ChangeProtocol,

            WriteDiscretes,
            WriteCoefficients,
            WriteAddressConfiguration,
            WritePeriodicalModbusSettings,
        }

        #region Fields

        /// <summary>
        /// Set by StartDataDemand and WriteModbusAddressConfiguration. Cleared once the address
        /// configuration has been parsed or the extended model is assumed. While it is set, GetData
        /// re-reads the settings and the configuration before polling.
        /// </summary>
        private bool configurationUnknown = false;
        /// <summary>
        /// Set when no Slow register holds a wanted measurement, so the window is computed for Fast
        /// registers and decoding keeps Fast values.
        /// </summary>
        private bool useFastMeasurements = false;
        /// <summary>
        /// Register window for the non-float measurement read. The defaults equal those set by
        /// ApplyExtendedModelConfiguration, and CalcStartingAddressAndLength replaces them after a
        /// configuration read.
        /// </summary>
        private ushort measurementsStartingAddress;
        private ushort measurementsRegisterCount;
        /// <summary>
        /// Voltage coefficient held until the current coefficient write is acknowledged;
        /// OnCoefficientsWritten sends it and zeroes it.
        /// </summary>
        private ushort _voltageCoefficient;

        /// <summary>
        /// Shared cursor: a byte offset into the receive buffer for chunked reads, and an index
        /// into configurationDataArray for register-by-register writes.
        /// </summary>
        private int readWriteIndex = -1;

        /// <summary>
        /// Receive buffers for chunked reads, sized before the first request;
        /// configurationBinaryData is dropped once parsed.
        /// </summary>
        private byte[] measurementsBinaryData;
        private byte[] configurationBinaryData;
        /// <summary>
        /// Values to write, one per register, for the address-configuration or periodical-settings
        /// write chain.
        /// </summary>
        private ushort[] configurationDataArray;

        /// <summary>
        /// Quantities of the current poll, created fresh in OnDiscreteDataReceived and filled in
        /// OnCompleteMeasurementDataReceived.
        /// </summary>
        private MeasurementData measurements;
        /// <summary>
        /// Configuration as read from the device and used for polling. ModbusAddressConfiguration
        /// only receives a Clone of it when the read was requested outside polling.
        /// </summary>
        private ModbusAddressConfiguration privateConfiguration;

        private RequestType sentRequest = RequestType.None;

        #endregion

        #region C-tor

        /// <summary>
        /// The measurement window starts at 69 registers from 0x0130, the same values
        /// ApplyExtendedModelConfiguration sets, so polling has a window before any configuration
        /// is read.
        /// </summary>
        public EnipModbus(ComGroup parent, string name, int baudRate, byte address)
        {
            DataProcessor = new Ied.Protocols.Modbus.Modbus();

            Parent = parent;
            Name = name;
            BaudRate = baudRate;
            Address = address;

            readWriteIndex = -1;
            measurementsRegisterCount = 69;
            measurementsStartingAddress = 0x0130;

            privateConfiguration = new ModbusAddressConfiguration();
        }
        #endregion

        #region Methods

        #region Overrides

        /// <summary>
        /// Starts the full probe with a read of 7 holding registers from 0xEA67, and
        /// OnDescriptionDataReceived chains the remaining steps. After 5 timeouts the probe
        /// restarts through ConnectFast without this step.
        /// </summary>
        public override void Connect()
        {
            OnConnect();
            
            sentRequest = RequestType.TryReadPeriodicalModbusSettings;
            Send(new Protocols.Modbus.RequestBuilder(Address, 3, 0xEA67, 7));
        }

        /// <summary>
        /// Skips the settings read and starts the probe at the measurement starting-address read.
        /// </summary>
        public override void ConnectFast()
        {
            OnConnect();

            TryReadStartingAddress();
        }

        /// <summary>
        /// Forcing configurationUnknown makes the first GetData of the new demand read the settings
        /// and the full address configuration before polling.
        /// </summary>
        public override void StartDataDemand(int capacity)
        {
            Description.Reset();

            configurationUnknown = true;
            useFastMeasurements = false;

            base.StartDataDemand(capacity);
        }

        /// <summary>
        /// Clearing sentRequest and MeasurementsRequested ends any chain in progress before the
        /// base class disconnects.
        /// </summary>
        public override void Disconnect()
        {
            MeasurementsRequested = false;
            sentRequest = RequestType.None;
            
            base.Disconnect();
        }

        /// <summary>
        /// A reply and an exhausted retry count both end in OnProtocolChanged.
        /// </summary>
        public override void ToggleProtocol()
        {
            sentRequest = RequestType.ChangeProtocol;
            Send(new Protocols.Modbus.RequestBuilder(Address, 6, 0xEA62, 0));
        }

        public override void SetBaudRate(int newBaudRate)
        {
            NewBaudRate = newBaudRate;
            // The rate is sent as a power-of-two step down from 38400. 9600 gives log2(38400/9600)
            // = 2, 19200 gives 1 and 38400 gives 0; zero or a negative rate is treated as 38400.
            // Integer division truncates before the logarithm, so 14400 gives log2(2) = 1. The new
            // rate is only adopted in OnReset after the restart.
            byte baudRateCode = (byte)Math.Log(38400 / (newBaudRate > 0 ? newBaudRate : 38400), 2);

            sentRequest = RequestType.ChangeAddressOrBaudRate;
            Send(new Protocols.Modbus.RequestBuilder(Address, 6, 0xEA60, baudRateCode));
        }

        public override void SetAddress(byte newAddress)
        {
            // NewAddress is held until OnReset; this write still goes to the current Address.
            NewAddress = newAddress;

            sentRequest = RequestType.ChangeAddressOrBaudRate;
            Send(new Protocols.Modbus.RequestBuilder(Address, 6, 0xEA61, newAddress));
        }

        /// <summary>
        /// Same 7-register read as Connect and ReadPeriodicalModbusSettings; sentRequest alone
        /// decides that OnCoefficientsReceived is raised.
        /// </summary>
        public override void ReadCoefficients()
        {
            sentRequest = RequestType.ReadCoefficients;
            Send(new Protocols.Modbus.RequestBuilder(Address, 3, 0xEA67, 7));
        }

        public override void WriteCoefficients(ushort currentCoefficient, ushort voltageCoefficient)
        {
            // The current coefficient is divided by 5 when RatedCurrent is 1, and the voltage
            // coefficient is multiplied by 4 when RatedVoltage is 380; both are clamped to at
            // least 1. Example: current 12 with RatedCurrent 1 gives 2, while current 3 gives 0,
            // which becomes 1. Only the current value is written here, to 0xEA67;
            // OnCoefficientsWritten writes the stored voltage value to 0xEA68 after that write is
            // acknowledged.
            int c = Description.RatedCurrent == 1 ? 5 : 1;
            int v = Description.RatedVoltage == 380 ? 4 : 1;

            ushort cc = (ushort)Math.Max(currentCoefficient / c, 1);
            _voltageCoefficient = (ushort)Math.Max(voltageCoefficient * v, 1);
           
            sentRequest = RequestType.WriteCoefficients;
            Send(new Protocols.Modbus.RequestBuilder(Address, 6, 0xEA67, cc));
        }

        /// <summary>
        /// With MeasurementsRequested cleared, the configuration read ends in
        /// OnModbusAddressConfigurationReceived instead of a poll.
        /// </summary>
        public override void ReadModbusAddressConfiguration()
        {
            MeasurementsRequested = false;
            _getModbusConfigurationData();
        }

        public override void WriteModbusAddressConfiguration(ModbusAddressConfiguration configuration)
        {
            // Marks the configuration unknown so the next poll re-reads it before using it.
            configurationUnknown = true;
            useFastMeasurements = false;

            ModbusAddressConfiguration = configuration;

            readWriteIndex = 0;
            configurationDataArray = ModbusAddressConfiguration.GetConfigurationDataArray();
            // The post-increment leaves readWriteIndex at the next index to write, which
            // OnConfigurationWritten relies on.
            WriteModbusConfigurationRegister(readWriteIndex++);
        }

        public override void ReadPeriodicalModbusSettings()
        {
            sentRequest = RequestType.ReadPeriodicalModbusSettings;
            Send(new Protocols.Modbus.RequestBuilder(Address, 3, 0xEA67, 7));
        }

        /// <summary>
        /// Writes the settings one register at a time from 0xEA6B.
        /// OnPeriodicalModbusSettingsWritten advances readWriteIndex, and sentRequest stays
        /// WritePeriodicalModbusSettings for the whole chain.
        /// </summary>
        public override void WritePeriodicalModbusSettings(PeriodicalModbusSettings settings)
        {
            configurationDataArray = settings.GetConfigurationDataArray();

            readWriteIndex = 0;
            sentRequest = RequestType.WritePeriodicalModbusSettings;
            _writePeriodicalModbusSettings();
        }

        /// <summary>
        /// While the configuration is unknown, this runs the chain of settings, starting addresses
        /// and address configuration, which calls back here when done. Otherwise it reads 16 coils
        /// from the discretes starting address, and OnDiscreteDataReceived continues with the
        /// measurement read.
        /// </summary>
        protected override void GetData()
        {
            if (configurationUnknown)
            {
                MeasurementsRequested = true;
                ReadPeriodicalModbusSettings();
            }
            else
            {
                sentRequest = RequestType.ReadDiscretes;
                Send(new Protocols.Modbus.RequestBuilder(Address, 1, privateConfiguration.DiscretesStartingAddress, 16));
            }
        }

        protected override void OnResponseTimerElapsed()
        {
            // Limits are multiplied by 5 when periodical output is enabled or the parent reports
            // noise. Most steps allow 2 × multiplier timeouts (2 or 10), the configuration write
            // 10 × multiplier, and the default case 5 × multiplier.
            int multiplier = (privateConfiguration.Periodical.Enabled || ((Parent != null) && Parent.Noise)) ? 5 : 1;

            switch (sentRequest)
            {
                // After 5 timeouts the probe continues without the settings.
                case RequestType.TryReadPeriodicalModbusSettings:
                    if (++Failures >= 5)
                    {
                        Failures = 0;
                        ConnectFast();
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;

                // A missing starting-address reply is taken to mean the extended model, whose
                // fixed layout replaces the configuration, and the probe moves on to the
                // measurement read.
                case RequestType.TryReadStartingAddress:
                    if (++Failures >= 2 * multiplier)
                    {
                        Failures = 0;
                        ApplyExtendedModelConfiguration();
                        TryReadMeasurementData();
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;

                // This is the last probe step; exhausting it abandons the connection and leaves
                // state so the next demand re-reads the configuration.
                case RequestType.TryReadMeasurementData:
                    if (++Failures >= 2 * multiplier)
                    {
                        sentRequest = RequestType.None;
                        IsConnecting = false;
                        IsConnected = false;
                        configurationUnknown = true;
                        useFastMeasurements = false;
                        OnConnectionFailed();
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;

                // During polling a missing settings reply is not fatal: the chain moves on to the
                // starting addresses.
                case RequestType.ReadPeriodicalModbusSettings:
                    if (++Failures >= 2 * multiplier)
                    {
                        if (MeasurementsRequested)
                        {
                            _getModbusConfigurationData();
                        }
                        else
                        {
                            sentRequest = RequestType.None;
                            OnPeriodicalModbusSettingsReadError();
                        }
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;

                // Both configuration-read steps fall back to the extended layout; a poll then
                // carries on, otherwise the device is reconnected.
                case RequestType.ReadStartingAddresses:
                case RequestType.ReadAddressConfiguration:
                    if (++Failures >= 2 * multiplier)
                    {
                        Failures = 0;
                        ApplyExtendedModelConfiguration();

                        if (MeasurementsRequested)
                        {
                            if (DiscreteNumber != 0)
                            {
                                _setDiscrete();
                            }
                            else
                            {
                                GetData();
                            }
                        }
                        else
                        {
                            Connect();
                        }
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;

                // A device that does not answer the change still receives the restart command.
                case RequestType.ChangeAddressOrBaudRate:
                    if (++Failures >= 2 * multiplier)
                    {
                        Failures = 0;
                        OnAddressOrBaudRateChanged();
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;

                // A restart timeout is handled like a reply, with no retries.
                case RequestType.Reset:
                    Failures = 0;
                    OnReset();
                    break;

                case RequestType.ChangeProtocol:
                    if (++Failures >= 2 * multiplier)
                    {
                        Failures = 0;
                        sentRequest = RequestType.None;
                        OnProtocolChanged();
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;

                // When retries run out, the device is reconnected, which re-reads its settings.
                case RequestType.WriteAddressConfiguration:
                    if (++Failures >= 10 * multiplier)
                    {
                        Failures = 0;
                        Connect();
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;

                case RequestType.WritePeriodicalModbusSettings:
                    if (++Failures >= 2 * multiplier)
                    {
                        Failures = 0;
                        sentRequest = RequestType.None;
                        OnPeriodicalModbusSettingsWriteError();
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;

                // Covers discrete and measurement reads, discrete and coefficient writes, and
                // None. The body runs under the lock on SyncRoot; when retries run out, the data
                // demand is stopped and the device reconnected.
                default:
                    lock (SyncRoot)
                    {
                        if (++Failures >= 5 * multiplier)
                        {
                            Failures = 0;
                            DataDemandInProgress = false;
                            Connect();
                        }
                        else
                        {
                            Send(Request);
                        }
                    }
                    break;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Shared start of both connect paths. Clearing Periodical.Enabled drops the timeout
        /// multiplier to 1 (unless the parent reports noise) until the settings are read again.
        /// </summary>
        private void OnConnect()
        {
            IsConnected = false;
            IsConnecting = true;

            privateConfiguration.Periodical.Enabled = false;

            Description.Reset();
        }

        /// <summary>
        /// Reads one register at 0xEAC3. A reply marks the base model and supplies the measurement
        /// starting address for the next step.
        /// </summary>
        private void TryReadStartingAddress()
        {
            sentRequest = RequestType.TryReadStartingAddress;
            Send(new Protocols.Modbus.RequestBuilder(Address, 3, 0xEAC3, 1));
        }

        /// <summary>
        /// Reads a single register at the measurement starting address to confirm that the device
        /// answers there.
        /// </summary>
        private void TryReadMeasurementData()
        {
            sentRequest = RequestType.TryReadMeasurementData;
            Send(new Protocols.Modbus.RequestBuilder(Address, 3, privateConfiguration.MeasurementsStartingAddress, 1));
        }

        /// <summary>
        /// Reads 2 registers at 0xEAC2, which OnStartingAddressReceived splits into the discretes
        /// and measurements starting addresses.
        /// </summary>
        private void _getModbusConfigurationData()
        {
            sentRequest = RequestType.ReadStartingAddresses;
            Send(new Protocols.Modbus.RequestBuilder(Address, 3, 0xEAC2, 2));
        }

        /// <summary>
        /// Finds the position of input discrete DiscreteNumber in the layout (the fixed default
        /// layout for the extended model). The request goes to DiscretesStartingAddress plus that
        /// position: the third entry gives start + 2. With no match, the position equals the list
        /// count. DiscreteNumber is cleared so the poll that follows the reply does not repeat it.
        /// </summary>
        private void _setDiscrete()
        {
            int i = 0;
            ModbusAddressConfiguration configuration = privateConfiguration;

            if (Description.Model == EnipModel.Extended)
            {
                configuration = ModbusAddressConfiguration.ExtendedModelDefault;
            }

            for (int j = 0; j < configuration.Discretes.Count; j++)
            {
                ModbusDiscreteRegister register = configuration.Discretes[j];

                if ((register.DiscreteType == DiscreteType.Input) && (register.Number == DiscreteNumber))
                {
                    break;
                }

                i++;
            }

            DiscreteNumber = 0;
            sentRequest = RequestType.WriteDiscretes;
            Send(new Protocols.Modbus.RequestBuilder(Address, (ushort)(configuration.DiscretesStartingAddress + i)));
        }

        private void WriteModbusConfigurationRegister(int index)
        {
            // Blocks the calling thread for 15 ms before each register write. The value then goes
            // to 0xEAC2 + index with function 6, so index 3 lands at 0xEAC5.
            WaitHandle.WaitOne(15, false);

            sentRequest = RequestType.WriteAddressConfiguration;
            Send(new Protocols.Modbus.RequestBuilder(Address, 6, (ushort)(0xEAC2 + index), configurationDataArray[index]));
        }

        private void _writePeriodicalModbusSettings()
        {
            // Writes configurationDataArray[readWriteIndex] to 0xEA6B + readWriteIndex; callers
            // set or advance readWriteIndex first.
            Send(new Protocols.Modbus.RequestBuilder(
                                                            Address, 
                                                            6,
                                                            (ushort)(0xEA6B + readWriteIndex),
                                                            configurationDataArray[readWriteIndex]));
        }
        #endregion

        #region Analyze

        protected override void Analyze(byte[] data)
        {
            // Byte 0 of an RTU frame is the slave address. A reply from another address is ignored
            // and the request resent without counting a failure.
            if (Address != data[0])
            {
                Send(Request);
                
                return;
            }

            Failures = 0;
            switch (sentRequest)
            {
                case RequestType.TryReadPeriodicalModbusSettings:
                case RequestType.TryReadStartingAddress:
                case RequestType.TryReadMeasurementData:
                    OnDescriptionDataReceived(data);
                    break;

                case RequestType.ReadStartingAddresses:
                    OnStartingAddressReceived(data);
                    break;

                case RequestType.ReadAddressConfiguration:
                    OnAddressConfigurationReceived(data);
                    break;

                case RequestType.ReadPeriodicalModbusSettings:
                case RequestType.ReadCoefficients:
                    OnPeriodicalModbusSettingsReceived(data);
                    break;

                case RequestType.ReadDiscretes:
                    OnDiscreteDataReceived(data);
                    break;

                case RequestType.ReadMeasurementData:
                case RequestType.ReadMeasurementDataFloat:
                    OnMeasurementDataReceived(data);
                    break;

                case RequestType.ChangeAddressOrBaudRate:
                    OnAddressOrBaudRateChanged();
                    break;

                case RequestType.Reset:
                    // Waits 2100 ms after the restart command is acknowledged, then reconnects.
                    WaitHandle.WaitOne(2100, false);
                    OnReset();
                    break;

                case RequestType.ChangeProtocol:
                    sentRequest = RequestType.None;
                    OnProtocolChanged();
                    break;

                case RequestType.WriteDiscretes:
                    OnDiscretesWritten();
                    break;

                case RequestType.WriteCoefficients:
                    OnCoefficientsWritten();
                    break;

                case RequestType.WriteAddressConfiguration:
                    OnConfigurationWritten();
                    break;

                case RequestType.WritePeriodicalModbusSettings:
                    OnPeriodicalModbusSettingsWritten();
                    break;
            }
        }

        private void OnDescriptionDataReceived(byte[] data)
        {
            switch (sentRequest)
            {
                // OnPeriodicalModbusSettingsReceived raises no event for this request type, so
                // control returns here for the next probe step.
                case RequestType.TryReadPeriodicalModbusSettings:
                    OnPeriodicalModbusSettingsReceived(data);

                    TryReadStartingAddress();
                    break;

                case RequestType.TryReadStartingAddress:
                    Description.Model = EnipModel.Base;
                    FloatValues = false;

                    // Offset 3 skips the address, function and byte-count bytes, so this is the
                    // first register's value.
                    privateConfiguration.MeasurementsStartingAddress = ModbusBitConverter.ToUInt16(data, 3);
                    TryReadMeasurementData();
                    break;

                case RequestType.TryReadMeasurementData:
                    sentRequest = RequestType.None;
                    
                    // A probe reply on an already connected device counts as an update rather than
                    // a new connection.
                    if (IsConnected)
                    {
                        IsConnecting = false;
                        OnUpdated();
                    }
                    else
                    {
                        IsConnecting = false;
                        IsConnected = true;
                        OnConnected();
                    }

                    break;
            }
        }

        private void OnStartingAddressReceived(byte[] data)
        {
            // The first returned register holds the discretes starting address and the second the
            // measurements starting address.
            privateConfiguration.DiscretesStartingAddress = ModbusBitConverter.ToUInt16(data, 3);
            privateConfiguration.MeasurementsStartingAddress = ModbusBitConverter.ToUInt16(data, 5);

            readWriteIndex = 0;
            sentRequest = RequestType.ReadAddressConfiguration;
            // Starts collecting 504 bytes of address configuration from 0xEAC4, 84 registers per
            // request.
            Send(new Protocols.Modbus.RequestBuilder(Address, 3, 0xEAC4, 84));
        }

        private void OnAddressConfigurationReceived(byte[] data)
        {
            Description.Model = EnipModel.Base;
            FloatValues = false;

            if (readWriteIndex == 0)
            {
                // The buffer is allocated only on the first chunk; later chunks append at
                // readWriteIndex.
                configurationBinaryData = new byte[84 * 6];
            }

            // Payload length is the frame length minus 5: three header bytes (address, function,
            // byte count) and two CRC bytes. A frame too short, or one that would overflow the
            // buffer, is requested again.
            int receivedCount = data.Length - 5;
            if ((receivedCount < 0) || (readWriteIndex + receivedCount > configurationBinaryData.Length))
            {
                Send(Request);

                return;
            }

            for (int i = 3; i < data.Length - 2; i++)
            {
                configurationBinaryData[i - 3 + readWriteIndex] = data[i];
            }

            // Example: a full 84-register chunk adds 168 bytes, so three chunks fill the 504-byte
            // buffer.
            readWriteIndex += data.Length - 5;

            // Once the buffer is full, it is parsed and the measurement window computed. Then
            // either the poll continues or a copy is published to ModbusAddressConfiguration.
            if (readWriteIndex == configurationBinaryData.Length)
            {
                privateConfiguration.RestoreFromBinaryData(configurationBinaryData);
                configurationBinaryData = null;
                CalcStartingAddressAndLength();
                configurationUnknown = false;

                if (MeasurementsRequested)
                {
                    if (DiscreteNumber != 0)
                    {
                        _setDiscrete();
                    }
                    else
                    {
                        GetData();
                    }
                }
                else
                {
                    sentRequest = RequestType.None;
                    ModbusAddressConfiguration = privateConfiguration.Clone();
                    OnModbusAddressConfigurationReceived();
                }
            }
            else
            {
                // Converts the byte offset to a register offset: after 168 bytes the next read
                // starts at 0xEAC4 + 84.
                int startIndex = readWriteIndex / 2;
                Send(new Protocols.Modbus.RequestBuilder(Address, 3, (ushort)(0xEAC4 + startIndex), 84));
            }
        }

        private void OnPeriodicalModbusSettingsReceived(byte[] data)
        {
            // The same 7 registers feed the coefficients (offset 3), the resolution (offset 7) and
            // the periodical settings (offset 11). The settings go into both the private and the
            // public configuration.
            Description.SetCoefficients(data, 3, true);
            Description.SetResolution(data, 7, true);
            privateConfiguration.Periodical.RestoreFromBinaryData(data, 11);

            if (ModbusAddressConfiguration != null)
            {
                ModbusAddressConfiguration.Periodical.RestoreFromBinaryData(data, 11);
            }

            // Setting the parent's Noise raises the retry limits for every later request.
            if (privateConfiguration.Periodical.Enabled && (Parent != null))
            {
                Parent.Noise = true;
            }

            // During a poll the chain continues to the starting addresses; otherwise the event for
            // the request type is raised.
            if (MeasurementsRequested && (sentRequest != RequestType.TryReadPeriodicalModbusSettings))
            {
                _getModbusConfigurationData();
            }
            else
            {
                if (sentRequest == RequestType.ReadPeriodicalModbusSettings)
                {
                    OnPeriodicalModbusSettingsReceived();
                }
                else if (sentRequest == RequestType.ReadCoefficients)
                {
                    OnCoefficientsReceived();
                }
            }
        }

        private void OnDiscreteDataReceived(byte[] data)
        {
            measurements = new MeasurementData();

            // BitArray over the two data bytes gives 16 bits, with bit 0 being the lowest bit of
            // data[3].
            BitArray discreteValues = new BitArray(new[] { data[3], data[4] });
            bool[] fastDiscretesDone = new bool[measurements.Discretes.Count];

            ModbusAddressConfiguration configuration = privateConfiguration;
            if (Description.Model == EnipModel.Extended)
            {
                configuration = ModbusAddressConfiguration.ExtendedModelDefault;
            }

            // Walks the layout in order: registerIndex is the bit position and discreteIndex
            // counts handled entries. Output discretes numbered above 8 take no bit. Empty entries
            // take a bit but fill nothing, and a matching entry takes the next bit. The walk stops
            // once discreteIndex reaches the number of measurement discretes.
            for (int i = 0, registerIndex = 0, discreteIndex = 0; i < configuration.Discretes.Count; i++)
            {
                ModbusDiscreteRegister register = configuration.Discretes[i];

                if ((register.DiscreteType == DiscreteType.Output) && (register.Number > 8))
                {
                    discreteIndex++;

                    continue;
                }
                
                if (register == ModbusDiscreteRegister.Empty)
                {
                    registerIndex++;

                    continue;
                }

                for (int j = 0; j < measurements.Discretes.Count; j++)
                {
                    if ((register.DiscreteType == measurements.Discretes[j].Type) && (register.Number == measurements.Discretes[j].Number))
                    {
                        // A quantity already filled keeps its first value, and this entry takes no
                        // bit.
                        if (fastDiscretesDone[j])
                        {
                            break;
                        }

                        measurements.Discretes[j].Value = discreteValues[registerIndex];
                        fastDiscretesDone[j] = true;
                        discreteIndex++;
                        registerIndex++;
                        
                        break;
                    }
                }

                if (discreteIndex == measurements.Discretes.Count)
                {
                    break;
                }
            }

            readWriteIndex = 0;

            // Float mode reads 122 registers from 358 in one request. Otherwise the computed
            // window is read, capped at 125 registers, the Modbus limit for one read, and
            // OnMeasurementDataReceived asks for the rest.
            if (FloatValues)
            {
                measurementsBinaryData = new byte[122 * 2];
                sentRequest = RequestType.ReadMeasurementDataFloat;
                Send(new Protocols.Modbus.RequestBuilder(Address, 3, 358, 122));
            }
            else
            {
                measurementsBinaryData = new byte[measurementsRegisterCount * 2];
                sentRequest = RequestType.ReadMeasurementData;
                Send(new Protocols.Modbus.RequestBuilder(Address, 3, measurementsStartingAddress, Math.Min(measurementsRegisterCount, (ushort)125)));
            }
        }

        /// <summary>
        /// Appends each chunk at readWriteIndex. Example: a 150-register window is first read as
        /// 125 registers (250 bytes), so startIndex becomes 125 and the next request asks for 25
        /// registers from start + 125. A float read completes after one reply.
        /// </summary>
        private void OnMeasurementDataReceived(byte[] data)
        {
            int receivedCount = data.Length - 5;
            if ((receivedCount < 0) || (readWriteIndex + receivedCount > measurementsBinaryData.Length))
            {
                Send(Request);

                return;
            }

            for (int i = 0; i < data.Length - 5; i++)
            {
                measurementsBinaryData[i + readWriteIndex] = data[i + 3];
            }

            readWriteIndex += (ushort)(data.Length - 5);
            int startIndex = readWriteIndex / 2;

            if ((startIndex == measurementsRegisterCount) || (sentRequest == RequestType.ReadMeasurementDataFloat))
            {
                OnCompleteMeasurementDataReceived(measurementsBinaryData);
            }
            else
            {
                Send(new Protocols.Modbus.RequestBuilder(
                                                                Address,
                                                                3,
                                                                (ushort)(measurementsStartingAddress + startIndex),
                                                                (ushort)(measurementsRegisterCount - startIndex)));
            }
        }

        /// <summary>
        /// Decodes the buffer by mapping layout entries to byte offsets. The extended model uses a
        /// fixed layout: the float layout with its own start and summed count, or the default
        /// layout with the window computed earlier.
        /// </summary>
        private void OnCompleteMeasurementDataReceived(byte[] data)
        {
            ModbusAddressConfiguration configuration = privateConfiguration;

            ushort mStartingAddress = measurementsStartingAddress;
            ushort mRegisterCount = measurementsRegisterCount;

            if (Description.Model == EnipModel.Extended)
            {
                if (sentRequest == RequestType.ReadMeasurementDataFloat)
                {
                    configuration = ModbusAddressConfiguration.ExtendedModelFloat;
                    mStartingAddress = configuration.MeasurementsStartingAddress;

                    mRegisterCount = 0;
                    foreach (ModbusMeasurementRegister measurementRegister in configuration.Measurements)
                    {
                        mRegisterCount += measurementRegister.RegisterCount;
                    }
                }
                else
                {
                    configuration = ModbusAddressConfiguration.ExtendedModelDefault;
                }
            }

            int counter = 0;
            int mi = 0;
            int startIndex = configuration.MeasurementsStartingAddress;
            // Fast values are kept when no Slow registers were found or the model is extended.
            MeasurementType measurementType = (useFastMeasurements || (Description.Model == EnipModel.Extended)) ? MeasurementType.Fast : MeasurementType.Slow;

            // Skips entries lying before the window start, adding their register counts, so mi
            // becomes the first entry in the window. The next loop moves counter past the last
            // entry that begins inside the window.
            while ((startIndex < mStartingAddress) && (mi < configuration.Measurements.Count))
            {
                startIndex += configuration.Measurements[mi++].RegisterCount;
            }

            counter = mi;

            while ((startIndex < (mStartingAddress + mRegisterCount)) && (counter < configuration.Measurements.Count))
            {
                startIndex += configuration.Measurements[counter++].RegisterCount;
            }

            int dataIndex = 0;

            // Each entry advances dataIndex by twice its register count. Empty entries and entries
            // of the other speed are skipped, while entries typed None are always decoded. An
            // entry that would run past the buffer stops decoding.
            for (int j = mi; j < counter; j++)
            {
                ModbusMeasurementRegister register = configuration.Measurements[j];

                if (register == ModbusMeasurementRegister.Empty)
                {
                    dataIndex += register.RegisterCount * 2;
                }
                else if ((register.MeasurementType != MeasurementType.None) && (register.MeasurementType != measurementType))
                {
                    dataIndex += register.RegisterCount * 2;
                }
                else
                {
                    if (dataIndex + register.RegisterCount * 2 > data.Length)
                    {
                        break;
                    }

                    // Only the first quantity with the same definition receives a value. Types are
                    // tried in the order ushort, short, uint, time stamp with milliseconds (4-byte
                    // seconds then 2-byte milliseconds), time stamp, float; any other type leaves
                    // the quantity unchanged.
                    foreach (Quantity q in measurements)
                    {
                        if (register.Definition != q.Definition)
                        {
                            continue;
                        }

                        if (register.Type == typeof(ushort))
                        {
                            q.Value = (float)ModbusBitConverter.ToUInt16(data, dataIndex);
                            break;
                        }

                        if (register.Type == typeof(short))
                        {
                            q.Value = (float)ModbusBitConverter.ToInt16(data, dataIndex);
                            break;
                        }

                        if (register.Type == typeof(uint))
                        {
                            q.Value = (float)ModbusBitConverter.ToUInt32(data, dataIndex);
                            break;
                        }

                        if (register.Definition.PhysicalMeaning == PhysicalMeaning.TimeStampWMilliseconds)
                        {
                            q.Value = UnixTime.FromUnix(ModbusBitConverter.ToUInt32(data, dataIndex), ModbusBitConverter.ToUInt16(data, dataIndex + 4));
                            break;
                        }

                        if (register.Definition.PhysicalMeaning == PhysicalMeaning.TimeStamp)
                        {
                            q.Value = UnixTime.FromUnix(ModbusBitConverter.ToUInt32(data, dataIndex));
                            break;
                        }

                        if (register.Type == typeof(float))
                        {
                            q.Value = ModbusBitConverter.ToSingle(data, dataIndex);
                            break;
                        }

                        break;
                    }

                    dataIndex += register.RegisterCount * 2;
                }
            }

            OnMeasurementDataReceived(measurements, sentRequest == RequestType.ReadMeasurementDataFloat);
        }

        private void OnAddressOrBaudRateChanged()
        {
            // Its reply or timeout reaches OnReset.
            sentRequest = RequestType.Reset;
            Send(new Protocols.Modbus.RequestBuilder(Address, 6, 0xEA66, 0x55AA)); // Код рестарта прибора
        }

        private void OnReset()
        {
            // Zero in NewAddress or NewBaudRate means no change is pending; pending values are
            // applied and cleared before reconnecting.
            if (NewAddress != 0)
            {
                Address = NewAddress;
            }

            if (NewBaudRate != 0)
            {
                BaudRate = NewBaudRate;
            }

            NewAddress = 0;
            NewBaudRate = 0;

            Connect();
        }

        private void OnDiscretesWritten()
        {
            GetData();
        }

        /// <summary>
        /// Raises the per-register event, then writes the next register or ends the chain.
        /// </summary>
        private void OnConfigurationWritten()
        {
            OnModbusSingleRegisterWritten();

            if (readWriteIndex < configurationDataArray.Length)
            {
                WriteModbusConfigurationRegister(readWriteIndex++);    
            }
            else
            {
                sentRequest = RequestType.None;
                OnModbusAddressConfigurationWritten();
            }
        }

        protected override void OnCoefficientsWritten()
        {
            // The first acknowledgement sends the held voltage coefficient and zeroes it, so the
            // second acknowledgement reaches the base handler; sentRequest stays WriteCoefficients
            // for both.
            if (_voltageCoefficient != 0)
            {
                Send(new Protocols.Modbus.RequestBuilder(Address, 6, 0xEA68, _voltageCoefficient));
                _voltageCoefficient = 0;
            }
            else
            {
                base.OnCoefficientsWritten();
            }
        }

        protected override void OnPeriodicalModbusSettingsWritten()
        {
            // readWriteIndex still points at the register just acknowledged, so it advances before
            // the end check.
            readWriteIndex++;

            if (readWriteIndex == configurationDataArray.Length)
            {
                base.OnPeriodicalModbusSettingsWritten();
            }
            else
            {
                _writePeriodicalModbusSettings();
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// The fixed extended layout needs no configuration read, so the configuration counts as
        /// known and the window is reset to its defaults.
        /// </summary>
        private void ApplyExtendedModelConfiguration()
        {
            configurationUnknown = false;
            Description.Model = EnipModel.Extended;

            measurementsStartingAddress = 0x130;
            measurementsRegisterCount = 69;
        }

        private void CalcStartingAddressAndLength()
        {
            // Slow registers are preferred, and Fast ones are used only when no Slow register
            // holds a wanted quantity.
            if (!CalcStartingAddressAndLength(MeasurementType.Slow))
            {
                useFastMeasurements = true;
                CalcStartingAddressAndLength(MeasurementType.Fast);
            }
        }

        /// <summary>
        /// Computes the read window for one speed. The start is the first register of that speed
        /// holding a wanted quantity, offset by the counts of the registers before it. The window
        /// then runs to the register that completes the set. Example: registers of counts 2, 1, 2
        /// at 0x0100, with only A (the Slow second) and B (the third) wanted, give start 0x0102 and
        /// count 1 + 1 + 2 = 4.
        /// </summary>
        private bool CalcStartingAddressAndLength(MeasurementType measurementType)
        {
            int counter = 0;
            int lastRegister = 0;
            int founded = 0;

            MeasurementData measurementData = new MeasurementData();

            List<QuantityDefinition> measurementDataDefinitions = new List<QuantityDefinition>();
            RestrictedList<ModbusMeasurementRegister> measurementConfigDataDefinitions = privateConfiguration.Measurements;

            int[] indexArray = new int[measurementData.Count];

            foreach (Quantity quantity in measurementData)
            {
                measurementDataDefinitions.Add(quantity.Definition);
            }

            measurementsStartingAddress = privateConfiguration.MeasurementsStartingAddress;
            for (ushort i = 0, registerCount = 0; i < measurementConfigDataDefinitions.Count; i++)
            {
                ModbusMeasurementRegister measurementRegister = measurementConfigDataDefinitions[i];

                if ((measurementRegister.MeasurementType == measurementType) && measurementDataDefinitions.Contains(measurementRegister.Definition))
                {
                    measurementsStartingAddress += registerCount;
                    break;
                }

                counter++;
                registerCount += measurementRegister.RegisterCount;
            }

            // No register of this speed holds a wanted quantity, so the count is set to 1 and the
            // caller tries the other speed.
            if (counter == measurementConfigDataDefinitions.Count)
            {
                measurementsRegisterCount = 1;

                return false;
            }

            lastRegister = counter;

            for (int i = 0; i < indexArray.Length; i++)
            {
                indexArray[i] = -1;
            }

            // Each wanted definition takes the first later register matching it with this speed or
            // type None. The loop ends one past the register that completes the set.
            for (; (lastRegister < measurementConfigDataDefinitions.Count) && (founded < measurementDataDefinitions.Count); lastRegister++)
            {
                ModbusMeasurementRegister measurementConfig = measurementConfigDataDefinitions[lastRegister];

                if (measurementDataDefinitions.Contains(measurementConfig.Definition))
                {
                    for (int i = 0; i < measurementDataDefinitions.Count; i++)
                    {
                        if (measurementDataDefinitions[i] != measurementConfig.Definition)
                        {
                            continue;
                        }

                        if ((measurementConfig.MeasurementType != measurementType) && (measurementConfig.MeasurementType != MeasurementType.None))
                        {
                            continue;
                        }

                        if (indexArray[i] != -1)
                        {
                            break;
                        }

                        indexArray[i] = lastRegister;
                        founded++;

                        break;
                    }
                }
            }

            // If the set is incomplete, the window ends at the highest register found, or at the
            // first one if none was recorded.
            if (founded < measurementDataDefinitions.Count)
            {
                lastRegister = 0;

                for (int i = 0; i < indexArray.Length; i++)
                {
                    lastRegister = Math.Max(lastRegister, indexArray[i]);
                }

                if (lastRegister <= 0)
                {
                    lastRegister = counter + 1;
                }
            }

            // The count starts at 1, then adds the register counts from the start entry up to
            // lastRegister.
            measurementsRegisterCount = 1;
            for (int i = counter; i < lastRegister; i++)
            {
                measurementsRegisterCount += privateConfiguration.Measurements[i].RegisterCount;
            }

            return lastRegister > counter;
        }
        #endregion

        #endregion
    }
}
