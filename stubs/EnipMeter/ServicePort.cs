// Стоит вместо сервисного порта прибора ЭНИП, с которым программа работает через EnipService:
// RS-232/RS-485 в кадрах FT1.2 (режим ft12) и Ethernet по МЭК 104 (режим iec104, через
// socat tcp-listen:2404). Отвечает на сервисные ASDU: ReadInfo/WriteInfo (версия, коэффициенты,
// разрешение, конфигурация портов 1 и 2), ReadConfiguration/WriteConfiguration (строки Intel HEX),
// ClearMemory, ResetController. Записанное хранится в файле <state-file>.service, его читает
// следующее подключение; без файла конфигурация — шестнадцатеричный образ ExtraSettings по умолчанию.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

static class ServicePort
{
    // Причины передачи и подфункции ASDU (Ied.Protocols.Iec101)
    const byte CotActivationConfirm = 7, CotNegativeConfirm = 0x47;
    const ushort ReadConfiguration = 1, WriteConfiguration = 2, ClearMemory = 4, ResetController = 6, ReadInfo = 11, WriteInfo = 12;
    const int AsduControlLength = 9, InfoLength = 24;

    static string file;
    static byte[] info;
    static List<string> hex;

    public static void Run(string mode, Stream input, Stream output, string stateFile)
    {
        file = stateFile + ".service";
        Load();
        if (mode == "iec104")
            RunIec104(input, output);
        else
            RunFt12(input, output);
    }

    static byte[] Read(Stream input, int count)
    {
        var bytes = new byte[count];
        for (int read = 0, n; read < count; read += n)
            if ((n = input.Read(bytes, read, count - read)) <= 0)
                return null;
        return bytes;
    }

    static void Write(Stream output, byte[] bytes)
    {
        output.Write(bytes, 0, bytes.Length);
        output.Flush();
    }

    #region Канальный уровень FT1.2: запрос 68 L L 68 C A ASDU CS 16, подтверждение 10 C A CS 16, опрос 10 4A A CS 16

    static void RunFt12(Stream input, Stream output)
    {
        byte[] answer = null;
        int start;
        while ((start = input.ReadByte()) >= 0)
        {
            if (start == 0x10)
            {
                byte[] frame = Read(input, 4);
                // A real IEC 60870-5-101 secondary station answers a request for which it has no
                // data with the single character E5 or a fixed frame; in this stub such a request
                // gets no answer, and neither the control field nor the address is checked, so any
                // valid fixed-length frame collects the pending answer.
                if (frame == null || frame[3] != 0x16 || frame[2] != (byte)(frame[0] + frame[1]) || answer == null)
                    continue;
                Write(output, Variable(0x08, frame[1], answer));
                answer = null;
            }
            else if (start == 0x68)
            {
                byte[] head = Read(input, 3);
                if (head == null || head[0] != head[1] || head[2] != 0x68)
                    continue;
                byte[] frame = Read(input, head[0] + 2);
                if (frame == null || frame[frame.Length - 1] != 0x16 || frame[frame.Length - 2] != Sum(frame, 0, head[0]) || head[0] < 2 + AsduControlLength)
                    continue;
                answer = Answer(frame.Skip(2).Take(head[0] - 2).ToArray());
                Write(output, new byte[] { 0x10, 0x20, frame[1], (byte)(0x20 + frame[1]), 0x16 });
            }
        }
    }

    static byte[] Variable(byte control, byte address, byte[] asdu)
    {
        var frame = new List<byte> { 0x68, (byte)(asdu.Length + 2), (byte)(asdu.Length + 2), 0x68, control, address };
        frame.AddRange(asdu);
        frame.Add(Sum(frame.ToArray(), 4, asdu.Length + 2));
        frame.Add(0x16);
        return frame.ToArray();
    }

    static byte Sum(byte[] data, int index, int length)
    {
        int sum = 0;
        for (int i = index; i < index + length; i++)
            sum += data[i];
        return (byte)sum;
    }
    #endregion

    #region МЭК 104: APCI 68 L + 4 байта, номера N(S)/N(R) проверяются, при ошибке соединение закрывается

