/*
 * Drives an ЭНИП meter over FT3 as a request/reply state machine: each public operation stores the
 * kind of frame it is about to send in sentRequest and calls Send, and the IProtocol overrides
 * then branch on that value. AfterSend chains multi-step writes that expect no reply: a baud-rate
 * or address change sends AllowWrite twice and then the write. Analyze routes replies to the
 * On…Received handlers, and OnResponseTimerElapsed retries or gives up. Polling first runs a
 * discovery chain (description, optional resolution, FT3 specials, optional discrete write) before
 * the measurements are requested.
 */
using System.Collections.Generic;
using System.Threading;
using System;
using Ied.Protocols.FT3;
using Ied.Protocols;
using SolvoZa;

namespace Ied
{
    /// <summary>
    /// Представляет ЭНИП, работающий по протоколу FT3.
    /// </summary>
    public sealed class EnipFT3 : Enip
    {
        /// <summary>
        /// Tags the last frame sent, so the send-completion, reply and timeout handlers know which
        /// step of which operation they are continuing.
        /// </summary>
        enum RequestType
        {
            None,
            ReadMeasurementData,
            ReadDescriptionData,
            WriteDiscreteCoils,
            AllowBaudRateChange,
            AllowBaudRateChangeRepeated,
            WriteBaudRate,
            AllowAddressChange,
            AllowAddressChangeRepeated,
            WriteAddress,
            ChangeProtocol,
            CheckProtocol,
            ReadCoefficients,
            WriteCoefficients,
            ReadFT3Specials,
            WriteFT3Specials,
            ReadResolution,
            WriteDateTime,
            ResetEnergyCounters,
        }

        #region Поля
        /// <summary>
        /// Set by StartDataDemand, so the first GetData goes through the discovery chain; cleared
        /// once the FT3 specials have been read.
        /// </summary>
        bool ft3SpecialsUnknown;
        /// <summary>
        /// Id read from offset 4 of the description reply; 13200 and 1640 are the only ids
        /// accepted, and 13200 also enables the temperature field in measurements.
        /// </summary>
        UInt16 hardwareId;
        /// <summary>
        /// Parameter number being read or written in the FT3 special options sequence; parameter 2
        /// is skipped on the write path and on the read path while the clock is present, so it runs
        /// 0, 1, 3.
        /// </summary>
        int ft3SpecialsIndex;
        /// <summary>
        /// Unix time to write; 0 makes _waitForSecondChange use the PC clock at the moment of
        /// sending.
        /// </summary>
        UInt32 newDateTime;
        RequestType sentRequest;
        #endregion

        #region Свойства
        /// <summary>
        /// This protocol reports integer values only, so the getter is fixed at false and
        /// assignments are ignored.
        /// </summary>
        public override bool FloatValues
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        #endregion

        #region Конструктор
        public EnipFT3(ComGroup parent, string name, int baudRate, byte address)
        {
            // The FT3 processor is set before any Send can be issued through the base class.
            this.DataProcessor = new FT3();

            this.Parent = parent;
            this.Name = name;
            this.BaudRate = baudRate;
            this.Address = address;
            // Starts with a fresh FT3Specials object; WriteFT3Specials copies into it and the read
            // handler fills it.
            FT3Specials = new FT3Specials();
        }
        #endregion

        #region Методы
        public override void Connect()
        {
            // The state flags are reset before sending, so OnDescriptionDataReceived sees
            // IsConnected false and raises OnConnected instead of OnUpdated.
            this.IsConnected = false;
            this.IsConnecting = true;
            this.Description.Reset();
            sentRequest = RequestType.ReadDescriptionData;
            this.Send(new RequestBuilder(Address, Command.GetDescription));
        }

        public override void ConnectFast()
        {
            Connect();
        }

        /// <summary>
        /// Marks the specials as unknown so the first poll after starting re-reads description and
        /// options.
        /// </summary>
        public override void StartDataDemand(int capacity)
        {
            ft3SpecialsUnknown = true;
            base.StartDataDemand(capacity);
        }

        public override void Disconnect()
        {
            MeasurementsRequested = false;
            // Clearing sentRequest means a late reply or timeout for the previous request matches
            // no specific case.
            sentRequest = RequestType.None;
            base.Disconnect();
        }

