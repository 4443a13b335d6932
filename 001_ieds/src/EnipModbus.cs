/*
 * Drives one serial Modbus device as a request/response state machine. Each operation sends a
 * frame, records in sentRequest which reply it expects and arms a response timer. ProcessData
 * rebuilds the incoming bytes into a frame whose length is predicted from the last request, checks
 * its CRC and passes it through AnalyzeData to a handler. That handler either sends the next
 * request of the chain or raises an event. Multi-step operations (reading or writing the
 * configuration, writing periodical settings, polling) advance one acknowledged request at a time
 * and share readWriteIndex and failures as step and retry counters. Timeouts go through
 * OnResponseTimeOut, and polling repeats while DataDemand stays set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IED.Protocols;
using IED.Protocols.Modbus;
using Communications;
using System.Diagnostics;
using IED;
using System.Text;

namespace IED
{
    public class EnipModbus : EnipSerialBase, IDevice
    {
        /// <summary>
        /// True until CalcStartingAddressAndLength has laid out the measurement block. While it is
        /// set, GetData rereads the configuration instead of polling. Disconnect sets it again.
        /// </summary>
        bool _addressConfigurationUnknown = true;
        /// <summary>
        /// Set once the extra FT3 packet has been sent after the first response timeout, so later
        /// timeouts go straight to OnResponseTimeOut. Disconnect clears it.
        /// </summary>
        bool ft3Change;
        /// <summary>
        /// Set by ReadModbusAddressConfiguration so that the periodical-settings read continues
        /// into the coefficient read instead of raising its own events.
        /// </summary>
        bool preReadCheck;
        /// <summary>
        /// Set after PreventPeriodicalFlooding has sent its zero writes. When the configuration
        /// read finishes, this flag makes the saved periodical settings get written back before
        /// ModbusAddressConfigurationReceived is raised.
        /// </summary>
        bool floodingPrevented;

        /// <summary>
        /// Consecutive timeouts of the current stage. Any frame that passes the CRC and address
        /// checks resets it to zero in AnalyzeData.
        /// </summary>
        int failures;
        /// <summary>
        /// Step counter shared by the multi-frame operations. It is a byte offset while reading the
        /// configuration, the next register index while writing it, and a step from 0 to 2 while
        /// writing periodical settings. A value of -1 means no write is in progress.
        /// </summary>
        int readWriteIndex = -1;
        /// <summary>
        /// Byte offset of the next measurement payload within measurementBinaryData.
        /// </summary>
        int measurementDataReadIndex;
        /// <summary>
        /// Number of registers in the measurement block, recomputed by
        /// CalcStartingAddressAndLength.
        /// </summary>
        int measurementDataRegisterCount = 100;
        /// <summary>
        /// Number of bytes of the current frame stored in IncomingData so far; AnswerLength below
        /// is the frame length expected for it.
        /// </summary>
        int ReceivedLength;
        int AnswerLength;

        ushort measurementDataStartingAddress;

        ushort _periodicalModbusStartingAddressToWrite;
        ushort _periodicalModbusIntervalToWrite;
        ushort _voltageCoefficientToWrite;

        /// <summary>
        /// Pending address, applied by OnReset after the device is reset; zero means unchanged.
        /// </summary>
        byte _newAddress;
        /// <summary>
        /// Frame being assembled; null when no frame is in progress.
        /// </summary>
        byte[] IncomingData;
        /// <summary>
        /// Holds a fragment shorter than three bytes that started with the device address, until
        /// enough bytes arrive to size the frame.
        /// </summary>
        byte[] temp;
        /// <summary>
        /// Raw measurement register bytes collected across one or more reads.
        /// </summary>
        byte[] measurementBinaryData;
        /// <summary>
        /// Holds 504 bytes, that is 252 registers, read from register 60100 in blocks of 84
        /// registers.
        /// </summary>
        byte[] modbusConfigurationBinaryData;
        /// <summary>
        /// Register values to write; element i goes to register 60098 + i.
        /// </summary>
        ushort[] modbusConfigurationDataArray;

        int _newBaudRate;

        /// <summary>
        /// Armed by OnSend whenever a reply is expected. System.Timers.Timer raises Elapsed on a
        /// thread-pool thread.
        /// </summary>
        System.Timers.Timer responseTimeOut = new System.Timers.Timer();

        EnipDescription _description = new EnipDescription();

        /// <summary>
        /// Identifies which reply is awaited; AnalyzeData, OnModbusErrorOccurred and
        /// OnResponseTimeOut all dispatch on it. None means no reply is expected, so OnSend leaves
        /// the timer off.
        /// </summary>
        private enum Request
        {
            None,
            ChangeProtocol,
            ReadAddressConfiguration,
            ReadCoefficients,
            /// <summary>
            /// Fallback read of only two coefficient registers, used after the four-register read
            /// was rejected with a Modbus exception.
            /// </summary>
            ReadCoefficientsCorrupt,
            ReadDescriptionData,
            ReadDiscreteData,
            ReadMeasurementData,
            ReadPeriodicalMobdusSettings,
            ReadStartingAddresses,
            Reset,
            WriteAddressConfiguration,
            WriteAddressOrBaudRate,
            WriteCoefficients,
            WritePeriodicalMobdusSettings,
        }

        Request sentRequest;

        /// <summary>
        /// Responses are parsed against privateModbusConfiguration. publicModbusConfiguration is a
        /// clone handed to callers and replaced by WriteModbusAddressConfiguration, so edits to it
        /// do not affect polling until the configuration is read back.
        /// </summary>
        ModbusAddressConfiguration privateModbusConfiguration = new ModbusAddressConfiguration();
        ModbusAddressConfiguration publicModbusConfiguration;

        public bool IsConnected
        {
            get { throw new System.NotSupportedException(); }
        }

        public bool DataDemand { get; set; }

        public EnipDescription Description
        {
            get { return _description; }
        }

        public ModbusAddressConfiguration ModbusAddressConfiguration
        {
            get { return publicModbusConfiguration; }
            set { publicModbusConfiguration = value; }
        }

        /// <summary>
        /// Replaced with a fresh instance on every discrete read, then filled by the measurement
        /// read of the same poll.
        /// </summary>
        MeasurementData m;

        public MeasurementData MeasurementData
        {
            get
            {
                return m;
            }
        }

        public event IDeviceEventHandler Connected;
        public event IDeviceEventHandler ConnectionFailed;
        public event IDeviceEventHandler ProtocolChanged;
        public event IDeviceEventHandler ModbusAddressConfigurationReceived;
        public event IDeviceEventHandler ModbusSingleRegisterWritten;
        public event IDeviceEventHandler ModbusAddressConfigurationWritten;
        public event IDeviceEventHandler BaudRateOrAddressChanged;
        public event IDeviceEventHandler MeasurementDataReceived;
        public event IDeviceEventHandler PeriodicalModbusSettingsReceived;
        public event IDeviceEventHandler PeriodicalModbusSettingsReadError;
        public event IDeviceEventHandler PeriodicalModbusSettingsWritten;
        public event IDeviceEventHandler PeriodicalModbusSettingsWriteError;

        public EnipModbus()
        {
            responseTimeOut.Elapsed += responseTimeOut_Elapsed;
        }

        public override void Connect()
        {
            // Reads one register at 60099; any valid reply raises Connected.
            sentRequest = Request.ReadDescriptionData;

            Send(new RequestBuilder(_address, 3, 60099, 1));

        }

        /// <summary>
        /// Закрывает порт.
        /// Сбрасывает внутренние флаги.
        /// Вызывает метод Disconnect базового класса.
        /// </summary>
        public override void Disconnect()
        {
            // Clearing these makes the next exchange repeat the FT3 retry on its first timeout and
            // reread the configuration before polling.
            DataDemand = false;
            ft3Change = false;
            _addressConfigurationUnknown = true;

            base.Disconnect();
        }

        /// <summary>
        /// Закрывает порт.
        /// Устанавливает параметры подключения, в том числе адрес.
        /// </summary>
        /// <param name="portName">Имя устройства</param>
        /// <param name="baudRate">Скорость подключения</param>
        /// <param name="address">Адрес устройства</param>
        public override void SetConnection(string portName, int baudRate, byte address)
        {
            base.SetConnection(portName, baudRate, address);

            // Response timeout of 100 ms per expected frame; each fragment received restarts it.
            responseTimeOut.Interval = 100;
        }

        /// <summary>
        /// Устанавливает новый Modbus адрес.
        /// </summary>
        /// <param name="newAddress">Новый адрес.</param>
        public void SetAddress(byte newAddress)
        {
            // Requests keep using the old _address until OnReset applies this value.
            _newAddress = newAddress;
            sentRequest = Request.WriteAddressOrBaudRate;
            Send(new RequestBuilder(_address, Modbus.PRESET_SINGLE_REGISTER, 60001, newAddress));
        }

        /// <summary>
        /// Устанавливает новую скорость передачи данных.
        /// </summary>
        /// <param name="newBaudRate">Новая скорость.</param>
        public void SetBaudRate(int newBaudRate)
        {
            _newBaudRate = newBaudRate;
            // The register takes log2(38400 / rate) with integer division. For example, 9600 gives
            // 38400 / 9600 = 4 and writes 2, 19200 writes 1, and 38400 or a non-positive rate
            // writes 0.
            byte val = (byte)(Math.Log(38400 / (newBaudRate > 0 ? newBaudRate : 38400), 2));

            // On acknowledgement, OnAddressOrBaudRateChanged resets the device, and only then does
            // OnReset switch the port to _newBaudRate.
            sentRequest = Request.WriteAddressOrBaudRate;
            Send(new RequestBuilder(_address, Modbus.PRESET_SINGLE_REGISTER, 60000, val));
        }

        /// <summary>
        /// Переключает протокол связи устройства.
        /// </summary>
        public void ToggleProtocol()
        {
            // Both the reply and its timeout end in ProtocolChanged.
            sentRequest = Request.ChangeProtocol;
            Send(new RequestBuilder(_address, Modbus.PRESET_SINGLE_REGISTER, 60002, 0));
        }

        /// <summary>
        /// Writes zero ten times, 15 ms apart, to register 60013, the register
        /// WritePeriodicalModbusSettings uses for the interval, then resends the pending packet.
        /// During the burst sentRequest is None, so OnSend does not arm the timer. The saved
        /// request is then restored so the resent packet's reply is dispatched as before. The burst
        /// runs only once until floodingPrevented is cleared.
        /// </summary>
        void PreventPeriodicalFlooding()
        {
            Request oldRequest = sentRequest;
            // Captured before the burst overwrites LastPacketSent.
            byte[] oldPacket = LastPacketSent;

            if (!floodingPrevented)
            {
                sentRequest = Request.None;
                for (int i = 0; i < 10; i++)
                {
                    Send(new RequestBuilder(_address, Modbus.PRESET_SINGLE_REGISTER, 60013, 0));
                    System.Threading.Thread.Sleep(15);
                }

                floodingPrevented = true;
            }

            sentRequest = oldRequest;
            Send(oldPacket);
        }

        public void ReadModbusAddressConfiguration()
        {
            // Starts the chain: periodical settings, coefficients, starting addresses, then
            // location blocks. preReadCheck makes the first step continue rather than report.
            floodingPrevented = false;
            preReadCheck = true;
            ReadPeriodicalModbusSettings();
        }

        public void WriteModbusAddressConfiguration(ushort currentCoefficient, ushort voltageCoefficient, ModbusAddressConfiguration configuration)
        {
            // The write order is the current coefficient to 60007, the voltage coefficient to
            // 60008, then every configuration register; a zero coefficient skips its write.
            _voltageCoefficientToWrite = voltageCoefficient;

            publicModbusConfiguration = configuration;
            // Element i is written to 60098 + i. The first two elements therefore land on the
            // starting-address registers read by _getModbusConfigurationData, and the rest on the
            // location block read from 60100.
            modbusConfigurationDataArray = publicModbusConfiguration.GetConfigurationDataArray();

            if (currentCoefficient > 0)
            {
                sentRequest = Request.WriteCoefficients;
                Send(new RequestBuilder(_address, Modbus.PRESET_SINGLE_REGISTER, 60007, currentCoefficient));
            }
            else
            {
                OnCoefficientsWritten();
            }
        }

        public void ReadPeriodicalModbusSettings()
        {
            sentRequest = Request.ReadPeriodicalMobdusSettings;
            // Reads three registers from 60011: the count, starting address and interval that
            // WritePeriodicalModbusSettings writes there.
            Send(new RequestBuilder(_address, 3, 60011, 3));
        }

        public void WritePeriodicalModbusSettings(ushort startingAddress, ushort count, ushort interval)
        {
            _periodicalModbusStartingAddressToWrite = startingAddress;
            _periodicalModbusIntervalToWrite = interval;

            // Step 0 writes the count to 60011. Each acknowledgement advances
            // OnPeriodicalModbusSettingsWritten to the starting address at 60012, then to the
            // interval at 60013.
            readWriteIndex = 0;
            sentRequest = Request.WritePeriodicalMobdusSettings;
            Send(new RequestBuilder(_address, Modbus.PRESET_SINGLE_REGISTER, 60011, count));
        }

        void Send(IRequestBuilder r)
        {
            Send(r.GetBytes());
        }

        /// <summary>
        /// Every transmission calls the base Connect first, then OnSend resets frame assembly and
        /// arms the timer.
        /// </summary>
        protected override void Send(byte[] data)
        {
            base.Connect();
            base.Send(data);
            OnSend();

        }

        protected override void Resend()
        {
            base.Connect();
            base.Resend();
            OnSend();
        }

        void OnSend()
        {
            // Drops any partial frame so that bytes of an earlier reply cannot be merged into the
            // next one.
            temp = null;
            IncomingData = null;
            if (sentRequest != Request.None)
            {
                responseTimeOut.Start();
            }
        }

        void _readCoefficients()
        {
            sentRequest = Request.ReadCoefficients;
            // Reads four registers from 60007; a Modbus exception falls back to two registers as
            // ReadCoefficientsCorrupt.
            Send(new RequestBuilder(_address, 3, 60007, 4));
        }

        void _getModbusConfigurationData()
        {
            // Marks the layout unknown until the location read completes, so GetData keeps
            // rereading rather than polling with an outdated block.
            _addressConfigurationUnknown = true;
            sentRequest = Request.ReadStartingAddresses;
            // Reads two registers: the discretes starting address, then the measurements starting
            // address.
            Send(new RequestBuilder(_address, 3, 60098, 2));
        }

        void WriteModbusConfigurationRegister(int index)
        {
            // Leaves a 15 ms gap between consecutive single-register writes.
            System.Threading.Thread.Sleep(15);
            sentRequest = Request.WriteAddressConfiguration;
            Send(new RequestBuilder(_address, Modbus.PRESET_SINGLE_REGISTER, (ushort)(60098 + index), modbusConfigurationDataArray[index]));
        }

        /// <summary>
        /// Обрабатывает данные, полученные из принятого фрейма данных RS-485.
        /// </summary>
        /// <param name="buffer">Данные, которые соответствуют одному фрейму данных RS-485.</param>
        protected override void ProcessData(byte[] buffer)
        {
            if (buffer == null)
            {
                return;
            }

            // Any data, even an empty buffer, stops the timer; paths that still wait for bytes
            // restart it.
            responseTimeOut.Stop();

            int length = buffer.Length;

            if (length == 0)
            {
                responseTimeOut.Start();
                return;
            }

            if (IncomingData == null)
            {
                // A fragment shorter than three bytes cannot yet show the function code and byte
                // count. It is held in temp only if it starts with the device address; otherwise
                // it is dropped.
                if (length < 3 || temp != null) //Это лишние байты или длина < 3
                {
                    if (temp == null)
                    {
                        if (buffer[0] != _address)
                        {
                            responseTimeOut.Start();
                            return;
                        }
                        temp = buffer;
                        responseTimeOut.Start();
                        return;
                    }
                    
                    // Appends the new bytes to the held fragment. Once more than four bytes are
                    // joined they are treated as the frame start; otherwise holding continues. For
                    // example, 2 held + 1 new = 3 bytes stays held, while 3 + 5 = 8 bytes is
                    // processed.
                    byte[] tb = new byte[temp.Length + length];
                    temp.CopyTo(tb, 0);
                    buffer.CopyTo(tb, temp.Length);
                    if (tb.Length > 4)
                    {
                        temp = null;
                        buffer = tb;
                        length = buffer.Length;
                    }
                    else
                    {
                        temp = tb;
                        responseTimeOut.Start();
                        return;
                    }
                }

                if (length > 2)
                {
                    // An exception reply, whose function code has bit 0x80 set, consists of
                    // address, function, code and two CRC bytes, 5 in all.
                    if ((buffer[1] & 0x80) == 0x80)
                    {
                        AnswerLength = 5;
                    }
                    else if (LastPacketSent[1] == Modbus.PRESET_SINGLE_REGISTER)
                    {
                        // A single-register write is answered with an echo of the request, so the
                        // expected length is the request's length.
                        AnswerLength = LastPacketSent.Length;
                    }
                    else if (LastPacketSent[1] == Modbus.READ_COIL_STATUS ||
                             LastPacketSent[1] == 3 &&
                             LastPacketSent[5] * 2 == buffer[2])
                    {
                        // A read reply carries a byte count at index 2, plus address, function,
                        // count and two CRC bytes: reading 84 registers gives 168 + 5 = 173. For
                        // function 3 the count must be twice request byte 5, the low byte of the
                        // register count in Modbus RTU. Because && binds tighter than ||, a coil
                        // read skips that check.
                        AnswerLength = buffer[2] + 5;
                    }
                    else
                    {
                        // A reply that does not match the pending request is handled as a timeout.
                        OnResponseTimeOut();
                        return;
                    }

                    ReceivedLength = 0;
                    IncomingData = new byte[AnswerLength];

                }
                else
                {
                    if (sentRequest == Request.Reset)
                    {
                        OnReset();
                    }
                    return;
                }
            }

            if (IncomingData != null)
            {
                // Bytes are copied at ReceivedLength until AnswerLength is reached; a short total
                // restarts the timer and waits for more.
                if (length + ReceivedLength <= AnswerLength)
                {
                    for (int i = 0; i < length; i++)
                    {
                        IncomingData[i + ReceivedLength] = buffer[i];
                    }

                    ReceivedLength += length;

                    if (ReceivedLength == AnswerLength)
                    {
                        CheckData(IncomingData);
                    }
                    else
                    {
                        responseTimeOut.Start();
                    }

                    return;
                }
                else
                {
                    // Bytes beyond the expected length are discarded; only the rest of the frame
                    // is copied.
                    int l = AnswerLength - ReceivedLength;

                    for (int i = 0; i < l; i++)
                    {
                        IncomingData[i + ReceivedLength] = buffer[i];
                    }

                    CheckData(IncomingData);
                }
            }
        }

        /// <summary>
        /// Resets assembly state before dispatch, because the handler may send the next request at
        /// once.
        /// </summary>
        void CheckData(byte[] data)
        {
            responseTimeOut.Stop();

            ReceivedLength = 0;
            IncomingData = null;

            int length = data.Length;

            // The CRC covers all but the last two bytes and is compared low byte first; a mismatch
            // resends the last packet.
            byte[] crc = Modbus.CRC(data, 0, length - 2);

            if (crc[0] == data[length - 2] && crc[1] == data[length - 1])
            {
                AnalyzeData(data);
            }
            else
            {
                Resend();
            }

        }

        /// <summary>
        /// Sleeps 10 ms before acting on the reply. A frame from another address is answered by
        /// resending, and an exception reply goes to OnModbusErrorOccurred. Otherwise the pending
        /// request selects the handler; requests without a case, including None, are ignored.
        /// </summary>
        void AnalyzeData(byte[] data)
        {
            System.Threading.Thread.Sleep(10);

            if (_address != data[0])
            {
                Resend();
                return;
            }

            failures = 0;

            if ((data[1] & 0x80) == 0x80)
            {
                OnModbusErrorOccurred(data[2]);
                return;
            }

            switch (sentRequest)
            {
                default:
                    return;
                case Request.ReadDescriptionData:
                    OnDescriptionDataReceived();
                    return;
                case Request.ReadStartingAddresses:
                    OnStartingAddressReceived(data);
                    return;
                case Request.ReadAddressConfiguration:
                    OnAddressConfigurationReceived(data);
                    return;
                case Request.WriteAddressConfiguration:
                    OnConfigurationWritten();
                    return;
                case Request.WriteAddressOrBaudRate:
                    OnAddressOrBaudRateChanged();
                    return;
                case Request.Reset:
                    // Waits 2 s after the reset is acknowledged before applying the new address
                    // and baud rate.
                    System.Threading.Thread.Sleep(2000);
                    OnReset();
                    return;
                case Request.ChangeProtocol:
                    OnProtocolChanged();
                    return;
                case Request.ReadCoefficients:
                case Request.ReadCoefficientsCorrupt:
                    OnCoefficientsReceived(data);
                    return;
                case Request.WriteCoefficients:
                    OnCoefficientsWritten();
                    return;
                case Request.ReadPeriodicalMobdusSettings:
                    OnPeriodicalModbusSettingsReceived(data);
                    return;
                case Request.WritePeriodicalMobdusSettings:
                    OnPeriodicalModbusSettingsWritten();
                    return;
                case Request.ReadDiscreteData:
                    OnDiscreteDataReceived(data);
                    return;
                case Request.ReadMeasurementData:
                    OnMeasurementDataReceived(data);
                    return;
            }
        }

        /// <summary>
        /// An exception to a coefficient or periodical-settings read falls back to a smaller read
        /// or skips the step, and the chain goes on. A rejected periodical-settings write raises
        /// its error event. Any other exception stops polling and reports ConnectionFailed.
        /// </summary>
        void OnModbusErrorOccurred(byte error)
        {
            switch (sentRequest)
            {
                case Request.ReadCoefficients:
                    sentRequest = Request.ReadCoefficientsCorrupt;
                    Send(new RequestBuilder(_address, 3, 60007, 2));
                    return;
                case Request.ReadPeriodicalMobdusSettings:
                    // During the pre-read, a rejected periodical-settings read is skipped and the
                    // chain continues with the coefficients.
                    if (preReadCheck)
                    {
                        _readCoefficients();
                    }
                    else
                    {
                        if (PeriodicalModbusSettingsReadError != null)
                        {
                            PeriodicalModbusSettingsReadError(this);
                        }
                    }
                    return;
                case Request.WritePeriodicalMobdusSettings:
                    if (PeriodicalModbusSettingsWriteError != null)
                    {
                        PeriodicalModbusSettingsWriteError(this);
                    }
                    return;
                default:
                    DataDemand = false;
                    readWriteIndex = -1;
                    if (ConnectionFailed != null)
                    {
                        ConnectionFailed(this);
                    }
                    sentRequest = Request.None;
                    return;
            }
        }

        void OnDescriptionDataReceived()
        {
            sentRequest = Request.None;
            if (Connected != null)
            {
                Connected(this);
            }
        }

        /// <summary>
        /// Stores both starting addresses from the two-register reply, then starts the location
        /// read at byte offset 0.
        /// </summary>
        void OnStartingAddressReceived(byte[] data)
        {
            failures = 0;
            privateModbusConfiguration.DiscretesStartingAddress = ModbusBitConverter.ToUInt16(data, 3);
            privateModbusConfiguration.MeasurementsStartingAddress = ModbusBitConverter.ToUInt16(data, 5);
            readWriteIndex = 0;
            sentRequest = Request.ReadAddressConfiguration;
            // Requests 84 registers per read; three reads fill the 504-byte buffer.
            Send(new RequestBuilder(_address, 3, 60100, 84));
        }

        void OnAddressConfigurationReceived(byte[] data)
        {
            // A new buffer is created only for the first block; later blocks append at
            // readWriteIndex.
            if (readWriteIndex == 0)
            {
                modbusConfigurationBinaryData = new byte[504];
            }

            for (int i = 3; i < data.Length - 2; i++)
            {
                modbusConfigurationBinaryData[i - 3 + readWriteIndex] = data[i];
            }

            // The payload is the frame minus address, function, byte count and two CRC bytes: 173
            // - 5 = 168 bytes per block, so readWriteIndex goes 168, 336, 504.
            readWriteIndex += data.Length - 5;

            if (readWriteIndex == modbusConfigurationBinaryData.Length)
            {
                privateModbusConfiguration.RestoreLocationsFromBinaryData(modbusConfigurationBinaryData);
                // Callers get a clone, so their edits do not reach the configuration used for
                // parsing.
                publicModbusConfiguration = privateModbusConfiguration.Clone();
                modbusConfigurationBinaryData = null;
                sentRequest = Request.None;
                CalcStartingAddressAndLength();
                if (!DataDemand)
                {
                    // After flood prevention, the saved periodical settings are written back
                    // first; the event is raised when that write finishes.
                    if (floodingPrevented)
                    {
                        WritePeriodicalModbusSettings(_description.PeriodicalModbusStartingAddress, _description.PeriodicalModbusRegisterCount, _description.PeriodicalModbusInterval);
                        return;
                    }
                    else if (ModbusAddressConfigurationReceived != null)
                    {
                        ModbusAddressConfigurationReceived(this);
                        return;
                    }
                }
                else
                {
                    GetData();
                    return;
                }
            }
            else //Иначе получим следующий пакет из 84 регистров.
            {
                // Converts the byte offset to a register offset: after 168 bytes the next block
                // starts at 60100 + 84.
                int k = readWriteIndex / 2;
                Send(new RequestBuilder(_address, 3, (ushort)(60100 + k), 84));
            }
        }

        /// <summary>
        /// Each acknowledged register raises ModbusSingleRegisterWritten and writes the next one.
        /// readWriteIndex is post-incremented, so it stays one past the register in flight, and a
        /// timeout rewrites readWriteIndex - 1.
        /// </summary>
        void OnConfigurationWritten()
        {
            if (ModbusSingleRegisterWritten != null)
            {
                ModbusSingleRegisterWritten(this);
            }
            
            if (readWriteIndex < modbusConfigurationDataArray.Length)
            {
                WriteModbusConfigurationRegister(readWriteIndex++);
            }
            else
            {
                sentRequest = Request.None;
                if (ModbusAddressConfigurationWritten != null)
                {
                    System.Threading.Thread.Sleep(20);
                    ModbusAddressConfigurationWritten(this);
                }
            }
        }

        void OnAddressOrBaudRateChanged()
        {
            // Writes 0x55aa to register 60006; the new address or baud rate is applied when this
            // is acknowledged or times out.
            sentRequest = Request.Reset;
            Send(new RequestBuilder(_address, Modbus.PRESET_SINGLE_REGISTER, 60006, 0x55aa));
        }

        /// <summary>
        /// Switches to the pending address first, so SetConnection receives the new address and
        /// baud rate together. Zero values keep the current settings, and both are cleared
        /// afterwards.
        /// </summary>
        void OnReset()
        {
            if (_newAddress != 0)
            {
                _address = _newAddress;
            }

            if (_newBaudRate != 0)
            {
                SetConnection(PortName, _newBaudRate, _address);
            }

            _newBaudRate = _newAddress = 0;

            if (BaudRateOrAddressChanged != null)
            {
                BaudRateOrAddressChanged(this);
            }
        }

        void OnProtocolChanged()
        {
            sentRequest = Request.None;
            if (ProtocolChanged != null)
            {
                System.Threading.Thread.Sleep(20);
                ProtocolChanged(this);
            }
        }

        void OnCoefficientsReceived(byte[] data)
        {
            // The last argument tells SetCoefficients whether the full four-register read
            // succeeded rather than the two-register fallback.
            _description.SetCoefficients(data, 3, sentRequest == Request.ReadCoefficients);
            _getModbusConfigurationData();
        }

        void OnCoefficientsWritten()
        {
            // The voltage coefficient is written next if it is nonzero and is cleared once sent.
            // The following acknowledgement then takes the else branch and starts the
            // configuration registers at index 0.
            if (_voltageCoefficientToWrite > 0)
            {
                sentRequest = Request.WriteCoefficients;
                Send(new RequestBuilder(_address, Modbus.PRESET_SINGLE_REGISTER, 60008, _voltageCoefficientToWrite));
                _voltageCoefficientToWrite = 0;
            }
            else
            {
                readWriteIndex = 0;
                WriteModbusConfigurationRegister(readWriteIndex++);
            }
        }

        void OnPeriodicalModbusSettingsReceived(byte[] data)
        {
            _description.SetPeriodicalModbusSettings(data, 3);
            // During ReadModbusAddressConfiguration the settings are stored and the chain moves
            // on; a standalone read raises PeriodicalModbusSettingsReceived.
            if (preReadCheck)
            {
                preReadCheck = false;
                _readCoefficients();
            }
            else
            {
                if (PeriodicalModbusSettingsReceived != null)
                {
                    PeriodicalModbusSettingsReceived(this);
                }
            }
        }

        void OnPeriodicalModbusSettingsWritten()
        {
            if (readWriteIndex == 0)
            {
                Send(new RequestBuilder(_address, Modbus.PRESET_SINGLE_REGISTER, 60012, _periodicalModbusStartingAddressToWrite));
                readWriteIndex++;
            }
            else if (readWriteIndex == 1)
            {
                Send(new RequestBuilder(_address, Modbus.PRESET_SINGLE_REGISTER, 60013, _periodicalModbusIntervalToWrite));
                readWriteIndex++;
            }
            else if (readWriteIndex == 2)
            {
                // All three registers are acknowledged. A write that restored settings after flood
                // prevention completes the configuration read instead of reporting a settings
                // write.
                readWriteIndex = -1;
                if (floodingPrevented)
                {
                    floodingPrevented = false;
                    if (ModbusAddressConfigurationReceived != null)
                    {
                        ModbusAddressConfigurationReceived(this);
                    }
                }
                else if (PeriodicalModbusSettingsWritten != null)
                {
                    PeriodicalModbusSettingsWritten(this);
                }
            }
        }

        void OnDiscreteDataReceived(byte[] data)
        {
            // Coils arrive as two bytes; BitArray numbers bit 0 as the lowest bit of data[3] and
            // bit 15 as the highest bit of data[4].
            m = new MeasurementData();

            byte[] bytes = new byte[] { data[3], data[4] };
            BitArray bits = new BitArray(bytes);
            Trace.WriteLine(data[3].ToString() + " " + data[4].ToString());
            bool[] isRead = new bool[m.Discretes.Length];
            ModbusAddressConfiguration cfg = privateModbusConfiguration;

            // s is the bit position in the reply and r the number of discretes settled. Empty
            // locations only advance s by their Shift, and TS locations numbered above 6 count as
            // settled without using a bit. A match takes bits[s] and advances s by its own Shift.
            // A location matching no discrete, or one already read, leaves s unchanged. The walk
            // stops once every discrete is settled.
            for (int j = 0, s = 0, r = 0; j < cfg.DiscreteRegisterLocations.Count; j++)
            {
                ModbusDiscreteRegisterLocation cur = cfg.DiscreteRegisterLocations[j];
                if (cur.DiscreteType == DiscreteType.TS && cur.Number > 6)
                {
                    r++;
                }
                else if (cur == ModbusDiscreteRegisterLocation.Empty)
                {
                    s += cfg.DiscreteRegisterLocations[j].Shift;
                }
                else
                {
                    for (int k = 0; k < m.Discretes.Length; k++)
                    {
                        if (cur.DiscreteType == m.Discretes[k].Type && cur.Number == m.Discretes[k].Number)
                        {
                            if (isRead[k])
                            {
                                break;
                            }
                            m.Discretes[k].Value = bits[s];
                            isRead[k] = true;
                            r++;
                            s += cur.Shift;
                            break;
                        }
                    }

                    if (r == m.Discretes.Length)
                    {
                        break;
                    }
                }
            }

            measurementDataReadIndex = 0;
            // Starts the measurement block read. One function-3 read returns at most 125
            // registers, so for 200 registers the first read asks for 125 and
            // OnMeasurementDataReceived fetches the other 75.
            measurementBinaryData = new byte[measurementDataRegisterCount * 2];
            sentRequest = Request.ReadMeasurementData;
            Send(new RequestBuilder(_address, 3, measurementDataStartingAddress, (ushort)Math.Min(measurementDataRegisterCount, 125)));
        }

        void OnMeasurementDataReceived(byte[] data)
        {
            int j;
            // Copies the payload without the 3-byte header and the 2-byte CRC.
            for (j = 0; j < data.Length - 5; j++)
            {
                measurementBinaryData[j + measurementDataReadIndex] = data[j + 3];
            }

            measurementDataReadIndex += data.Length - 5;

            // Continues from start + registers read; for example, after 125 of 200 it asks for 75
            // at start + 125.
            int readRegisterCount = measurementDataReadIndex / 2;
            if (readRegisterCount == measurementDataRegisterCount)
            {
                OnCompleteMeasurementDataReceived(measurementBinaryData);
            }
            else
            {
                Send(new RequestBuilder(_address, 3, (ushort)(measurementDataStartingAddress + readRegisterCount), (ushort)(measurementDataRegisterCount - readRegisterCount)));
            }
        }

        /// <summary>
        /// Walks the locations in order while keeping a byte offset j into the block. The block
        /// starts at the first location holding a wanted measurement, so locations skipped before
        /// any match (k == 0) take no bytes. After that, every location advances j by two bytes per
        /// register. The walk stops at the end of the block or once k reaches m.Count.
        /// </summary>
        void OnCompleteMeasurementDataReceived(byte[] data)
        {
            ModbusAddressConfiguration cfg = privateModbusConfiguration;

            List<int> ids = new List<int>();

            foreach (MeasurementGroup gr in m)
            {
                foreach (Measurement m in gr)
                {
                    ids.Add(m.Id);
                }
            }

            bool[] isRead = new bool[m.Count];

            for (int i = 0, j = 0, k = 0; i < cfg.MeasurementRegisterLocations.Count && j < data.Length; i++)
            {
                ModbusMeasurementRegisterLocation cur = cfg.MeasurementRegisterLocations[i];

                if (cur == ModbusMeasurementRegisterLocation.Empty || !ids.Contains(cur.Id))
                {
                    if (k > 0)
                    {
                        j += cur.RegisterCount * 2;
                    }
                }
                else
                {
                    int l = 0;
                    foreach (MeasurementGroup gr in m)
                    {
                        foreach (Measurement me in gr)
                        {
                            // Every unread measurement with this Id, in any group, gets the same
                            // value; l counts measurements across all groups to index isRead.
                            if (cur.Id == me.Id && !isRead[l])
                            {
                                // Power and cosine values are read as signed 16-bit integers; all
                                // others are unsigned.
                                if (
                                    cur.Definition.PhysicalMeaning == PhysicalMeaning.ActivePower ||
                                    cur.Definition.PhysicalMeaning == PhysicalMeaning.ReactivePower ||
                                    cur.Definition.PhysicalMeaning == PhysicalMeaning.TotalPower ||
                                    cur.Definition.PhysicalMeaning == PhysicalMeaning.Cosine
                                )
                                {
                                    me.Value = ModbusBitConverter.ToInt16(data, j);
                                }
                                else
                                {
                                    me.Value = ModbusBitConverter.ToUInt16(data, j);
                                }
                                isRead[l] = true;
                                k++;
                            }
                            l++;
                        }
                    }
                    j += cur.RegisterCount * 2;
                    if (k == m.Count)
                    {
                        break;
                    }
                }
            }

            m.NormalizeValues(0.001f, 0.001f, 0.01f, 0.1f, 0.001f, 0.01f);
            m.RoundValues(4);
            
            if (MeasurementDataReceived != null)
            {
                MeasurementDataReceived(this);
            }
            
            // Continuous polling starts the next cycle; a single read disconnects after reporting.
            if (DataDemand)
            {
                GetData();
            }
            else
            {
                Disconnect();
            }
        }

        /// <summary>
        /// The first timeout after Disconnect sends an FT3 special-options packet, waits 1 s and
        /// resends the saved Modbus packet. ft3Change then routes every later timeout to
        /// OnResponseTimeOut.
        /// </summary>
        void responseTimeOut_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            responseTimeOut.Stop();
            
            if (!ft3Change)
            {
                byte[] p = LastPacketSent;
                Send(new IED.Protocols.FT3.RequestBuilder(_address, IED.Protocols.FT3.FT3.WriteEnipSpecialOptions, new byte[] { 0, 2, 1 }));
                // Stops the timer that sending the FT3 packet may have armed.
                responseTimeOut.Stop();
                System.Threading.Thread.Sleep(1000);
                ft3Change = true;
                Send(p);
            }
            else
            {
                OnResponseTimeOut();
            }
        }

        /// <summary>
        /// Before flood prevention has run, a timed-out periodical-settings read is resent 250
        /// times and the next timeout triggers flood prevention. Any other request goes straight to
        /// flood prevention when the description reports a nonzero periodical interval and register
        /// count.
        /// </summary>
        void OnResponseTimeOut()
        {
            
            if (!floodingPrevented)
            {
                if (sentRequest == Request.ReadPeriodicalMobdusSettings)
                {
                    if (++failures > 250)
                    {
                        failures = 0;
                        PreventPeriodicalFlooding();
                    }
                    else
                    {
                        Resend();
                    }
                    return;
                }
                else if (_description.PeriodicalModbusInterval > 0 && _description.PeriodicalModbusRegisterCount > 0)
                {
                    PreventPeriodicalFlooding();
                    return;
                }
            }


            // Past that point the pending request decides. The description read gets no retry, and
            // the whole configuration read restarts up to 10 times. The current configuration
            // register is rewritten up to 10 times, and anything else is resent 10 times. Each
            // limit ends in ConnectionFailed.
            if (sentRequest == Request.ReadDescriptionData)
            {
                sentRequest = Request.None;
                DataDemand = false;
                if (ConnectionFailed != null)
                {
                    ConnectionFailed(this);
                }
            }
            else if (sentRequest == Request.ReadStartingAddresses ||
                     sentRequest == Request.ReadAddressConfiguration)
            {
                if (++failures > 10)
                {
                    failures = 0;
                    if (ConnectionFailed != null)
                    {
                        ConnectionFailed(this);
                    }
                }
                else
                {
                    _getModbusConfigurationData();
                }
            }
            else if (sentRequest == Request.WriteAddressOrBaudRate)
            {
                // Post-increment means timeouts with failures at 0, 1 and 2 resend, and the fourth
                // proceeds to the reset as if the write had been acknowledged.
                if (failures++ == 3)
                {
                    failures = 0;
                    OnAddressOrBaudRateChanged();
                }
                else
                {
                    Resend();
                }
            }
            else if (sentRequest == Request.Reset)
            {
                // A missing reply to the reset still applies the new settings.
                OnReset();
            }
            else if (sentRequest == Request.ChangeProtocol)
            {
                sentRequest = Request.None;
                if (ProtocolChanged != null)
                {
                    System.Threading.Thread.Sleep(20);
                    ProtocolChanged(this);
                }
            }
            else if (sentRequest == Request.WriteAddressConfiguration)
            {
                if (++failures > 10)
                {
                    failures = 0;
                    if (ConnectionFailed != null)
                    {
                        ConnectionFailed(this);
                    }
                }
                else
                {
                    WriteModbusConfigurationRegister(readWriteIndex - 1);
                }
            }
            else if (++failures > 10)
            {
                failures = 0;
                if (ConnectionFailed != null)
                {
                    ConnectionFailed(this);
                }
            }
            else
            {
                Resend();
            }
        }

        public void StartDataDemand()
        {
            // With DataDemand set, each completed poll starts the next.
            DataDemand = true;
            GetData();
        }

        /// <summary>
        /// Derives the contiguous register block covering the wanted measurements. The start is
        /// MeasurementsStartingAddress plus the registers of all locations before the first wanted
        /// one. The count is 1 plus the registers from that location up to lastRegister, exclusive.
        /// For example, counts [2, 1, 2, 1] with the last three wanted give start + 2 and 1 + 1 + 2
        /// + 1 = 5 registers.
        /// </summary>
        void CalcStartingAddressAndLength()
        {
            List<int> ids = new List<int>();

            if (m == null)
            {
                m = new MeasurementData();
            }
            
            foreach (MeasurementGroup gr in m)
            {
                foreach (Measurement measurement in gr)
                {
                    ids.Add(measurement.Id);
                }
            }
            
            List<ModbusMeasurementRegisterLocation> cfg = privateModbusConfiguration.MeasurementRegisterLocations;

            measurementDataStartingAddress = privateModbusConfiguration.MeasurementsStartingAddress;
           
            int firstRegister = 0, lastRegister = 0, readRegisterCount = 0;
            int addr = 0;
            for (int i = 0; i < cfg.Count; i++)
            {
                if (ids.Contains((int)cfg[i].Id))
                {
                    measurementDataStartingAddress += (ushort)addr;
                    break;
                }
                firstRegister++;
                addr += cfg[i].RegisterCount;
            }

            // With no wanted location, the count is one register and the layout stays marked
            // unknown.
            if (firstRegister == cfg.Count)
            {
                measurementDataRegisterCount = 1;
                return;
            }

            lastRegister = firstRegister;
            int g;
            // gids[p] keeps the first location index found for ids[p]; later duplicates are
            // ignored.
            int[] gids = new int[ids.Count];
            for (g = 0; g < gids.Length; g++)
            {
                gids[g] = -1;
            }

            // Stops once every id is found; lastRegister is then one past the location of the last
            // found id.
            for (
                    ;
                    lastRegister < cfg.Count && readRegisterCount < ids.Count;
                    lastRegister++
                )
            {
                if (ids.Contains((int)cfg[lastRegister].Id))
                {
                    int p;
                    for (p = 0; p < ids.Count; p++)
                    {
                        if (ids[p] == cfg[lastRegister].Id)
                        {
                            if (gids[p] != -1)
                            {
                                break;
                            }
                            gids[p] = lastRegister;
                            readRegisterCount++;
                            break;
                        }
                    }
                }
            }
            
            // When some ids are never found, lastRegister falls back to the largest recorded
            // location index, or to firstRegister + 1 if no index above zero was recorded.
            if (readRegisterCount < ids.Count)
            {
                int l = 0;
                for (g = 0; g < gids.Length; g++)
                {
                    l = Math.Max(l, gids[g]);
                }
                if (l > 0)
                {
                    lastRegister = l;
                }
                else
                {
                    lastRegister = firstRegister + 1;
                }
                
            }
            measurementDataRegisterCount = 1;

            for (int i = firstRegister; i < lastRegister; i++)
            {
                measurementDataRegisterCount += privateModbusConfiguration.MeasurementRegisterLocations[i].RegisterCount;
            }

            _addressConfigurationUnknown = false;
        }

        /// <summary>
        /// Runs one poll cycle. With an unknown layout it rereads the configuration, whose
        /// completion calls GetData again while DataDemand is set. Otherwise it reads 16 coils from
        /// the discretes starting address, which leads to the measurement read.
        /// </summary>
        void GetData()
        {
            if (_addressConfigurationUnknown)
            {
                failures = 0;
                _getModbusConfigurationData();
            }
            else
            {
                sentRequest = Request.ReadDiscreteData;
                Send(new RequestBuilder(_address, Modbus.READ_COIL_STATUS, privateModbusConfiguration.DiscretesStartingAddress, 16));
            }
        }

    }
}