    static void RunIec104(Stream input, Stream output)
    {
        int sent = 0, received = 0, confirmed = 0, start;
        while ((start = input.ReadByte()) >= 0)
        {
            if (start != 0x68)
                continue;   // программа шлет байт 0 после каждого кадра S
            int length = input.ReadByte();
            byte[] apdu = length < 4 ? null : Read(input, length);
            if (apdu == null)
                return;
            if ((apdu[0] & 0x03) == 0x03)
            {
                // U: STARTDT, STOPDT, TESTFR act -> con
                byte command = (byte)(apdu[0] & 0xFC);
                // A real IEC 104 station sends no I-frames before STARTDT or after STOPDT and runs
                // the t1, t2 and t3 timers; this stub confirms STARTDT and STOPDT but answers
                // every I-frame whatever came before, and with no timers it never sends TESTFR or
                // an S-frame on its own.
                if (command == 0x04 || command == 0x10 || command == 0x40)
                    Write(output, new byte[] { 0x68, 4, (byte)((command << 1) | 0x03), 0, 0, 0 });
                continue;
            }
            // N(R) подтверждает кадры до N(R)-1: не раньше уже подтвержденных и не дальше отправленных
            int acknowledged = Number(apdu, 2);
            if (((sent - acknowledged) & 0x7FFF) > ((sent - confirmed) & 0x7FFF))
                return;
            confirmed = acknowledged;
            if ((apdu[0] & 0x01) == 0x01)
                continue;   // S
            if (Number(apdu, 0) != received || length < 4 + AsduControlLength)
                return;     // потерян или повторен кадр I
            received = (received + 1) & 0x7FFF;
            byte[] asdu = Answer(apdu.Skip(4).ToArray());
            var frame = new List<byte> { 0x68, (byte)(4 + asdu.Length), (byte)(sent << 1), (byte)(sent >> 7), (byte)(received << 1), (byte)(received >> 7) };
            frame.AddRange(asdu);
            Write(output, frame.ToArray());
            sent = (sent + 1) & 0x7FFF;
        }
    }

    static int Number(byte[] apdu, int index)
    {
        return (apdu[index] >> 1) | (apdu[index + 1] << 7);
    }
    #endregion

    #region Сервисные ASDU: тип, классификатор, COT, -, адрес станции, -, подфункция (2 байта), -, данные

    static byte[] Answer(byte[] asdu)
    {
        ushort subFunction = BitConverter.ToUInt16(asdu, 6);
        byte[] data = asdu.Skip(AsduControlLength).ToArray();
        byte[] reply = null;
        switch (subFunction)
        {
            case ReadInfo:
                reply = DataBytes().Take(4).Concat(info).ToArray();
                break;
            case WriteInfo:
                if (data.Length == InfoLength)
                {
                    // серийный номер, число элементов, тип питания и версия (байты 8-15) прибор хранит сам
                    Array.Copy(data, 0, info, 0, 8);
                    Array.Copy(data, 16, info, 16, 8);
                    reply = new byte[0];
                }
                break;
            case ReadConfiguration:
                string[] records = hex.Where(l => l.Substring(7, 2) == "00").ToArray();
                int index = data.Length == 2 ? BitConverter.ToUInt16(data, 0) : -1;
                if (index >= 0 && index < records.Length)
                    reply = Encoding.ASCII.GetBytes(records[index]);
                break;
            case WriteConfiguration:
                string line = Encoding.ASCII.GetString(data);
                if (IsHexRecord(line))
                {
                    hex.Add(line);
                    reply = new byte[0];
                }
                break;
            case ClearMemory:
                if (data.Length > 0 && (data[0] & 4) != 0)
                    hex.Clear();
                reply = new byte[0];
                break;
            case ResetController:
                reply = new byte[0];
                break;
        }
        if (reply != null && subFunction != ReadInfo && subFunction != ReadConfiguration)
            Save();

        byte[] answer = asdu.Take(AsduControlLength).Concat(reply ?? new byte[0]).ToArray();
        answer[2] = reply == null ? CotNegativeConfirm : CotActivationConfirm;
        return answer;
    }

    static bool IsHexRecord(string line)
    {
        if (line.Length < 11 || line.Length % 2 == 0 || line[0] != ':')
            return false;
        byte[] bytes;
        try
        {
            bytes = Enumerable.Range(0, line.Length / 2).Select(i => byte.Parse(line.Substring(1 + 2 * i, 2), NumberStyles.HexNumber)).ToArray();
        }
        catch (FormatException)
        {
            return false;
        }
        return bytes.Length == bytes[0] + 5 && Sum(bytes, 0, bytes.Length) == 0;
    }

    // Байты записей данных (тип 00) в порядке следования
    static IEnumerable<byte> DataBytes()
    {
        return hex.Where(l => l.Substring(7, 2) == "00")
            .SelectMany(l => Enumerable.Range(0, Convert.ToInt32(l.Substring(1, 2), 16)).Select(i => Convert.ToByte(l.Substring(9 + 2 * i, 2), 16)))
            .Concat(new byte[4]);
    }
    #endregion

    #region Состояние: строка информационного блока, затем строки hex