        public override void ToggleProtocol()
        {
            sentRequest = RequestType.ChangeProtocol;
            // Writes value 1 to special option 2; AfterSend then probes with GetDescription, and a
            // missing answer to that probe is taken as the protocol having switched.
            this.Send(new RequestBuilder(Address, Command.WriteEnipSpecialOptions, 0, 2, 1));
        }

        public override void SetBaudRate(int baudRate)
        {
            this.NewBaudRate = baudRate;
            // First of three frames: AllowWrite, AllowWrite again, then SetBaudRate, all sequenced
            // in AfterSend.
            sentRequest = RequestType.AllowBaudRateChange;
            AllowWrite();
        }

        public override void SetAddress(byte address)
        {
            this.NewAddress = address;
            // Same two-AllowWrite sequence as the baud rate, ending with SetAddress.
            sentRequest = RequestType.AllowAddressChange;
            AllowWrite();
        }

        public override void ReadCoefficients()
        {
            sentRequest = RequestType.ReadCoefficients;
            Send(new RequestBuilder(Address, Command.GetOrSetCoefficients));
        }

        public override void WriteCoefficients(UInt16 currentCoefficient, UInt16 voltageCoefficient)
        {
            const byte VoltageCoefficientCode = 1;
            const byte CurrentCoefficientCode = 1;

            // Layout is a leading code byte, then the current value in bytes 1–2 and the voltage
            // value in bytes 3–4.
            byte[] data = { VoltageCoefficientCode, 0, 0, 0, 0 };
            // Current is divided and voltage multiplied by a rating-dependent factor; e.g.
            // RatedCurrent 1 and current 1000 give 1000 / 5 = 200, while RatedVoltage 380 and
            // voltage 1000 give 4000; other ratings use the factor 1.
            int ratedCurrentMultiplier = Description.RatedCurrent == 1 ? 5 : CurrentCoefficientCode;
            int ratedVoltageMultiplier = Description.RatedVoltage == 380 ? 4 : VoltageCoefficientCode;
            // Math.Max keeps each value at least 1, so a coefficient that divides down to 0 is
            // written as 1.
            BitConverter.GetBytes((UInt16)Math.Max(currentCoefficient / ratedCurrentMultiplier, 1)).CopyTo(data, 1);
            BitConverter.GetBytes((UInt16)Math.Max(voltageCoefficient * ratedVoltageMultiplier, 1)).CopyTo(data, 3);

            sentRequest = RequestType.WriteCoefficients;
            Send(new RequestBuilder(Address, Command.GetOrSetCoefficients, data));
        }

        public override void ReadFT3Specials()
        {
            // Restarts the read sequence at parameter 0; each reply advances ft3SpecialsIndex in
            // OnFT3SpecialsDataReceived.
            ft3SpecialsIndex = 0;
            _getFT3Specials();
        }

        public override void WriteFT3Specials(FT3Specials ft3Specials)
        {
            // Only these three options are copied, because they are the only ones _setFT3Specials
            // writes.
            FT3Specials.MeasurementMaskOrder = ft3Specials.MeasurementMaskOrder;
            FT3Specials.FixationPeriod = ft3Specials.FixationPeriod;
            FT3Specials.SynchronizationPort = ft3Specials.SynchronizationPort;
            ft3SpecialsIndex = 0;
            _setFT3Specials();
        }

        public override void ReadDateTime()
        {
            // The measurement reply carries the device time, and OnMeasurementDataReceived raises
            // OnDateTimeReceived, so a date read is a normal poll.
            GetData();
        }

        public override void SetDateTime(DateTime dateTime)
        {
            newDateTime = UnixTime.ToUnix(dateTime);
            sentRequest = RequestType.WriteDateTime;
            // The empty array only starts the send cycle; BeforeSend builds the real SetDateTime
            // frame into Request once the second boundary arrives.
            Send(new byte[0]);
        }

        public override void SyncDateTime()
        {
            // Zero tells _waitForSecondChange to take the PC time at send time.
            newDateTime = 0;
            sentRequest = RequestType.WriteDateTime;
            Send(new byte[0]);
        }

        public override void ResetEnergyCounters()
        {
            sentRequest = RequestType.ResetEnergyCounters;
            // AfterSend resets sentRequest to None, so any answer to this frame falls through
            // Analyze without a handler.
            Send(new RequestBuilder(Address, Command.ResetEnergyCounters, 1, 1, 1, 1));
        }
        #endregion

