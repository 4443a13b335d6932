// Stand-in for the ENIP meter's non-volatile memory: its model ("model=extended" or the base one) and what the program writes (address, baud rate, protocol,
// coefficients, resolutions, FT3 special options, Modbus address table, periodical settings, clock, energy
// reset time) kept in a plain "key=value" text file, read back by the next connection. Keys this file does not
// know (e.g. those of the service port) are kept as they are.
namespace EnipMeter
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    internal sealed class MeterState
    {
        /// <summary>Modbus table of the meter as delivered: 16 discrete ids, then one id per measurement register.</summary>
        private static readonly string DefaultTable = string.Join(",", DefaultIds().Select(i => i.ToString(CultureInfo.InvariantCulture)));

        private readonly string path;
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public MeterState(string path)
        {
            this.path = path;
            Load();
        }

        public bool Modbus
        {
            get { return Get("protocol", "FT3") == "Modbus"; }
            set { Set("protocol", value ? "Modbus" : "FT3"); }
        }

        /// <summary>"model=extended": the extended model (fixed Modbus layout with floats, no address table).</summary>
        public bool Extended
        {
            get { return Get("model", "base") == "extended"; }
        }

        public byte Address
        {
            get { return (byte)GetInt("address", 1); }
            set { Set("address", value); }
        }

        public int BaudRate
        {
            get { return (int)GetInt("baud", 9600); }
            set { Set("baud", value); }
        }

        public uint SerialNumber
        {
            get { return (uint)GetInt("serial", 100001); }
        }

        public ushort CurrentCoefficient
        {
            get { return (ushort)GetInt("ct", 1); }
            set { Set("ct", value); }
        }

        public ushort VoltageCoefficient
        {
            get { return (ushort)GetInt("vt", 1); }
            set { Set("vt", value); }
        }

        public ushort CurrentResolution
        {
            get { return (ushort)GetInt("current-resolution", 1000); }
            set { Set("current-resolution", value); }
        }

        public ushort VoltageResolution
        {
            get { return (ushort)GetInt("voltage-resolution", 10); }
            set { Set("voltage-resolution", value); }
        }

        /// <summary>FT3 special options by index (0 mask order, 1 fixation period, 3 synchronization port).</summary>
        public byte[] Options
        {
            get { return GetList("options", "0,0,0,0").Select(v => (byte)v).ToArray(); }
            set { Set("options", string.Join(",", value)); }
        }

        /// <summary>Registers 60098-60351: starting addresses of discretes and measurements, then the id table.</summary>
        public ushort[] ModbusTable
        {
            get { return GetList("modbus-table", "16,304," + DefaultTable).Select(v => (ushort)v).ToArray(); }
            set { Set("modbus-table", string.Join(",", value)); }
        }

        /// <summary>Registers 60011-60013: count, starting address, interval of periodical transmission.</summary>
        public ushort[] Periodical
        {
            get { return GetList("periodical", "0,0,0").Select(v => (ushort)v).ToArray(); }
            set { Set("periodical", string.Join(",", value)); }
        }

        /// <summary>Meter clock minus the computer clock, s.</summary>
        public long ClockOffset
        {
            get { return GetInt("clock-offset", 0); }
            set { Set("clock-offset", value); }
        }

        /// <summary>When the energy counters were last reset (computer clock, UTC ticks).</summary>
        public DateTime EnergyReset
        {
            get { return new DateTime(GetInt("energy-reset", new DateTime(2026, 1, 1).Ticks), DateTimeKind.Utc); }
            set { Set("energy-reset", value.Ticks); }
        }

        /// <summary>Fixed registers of the extended model from 304 (ModbusAddressConfiguration.ExtendedModelDefault).</summary>
        public static ushort[] ExtendedTable()
        {
            var ids = new List<int> { 16, 304 };
            ids.AddRange(DefaultIds().Take(16));
            ids.AddRange(new[]
            {
                0, 1, 2, 3, 4, 5, 88, 18, 19, 20, 89, 21, 22, 23, 91, 6, 7, 8, 9, 10, 11, 12, 13, 14,
                86, 24, 25, 26, 87, 27, 28, 29, 90, 15, 16, 17, 30, 83, 85, 84, 31, 92, 93, 94, 95, 96,
                76, 77, 78, 79, 178, 179, 180, 181,
            });
            ids.AddRange(Enumerable.Repeat(177, 254 - ids.Count));
            return ids.Select(i => (ushort)i).ToArray();
        }

        private static IEnumerable<int> DefaultIds()
        {
            // discretes ТС1-ТС6, then empty ones (id 5)
            var ids = new List<int> { 10, 11, 12, 13, 14, 15 };
            ids.AddRange(Enumerable.Repeat(5, 10));

            // measurements: fast values, power factors, temperature, line and average values, slow values,
            // coefficients and resolutions; the rest empty (id 177)
            ids.AddRange(Enumerable.Range(0, 32));
            ids.AddRange(Enumerable.Range(76, 4));
            ids.Add(81);
            ids.AddRange(Enumerable.Range(83, 14));
            ids.AddRange(Enumerable.Range(104, 45));
            ids.AddRange(Enumerable.Range(160, 4));
            ids.Add(165);
            ids.AddRange(Enumerable.Range(178, 4));
            ids.AddRange(Enumerable.Repeat(177, 252 - ids.Count));
            return ids;
        }

        private string Get(string key, string value)
        {
            string v;
            return values.TryGetValue(key, out v) ? v : value;
        }

        private long GetInt(string key, long value)
        {
            long v;
            return long.TryParse(Get(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : value;
        }

        private long[] GetList(string key, string value)
        {
            return Get(key, value).Split(',').Select(v => long.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        }

        private void Load()
        {
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int i = line.IndexOf('=');
                    if (i > 0)
                    {
                        values[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                    }
                }
            }
        }

        private void Set(string key, object value)
        {
            // another process (the service port) may have written the file meanwhile
            Load();
            values[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value).ToArray());
        }
    }
}
