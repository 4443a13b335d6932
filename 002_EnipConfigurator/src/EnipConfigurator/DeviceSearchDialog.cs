/*
 * Searches the COM port of each group for devices on a background thread. For every baud rate of
 * the group's protocol and every address from 1 to 254, it adds a trial Enip device to a result
 * group and connects. It then waits up to 10 s on an AutoResetEvent set by Connected or
 * ConnectionFailed. Responding devices are shown in the list through BeginInvoke and join the
 * result group only after that group's scan. The UI thread stops the worker through the shared
 * stopping flag. SearchResult is disposed unless the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using Ied;

namespace EnipConfigurator
{
    /// <summary>
    /// Поиск устройств на портах групп: перебор скоростей протокола группы и адресов 1-254
    /// </summary>
    public partial class DeviceSearchDialog : Form
    {
        /// <summary>
        /// Наибольшее время ожидания ответа одного адреса, мс (сами попытки отсчитывает устройство)
        /// </summary>
        private const int ConnectTimeout = 10000;

        /// <summary>
        /// Inclusive range: 254 addresses are tried at each baud rate.
        /// </summary>
        private const byte FirstAddress = 1;
        private const byte LastAddress = 254;

        /// <summary>
        /// The groups to scan: every group of the object, or the single given group.
        /// </summary>
        private readonly List<ComGroup> groups = new List<ComGroup>();
        /// <summary>
        /// Set by the device callbacks and reset by TryConnect before each attempt.
        /// </summary>
        private readonly AutoResetEvent answered = new AutoResetEvent(false);
        private Thread thread;
        /// <summary>
        /// Volatile because the UI thread writes it while the worker loop reads it.
        /// </summary>
        private volatile bool stopping;
        /// <summary>
        /// Set by device_Connected and read by TryConnect after the wait.
        /// </summary>
        private bool connected;

        /// <summary>
        /// Поиск на портах всех групп объекта
        /// </summary>
        /// <param name="obj">Объект</param>
        public DeviceSearchDialog(ComObject obj)
        {
            InitializeComponent();
            groups.AddRange(obj.Groups);
            SolvoZa.Notifier.Set(lStatus);
            // Empty at first; Search adds one result group per scanned group.
            SearchResult = new ComObject(obj.Name);
        }

        /// <summary>
        /// Поиск на порту группы
        /// </summary>
        /// <param name="group">Группа</param>
        public DeviceSearchDialog(ComGroup group)
        {
            InitializeComponent();
            groups.Add(group);
            SolvoZa.Notifier.Set(lStatus);
            // A group without a parent gives the result object an empty name.
            SearchResult = new ComObject(group.Parent == null ? string.Empty : group.Parent.Name);
        }

        /// <summary>
        /// Найденные устройства, по группам (порт и протокол - как у групп поиска).
        /// После закрытия с OK группы освобождает вызывающий.
        /// </summary>
        public ComObject SearchResult { get; private set; }

        #region Поиск
        private void StartSearch()
        {
            int total = 0;
            foreach (ComGroup group in groups)
            {
                // Example: 2 groups whose protocol has 3 baud rates give 2 * 3 * 254 = 1524
                // progress steps.
                total += group.Protocol.BaudRates.Count * (LastAddress - FirstAddress + 1);
            }
            // Math.Max keeps Maximum at least 1 when there are no baud rates.
            progressBar.Maximum = Math.Max(total, 1);
            progressBar.Value = 0;

            stopping = false;
            btnStop.Enabled = true;
            btnOK.Enabled = false;

            // A background thread does not keep the process alive after the application exits.
            thread = new Thread(Search);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Search()
        {
            foreach (ComGroup group in groups)
            {
                // Each scanned group gets a result group with the same name, protocol and port,
                // and it is added even if nothing is found.
                ComGroup result = new ComGroup(SearchResult, group.Name, group.Protocol, group.PortName);
                SearchResult.Add(result);
                List<Enip> found = new List<Enip>();

                try
                {
                    foreach (int baudRate in group.Protocol.BaudRates)
                    {
                        // Stopping is checked before each address; after a stop, the remaining
                        // baud rates make no attempts.
                        for (int address = FirstAddress; address <= LastAddress && !stopping; address++)
                        {
                            Post(new Action<string>(ShowProgress),
                                string.Format("{0}, {1}, {2} бит/с, адрес {3}", group.PortName, group.Protocol, baudRate, address));

                            // Names count only responders: the first device found is "Устройство
                            // 1", and a failed trial's name is reused.
                            Enip device = Enip.Create(result, string.Format("Устройство {0}", found.Count + 1), baudRate, (byte)address);
                            if (TryConnect(result, device))
                            {
                                found.Add(device);
                                Post(new Action<Enip>(ShowFound), device);
                            }
                        }
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    // An exception ends the scan of this group only; the outer loop goes on to the
                    // next group.
                    SolvoZa.Notifier.Show(string.Format(Properties.Resources.PortUnauthorizedAccess, group.PortName));
                }
                catch (Exception)
                {
                    SolvoZa.Notifier.Show(Properties.Resources.PortException);
                }

                // порт освобождается для групп окна, в которые перейдут найденные устройства
                result.Disconnect();

                // найденные устройства входят в группу результата только после перебора:
                // пока идёт поиск, в группе одно проверяемое устройство
                foreach (Enip device in found)
                {
                    result.Add(device);
                }

                // The break comes after the found devices are added, so devices found before Stop
                // are kept.
                if (stopping)
                {
                    break;
                }
            }

            // Runs on the UI thread whether the search finished or was stopped.
            Post(new MethodInvoker(SearchFinished));
        }

        /// <summary>
        /// Проверяет связь с устройством через порт группы результата
        /// </summary>
        /// <returns>Устройство ответило</returns>
        private bool TryConnect(ComGroup result, Enip device)
        {
            // Both are reset before connecting, so a signal or result from the previous attempt
            // cannot end this wait early.
            connected = false;
            answered.Reset();
            device.Connected += device_Connected;
            device.ConnectionFailed += device_ConnectionFailed;
            // The device is added before Connect and removed in finally, so the group is left
            // empty even when Connect throws.
            result.Add(device);

            try
            {
                device.Connect();
                // The wait's result is ignored; on a timeout connected stays false.
                answered.WaitOne(ConnectTimeout, false);
            }
            finally
            {
                device.Connected -= device_Connected;
                device.ConnectionFailed -= device_ConnectionFailed;
                result.Remove(device);
            }

            return connected;
        }

        private void device_Connected(object sender, EventArgs e)
        {
            connected = true;
            answered.Set();
        }

        private void device_ConnectionFailed(object sender, EventArgs e)
        {
            answered.Set();
        }
        #endregion

        #region Отображение
        /// <summary>
        /// Передаёт отображение в поток окна; после закрытия окна ничего не отображается
        /// </summary>
        private void Post(Delegate method, params object[] args)
        {
            // BeginInvoke is skipped once the form is disposed or has no handle. An
            // InvalidOperationException from a handle lost between the check and the call is
            // swallowed.
            try
            {
                if (!IsDisposed && IsHandleCreated)
                {
                    BeginInvoke(method, args);
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void ShowProgress(string message)
        {
            lProgress.Text = message;
            // The guard keeps Value from passing Maximum.
            if (progressBar.Value < progressBar.Maximum)
            {
                progressBar.Value++;
            }
        }

        private void ShowFound(Enip device)
        {
            // Columns are port, protocol, baud rate, address and model.
            ListViewItem item = lvDevices.Items.Add(device.PortName);
            item.SubItems.Add(device.Parent.Protocol.ToString());
            item.SubItems.Add(device.BaudRate.ToString());
            item.SubItems.Add(device.Address.ToString());
            item.SubItems.Add(device.ModelName);
        }

        private void SearchFinished()
        {
            thread = null;
            // The bar is filled even after a stop.
            progressBar.Value = progressBar.Maximum;
            lProgress.Text = string.Format("{0}. Найдено устройств: {1}", stopping ? "Поиск остановлен" : "Поиск завершён", lvDevices.Items.Count);
            btnStop.Enabled = false;
            // OK is possible only if at least one device was found.
            btnOK.Enabled = lvDevices.Items.Count > 0;
        }
        #endregion

        #region Interaction
        private void DeviceSearchDialog_Shown(object sender, EventArgs e)
        {
            StartSearch();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // The worker sees the flag at the next address, so a connection in progress can still
            // wait up to 10 s.
            stopping = true;
            btnStop.Enabled = false;
            lProgress.Text = "Остановка поиска...";
        }

        private void DeviceSearchDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            stopping = true;
            if (thread != null)
            {
                // Waits at most ConnectTimeout, the longest single wait of an attempt.
                thread.Join(ConnectTimeout);
            }

            if (DialogResult != DialogResult.OK)
            {
                // On any result other than OK the dialog disposes the result; on OK the caller
                // owns it.
                SearchResult.Dispose();
            }

            SolvoZa.Notifier.Reset();
        }
        #endregion
    }
}
