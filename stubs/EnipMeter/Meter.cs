// Stand-in for the ENIP meter's RS-485 port (an ЭНИП-3 with a real-time clock, of the base model with its Modbus
// address table, or of the extended model with the fixed layout and float registers): answers,
// at its own address, the FT3 and Modbus RTU requests of the configurator (EnipFT3.cs, EnipModbus.cs)
// with measurement values of its own (a steady three-phase load with slight variation over time), and keeps
// what the program writes in the state file (MeterState). It speaks one protocol at a time, telling the
// frames apart (FT3: 05 64 …, 18 bytes; Modbus: 8 bytes with CRC), and switches when the program toggles it.
namespace EnipMeter
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;

    internal sealed class Meter
    {
        private const ushort HardwareId = 13200; // ЭНИП-3
        private const byte ModelBase = 1;
        private const byte ModelExtended = 3;
        private const int FloatRegister = 358;
        private const int FloatRegisterCount = 122;
        private const byte RealTimeClock = 0x80;
        private const byte SoftVersion = 5;
        private const int DataLength = 146;
        private const ushort FirstRegister = 60000;
        private const ushort TableRegister = 60098;
        private const int TableLength = 254;

        /// <summary>FT3 telecontrol bits 0-3 act on these discretes (ТУ1, ТУ2 and the ЭНМВ on/off pair).</summary>
        private static readonly byte[] TelecontrolNumbers = { 1, 2, 4, 5 };

        /// <summary>FT3 data reply: offset in the data → Modbus id of the 16-bit word put there (little endian).</summary>
        private static readonly int[,] DataLayout =
        {
            { 4, 3 }, { 6, 0 }, { 8, 18 }, { 10, 21 }, { 12, 4 }, { 14, 1 }, { 16, 19 }, { 18, 22 },
            { 20, 5 }, { 22, 2 }, { 24, 20 }, { 26, 23 }, { 28, 12 }, { 30, 9 }, { 32, 24 }, { 34, 27 },
            { 36, 13 }, { 38, 10 }, { 40, 25 }, { 42, 28 }, { 44, 14 }, { 46, 11 }, { 48, 26 }, { 50, 29 },
            { 52, 50 }, { 54, 51 }, { 56, 56 }, { 58, 57 }, { 60, 62 }, { 62, 63 }, { 64, 68 }, { 66, 69 },
            { 68, 76 }, { 70, 77 }, { 72, 78 }, { 74, 79 }, { 76, 30 }, { 78, 31 }, { 82, 81 },
            { 86, 74 }, { 88, 72 }, { 90, 73 }, { 92, 97 }, { 94, 98 },
            { 96, 99 }, { 98, 100 }, { 100, 102 }, { 102, 101 },
            { 106, 83 }, { 108, 84 }, { 110, 85 }, { 112, 92 }, { 114, 93 }, { 116, 94 }, { 118, 95 }, { 120, 96 },
            { 122, 6 }, { 124, 7 }, { 126, 8 }, { 128, 15 }, { 130, 16 }, { 132, 17 },
            { 134, 86 }, { 136, 87 }, { 138, 88 }, { 140, 89 }, { 142, 90 }, { 144, 91 },
        };

        /// <summary>Float registers 256, 258 … 354 of the extended model: the id of the quantity each one gives.</summary>
        private static readonly int[] FloatSources =
        {
            0, 1, 2, 3, 4, 5, 88, 18, 19, 20, 89, 21, 22, 23, 91, 6, 7, 8, 9, 10, 11, 12, 13, 14,
            86, 24, 25, 26, 87, 27, 28, 29, 90, 15, 16, 17, 30, 83, 85, 84, 81, 92, 93, 94, 95, 96, 76, 77, 78, 79,
        };

        private static readonly int[] Voltages = { 0, 1, 2, 9, 10, 11, 83, 84, 85, 92, 94, 96 };
        private static readonly int[] Currents = { 3, 4, 5, 12, 13, 14, 93, 95 };

        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1);

        private readonly MeterState state;
        private readonly DateTime started = DateTime.UtcNow;
        private readonly DateTime[] inputHeld = new DateTime[8];
        private Stream output;
        private int pendingAddress = -1;
        private int pendingBaudRate = -1;

        public Meter(MeterState state)
        {
            this.state = state;
        }

        public void Run(Stream input, Stream output)
        {
            this.output = output;
            var frame = new List<byte>();
            var buffer = new byte[1024];
            DateTime last = DateTime.MinValue;
            int n;
            while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                // a pause ends whatever was left of a broken frame
                if ((DateTime.UtcNow - last).TotalMilliseconds > 50)
                {
                    frame.Clear();
                }

                last = DateTime.UtcNow;
                frame.AddRange(buffer.Take(n));
                while (state.Modbus ? TakeModbus(frame) : TakeFT3(frame))
                {
                }
            }
        }

        #region FT3
        private bool TakeFT3(List<byte> frame)
        {
            while (frame.Count >= 2 && (frame[0] != 0x05 || frame[1] != 0x64))
            {
                frame.RemoveAt(0);
            }

            if (frame.Count < 18)
            {
                return false;
            }

            byte[] request = frame.GetRange(0, 18).ToArray();
            if (BitConverter.ToUInt16(request, 16) != Ft3Crc(request, 2, 14))
            {
                frame.RemoveAt(0);
                return true;
            }

            frame.RemoveRange(0, 18);
            if (request[4] == state.Address)
            {
                AnswerFT3(request[6], request.Skip(7).Take(9).ToArray());
            }

            return true;
        }

        private void AnswerFT3(byte command, byte[] p)
        {
            switch (command)
            {
                case 0x08: // описание
                    var description = new byte[10];
                    BitConverter.GetBytes(HardwareId).CopyTo(description, 0);
                    description[2] = state.Extended ? ModelExtended : ModelBase;
                    description[3] = (byte)(RatedValuesType() << 4);
                    description[4] = RealTimeClock;
                    description[5] = SoftVersion;
                    BitConverter.GetBytes(state.SerialNumber).CopyTo(description, 6);
                    ReplyFT3(command, description);
                    break;
                case 0x25: // разрешение по току и напряжению
                    ReplyFT3(command, LittleEndian(state.CurrentResolution, state.VoltageResolution));
                    break;
                case 0x24: // коэффициенты: p0 = 1 — запись
                    if (p[0] == 1)
                    {
                        state.CurrentCoefficient = BitConverter.ToUInt16(p, 1);
                        state.VoltageCoefficient = BitConverter.ToUInt16(p, 3);
                    }

                    ReplyFT3(command, LittleEndian(state.CurrentCoefficient, state.VoltageCoefficient));
                    break;
                case 0x23: // чтение особой функции p1
                    byte[] options = state.Options;
                    ReplyFT3(command, new byte[] { 0, p[1], p[1] < options.Length && p[1] != 2 ? options[p[1]] : (byte)0 });
                    break;
                case 0x22: // запись особой функции p1 = p2; функция 2 — протокол (1 = Modbus)
                    if (p[1] == 2)
                    {
                        state.Modbus = p[2] == 1;
                    }
                    else if (p[1] < 4)
                    {
                        byte[] o = state.Options;
                        o[p[1]] = p[2];
                        state.Options = o;
                    }

                    break;
                case 0x07: // данные
                    var data = new byte[DataLength - 4];
                    for (int i = 0; i < DataLayout.GetLength(0); i++)
                    {
                        BitConverter.GetBytes(Word(DataLayout[i, 1])).CopyTo(data, DataLayout[i, 0] - 4);
                    }

                    ReplyFT3(command, data);
                    break;
                case 0x15: // скорость: код log2(38400 / скорость)
                    state.BaudRate = 38400 >> p[0];
                    break;
                case 0x02: // адрес: p2 — новый
                    state.Address = p[2];
                    break;
                case 0x1A: // дата и время, с от 1970 г.
                    state.ClockOffset = BitConverter.ToUInt32(p, 0) - (long)ComputerTime().TotalSeconds;
                    break;
                case 0x13: // сброс счётчиков энергии
                    state.EnergyReset = DateTime.UtcNow;
                    break;
                case 0x05: // телеуправление: биты p0, время удержания (с) в p1-p4, ключ 9C 39
                    if (p[5] == 0x9C && p[6] == 0x39)
                    {
                        for (int i = 0; i < TelecontrolNumbers.Length; i++)
                        {
                            if ((p[0] & (1 << i)) != 0)
                            {
                                inputHeld[TelecontrolNumbers[i] - 1] = DateTime.UtcNow.AddSeconds(p[i + 1]);
                            }
                        }
                    }

                    break;
            }

            // 0x01 (разрешение записи) не требует ответа
        }

        /// <summary>Reply: 05 64, then L, 0, address, command, payload (at least 14 bytes in all) in 14-byte blocks each followed by its CRC.</summary>
        private void ReplyFT3(byte command, byte[] payload)
        {
            var data = new byte[Math.Max(14, payload.Length + 4)];
            data[0] = (byte)data.Length;
            data[2] = state.Address;
            data[3] = command;
            payload.CopyTo(data, 4);

            var reply = new List<byte> { 0x05, 0x64 };
            for (int i = 0; i < data.Length; i += 14)
            {
                int length = Math.Min(14, data.Length - i);
                reply.AddRange(data.Skip(i).Take(length));
                reply.AddRange(BitConverter.GetBytes(Ft3Crc(data, i, length)));
            }

            Write(reply.ToArray());
        }

        private int RatedValuesType()
        {
            bool oneAmpere = state.CurrentResolution == 200;
            switch (state.VoltageResolution)
            {
                case 10: return oneAmpere ? 1 : 0;
                case 40: return oneAmpere ? 2 : 5;
                default: return oneAmpere ? 2 : 4;
            }
        }

        /// <summary>FT3 CRC as Ied.Protocols.FT3.FT3.Crc computes it (bytes swapped).</summary>
        private static ushort Ft3Crc(byte[] buffer, int start, int length)
        {
            ushort result = 0;
            for (int index = start; index < start + length; index++)
            {
                byte temp = buffer[index];
                for (int bit = 0; bit < 8; bit++)
                {
                    result ^= (ushort)((temp & 0x80) * 0x100);
                    if ((result & 0x8000) != 0)
                    {
                        result = (ushort)((result << 1) | 1);
                        result ^= 0x9EB2;
                    }
                    else
                    {
                        result <<= 1;
                    }

                    temp <<= 1;
                }
            }

            return (ushort)((result << 8) | (result >> 8));
        }
        #endregion

        #region Modbus
        private bool TakeModbus(List<byte> frame)
        {
            if (frame.Count < 8)
            {
                return false;
            }

            byte[] request = frame.GetRange(0, 8).ToArray();
            if (BitConverter.ToUInt16(request, 6) != ModbusCrc(request, 6))
            {
                frame.RemoveAt(0);
                return true;
            }

            frame.RemoveRange(0, 8);
            if (request[0] == state.Address)
            {
                AnswerModbus(request);
            }

            return true;
        }

        private void AnswerModbus(byte[] request)
        {
            byte function = request[1];
            int start = (request[2] << 8) | request[3];
            int value = (request[4] << 8) | request[5];
            ushort[] table = state.Extended ? MeterState.ExtendedTable() : state.ModbusTable;
            var reply = new List<byte> { request[0], function };

            switch (function)
            {
                case 1: // дискреты по таблице, с начального адреса дискретов
                    int first = start - table[0];
                    // A count of zero gets exception 2 here, whereas Modbus RTU answers a coil
                    // count outside 1-2000 with exception 3.
                    if (value < 1 || first < 0 || first + value > 16)
                    {
                        ModbusException(request, 2);
                        return;
                    }

                    var bits = new byte[(value + 7) / 8];
                    for (int i = 0; i < value; i++)
                    {
                        if (Discrete(table[2 + first + i]))
                        {
                            bits[i / 8] |= (byte)(1 << (i % 8));
                        }
                    }

                    reply.Add((byte)bits.Length);
                    reply.AddRange(bits);
                    break;
                case 3:
                    if (value < 1 || value > 125)
                    {
                        ModbusException(request, 3);
                        return;
                    }

                    reply.Add((byte)(value * 2));
                    for (int i = 0; i < value; i++)
                    {
                        int word = ReadRegister(start + i, table);
                        if (word < 0)
                        {
                            ModbusException(request, 2);
                            return;
                        }

                        reply.Add((byte)(word >> 8));
                        reply.Add((byte)word);
                    }

                    break;
                case 5: // телеуправление: FF00 — включить на 1 с
                    int coil = start - table[0];
                    int number = coil >= 0 && coil < 16 ? table[2 + coil] - 9 : 0;
                    if (number < 1 || number > 6)
                    {
                        ModbusException(request, 2);
                        return;
                    }

                    // Any value other than FF00 switches the input off here. Modbus RTU accepts
                    // only FF00 and 0000 for function 5 and answers other values with exception 3.
                    inputHeld[number - 1] = value == 0xFF00 ? DateTime.UtcNow.AddSeconds(1) : DateTime.MinValue;
                    reply.AddRange(request.Skip(2).Take(4));
                    break;
                case 6:
                    if (!WriteRegister(start, (ushort)value, table))
                    {
                        ModbusException(request, 2);
                        return;
                    }

                    reply.AddRange(request.Skip(2).Take(4));
                    break;
                default:
                    ModbusException(request, 1);
                    return;
            }

            WriteModbus(reply);
            if (function == 6 && start == FirstRegister + 2 && value == 0)
            {
                state.Modbus = false;
            }
        }

        /// <summary>Registers 60000-60013 (settings), 60098-60351 (address table), the measurements by id; -1 if none.</summary>
        private int ReadRegister(int address, ushort[] table)
        {
            if (state.Extended && address >= FloatRegister && address < FloatRegister + FloatRegisterCount)
            {
                return FloatWord(address - FloatRegister);
            }

            if (address >= TableRegister && address < TableRegister + TableLength)
            {
                return state.Extended ? -1 : table[address - TableRegister];
            }

            if (address >= table[1] && address < table[1] + TableLength - 18)
            {
                return Word(table[18 + address - table[1]]);
            }

            ushort[] periodical = state.Periodical;
            switch (address - FirstRegister)
            {
                case 0: return (int)Math.Round(Math.Log(38400.0 / state.BaudRate, 2));
                case 1: return state.Address;
                case 2: return 1;
                case 3:
                case 4:
                case 5:
                case 6: return 0;
                case 7: return state.CurrentCoefficient;
                case 8: return state.VoltageCoefficient;
                case 9: return state.CurrentResolution;
                case 10: return state.VoltageResolution;
                case 11:
                case 12:
                case 13: return periodical[address - FirstRegister - 11];
                default: return -1;
            }
        }

        /// <summary>Writes a register; address and baud rate take effect on restart (60006 = 55AA).</summary>
        private bool WriteRegister(int address, ushort value, ushort[] table)
        {
            if (address >= TableRegister && address < TableRegister + TableLength && !state.Extended)
            {
                table[address - TableRegister] = value;
                state.ModbusTable = table;
                return true;
            }

            switch (address - FirstRegister)
            {
                case 0:
                    pendingBaudRate = 38400 >> value;
                    return true;
                case 1:
                    pendingAddress = value;
                    return true;
                case 2: // 0 — FT3, после ответа
                    return true;
                case 6:
                    if (value == 0x55AA)
                    {
                        if (pendingAddress > 0)
                        {
                            state.Address = (byte)pendingAddress;
                        }

                        if (pendingBaudRate > 0)
                        {
                            state.BaudRate = pendingBaudRate;
                        }

                        pendingAddress = pendingBaudRate = -1;
                    }

                    return true;
                case 7:
                    state.CurrentCoefficient = value;
                    return true;
                case 8:
                    state.VoltageCoefficient = value;
                    return true;
                case 9:
                    state.CurrentResolution = value;
                    return true;
                case 10:
                    state.VoltageResolution = value;
                    return true;
                case 11:
                case 12:
                case 13:
                    ushort[] periodical = state.Periodical;
                    periodical[address - FirstRegister - 11] = value;
                    state.Periodical = periodical;
                    return true;
                default:
                    return false;
            }
        }

        private void ModbusException(byte[] request, byte code)
        {
            WriteModbus(new List<byte> { request[0], (byte)(request[1] | 0x80), code });
        }

        private void WriteModbus(List<byte> reply)
        {
            byte[] bytes = reply.ToArray();
            reply.AddRange(BitConverter.GetBytes(ModbusCrc(bytes, bytes.Length)));
            Write(reply.ToArray());
        }

        private static ushort ModbusCrc(byte[] buffer, int length)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= buffer[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
                }
            }

            return (ushort)crc;
        }
        #endregion

        #region Measurements
        /// <summary>
        /// The 16-bit word of a measurement register by its Modbus id (ModbusMeasurementRegister): raw values, the
        /// program scales them (0.01 V, 0.001 A, 0.1 W, 0.001 Hz, 0.001 for cos, 0.01 °C) and applies the resolution.
        /// </summary>
        private ushort Word(int id)
        {
            if (id >= 104 && id <= 134)
            {
                return Word(id - 104); // усреднённые — как быстрые
            }

            if (id >= 135 && id <= 148)
            {
                return Word(id - 52);
            }

            if (id >= 150 && id <= 157)
            {
                return Word(50 + ((id - 150) / 2 * 6) + ((id - 150) % 2));
            }

            if (id >= 160 && id <= 163)
            {
                return Word(id - 84);
            }

            if (id == 165)
            {
                return Word(81);
            }

            if (id >= 167 && id <= 176)
            {
                return Word(id < 170 ? id - 95 : id - 73);
            }

            double t = (DateTime.UtcNow - started).TotalSeconds;
            int phase = id % 3;
            double u = 5770 * (1 + (0.002 * Math.Sin((0.7 * t) + (2.1 * phase))));
            double i = 4000 * (1 + (0.01 * Math.Sin((0.3 * t) + (1.3 * phase))));
            double cos = 0.87 + (0.005 * Math.Sin(0.2 * t));
            double sin = Math.Sqrt(1 - (cos * cos));
            double s = u * i / 10000; // 0.1 ВА
            double harmonic = 0.998 * 0.99;
            double hours = (DateTime.UtcNow - state.EnergyReset).TotalHours;
            uint clock = (uint)(ComputerTime().TotalSeconds + state.ClockOffset);

            switch (id)
            {
                case 0: case 1: case 2: return (ushort)(u * 0.998);
                case 3: case 4: case 5: return (ushort)(i * 0.99);
                case 6: case 7: case 8: return (ushort)(s * harmonic);
                case 9: case 10: case 11: return (ushort)u;
                case 12: case 13: case 14: return (ushort)i;
                case 15: case 16: case 17: return (ushort)s;
                case 18: case 19: case 20: return (ushort)(short)(s * harmonic * cos);
                case 21: case 22: case 23: return (ushort)(short)(s * harmonic * sin);
                case 24: case 25: case 26: return (ushort)(short)(s * cos);
                case 27: case 28: case 29: return (ushort)(short)(s * sin);
                case 30: return (ushort)(50000 + (20 * Math.Sin(0.05 * t)));
                case 31: return Inputs();
                case 50: case 51: return Half((uint)(3 * 2008 * hours), id - 50); // активная, приём
                case 62: case 63: return Half((uint)(3 * 1131 * hours), id - 62); // реактивная, индуктивная
                case 72: case 73: return Half(clock, id - 72);
                case 74: return (ushort)DateTime.Now.Millisecond;
                case 76: case 77: case 78: case 79: return (ushort)(short)(1000 * cos);
                case 81: return (ushort)(2500 + (20 * Math.Sin(0.01 * t)));
                case 83: case 84: case 85: case 96: return (ushort)(u * Math.Sqrt(3));
                case 86: return (ushort)(short)(3 * s * cos);
                case 87: return (ushort)(short)(3 * s * sin);
                case 88: return (ushort)(short)(3 * s * harmonic * cos);
                case 89: return (ushort)(short)(3 * s * harmonic * sin);
                case 90: return (ushort)(short)(3 * s);
                case 91: return (ushort)(short)(3 * s * harmonic);
                case 92: return (ushort)(u * 0.998);
                case 93: return (ushort)(i * 0.99);
                case 94: return (ushort)u;
                case 95: return (ushort)i;
                case 97: case 98: return Half(clock - (clock % 1800), id - 97); // начало получаса
                case 99: return 3 * 2008 / 2;
                case 101: return 3 * 1131 / 2;
                case 178: return state.CurrentCoefficient;
                case 179: return state.VoltageCoefficient;
                case 180: return state.CurrentResolution;
                case 181: return state.VoltageResolution;
                default: return 0; // энергия выдачи и ёмкостная, пустые регистры
            }
        }

        /// <summary>
        /// Extended model, registers from 358: floats (low word first) with the ids 256-354 of
        /// ModbusMeasurementRegister, in the program's units; after them zeros.
        /// </summary>
        private ushort FloatWord(int offset)
        {
            if (offset / 2 >= FloatSources.Length)
            {
                return 0;
            }

            int id = FloatSources[offset / 2];
            double raw = id == 30 || id == 81 || Voltages.Contains(id) || Currents.Contains(id) ? (double)Word(id) : (short)Word(id);
            double ni = Math.Round(state.CurrentResolution / 1000.0, 3);
            double nu = Math.Round(state.VoltageResolution / 10.0, 3);
            double value = Voltages.Contains(id) ? raw * 0.01 * nu
                : Currents.Contains(id) ? raw * 0.001 * ni
                : id == 30 || (id >= 76 && id <= 79) ? raw * 0.001
                : id == 81 ? raw * 0.01
                : raw * 0.1 * ni * nu;
            uint bits = BitConverter.ToUInt32(BitConverter.GetBytes((float)value), 0);
            return Half(bits, offset % 2);
        }

        private static ushort Half(uint value, int high)
        {
            return (ushort)(high == 0 ? value : value >> 16);
        }

        /// <summary>Discrete inputs (bits 0-5 = ТС1-ТС6) held on by telecontrol; outputs (high byte) are off.</summary>
        private ushort Inputs()
        {
            int bits = 0;
            for (int n = 0; n < inputHeld.Length; n++)
            {
                if (inputHeld[n] > DateTime.UtcNow)
                {
                    bits |= 1 << n;
                }
            }

            return (ushort)bits;
        }

        /// <summary>Value of a discrete by its Modbus id (10-15 = ТС1-ТС6).</summary>
        private bool Discrete(int id)
        {
            return id >= 10 && id <= 15 && (Inputs() & (1 << (id - 10))) != 0;
        }

        private static TimeSpan ComputerTime()
        {
            return DateTime.Now - UnixEpoch;
        }
        #endregion

        private static byte[] LittleEndian(ushort first, ushort second)
        {
            return BitConverter.GetBytes(first).Concat(BitConverter.GetBytes(second)).ToArray();
        }

        /// <summary>
        /// Sends at the pace of the meter's line (10 bits a byte at its baud rate), as its UART does: a pty carries
        /// everything at once, and a meter answering at once would drive the program's polling at a rate no line has.
        /// </summary>
        private void Write(byte[] bytes)
        {
            int chunk = Math.Max(1, state.BaudRate / 1000); // 10 ms of the line
            for (int i = 0; i < bytes.Length; i += chunk)
            {
                int n = Math.Min(chunk, bytes.Length - i);
                Thread.Sleep(n * 10000 / state.BaudRate);
                output.Write(bytes, i, n);
                output.Flush();
            }
        }
    }
}
