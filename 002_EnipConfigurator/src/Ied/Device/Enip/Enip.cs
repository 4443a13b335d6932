/*
 * Runs the shared lifecycle of a measuring device that talks over a serial group, with FT3 and
 * Modbus variants chosen in Create. Outgoing frames go through Send, which stores Request and
 * queues the device on its parent ComGroup; the group then calls BeforeSend and AfterSend and
 * feeds reply bytes to Process. Process passes the bytes to the protocol's DataProcessor, and a
 * complete frame with a valid checksum goes to the subclass's Analyze. A one-shot response timer
 * reports missing or broken replies through OnResponseTimerElapsed. Decoded readings enter
 * OnMeasurementDataReceived, which scales them, keeps a bounded history, averages every ten
 * samples and requests the next sample while a data demand runs.
 */
namespace Ied
{
    using Ied.Protocols;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Timers;

    public abstract class Enip : IDevice
    {
        /// <summary>
        /// Response timeout in milliseconds. Each Start waits this long unless
        /// StartResponseTimer(double) has changed the timer's Interval, and that change stays for
        /// every later start.
        /// </summary>
        private const int ResponseTimerInterval = 100;
        /// <summary>
        /// Samples received since the last average was produced. OnMeasurementDataReceived clamps
        /// it to the history length, so it never exceeds the rows the average needs.
        /// </summary>
        private int count;
        private int userDefinedEthernetPorts;
        /// <summary>
        /// Null means no override, and OnMeasurementDataReceived then uses Description.Resolution.
        /// </summary>
        private EnipResolution userDefinedResolution;
        private System.Timers.Timer responseTimer;
        /// <summary>
        /// History of received samples, newest last. It is also the lock object for history
        /// updates, and StartDataDemand replaces it with a list of the requested capacity.
        /// </summary>
        private List<MeasurementData> mList;
        private EventHandler connected;
        private EventHandler connectionFailed;
        private EventHandler updated;
        private EventHandler measurementDataReceived;
        private EventHandler averagedDataCalculated;
        private EventHandler protocolChanged;
        private EventHandler coefficientsReceived;
        private EventHandler coefficientsWritten;
        private EventHandler ft3SpecialsReceived;
        private EventHandler ft3SpecialsWritten;
        private EventHandler dateTimeReceived;
        private EventHandler dateTimeWritten;
        private EventHandler modbusAddressConfigurationReceived;
        private EventHandler modbusSingleRegisterWritten;
        private EventHandler modbusAddressConfigurationWritten;
        private EventHandler periodicalModbusSettingsReceived;
        private EventHandler periodicalModbusSettingsReadError;
        private EventHandler periodicalModbusSettingsWritten;
        private EventHandler periodicalModbusSettingsWriteError;

        public event EventHandler Connected
        {
            // Synchronized locks on this instance, so adding and removing handlers of every event
            // in this class is serialized against each other. The matching On... methods raise the
            // event only when the handler field is not null.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.connected += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.connected -= value;
            }
        }

