// Stand-in for System.IO.Ports.SerialPort (and its DataReceived event types), compiled only in builds off
// Windows (see EnipConfigurator.csproj). Mono's own class never raises DataReceived and cannot open a pty,
// so here the port's device file (e.g. a socat pty link) is opened through libc, set raw, and read on a
// thread that raises DataReceived. Baud rate and parity are kept as values: a pty ignores them.
// Same namespace as the framework class, so `using System.IO.Ports;` binds here (warning CS0436, suppressed).

namespace System.IO.Ports
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Threading;

    public delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);

    public class SerialDataReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// The framework's SerialDataReceivedEventArgs carries an EventType (Chars or Eof); this
        /// one carries nothing.
        /// </summary>
        internal SerialDataReceivedEventArgs()
        {
        }
    }

    public class SerialPort : IDisposable
    {
        private readonly List<byte> received = new List<byte>();
        private Session session;

        public event SerialDataReceivedEventHandler DataReceived;

        public SerialPort(string portName)
            : this(portName, 9600, Parity.None)
        {
        }

        public SerialPort(string portName, int baudRate, Parity parity)
            : this(portName, baudRate, parity, 8, StopBits.One)
        {
        }

        /// <summary>
        /// dataBits and stopBits are dropped here; System.IO.Ports.SerialPort keeps them in its
        /// DataBits and StopBits properties, which this class lacks.
        /// </summary>
        public SerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            PortName = portName;
            BaudRate = baudRate;
            Parity = parity;
        }

        public string PortName { get; set; }

        public int BaudRate { get; set; }

        public Parity Parity { get; set; }

        public bool IsOpen
        {
            get { return session != null; }
        }

        public int BytesToRead
        {
            get
            {
                lock (received)
                {
                    return received.Count;
                }
            }
        }

        /// <summary>Lists /dev/ttyS*, /dev/ttyUSB*, /dev/ttyACM*, as Mono does on Linux.</summary>
        public static string[] GetPortNames()
        {
            var names = new List<string>();
            foreach (string name in Directory.GetFiles("/dev/", "tty*"))
            {
                if (name.StartsWith("/dev/ttyS", StringComparison.Ordinal) ||
                    name.StartsWith("/dev/ttyUSB", StringComparison.Ordinal) ||
                    name.StartsWith("/dev/ttyACM", StringComparison.Ordinal))
                {
                    names.Add(name);
                }
            }

            return names.ToArray();
        }

        public void Open()
        {
            if (session != null)
            {
                throw new InvalidOperationException("The port is already open.");
            }

            int fd = open(PortName, ORdWr | ONoCtty);
            if (fd < 0)
            {
                int errno = Marshal.GetLastWin32Error();
                if (errno == EAccess || errno == EBusy)
                {
                    throw new UnauthorizedAccessException(string.Format("Access to the port '{0}' is denied.", PortName));
                }

                throw new IOException(string.Format("The port '{0}' does not exist.", PortName));
            }

            var termios = new byte[256];
            if (tcgetattr(fd, termios) == 0)
            {
                cfmakeraw(termios);
                tcsetattr(fd, 0, termios);
            }

            // a real port drops what arrived while it was closed
            tcflush(fd, 0);

            lock (received)
            {
                received.Clear();
            }

            session = new Session { Fd = fd };
            var reader = new Thread(Read) { IsBackground = true, Name = "SerialPort " + PortName };
            reader.Start(session);
        }

        public void Close()
        {
            Session s = session;
            session = null;
            if (s != null)
            {
                // the reader thread closes the descriptor once it sees Stopped
                s.Stopped = true;
            }
        }

        public void Dispose()
        {
            Close();
        }

        public void DiscardInBuffer()
        {
            Session s = GetSession();
            tcflush(s.Fd, 0);
            lock (received)
            {
                received.Clear();
            }
        }

        /// <summary>
        /// The framework blocks until at least one byte arrives or ReadTimeout passes, then throws
        /// TimeoutException; this returns at once with however many bytes are buffered, possibly 0.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            GetSession();
            lock (received)
            {
                count = Math.Min(count, received.Count);
                received.CopyTo(0, buffer, offset, count);
                received.RemoveRange(0, count);
                return count;
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            Session s = GetSession();
            var data = new byte[count];
            Array.Copy(buffer, offset, data, 0, count);
            for (int done = 0; done < count;)
            {
                int n = (int)write(s.Fd, data, (IntPtr)(count - done));
                if (n < 0)
                {
                    throw new IOException("Write to the port failed, errno " + Marshal.GetLastWin32Error());
                }

                done += n;
                if (done < count)
                {
                    Array.Copy(data, n, data, 0, count - done);
                }
            }
        }

        private Session GetSession()
        {
            Session s = session;
            if (s == null)
            {
                throw new InvalidOperationException("The port is closed.");
            }

            return s;
        }

        private void Read(object state)
        {
            var s = (Session)state;
            var buffer = new byte[4096];
            var fds = new PollFd { Fd = s.Fd, Events = PollIn };
            try
            {
                while (!s.Stopped)
                {
                    int ready = poll(ref fds, (UIntPtr)1, 20);
                    if (ready <= 0 || s.Stopped)
                    {
                        continue;
                    }

                    int n = (int)read(s.Fd, buffer, (IntPtr)buffer.Length);
                    if (n <= 0)
                    {
                        // the other side of the link is gone
                        Thread.Sleep(20);
                        continue;
                    }

                    lock (received)
                    {
                        for (int i = 0; i < n; i++)
                        {
                            received.Add(buffer[i]);
                        }
                    }

                    SerialDataReceivedEventHandler handler = DataReceived;
                    if (handler != null && !s.Stopped)
                    {
                        handler(this, new SerialDataReceivedEventArgs());
                    }
                }
            }
            finally
            {
                close(s.Fd);
            }
        }

        private class Session
        {
            public int Fd;
            public volatile bool Stopped;
        }

        #region libc
        private const int ORdWr = 2;
        private const int ONoCtty = 0x100;
        private const int EAccess = 13;
        private const int EBusy = 16;
        private const short PollIn = 1;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int Fd;
            public short Events;
            public short REvents;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags);

        [DllImport("libc")]
        private static extern int close(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);

        [DllImport("libc")]
        private static extern int poll(ref PollFd fds, UIntPtr count, int timeout);

        [DllImport("libc")]
        private static extern int tcgetattr(int fd, byte[] termios);

        [DllImport("libc")]
        private static extern int tcsetattr(int fd, int optionalActions, byte[] termios);

        [DllImport("libc")]
        private static extern void cfmakeraw(byte[] termios);

        [DllImport("libc")]
        private static extern int tcflush(int fd, int queueSelector);
        #endregion
    }
}
