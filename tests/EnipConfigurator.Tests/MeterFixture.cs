namespace EnipConfigurator.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;

    /// <summary>
    /// The meter stand-in (stubs/EnipMeter, copied beside the tests) on a serial link: socat makes a pty link in a
    /// temp dir and runs the meter on it; Dispose stops it. The state file stays for a Restart.
    /// </summary>
    public sealed class MeterFixture : IDisposable
    {
        private readonly string directory;
        private Process socat;

        /// <param name="state">Lines of the meter's state file, e.g. "protocol=Modbus", "address=3".</param>
        public MeterFixture(params string[] state)
        {
            // A fresh directory per fixture, so two fixtures never share a link or a state file.
            directory = Path.Combine(Path.GetTempPath(), "enip-meter-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            PortName = Path.Combine(directory, "ttyENIP0");
            StateFile = Path.Combine(directory, "meter.state");
            // Written before Start, because the meter gets this path on its command line; Restart
            // reuses the file as the meter left it.
            File.WriteAllLines(StateFile, state);
            Start();
        }

        /// <summary>Path of the pty link, used as the port name.</summary>
        public string PortName { get; private set; }

        public string StateFile { get; private set; }

        /// <summary>Stops the meter and starts it again on the same state file and link.</summary>
        public void Restart()
        {
            Stop();
            Start();
        }

        /// <summary>
        /// Stop comes before the delete, so socat has already removed its link inside the
        /// directory.
        /// </summary>
        public void Dispose()
        {
            Stop();
            Directory.Delete(directory, true);
        }

        private void Start()
        {
            // CodeBase: the test assembly may run from a shadow copy
            string tests = Path.GetDirectoryName(new Uri(typeof(MeterFixture).Assembly.CodeBase).LocalPath);
            string meter = Path.Combine(tests, "EnipMeter.exe");
            socat = Process.Start(new ProcessStartInfo("socat")
            {
                Arguments = string.Format("pty,raw,echo=0,link={0} \"exec:mono {1} {2}\"", PortName, meter, StateFile),
                UseShellExecute = false,
            });

            // Waits at most 100 × 50 ms = 5 s for socat to create the link. A link that never
            // appears is not reported here.
            for (int i = 0; i < 100 && !File.Exists(PortName); i++)
            {
                Thread.Sleep(50);
            }

            // mono starts the meter meanwhile: let it reach its first read
            Thread.Sleep(1000);
        }

        private void Stop()
        {
            // SIGTERM: socat removes its link and ends the meter
            if (!socat.HasExited)
            {
                Process.Start("kill", socat.Id.ToString()).WaitForExit();
            }

            // Reached whether or not kill was needed, so Dispose never runs on a live process.
            socat.WaitForExit();
            socat.Dispose();
        }
    }
}