    static void Load()
    {
        if (File.Exists(file))
        {
            string[] lines = File.ReadAllLines(file);
            info = Enumerable.Range(0, InfoLength).Select(i => Convert.ToByte(lines[0].Substring(2 * i, 2), 16)).ToArray();
            hex = lines.Skip(1).Where(l => l.Length > 0).ToList();
            return;
        }
        // Коэффициенты 1000/1000, разрешение 5 А (1000) и 57,7 В (10), серийный номер, 3 элемента, тип питания 1,
        // версия 5, порты 1 и 2: адрес 1, скорость 19200 (индекс 1), протокол 0
        info = new byte[] { 0xE8, 0x03, 0xE8, 0x03, 0xE8, 0x03, 10, 0, 0x39, 0x30, 0, 0, 3, 1, 5, 0, 1, 0, 1, 0, 1, 0, 1, 0 };
        hex = DefaultHexLines();
    }

    static void Save()
    {
        File.WriteAllLines(file, new[] { string.Concat(info.Select(b => b.ToString("X2"))) }.Concat(hex));
    }

    // Образ ExtraSettings по умолчанию для версии Monster (EnipTopBoardVersion.KnownVersions[0]),
    // в порядке HexIniConverter.MakeHexLines: версия и дата, адреса, доп. информация, Modbus,
    // биты глобальные и клиентов, 8 клиентов x 246 алгоритмов, апертуры быстрых и усредненных величин, CRC
    static List<string> DefaultHexLines()
    {
        var data = new List<byte>();
        data.AddRange(BitConverter.GetBytes(2012003000));
        data.AddRange(BitConverter.GetBytes(10112010));
        data.AddRange(new byte[] { 172, 17, 0, 73, 172, 17, 0, 74 });
        for (byte i = 1; i <= 8; i++)
            data.AddRange(new byte[] { 172, 17, 0, i });
        data.AddRange(Enumerable.Repeat((byte)1, 8));
        byte[] text = Encoding.ASCII.GetBytes("object xxx, setup at xx.xx.xx");
        text[7] = 0xB9;     // «№» в кодировке 1251
        data.Add((byte)text.Length);
        data.AddRange(text.Concat(new byte[256 - text.Length]));
        data.AddRange(new byte[] { 1, 0, 0, 0x00, 0x4B, 0, 0, 1, 0, 1, 0 });   // адрес 1, 19200, коэффициенты 1
        data.AddRange(new byte[] { 1, 0 });                                     // местное время
        data.AddRange(new byte[2 * 8 + 2]);

        // Блоки адресов: быстрые, усредненные, фиксированные быстрые, фиксированные усредненные
        var addresses = new List<int>();
        foreach (int[] block in new[] { new[] { 0x0000, 16 }, new[] { 0x0200, 50 }, new[] { 0x0400, 8 }, new[] { 0x0600, 49 },
                                        new[] { 0x0800, 16 }, new[] { 0x0A00, 50 }, new[] { 0x0C00, 8 }, new[] { 0x0E00, 49 } })
            addresses.AddRange(Enumerable.Range(block[0] + 1, block[1]));
        for (int client = 0; client < 8; client++)
            foreach (int address in addresses)
            {
                bool energy = (address >> 8) == 0x04 || (address >> 8) == 0x0C;
                byte asdu = (byte)(address <= 0x10 || (address >= 0x0801 && address <= 0x0A00) ? 30
                    : address <= 0x0232 || (address >= 0x0601 && address <= 0x0A32) || address >= 0x0E01 ? 35 : 37);
                int period = address <= 0x0400 || (address >= 0x062E && address <= 0x0800) ? 50
                    : address <= 0x0404 ? 80 : address <= 0x05FF ? 512 : address <= 0x062D ? 100 : 35;
                data.AddRange(BitConverter.GetBytes((ushort)address));
                data.Add(asdu);
                data.Add((byte)(energy ? 0x40 : 0x01));
                data.AddRange(BitConverter.GetBytes((ushort)period));
            }
        for (int client = 0; client < 8; client++)
            foreach (int address in addresses.Where(a => a < 0x0800))
                data.AddRange(new byte[] { 20, 0 });
        data.AddRange(new byte[14124 - 4 - data.Count]);

        ulong crc = 0;
        byte[] words = data.ToArray();
        for (int i = 0; i < words.Length; i += 2)
            crc += BitConverter.ToUInt16(words, i);
        data.AddRange(BitConverter.GetBytes((uint)~crc));

        var lines = new List<string> { ":020000040003F7" };
        for (int i = 0; i < data.Count; i += 16)
        {
            var record = new List<byte> { (byte)Math.Min(16, data.Count - i), (byte)((0x8000 + i) >> 8), (byte)(0x8000 + i), 0 };
            record.AddRange(data.Skip(i).Take(16));
            record.Add((byte)-Sum(record.ToArray(), 0, record.Count));
            lines.Add(":" + string.Concat(record.Select(b => b.ToString("X2"))));
        }
        lines.Add(":0400000500000000F7");
        lines.Add(":00000001FF");
        return lines;
    }
    #endregion
}