        #region Методы IProtocol
        internal override byte[] BeforeSend()
        {
            // Writing time is delayed here, not at the call, so the timestamp is taken within a
            // few milliseconds of a whole second.
            if (sentRequest == RequestType.WriteDateTime)
            {
                _waitForSecondChange(newDateTime);
            }
            return (base.BeforeSend());
        }

        internal override void AfterSend(bool receiveStarted)
        {
            switch (sentRequest)
            {
                // The discrete write is the last step of the discovery chain, so the actual
                // measurement poll follows it.
                case RequestType.WriteDiscreteCoils:
                    GetData();
                    break;
                case RequestType.AllowBaudRateChange:
                    sentRequest = RequestType.AllowBaudRateChangeRepeated;
                    AllowWrite();
                    break;
                case RequestType.AllowBaudRateChangeRepeated:
                    // Maps the baud rate to a power-of-two step below 38400: 9600 gives log2(38400
                    // / 9600) = log2(4) = 2, 19200 gives 1, and 0 or a negative rate is treated as
                    // 38400, giving 0.
                    Byte syncBaudRate = (Byte)Math.Log((38400 / (NewBaudRate > 0 ? NewBaudRate : 38400)), 2);

                    sentRequest = RequestType.WriteBaudRate;
                    Send(new RequestBuilder(Address, Command.SetBaudRate, syncBaudRate));
                    break;
                case RequestType.WriteBaudRate:
                    // The port speed is switched after the device accepts the command, and the
                    // short pause lets the device settle before reconnecting at the new speed.
                    this.BaudRate = NewBaudRate;
                    WaitHandle.WaitOne(100, false);
                    Connect();
                    break;
                case RequestType.AllowAddressChange:
                    sentRequest = RequestType.AllowAddressChangeRepeated;
                    AllowWrite();
                    break;
                case RequestType.AllowAddressChangeRepeated:
                    sentRequest = RequestType.WriteAddress;
                    // The frame carries the current address, a zero byte and the new address.
                    this.Send(new RequestBuilder(Address, Command.SetAddress, Address, 0, NewAddress));
                    break;
                case RequestType.WriteAddress:
                    // Later frames are addressed to the new address, and Analyze compares each
                    // reply against this value.
                    this.Address = NewAddress;
                    WaitHandle.WaitOne(100, false);
                    Connect();
                    break;
                case RequestType.WriteFT3Specials:
                    // Advances to the next option, skipping 2, so the write order is 0, 1, 3.
                    if (++ft3SpecialsIndex == 2)
                    {
                        ft3SpecialsIndex = 3;
                    }
                    WaitHandle.WaitOne(50, false);
                    // Stops after option 0 when there is no real-time clock, after option 3 when
                    // synchronization is available, or after option 1 when it is not.
                    if (!Description.RealTimeClock ||
                        (ft3SpecialsIndex > 3 && Description.SynchronizationAvailable) || 
                        (ft3SpecialsIndex > 1 && !Description.SynchronizationAvailable))
                    {
                        ft3SpecialsIndex = 0;
                        OnFT3SpecialsWritten();
                    }
                    else
                    {
                        _setFT3Specials();
                    }
                    break;
                case RequestType.WriteDateTime:
                    OnDateTimeWritten();
                    break;
                case RequestType.ChangeProtocol:
                    // The protocol change is checked by asking for a description, and
                    // base.AfterSend still runs so the reply or timeout can be handled.
                    sentRequest = RequestType.CheckProtocol;
                    Send(new RequestBuilder(Address, Command.GetDescription));
                    base.AfterSend(receiveStarted);
                    break;
                case RequestType.ResetEnergyCounters:
                    sentRequest = RequestType.None;
                    break;
                default:
                    base.AfterSend(receiveStarted);
                    return;
            }
        }

        protected override void GetData()
        {
            // The first poll after StartDataDemand reads the description first;
            // MeasurementsRequested makes that chain end in GetData instead of OnConnected or
            // OnUpdated.
            if (ft3SpecialsUnknown)
            {
                MeasurementsRequested = true;
                sentRequest = RequestType.ReadDescriptionData;
                Send(new RequestBuilder(Address, Command.GetDescription));
            }
            else
            {
                Byte[] command = new Byte[4];
                // The same 0xFF, 0xAC pair is placed in the first or second half of the four-byte
                // argument depending on the configured mask order.
                int index = (FT3Specials.MeasurementMaskOrder == MeasurementMaskOrder.KP_KI) ? 2 : 0;
                command[index] = 0xFF;
                command[index + 1] = 0xAC;
                sentRequest = RequestType.ReadMeasurementData;
                Send(new RequestBuilder(Address, Command.GetData, command));
            }
        }