        public event EventHandler ConnectionFailed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.connectionFailed += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.connectionFailed -= value;
            }
        }

        public event EventHandler Updated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.updated += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.updated -= value;
            }
        }

        public event EventHandler MeasurementDataReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.measurementDataReceived += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.measurementDataReceived -= value;
            }
        }

        public event EventHandler AveragedDataCalculated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.averagedDataCalculated += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.averagedDataCalculated -= value;
            }
        }

        public event EventHandler ProtocolChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.protocolChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.protocolChanged -= value;
            }
        }

        public event EventHandler CoefficientsReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.coefficientsReceived += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.coefficientsReceived -= value;
            }
        }

        public event EventHandler CoefficientsWritten
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.coefficientsWritten += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.coefficientsWritten -= value;
            }
        }

        public event EventHandler FT3SpecialsReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ft3SpecialsReceived += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ft3SpecialsReceived -= value;
            }
        }

        public event EventHandler FT3SpecialsWritten
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ft3SpecialsWritten += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ft3SpecialsWritten -= value;
            }
        }

        public event EventHandler DateTimeReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.dateTimeReceived += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.dateTimeReceived -= value;
            }
        }

        public event EventHandler DateTimeWritten
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.dateTimeWritten += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.dateTimeWritten -= value;
            }
        }

        public event EventHandler ModbusAddressConfigurationReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.modbusAddressConfigurationReceived += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.modbusAddressConfigurationReceived -= value;
            }
        }

        public event EventHandler ModbusSingleRegisterWritten
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.modbusSingleRegisterWritten += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.modbusSingleRegisterWritten -= value;
            }
        }

        public event EventHandler ModbusAddressConfigurationWritten
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.modbusAddressConfigurationWritten += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.modbusAddressConfigurationWritten -= value;
            }
        }

        public event EventHandler PeriodicalModbusSettingsReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.periodicalModbusSettingsReceived += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.periodicalModbusSettingsReceived -= value;
            }
        }

        public event EventHandler PeriodicalModbusSettingsReadError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.periodicalModbusSettingsReadError += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.periodicalModbusSettingsReadError -= value;
            }
        }

        public event EventHandler PeriodicalModbusSettingsWritten
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.periodicalModbusSettingsWritten += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.periodicalModbusSettingsWritten -= value;
            }
        }

        public event EventHandler PeriodicalModbusSettingsWriteError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.periodicalModbusSettingsWriteError += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.periodicalModbusSettingsWriteError -= value;
            }
        }

        /// <summary>
        /// Defaults: USB service connection, one Ethernet port, an empty history, and a response
        /// timer that is created stopped.
        /// </summary>
        public Enip()
        {
            this.WaitHandle = new AutoResetEvent(false);
            this.Description = new EnipDescription();
            this.mList = new List<MeasurementData>(0);
            this.userDefinedEthernetPorts = 1;
            this.ServiceConnectionType = EnipServiceConnectionType.Usb;
            this.responseTimer = new System.Timers.Timer(ResponseTimerInterval);
            // AutoReset false makes the timer fire once per Start, so every wait for a reply must
            // restart it explicitly.
            this.responseTimer.AutoReset = false;
            // Elapsed runs on a thread-pool thread, so OnResponseTimerElapsed can run at the same
            // time as Process on the receiving thread.
            this.responseTimer.Elapsed += responseTimer_Elapsed;
        }

        /// <summary>
        /// Factory that picks the subclass from the group's protocol. The baud rate is checked
        /// against that protocol's list before the protocol itself is checked. For example, an
        /// unsupported rate on an FT3 group throws for "baudRate", not for "Protocol".
        /// </summary>
        public static Enip Create(ComGroup group, string name, int baudRate, byte address)
        {
            if (!group.Protocol.BaudRates.Contains(baudRate))
            {
                throw new ArgumentException("Недопустимое значение", "baudRate");
            }

            if (group.Protocol == Ied.Protocol.FT3)
            {
                return new EnipFT3(group, name, baudRate, address);
            }

            if (group.Protocol == Ied.Protocol.Modbus)
            {
                return new EnipModbus(group, name, baudRate, address);
            }

            // Reached for any protocol other than FT3 and Modbus.
            throw new ArgumentException("Недопустимое значение", "Protocol");
        }

        /// <summary>
        /// Set while a connection attempt runs. Disconnect uses it, together with
        /// DataDemandInProgress, to decide whether Updated must be raised.
        /// </summary>
        protected bool IsConnecting { get; set; }

        protected bool MeasurementsRequested { get; set; }

        protected byte DiscreteNumber { get; set; }

        protected byte DiscreteDelay { get; set; }

        protected byte NewAddress { get; set; }

        protected int NewBaudRate { get; set; }

        /// <summary>
        /// Consecutive frames that arrived whole but failed the checksum, counted in Process.
        /// </summary>
        protected int Failures { get; set; }

        /// <summary>
        /// Last frame handed to Send. BeforeSend passes it to the DataProcessor, which can then
        /// match the reply against it.
        /// </summary>
        protected byte[] Request { get; set; }

        protected DataProcessor DataProcessor { get; set; }

        /// <summary>
        /// AutoResetEvent created unsignaled. In OnProtocolChanged and
        /// OnModbusAddressConfigurationWritten it serves as a bounded 20 ms wait before the
        /// handlers are invoked.
        /// </summary>
        protected EventWaitHandle WaitHandle { get; private set; }

        public bool IsConnected { get; protected set; }

        public bool DataDemandInProgress { get; protected set; }

        public EnipDescription Description { get; protected set; }

        public FT3Specials FT3Specials { get; protected set; }

        public MeasurementData AveragedData { get; protected set; }

        public ComGroup Parent { get; internal set; }

        /// <summary>
        /// Position within the parent group, or -1 when the device belongs to no group.
        /// </summary>
        public int Index
        {
            get
            {
                if (this.Parent == null)
                {
                    return -1;
                }

                return this.Parent.IndexOf(this);
            }
        }

        public string ModelName
        {
            get
            {
                if (this.Description == null)
                {
                    return string.Empty;
                }

                return this.Description.Name;
            }
        }

        public string PortName
        {
            get
            {
                if (this.Parent == null)
                {
                    return null;
                }

                return this.Parent.PortName;
            }

            // Assignments are ignored. The port always comes from the parent group.
            set
            {
                return;
            }
        }

        /// <summary>
        /// Returns the parent group's lock, so every device in a group serializes on the same
        /// object. This is null without a parent.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                if (this.Parent == null)
                {
                    return null;
                }

                return this.Parent.SyncRoot;
            }
        }

        /// <summary>
        /// The base device has no network address: the getter returns null and the setter discards
        /// the value. Subclasses may override both.
        /// </summary>
        public virtual IPAddress IPAddress
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Returns the newest sample, the last entry in the history, or null when the history is
        /// empty.
        /// </summary>
        public MeasurementData MeasurementData
        {
            get
            {
                lock (this.mList)
                {
                    if (this.mList == null)
                    {
                        return null;
                    }

                    if (this.mList.Count < 1)
                    {
                        return null;
                    }

                    return this.mList[this.mList.Count - 1];
                }
            }
        }

        /// <summary>
        /// Returns a copy of the history, so callers can enumerate it while new samples arrive.
        /// </summary>
        public MeasurementData[] MeasurementDataArray
        {
            get { return this.mList.ToArray(); }
        }

        public virtual bool FloatValues { get; set; }

        public bool ExtraSettingsEnabled { get; set; }

        public byte Address { get; set; }

        public int BaudRate { get; set; }

        public string Name { get; set; }

        public int UserDefinedEthernetPorts
        {
            get
            {
                return this.userDefinedEthernetPorts;
            }

            set
            {
                // Only 0, 1 or 2 ports are accepted. Any other value throws and leaves the field
                // unchanged.
                if (value != 0 && value != 1 && value != 2)
                {
                    throw new ArgumentException("Недопустимое значение", "UserDefinedEthernetPorts");
                }

                this.userDefinedEthernetPorts = value;
            }
        }

        public EnipResolution UserDefinedResolution
        {
            get
            {
                return this.userDefinedResolution;
            }

            // Changing the resolution empties the history and resets the sample count, so no
            // average ever mixes samples scaled with the old and the new resolution.
            set
            {
                lock (this.mList)
                {
                    this.count = 0;
                    this.mList.Clear();
                }

                this.userDefinedResolution = value;
            }
        }

        public Ied.ExtraSettings.ExtraSettings ExtraSettings { get; set; }

        public ModbusAddressConfiguration ModbusAddressConfiguration { get; set; }

        public EnipServiceConnectionType ServiceConnectionType { get; set; }

        public string ServicePortName { get; set; }

        public int ServiceBaudRate { get; set; }

        public IPAddress ServiceIPAddress { get; set; }

        public byte ServiceAsduAddress { get; set; }

        /// <summary>
        /// Protocol-specific operations. Analyze receives only frames that passed the checksum in
        /// Process, and OnResponseTimerElapsed handles both timeouts and frames the processor
        /// reports as failed.
        /// </summary>
        public abstract void Connect();
        public abstract void ConnectFast();
        public abstract void SetAddress(byte newAddress);
        public abstract void SetBaudRate(int newBaudRate);
        public abstract void ToggleProtocol();
        protected abstract void GetData();
        protected abstract void Analyze(byte[] data);
        protected abstract void OnResponseTimerElapsed();

        /// <summary>
        /// Numbers outside 1, 2, 4 and 5 fall back to 1, and a delay of 0 is raised to 1. For
        /// example, SetDiscrete(3, 0) stores number 1 and delay 1.
        /// </summary>
        public virtual void SetDiscrete(byte number, byte delay)
        {
            if (number != 1 && number != 2 && number != 4 && number != 5)
            {
                number = 1;
            }

            if (delay < 1)
            {
                delay = 1;
            }

            this.DiscreteNumber = number;
            this.DiscreteDelay = delay;
        }

        /// <summary>
        /// Requests the first sample, marks the demand as running, and starts a new history whose
        /// capacity becomes the sliding window size. OnMeasurementDataReceived then asks for each
        /// following sample for as long as DataDemandInProgress stays true.
        /// </summary>
        public virtual void StartDataDemand(int capacity)
        {
            lock (this.SyncRoot)
            {
                this.GetData();
                this.DataDemandInProgress = true;
                this.mList = new List<MeasurementData>(capacity);
            }
        }

        /// <summary>
        /// Stops polling and any connection attempt, cancels a pending timeout, and lets the parent
        /// group move on. All of this happens under the group lock.
        /// </summary>
        public virtual void Disconnect()
        {
            bool onUpdate;
            lock (this.SyncRoot)
            {
                // The flags are read before they are cleared, so Updated is raised only when a
                // demand or a connection attempt was actually interrupted.
                onUpdate = this.DataDemandInProgress | this.IsConnecting;
                this.DataDemandInProgress = false;
                this.IsConnecting = false;
                this.responseTimer.Stop();

                if (this.Parent != null)
                {
                    // Hands control back to the group, which moves to the next device or closes
                    // the port, depending on its own logic.
                    this.Parent.NextOrDisconnect(this);
                }

                if (onUpdate)
                {
                    this.OnUpdated();
                }
            }
        }

        /// <summary>
        /// Base implementations of the optional operations throw NotImplementedException. Only
        /// subclasses that override them support the operation.
        /// </summary>
        public virtual void ReadCoefficients()
        {
            throw new NotImplementedException("Метод ReadCoefficients()");
        }

        public virtual void WriteCoefficients(ushort currentCoefficient, ushort voltageCoefficient)
        {
            throw new NotImplementedException("Метод WriteCoefficients(ushort currentCoefficient, ushort voltageCoefficient)");
        }

        public virtual void ReadFT3Specials()
        {
            throw new NotImplementedException("Метод ReadFT3Specials()");
        }

        public virtual void WriteFT3Specials(FT3Specials ft3Specials)
        {
            throw new NotImplementedException("Метод WriteFT3Specials()");
        }

        public virtual void ReadDateTime()
        {
            throw new NotImplementedException("Метод ReadDateTime()");
        }

        public virtual void SetDateTime(DateTime dateTime)
        {
            throw new NotImplementedException("Метод SetDateTime(DateTime dateTime)");
        }

        public virtual void SyncDateTime()
        {
            throw new NotImplementedException("Метод SyncDateTime()");
        }

        public virtual void ResetEnergyCounters()
        {
            throw new NotImplementedException("Метод ResetEnergyCounters()");
        }

        public virtual void ReadModbusAddressConfiguration()
        {
            throw new NotImplementedException("Метод ReadModbusAddressConfiguration()");
        }

        public virtual void WriteModbusAddressConfiguration(ModbusAddressConfiguration configuration)
        {
            throw new NotImplementedException("Метод WriteModbusAddressConfiguration(ModbusAddressConfiguration configuration)");
        }

        public virtual void ReadPeriodicalModbusSettings()
        {
            throw new NotImplementedException("Метод ReadPeriodicalModbusSettings()");
        }

        public virtual void WritePeriodicalModbusSettings(PeriodicalModbusSettings settings)
        {
            throw new NotImplementedException("Метод WritePeriodicalModbusSettings(PeriodicalModbusSettings settings)");
        }

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Called just before the frame goes out, so the DataProcessor can prepare for the reply to
        /// this Request.
        /// </summary>
        internal virtual byte[] BeforeSend()
        {
            this.DataProcessor.OnRequest(this.Request);
            return this.Request;
        }

        /// <summary>
        /// The caller decides whether a reply is expected. Without startTimer no timeout is armed,
        /// and a missing reply goes unnoticed.
        /// </summary>
        internal virtual void AfterSend(bool startTimer)
        {
            if (startTimer)
            {
                this.StartResponseTimer();
            }
        }

        /// <summary>
        /// Handles one chunk of received bytes. The timer is stopped first, so a chunk that arrives
        /// just in time cannot also trigger a timeout. It is restarted whenever more bytes are
        /// still expected.
        /// </summary>
        internal virtual void Process(byte[] data)
        {
            this.StopResponseTimer();

            DataProcessResult result = this.DataProcessor.Process(data);
            switch (result)
            {
                case DataProcessResult.Fail:
                {
                    // A processing failure is treated like a timeout, so the subclass's retry or
                    // error path handles both in the same way.
                    this.OnResponseTimerElapsed();
                    break;
                }

                case DataProcessResult.Full:
                {
                    // The frame is complete. Only a frame whose checksum matches reaches Analyze,
                    // through DataProcessor.Data.
                    if (this.DataProcessor.CrcCheck)
                    {
                        this.Analyze(this.DataProcessor.Data);
                    }
                    else
                    {
                        // The test runs before the increment. Counting from 0, the seventh
                        // consecutive bad frame finds Failures at 6, resets the counter and
                        // disconnects; frames one to six only mark noise and wait again.
                        if (this.Failures++ > 5)
                        {
                            this.Failures = 0;
                            this.Disconnect();
                        }
                        else
                        {
                            if (this.Parent != null)
                            {
                                // Marks the group as receiving corrupted data before waiting
                                // again.
                                this.Parent.Noise = true;
                            }

                            this.StartResponseTimer();
                        }
                    }

                    break;
                }

                // Partial or unrecognized data: the timeout restarts to wait for the rest of the
                // frame.
                default:
                {
                    this.StartResponseTimer();
                    break;
                }
            }
        }

        protected void StartResponseTimer()
        {
            // Stopping first restarts the full countdown instead of leaving an earlier one
            // running.
            this.responseTimer.Stop();
            this.responseTimer.Start();
        }

        protected void StopResponseTimer()
        {
            this.responseTimer.Stop();
        }

        protected void StartResponseTimer(double interval)
        {
            this.responseTimer.Stop();
            // The new interval stays on the timer, so later calls to StartResponseTimer() also use
            // it.
            this.responseTimer.Interval = interval;
            this.responseTimer.Start();
        }

        protected virtual void Send(IRequestBuilder r)
        {
            this.Send(r.GetBytes());
        }

        /// <summary>
        /// Only stores the frame and queues the device. Transmission happens later, when the parent
        /// group reaches this device and calls BeforeSend. Without a parent the frame is stored but
        /// never sent.
        /// </summary>
        protected virtual void Send(byte[] data)
        {
            this.Request = data;

            if (this.Parent != null)
            {
                this.Parent.Enqueue(this);
            }
        }

        protected virtual void OnConnected()
        {
            if (this.connected != null)
            {
                this.connected(this, EventArgs.Empty);
            }
        }

        protected virtual void OnConnectionFailed()
        {
            if (this.connectionFailed != null)
            {
                this.connectionFailed(this, EventArgs.Empty);
            }
        }

        protected virtual void OnUpdated()
        {
            if (this.updated != null)
            {
                this.updated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Scales a decoded sample, appends it to the history, raises the averaged event every
        /// tenth sample, raises the per-sample event, and requests the next sample while a demand
        /// runs.
        /// </summary>
        protected virtual void OnMeasurementDataReceived(MeasurementData m, bool scaled)
        {
            float ng = Normalization.Frequency.Multiplier;
            float na = Normalization.Current.Multiplier;
            float nv = Normalization.Voltage.Multiplier;
            float np = Normalization.ActivePower.Multiplier;
            float ne = Normalization.Energy.Multiplier;
            float cs = Normalization.Cosine.Multiplier;
            float tc = Normalization.Temperature.Multiplier;

            // A user-selected resolution overrides the one from the device description.
            EnipResolution udr = this.UserDefinedResolution ?? this.Description.Resolution;

            nv *= udr.Voltage.Normalization;
            na *= udr.Current.Normalization;
            // Power and energy scale with both current and voltage. For example, current
            // normalization 2 and voltage normalization 3 multiply the power multiplier by 6.
            np *= udr.Current.Normalization;
            np *= udr.Voltage.Normalization;
            ne *= udr.Current.Normalization;
            ne *= udr.Voltage.Normalization;

            // Unscaled samples get every multiplier. Samples the device has already scaled get
            // only the energy factor, and 1 for all other quantities.
            if (!scaled)
            {
                m.NormalizeValues(ng, na, nv, np, ne, cs, tc);
            }
            else
            {
                m.NormalizeValues(1, 1, 1, 1, ne, 1, 1);
            }

            m.RoundValues(4);

            lock (this.mList)
            {
                // The history can be shorter than count after StartDataDemand replaced it. For
                // example, count 7 with a fresh empty list clamps to 0 and becomes 1, which keeps
                // count no larger than the history.
                if (this.count > this.mList.Count)
                {
                    this.count = this.mList.Count;
                }

                this.count++;

                // The history acts as a sliding window only when its capacity is above 1. Full at
                // capacity 20, the oldest entry is dropped before the 21st is added.
                if (this.mList.Capacity > 1 && this.mList.Count == this.mList.Capacity)
                {
                    this.mList.RemoveAt(0);
                }

                this.mList.Add(m);
            }

            // The wire count in the description follows each sample: 3 when the sample reports
            // three-wire values, otherwise 4.
            this.Description.SetWireCount(m.IsThreeWire() ? 3 : 4);

            // count never exceeds the history length, so at least ten rows exist here. Only the
            // last ten are averaged.
            if (this.count >= 10)
            {
                MeasurementData[] dataArray = this.mList.ToArray();
                this.AveragedData = new MeasurementData();
                for (int i = dataArray.Length - 10; i < dataArray.Length; i++)
                {
                    for (int j = 0; j < this.AveragedData.Count; j++)
                    {
                        // Float elements are summed over the ten rows. Any other element, or a
                        // pair with a null, takes the row's value, so non-float elements end up
                        // with the newest row's value.
                        if (dataArray[i][j].Value != null
                            && this.AveragedData[j].Value != null
                            && this.AveragedData[j].ValueType == typeof(float))
                        {
                            this.AveragedData[j].Value = (float)this.AveragedData[j].Value + (float)dataArray[i][j].Value;
                        }
                        else
                        {
                            this.AveragedData[j].Value = dataArray[i][j].Value;
                        }
                    }
                }

                // The ten-sample sums are normalized with the factor 0.1, one tenth for ten rows,
                // and then rounded to five places.
                this.AveragedData.NormalizeValues(0.1f);
                this.AveragedData.RoundValues(5);
            }

            if (this.count >= 10)
            {
                // Resetting count means the next average needs ten new samples, so averages are
                // produced in blocks of ten and do not slide.
                this.count = 0;
                this.OnAveragedDataCalculated();
            }

            this.OnMeasurementDataReceived();

            if (this.DataDemandInProgress)
            {
                // While a demand runs, each received sample triggers the request for the next one,
                // so polling continues without a timer.
                this.GetData();
            }
        }

        protected virtual void OnAveragedDataCalculated()
        {
            if (this.averagedDataCalculated != null)
            {
                this.averagedDataCalculated(this, EventArgs.Empty);
            }
        }

        protected virtual void OnProtocolChanged()
        {
            if (this.protocolChanged != null)
            {
                // Blocks the calling thread for up to 20 ms, or less if WaitHandle is signaled,
                // before the handlers run. The wait is skipped when no handler is attached.
                this.WaitHandle.WaitOne(20, false);
                this.protocolChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void OnCoefficientsReceived()
        {
            if (this.coefficientsReceived != null)
            {
                this.coefficientsReceived(this, EventArgs.Empty);
            }
        }

        protected virtual void OnCoefficientsWritten()
        {
            if (this.coefficientsWritten != null)
            {
                this.coefficientsWritten(this, EventArgs.Empty);
            }
        }

        protected virtual void OnFT3SpecialsReceived()
        {
            if (this.ft3SpecialsReceived != null)
            {
                this.ft3SpecialsReceived(this, EventArgs.Empty);
            }
        }

        protected virtual void OnFT3SpecialsWritten()
        {
            if (this.ft3SpecialsWritten != null)
            {
                this.ft3SpecialsWritten(this, EventArgs.Empty);
            }
        }

        protected virtual void OnDateTimeReceived()
        {
            if (this.dateTimeReceived != null)
            {
                this.dateTimeReceived(this, EventArgs.Empty);
            }
        }

        protected virtual void OnDateTimeWritten()
        {
            if (this.dateTimeWritten != null)
            {
                this.dateTimeWritten(this, EventArgs.Empty);
            }
        }

        protected virtual void OnModbusAddressConfigurationReceived()
        {
            if (this.modbusAddressConfigurationReceived != null)
            {
                this.modbusAddressConfigurationReceived(this, EventArgs.Empty);
            }
        }

        protected virtual void OnModbusSingleRegisterWritten()
        {
            if (this.modbusSingleRegisterWritten != null)
            {
                this.modbusSingleRegisterWritten(this, EventArgs.Empty);
            }
        }

        protected virtual void OnModbusAddressConfigurationWritten()
        {
            if (this.modbusAddressConfigurationWritten != null)
            {
                // Same bounded 20 ms wait as in OnProtocolChanged, done only when handlers are
                // attached.
                this.WaitHandle.WaitOne(20, false);
                this.modbusAddressConfigurationWritten(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPeriodicalModbusSettingsReceived()
        {
            if (this.periodicalModbusSettingsReceived != null)
            {
                this.periodicalModbusSettingsReceived(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPeriodicalModbusSettingsReadError()
        {
            if (this.periodicalModbusSettingsReadError != null)
            {
                this.periodicalModbusSettingsReadError(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPeriodicalModbusSettingsWritten()
        {
            if (this.periodicalModbusSettingsWritten != null)
            {
                this.periodicalModbusSettingsWritten(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPeriodicalModbusSettingsWriteError()
        {
            if (this.periodicalModbusSettingsWriteError != null)
            {
                this.periodicalModbusSettingsWriteError(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Private, so subclasses cannot raise MeasurementDataReceived directly; they raise it
        /// through the protected overload above.
        /// </summary>
        private void OnMeasurementDataReceived()
        {
            if (this.measurementDataReceived != null)
            {
                this.measurementDataReceived(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Timer thread entry point. The timeout is handed to the subclass.
        /// </summary>
        private void responseTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.OnResponseTimerElapsed();
        }
    }
}
