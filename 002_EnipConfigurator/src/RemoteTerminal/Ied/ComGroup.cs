/*
 * Serialises request/reply traffic between one serial port and the Enip devices registered with
 * it, so that only one device awaits a reply at a time. Enqueue sends a request at once when the
 * line is idle, or parks the device in a queue. Port_DataReceived passes incoming bytes to the
 * active device, and NextOrDisconnect moves to the head of the queue when that device finishes.
 * When nothing is queued or pending, Disconnect clears state and closes the port on a separate
 * thread. Every list and index access is guarded by SyncRoot.
 */
namespace Ied
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Net;
    using System.Threading;
    using SolvoZa;

    /// <summary>
    /// Группа устройств, подключённых к общему порту
    /// </summary>
    public class ComGroup : IDisposable
    {
        #region Fields
        /// <summary>
        /// Set by Disconnect and Dispose and cleared by ClosePort once the port is shut; while set,
        /// SendRequest sends nothing and Port_DataReceived ignores incoming data.
        /// </summary>
        private bool disconnecting;
        /// <summary>
        /// Latches to true: the Noise setter ignores false, so once unowned bytes arrive it stays
        /// set for the life of the group.
        /// </summary>
        private bool noise;
        /// <summary>
        /// Position in devices of the device whose reply is expected; -1 means the line is free.
        /// </summary>
        private int activeIndex;
        private SerialPort port;
        /// <summary>
        /// Devices waiting for the line. A device that was queued stays at the head while it is
        /// being served and is removed in NextOrDisconnect.
        /// </summary>
        private List<Enip> queue;
        private List<Enip> devices;
        private ReadOnlyList<Enip> readOnlyDevices;
        /// <summary>
        /// Created unsignalled and never set in this class, so the timed waits on it act as plain
        /// pauses of up to 10 or 100 ms.
        /// </summary>
        private EventWaitHandle sendWaitHandle;
        /// <summary>
        /// Manual-reset event that is signalled except while Port_DataReceived is reading, so
        /// ClosePort cannot close the port in the middle of a read.
        /// </summary>
        private EventWaitHandle portInUseHandle;
        #endregion

        #region Properties
        /// <summary>
        /// Объект синхронизации
        /// </summary>
        internal object SyncRoot
        {
            get;
            private set;
        }
        /// <summary>
        /// Количество устройств, заявленных для опроса
        /// </summary>
        public int DefinedCount { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Имя COM-порта
        /// </summary>
        public string PortName
        {
            get
            {
                // Returns an empty string instead of failing when there is no port object.
                if (this.port == null)
                {
                    return string.Empty;
                }

                return this.port.PortName;
            }

            set
            {
                if (value != this.port.PortName)
                {
                    // SerialPort does not allow renaming an open port, so this fails early with a
                    // clearer message.
                    if (this.port.IsOpen)
                    {
                        throw new InvalidOperationException("Нельзя изменить имя порта, пока порт открыт");
                    }

                    this.port.PortName = value;
                }
            }
        }

        /// <summary>
        /// Протокол обмена в группе
        /// </summary>
        public Protocol Protocol { get; set; }

        /// <summary>
        /// Значение, определяющее, открыт ли COM-порт для соединения
        /// </summary>
        public bool PortIsOpen
        {
            get
            {
                return this.port != null && this.port.IsOpen;
            }
        }

        /// <summary>
        /// Значение, определяющее, не является ли приём базовой скорости шумовым
        /// </summary>
        internal bool Noise
        {
            get
            {
                return this.noise;
            }

            set
            {
                // Only true is stored; see the noise field.
                if (value)
                {
                    this.noise = value;
                }
            }
        }

        /// <summary>
        /// Родительский объект <see cref="Ied.ComObject"/>
        /// </summary>
        public ComObject Parent { get; internal set; }

        /// <summary>
        /// Список устройств, подчинённых ComGroup
        /// </summary>
        public ReadOnlyList<Enip> Devices
        {
            get
            {
                return this.readOnlyDevices;
            }
        }

        /// <summary>
        /// Индекс ComGroup в Parent
        /// </summary>
        public int Index
        {
            get
            {
                return this.Parent.IndexOf(this);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Создаёт новый объект ComGroup
        /// </summary>
        /// <param name="parent">Родительский объект</param>
        /// <param name="name">Имя группы</param>
        /// <param name="protocol">Протокол обмена</param>
        /// <param name="portName">Имя COM-порта</param>
        public ComGroup(ComObject parent, string name, Protocol protocol, string portName)
        {
            // Only FT3 and Modbus groups are accepted; every later check depends on
            // Protocol.ConnectionType.
            if (!(protocol == Protocol.FT3 || protocol == Protocol.Modbus))
            {
                throw new ArgumentException("Недопустимое значение", "Protocol");
            }

            if (portName == null)
            {
                throw new ArgumentNullException("PortName");
            }

            if (portName.Length == 0)
            {
                throw new ArgumentException("Значение PortName не может быть пустым.", "PortName");
            }

            // Rejects names that start with two backslashes.
            if (portName.StartsWith(@"\\", StringComparison.Ordinal))
            {
                throw new ArgumentException(@"Имя порта не может начинаться с '\'.", "PortName");
            }

            // SyncRoot is assigned inside the lock expression, so the object exists before
            // anything else in the class can lock on it.
            lock (this.SyncRoot = new object())
            {
                this.sendWaitHandle = new AutoResetEvent(false);
                // Starts signalled so that a ClosePort run before any data arrives does not block.
                this.portInUseHandle = new EventWaitHandle(true, EventResetMode.ManualReset);
                this.activeIndex = -1;
                this.Parent = parent;
                this.Name = name;
                this.Protocol = protocol;
                this.queue = new List<Enip>();
                this.devices = new List<Enip>();
                this.readOnlyDevices = new ReadOnlyList<Enip>(this.devices);
                this.port = new SerialPort(portName);
                // The handler runs on a thread the SerialPort chooses, not on the caller's thread,
                // which is why it takes SyncRoot.
                this.port.DataReceived += new SerialDataReceivedEventHandler(this.Port_DataReceived);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Получает значение, определяющее, входит ли данное соединение в состав объекта
        /// </summary>
        /// <param name="conection">Инкапсулированное от устройства соединение</param>
        /// <returns>Индекс соединения, если соединение входит в состав объекта. Иначе - <c>-1</c></returns>
        public int IndexOf(Connection conection)
        {
            lock (this.SyncRoot)
            {
                // Serial devices are matched by baud rate and address, LAN devices by IP address;
                // any other connection type is never found.
                if (this.Protocol.ConnectionType == ConnectionType.Serial)
                {
                    return this.IndexOf(conection.BaudRate, conection.Address, this.devices);
                }
                else if (this.Protocol.ConnectionType == ConnectionType.Lan)
                {
                    return this.IndexOf(conection.IPAddress, this.devices);
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Получает значение, определяющее, входит ли данное устройство в состав объекта
        /// </summary>
        /// <param name="device">Устройство</param>
        /// <returns>Индекс устройства, если данное устройство является членом коллекции, иначе -1</returns>
        public int IndexOf(Enip device)
        {
            lock (this.SyncRoot)
            {
                if (this.Protocol.ConnectionType == ConnectionType.Serial)
                {
                    return this.IndexOf(device.BaudRate, device.Address, this.devices);
                }
                else if (this.Protocol.ConnectionType == ConnectionType.Lan)
                {
                    return this.IndexOf(device.IPAddress, this.devices);
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Добавляет устройство в коллекцию устройств
        /// </summary>
        /// <param name="device">Добавляемое устройство</param>
        public void Add(Enip device)
        {
            lock (this.SyncRoot)
            {
                this.devices.Add(device);
            }
        }

        /// <summary>
        /// Удаляет устройство из списка ожидания опроса и коллекции устройств
        /// </summary>
        /// <param name="device">Удаляемое устройство</param>
        public void Remove(Enip device)
        {
            lock (this.SyncRoot)
            {
                this.queue.Remove(device);
                this.devices.Remove(device);
            }
        }

        /// <summary>
        /// Удаляет устройства из списка ожидания и из списка устройств
        /// </summary>
        public void Clear()
        {
            lock (this.SyncRoot)
            {
                this.queue.Clear();
                this.devices.Clear();
            }
        }

        /// <summary>
        /// Очищает очередь, отключает все устройства и закрывает порт
        /// </summary>
        public void Disconnect()
        {
            Thread closePortThread;

            lock (this.SyncRoot)
            {
                // Set first so that a reply or request racing with the shutdown is dropped by
                // Port_DataReceived and SendRequest.
                this.disconnecting = true;

                this.activeIndex = -1;

                this.queue.Clear();

                foreach (Enip device in this.devices)
                {
                    device.Disconnect();
                }

                // Closing runs on its own thread because ClosePort blocks on portInUseHandle. When
                // Disconnect is reached from Port_DataReceived, that handle is still reset, so
                // closing inline would wait on itself; the new thread waits until the handler sets
                // it again.
                closePortThread = new Thread(new ThreadStart(this.ClosePort));
                closePortThread.Start();
            }
        }

        /// <summary>
        /// Освобождает ресурсы, занимаемые COM-портом этого экземпляра.
        /// </summary>
        public void Dispose()
        {
            // Raised before closing so that a DataReceived event arriving during teardown returns
            // without touching the port.
            this.disconnecting = true;

            this.port.Close();

            if (this.port != null)
            {
                // A new delegate for the same target and method compares equal, so this detaches
                // the handler added in the constructor.
                this.port.DataReceived -= new SerialDataReceivedEventHandler(this.Port_DataReceived);
                this.port.Dispose();
            }
        }

        /// <summary>
        /// Добавляет устройство в конец очереди, если устройство уже содержится в очереди,
        /// то устройство не добавляется. Если порт свободен или устройство является активным,
        /// устройству сразу высылается запрос.
        /// </summary>
        /// <param name="device">Устройство</param>
        internal void Enqueue(Enip device)
        {
            int dIndex;

            lock (this.SyncRoot)
            {
                dIndex = this.IndexOf(device);

                // Devices not registered in this group are silently ignored.
                if (dIndex != -1)
                {
                    // A request goes out at once if no device is active, or if this device is the
                    // active one re-polling. Otherwise it is queued, unless an entry with the same
                    // baud rate and address is already waiting. Example: A (index 0) is active and
                    // B (index 1) is enqueued; 0 ≠ 1, so B is added to the queue.
                    if (this.activeIndex == -1 || this.activeIndex == dIndex)
                    {
                        this.SendRequest(dIndex);
                    }
                    else if (this.IndexOf(device.BaudRate, device.Address, this.queue) == -1)
                    {
                        this.queue.Add(device);
                    }
                }
            }
        }

        /// <summary>
        /// Удаляет завершивший опрос устройство из очереди. Высылает запрос следующему
        /// устройству. Если очередь пуста и сеанс не разорван, то закрывает порт
        /// </summary>
        /// <param name="device">Завершивший сеанс связи объект</param>
        internal void NextOrDisconnect(Enip device)
        {
            int nextIndex;
            int dIndex;

            lock (this.SyncRoot)
            {
                // Queue entries are matched by baud rate and address, whatever the connection
                // type.
                dIndex = this.IndexOf(device.BaudRate, device.Address, this.queue);

                if (dIndex != -1)
                {
                    this.queue.RemoveAt(dIndex);
                }
                
                // Only the device that owns the line may hand it on; a finished device that was
                // not active leaves the queue untouched.
                if (this.queue.Count > 0)
                {
                    if (this.activeIndex == this.IndexOf(device))
                    {
                        // Continuing the example: A finishes, it was never queued, and the queue
                        // still holds B. nextIndex becomes 1, so after the pause B is sent its
                        // request and becomes active.
                        nextIndex = this.IndexOf(this.queue[0]);

                        // Pause of up to 100 ms, then the input buffer is dropped so that leftover
                        // bytes from the previous device are not handed to the next one.
                        this.sendWaitHandle.WaitOne(100, false);
                        if (this.port.IsOpen)
                        {
                            this.port.DiscardInBuffer();
                        }

                        this.activeIndex = -1;

                        if (nextIndex != -1)
                        {
                            this.SendRequest(nextIndex);
                        }
                        else
                        {
                            // The head is no longer among the registered devices. It is treated as
                            // finished, which removes it from the queue and tries the entry after
                            // it.
                            this.NextOrDisconnect(this.queue[0]);
                        }
                    }
                }
                else if (!this.disconnecting && !this.DevicesInQueue())
                {
                    // The port is released only when the queue is empty and no device reports a
                    // data demand still in progress.
                    this.Disconnect();
                }
            }
        }

        private int IndexOf(int baudRate, byte address, IList<Enip> collection)
        {
            lock (this.SyncRoot)
            {
                // Linear search that returns the first match, or -1 for an empty or non-matching
                // list.
                for (int i = 0; i < collection.Count; i++)
                {
                    if (collection[i].BaudRate == baudRate && collection[i].Address == address)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        private int IndexOf(IPAddress ipAddress, IList<Enip> collection)
        {
            lock (this.SyncRoot)
            {
                for (int i = 0; i < collection.Count; i++)
                {
                    if (collection[i].IPAddress.Equals(ipAddress))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        private bool DevicesInQueue()
        {
            bool retVal;
            int i;

            lock (this.SyncRoot)
            {
                retVal = this.queue.Count > 0;

                // Stops at the first device with DataDemandInProgress; the result is also true as
                // soon as the queue is non-empty.
                for (i = 0; !retVal && i < this.devices.Count; retVal |= this.devices[i].DataDemandInProgress, i++)
                {
                }
            }

            // retVal is a lot more convenient for setting breakpoint.
            return retVal;
        }

        private void ClosePort()
        {
            // Blocks while Port_DataReceived is reading, because that handler resets this event
            // for the duration of the read.
            this.portInUseHandle.WaitOne();

            if (this.port != null && this.port.IsOpen)
            {
                try
                {
                    this.port.Close();
                }
                catch (ArgumentNullException)
                {
                }
                catch (NullReferenceException)
                {
                }
            }

            // Cleared after the close so that a later Enqueue can reopen the port through
            // SendRequest.
            this.disconnecting = false;
        }

        private void SendRequest(int index)
        {
            Enip device;
            byte[] data;

            // Checked before taking the lock, so a request made during shutdown does not reopen
            // the port.
            if (this.disconnecting)
            {
                return;
            }

            lock (this.SyncRoot)
            {
                device = this.devices[index];
                this.activeIndex = index;

                // The baud rate is switched per device before the port is opened, because devices
                // on one line may use different speeds.
                if (this.port.BaudRate != device.BaudRate)
                {
                    this.port.BaudRate = device.BaudRate;
                }

                if (!this.port.IsOpen)
                {
                    this.port.Open();
                }

                // The device builds its frame, the frame is written, and AfterSend(true) reports
                // success. A failed Write throws before AfterSend is reached.
                data = device.BeforeSend();
                this.Send(data);
                device.AfterSend(true);
            }
        }

        private void Send(byte[] data)
        {
            // wait for the:
            // corrupted message from previous device
            // and delay between messages...
            this.sendWaitHandle.WaitOne(10, false);
            // Writes the whole frame in one call.
            this.port.Write(data, 0, data.Length);
        }

        private void Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            byte[] data;
            int bytesToRead;

            // Events that arrive during shutdown are dropped without locking, so they do not
            // contend with Disconnect.
            if (this.disconnecting)
            {
                return;
            }

            lock (this.SyncRoot)
            {
                // Reset under the lock so that ClosePort on another thread waits until this read
                // completes.
                this.portInUseHandle.Reset();
                if (this.port.IsOpen)
                {
                    data = null;
                    bytesToRead = this.port.BytesToRead;
                    data = new byte[bytesToRead];
                    this.port.Read(data, 0, bytesToRead);
                    // BytesToRead may be zero, in which case an empty array is passed on. A stale
                    // index, for example 2 after the list has shrunk to 2 devices, counts as
                    // noise, just like data with no active device.
                    if (this.activeIndex != -1 && this.activeIndex < this.devices.Count)
                    {
                        this.devices[this.activeIndex].Process(data);
                    }
                    else
                    {
                        // Bytes that nobody requested mark the group as noisy. If nothing is
                        // queued or pending, the line is released.
                        this.Noise = true;
                        if (!this.DevicesInQueue())
                        {
                            this.Disconnect();
                        }
                    }
                }

                // Signalled again on every path through the lock, including when the port turned
                // out to be closed.
                this.portInUseHandle.Set();
            }
        }
        #endregion
    }
}