        protected override void OnResponseTimerElapsed()
        {
            switch (sentRequest)
            {
                // A description request is retried once; the second timeout ends the connection
                // attempt and raises OnConnectionFailed.
                case RequestType.ReadDescriptionData:
                    if (++Failures >= 2)
                    {
                        Failures = 0;
                        sentRequest = RequestType.None;
                        IsConnecting = false;
                        IsConnected = false;
                        this.OnConnectionFailed();
                    }
                    else
                    {
                        Send(Request);
                    }
                    break;
                // No answer to the probe after ToggleProtocol is read as success, since the device
                // no longer answers this protocol.
                case RequestType.CheckProtocol:
                    Failures = 0;
                    sentRequest = RequestType.None;
                    OnProtocolChanged();
                    break;
                default:
                    // Other requests get up to five attempts under SyncRoot; after that data
                    // demand is stopped and a full reconnect starts.
                    lock (SyncRoot)
                    {
                        if (++Failures >= 5)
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

        protected override void Analyze(byte[] data)
        {
            // Byte 2 of the reply is the responder's address; a reply from another address
            // triggers a resend of the same Request without counting a failure.
            if (Address != data[2])
            {
                Send(Request);
                return;
            }
            // Any reply from the right address resets the failure count, including one that then
            // fails the length check.
            Failures = 0;
            switch (sentRequest)
            {
                case RequestType.ReadDescriptionData:
                    OnDescriptionDataReceived(data);
                    break;
                case RequestType.ReadResolution:
                    OnResolutionReceived(data);
                    break;
                case RequestType.ReadCoefficients:
                    OnCoefficientsReceived(data);
                    break;
                case RequestType.WriteCoefficients:
                    OnCoefficientsWritten();
                    break;
                case RequestType.ReadMeasurementData:
                    // A full measurement frame is 146 bytes; a shorter or longer one is handled
                    // like a timeout and counts toward the five-failure limit.
                    if (data.Length == 146)
                    {
                        OnMeasurementDataReceived(data);
                    }
                    else
                    {
                        OnResponseTimerElapsed();
                    }
                    break;
                case RequestType.ReadFT3Specials:
                    OnFT3SpecialsDataReceived(data);
                    break;
                // Written options get no reply handling here; AfterSend already moved the write
                // sequence forward.
                case RequestType.WriteFT3Specials:
                    break;
            }
        }
        #endregion

        #region Методы
        void AllowWrite()
        {
            // The 0xA5 argument is used for both AllowWrite frames of the baud-rate and address
            // sequences.
            Send(new RequestBuilder(Address, Command.AllowWrite, 0xA5));
        }

        void _getFT3Specials()
        {
            sentRequest = RequestType.ReadFT3Specials;
            this.Send(new RequestBuilder(Address, Command.ReadEnipSpecialOptions, 0, (Byte)ft3SpecialsIndex));
        }

        void _getResolution()
        {
            sentRequest = RequestType.ReadResolution;
            Send(new RequestBuilder(Address, Command.GetOrSetEnipResolution));
        }

        void _setDiscrete()
        {
            // Discrete numbers above 3 are shifted down by one before use; e.g. 5 becomes 4,
            // giving mask 1 << 3 = 0x08 and the delay in data[4], while 2 gives mask 0x02 and the
            // delay in data[2].
            if (DiscreteNumber > 3)
            {
                DiscreteNumber--;
            }
            Byte[] data = new Byte[7];
            // Subtraction binds tighter than the shift, so this is 1 << (DiscreteNumber - 1).
            Byte number = (Byte)(1 << DiscreteNumber - 1);
            data[0] = number;
            data[DiscreteNumber] = DiscreteDelay;
            data[5] = 0x9C;
            data[6] = 0x39;
            // Clearing the number makes the next discovery chain call GetData instead of repeating
            // the write.
            DiscreteNumber = 0;
            sentRequest = RequestType.WriteDiscreteCoils;
            Send(new RequestBuilder(Address, Command.SetRemoteControlState, data));
        }

        void _setFT3Specials()
        {
            sentRequest = RequestType.WriteFT3Specials;
            if (ft3SpecialsIndex == 0)
            {
                this.Send(new RequestBuilder(Address, Command.WriteEnipSpecialOptions, 0, 0, (Byte)FT3Specials.MeasurementMaskOrder));
            }
            else if (ft3SpecialsIndex == 1)
            {
                this.Send(new RequestBuilder(Address, Command.WriteEnipSpecialOptions, 0, 1, (Byte)FT3Specials.FixationPeriod));
            }
            else if (ft3SpecialsIndex == 3)
            {
                this.Send(new RequestBuilder(Address, Command.WriteEnipSpecialOptions, 0, 3, (Byte)FT3Specials.SynchronizationPort));
            }
        }

        void _waitForSecondChange(UInt32 unixTime)
        {
            UInt64 counter = 0;
            DateTime now;
            do
            { 
                counter++; 
                now = DateTime.Now;
            } while (now.Millisecond <= 994 && now.Millisecond >= 6);
            if (unixTime == 0) {
                unixTime = UnixTime.ToUnix(DateTime.Now);
            }
            // The SetDateTime frame is stored in Request instead of being sent here; this runs
            // inside BeforeSend.
            Request = new RequestBuilder(Address, Command.SetDateTime, BitConverter.GetBytes(unixTime)).GetBytes();
        }

        void OnDescriptionDataReceived(Byte[] data)
        {
            // Cleared first so that any follow-up request started below can set its own type,
            // which the final check keeps.
            sentRequest = RequestType.None;

            hardwareId = BitConverter.ToUInt16(data, 4);
            // Only id 13200 loads the description from the reply; for id 1640 the existing
            // Description values are used.
            if (hardwareId == 13200){ // ЭНИП-3
                Description.RestoreFromBinaryData(data);
                this.ExtraSettingsEnabled = !(Description.Model == EnipModel.Base);
            }
            if (hardwareId == 13200 || hardwareId == 1640)
            { // ЭНИП-3 или ЭНИП-2
                // Software version 4 and above reads the resolution first, and
                // OnResolutionReceived continues the same chain.
                if (Description.SoftVersion >= 4)
                {
                    _getResolution();
                }
                else if (MeasurementsRequested)
                {
                    ReadFT3Specials();
                }
                else if (IsConnected)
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
            }
            else
            { // Не ЭНИП-2 или ЭНИП-3
                IsConnecting = false;
                IsConnected = false;
                OnConnectionFailed();
            }
            // Keeps the type only when a resolution or specials read was just sent; otherwise the
            // exchange is finished.
            if (sentRequest != RequestType.ReadResolution && sentRequest != RequestType.ReadFT3Specials)
                sentRequest = RequestType.None;
        }

        void OnResolutionReceived(Byte[] data)
        {
            // The resolution starts at offset 4, after the reply header, like the coefficients.
            Description.SetResolution(data, 4);
            if (MeasurementsRequested)
            {
                ReadFT3Specials();
            }
            else if (IsConnected)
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
        }

        void OnFT3SpecialsDataReceived(Byte[] data)
        {
            // Byte 5 echoes the option number and byte 6 holds its value; option numbers other
            // than 0, 1 and 3 are not stored.
            if (data[5] == 0)
                FT3Specials.MeasurementMaskOrder = (MeasurementMaskOrder)data[6];
            else if (data[5] == 1)
                FT3Specials.FixationPeriod = data[6];
            else if (data[5] == 3)
                FT3Specials.SynchronizationPort = (SynchronizationPort)data[6];

            // With the clock present the read visits 0, 1, 3: after 0 the index is 1, after 1 it
            // becomes 2 and jumps to 3, after 3 it is 4 and the loop ends.
            if (++ft3SpecialsIndex == 2)
            {
                ft3SpecialsIndex = 3;
            }
            // Without a clock index 1 becomes 2, so option 2 is requested next, and after option 2
            // the index goes 3 → 4 and the loop ends.
            if (!Description.RealTimeClock)
            {
                if (ft3SpecialsIndex == 1 || ft3SpecialsIndex == 3)
                {
                    ft3SpecialsIndex++;
                }
            }
            // Ends after option 3, after option 0 for software version 2, or after option 0 for
            // the Base model.
            if (ft3SpecialsIndex > 3 ||
                (Description.SoftVersion == 2 && ft3SpecialsIndex > 1) ||
                (ft3SpecialsIndex == 1 && Description.Model == EnipModel.Base))
            {
                ft3SpecialsIndex = 0;
                sentRequest = RequestType.None;
                ft3SpecialsUnknown = false;
                // During discovery the chain ends in the pending discrete write or the measurement
                // poll; otherwise the caller is notified the specials were read.
                if (MeasurementsRequested)
                {
                    MeasurementsRequested = false;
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
                    OnFT3SpecialsReceived();
                }
            }
            else
            {
                _getFT3Specials();
            }
        }

        void OnCoefficientsReceived(Byte[] data)
        {
            Description.SetCoefficients(data, 4);
            OnCoefficientsReceived();
        }

        void OnMeasurementDataReceived(Byte[] data)
        {
            MeasurementData mi = new MeasurementData();

            mi.FirstHarmonicPhaseACurrent.Value = (float)BitConverter.ToUInt16(data, 4);
            mi.FirstHarmonicPhaseAVoltage.Value = (float)BitConverter.ToUInt16(data, 6);
            mi.FirstHarmonicPhaseAActivePower.Value = (float)BitConverter.ToInt16(data, 8);
            mi.FirstHarmonicPhaseAReactivePower.Value = (float)BitConverter.ToInt16(data, 10);

            mi.FirstHarmonicPhaseBCurrent.Value = (float)BitConverter.ToUInt16(data, 12);
            mi.FirstHarmonicPhaseBVoltage.Value = (float)BitConverter.ToUInt16(data, 14);
            mi.FirstHarmonicPhaseBActivePower.Value = (float)BitConverter.ToInt16(data, 16);
            mi.FirstHarmonicPhaseBReactivePower.Value = (float)BitConverter.ToInt16(data, 18);

            mi.FirstHarmonicPhaseCCurrent.Value = (float)BitConverter.ToUInt16(data, 20);
            mi.FirstHarmonicPhaseCVoltage.Value = (float)BitConverter.ToUInt16(data, 22);
            mi.FirstHarmonicPhaseCActivePower.Value = (float)BitConverter.ToInt16(data, 24);
            mi.FirstHarmonicPhaseCReactivePower.Value = (float)BitConverter.ToInt16(data, 26);

            mi.PhaseACurrent.Value = (float)BitConverter.ToUInt16(data, 28);
            mi.PhaseAVoltage.Value = (float)BitConverter.ToUInt16(data, 30);
            mi.PhaseAActivePower.Value = (float)BitConverter.ToInt16(data, 32);
            mi.PhaseAReactivePower.Value = (float)BitConverter.ToInt16(data, 34);

            mi.PhaseBCurrent.Value = (float)BitConverter.ToUInt16(data, 36);
            mi.PhaseBVoltage.Value = (float)BitConverter.ToUInt16(data, 38);
            mi.PhaseBActivePower.Value = (float)BitConverter.ToInt16(data, 40);
            mi.PhaseBReactivePower.Value = (float)BitConverter.ToInt16(data, 42);

            mi.PhaseCCurrent.Value = (float)BitConverter.ToUInt16(data, 44);
            mi.PhaseCVoltage.Value = (float)BitConverter.ToUInt16(data, 46);
            mi.PhaseCActivePower.Value = (float)BitConverter.ToInt16(data, 48);
            mi.PhaseCReactivePower.Value = (float)BitConverter.ToInt16(data, 50);

            mi.ActiveEnergyConsumed.Value = (float)BitConverter.ToUInt32(data, 52);
            mi.ActiveEnergyReturned.Value = (float)BitConverter.ToUInt32(data, 56);
            mi.ReactiveEnergyInductive.Value = (float)BitConverter.ToUInt32(data, 60);
            mi.ReactiveEnergyCapacitive.Value = (float)BitConverter.ToUInt32(data, 64);

            mi.PhaseAPowerFactor.Value = (float)BitConverter.ToInt16(data, 68);
            mi.PhaseBPowerFactor.Value = (float)BitConverter.ToInt16(data, 70);
            mi.PhaseCPowerFactor.Value = (float)BitConverter.ToInt16(data, 72);
            mi.PowerFactor.Value = (float)BitConverter.ToInt16(data, 74);

            int frequency = BitConverter.ToUInt16(data, 76);
            if (Description.SoftVersion < 4)
            {
                if (frequency != 0)
                {
                    // Before version 4 the device reports a period count, so the value is 2457600
                    // / count, rounded and scaled by 1000; e.g. 49152 gives 50.000 → 50000. A zero
                    // count leaves the frequency unset.
                    var rounded = Math.Round(2457600d / frequency, 3);
                    mi.Frequency.Value = (float)(rounded * 1000);
                }
            }
            else
            {
                // From version 4 the raw value is used directly.
                mi.Frequency.Value = (float)frequency;
            }

            System.Collections.BitArray
                inB = new System.Collections.BitArray(new Byte[] { data[78] }),
                outB = new System.Collections.BitArray(new Byte[] { data[79] });

            // Inputs take bits of byte 78 from bit 0 up; outputs take bits of byte 79 from bit 2,
            // wrapping to bit 0 after bit 7.
            int iOut = 0, iIn = 0, ir = 2;
            for (int i = 0; i < mi.Discretes.Count; i++)
            {
                if (mi.Discretes[i].Type == DiscreteType.Input)
                {
                    mi.Discretes[i].Value = inB[iIn++];
                }
                else
                {
                    mi.Discretes[i].Value = outB[ir++];
                    if (ir >= outB.Count) ir = 0;
                }
            }

            if (hardwareId == 13200)
            { // ЭНИП-3
                mi.Temperature.Value = (float)BitConverter.ToInt16(data, 82);
            }

            // A zero device time marks the meter as the Base model and leaves the timestamps and
            // half-hour energies unset.
            var time = BitConverter.ToUInt32(data, 88);
            if (time == 0)
            {
                Description.Model = EnipModel.Base;
            }
            else
            {
                // The 16-bit value at offset 86 is passed with the seconds as a second argument to
                // FromUnix.
                mi.TimeStamp.Value = UnixTime.FromUnix(time, BitConverter.ToUInt16(data, 86));
                mi.TimeStampEnergy.Value = UnixTime.FromUnix(BitConverter.ToUInt32(data, 92));

                mi.HalfAnHourActiveEnergyConsumed.Value = (float)BitConverter.ToUInt16(data, 96);
                mi.HalfAnHourActiveEnergyReturned.Value = (float)BitConverter.ToUInt16(data, 98);
                mi.HalfAnHourReactiveEnergyCapacitive.Value = (float)BitConverter.ToUInt16(data, 100);
                mi.HalfAnHourReactiveEnergyInductive.Value = (float)BitConverter.ToUInt16(data, 102);
            }

            mi.LineVoltageAB.Value = (float)BitConverter.ToUInt16(data, 106);
            mi.LineVoltageAC.Value = (float)BitConverter.ToUInt16(data, 108);
            mi.LineVoltageBC.Value = (float)BitConverter.ToUInt16(data, 110);
            mi.FirstHarmonicAverageVoltage.Value = (float)BitConverter.ToUInt16(data, 112);
            mi.FirstHarmonicAverageCurrent.Value = (float)BitConverter.ToUInt16(data, 114);
            mi.AverageVoltage.Value = (float)BitConverter.ToUInt16(data, 116);
            mi.AverageCurrent.Value = (float)BitConverter.ToUInt16(data, 118);
            mi.AverageLinearVoltage.Value = (float)BitConverter.ToUInt16(data, 120);

            mi.FirstHarmonicPhaseATotalPower.Value = (float)BitConverter.ToInt16(data, 122);
            mi.FirstHarmonicPhaseBTotalPower.Value = (float)BitConverter.ToInt16(data, 124);
            mi.FirstHarmonicPhaseCTotalPower.Value = (float)BitConverter.ToInt16(data, 126);
            mi.PhaseATotalPower.Value = (float)BitConverter.ToInt16(data, 128);
            mi.PhaseBTotalPower.Value = (float)BitConverter.ToInt16(data, 130);
            mi.PhaseCTotalPower.Value = (float)BitConverter.ToInt16(data, 132);
            mi.ActivePower.Value = (float)BitConverter.ToInt16(data, 134);
            mi.ReactivePower.Value = (float)BitConverter.ToInt16(data, 136);

            mi.FirstHarmonicActivePower.Value = (float)BitConverter.ToInt16(data, 138);
            mi.FirstHarmonicReactivePower.Value = (float)BitConverter.ToInt16(data, 140);
            mi.TotalPower.Value = (float)BitConverter.ToInt16(data, 142);
            mi.FirstHarmonicTotalPower.Value = (float)BitConverter.ToInt16(data, 144);


            // Both events fire for every full frame, which is how ReadDateTime gets its answer.
            OnMeasurementDataReceived(mi, false);
            OnDateTimeReceived();
        }
        #endregion
    }
}
