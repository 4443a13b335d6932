using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ied;
using Ied.Protocols.FT3;
using Xunit;

namespace EnipConfigurator.Tests
{
    public class FT3Tests
    {
        // Ответ на запрос данных (L = 146) даёт значения, которые главное окно выводит в таблицах.
        [Fact]
        public void DataReplyGivesTheValuesTheMainWindowShows()
        {
            var enip = new EnipFT3(null, "ЭНИП", 38400, 5);
            enip.UserDefinedResolution = EnipResolution.Resolutions[3].Clone(); // 1 А; 220 В

            enip.ReadDateTime(); // запрос данных
            byte[] request = ModbusTests.Exchange(enip, Reply(5, new Dictionary<int, ushort>
            {
                { 28, 5000 },   // ток фазы A
                { 30, 5500 },   // напряжение фазы A
                { 32, 2200 },   // активная мощность фазы A
                { 68, 0xFC18 }, // коэффициент мощности фазы A: -1000
                { 76, 49152 },  // частота: 2457600 / 49152 = 50 Гц
                { 78, 0x0405 }, // ТС1, ТС3 и ТУ1
            }));

            Assert.Equal(new byte[] { 0x05, 0x64, 0, 0, 5, 0, Command.GetData.Code, 0xFF, 0xAC }, request.Take(9));
            MeasurementData data = enip.MeasurementData;
            Assert.Equal(1.0f, (float)data.PhaseACurrent.Value, 4);
            Assert.Equal(220.0f, (float)data.PhaseAVoltage.Value, 3);
            Assert.Equal(176.0f, (float)data.PhaseAActivePower.Value, 3);
            Assert.Equal(-1.0f, (float)data.PhaseAPowerFactor.Value, 4);
            Assert.Equal("50", data.Frequency.DisplayValue);
            Assert.Equal(new bool?[] { true, false, true, false, false, true, false, false, false, false, false, false, false },
                data.Discretes.Select(d => d.Value));
            Assert.Equal("ТС1", data.Discretes[0].Name);
            Assert.Equal("ТУ1", data.Discretes[5].Name);

            // ответ с байтом 0xFF впереди приходит по частям, первая - FF 05 64
            enip.ReadDateTime();
            byte[] reply = new byte[] { 0xFF }.Concat(Reply(5, new Dictionary<int, ushort> { { 28, 2500 } })).ToArray();
            ModbusTests.Exchange(enip, reply.Take(3).ToArray());
            typeof(Enip).GetMethod("Process", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(enip, new object[] { reply.Skip(3).ToArray() });
            Assert.Equal(0.5f, (float)enip.MeasurementData.PhaseACurrent.Value, 4);

            // ещё не прочитанная величина (null) не больше и не меньше прочитанной
            Quantity unread = new MeasurementData().PhaseACurrent;
            Assert.False(unread > data.PhaseACurrent || unread < data.PhaseACurrent);
        }

        // Кадр FT3: 05 64, затем блоки по 14 байт, каждый со своей CRC; Data[2] - адрес прибора.
        private static byte[] Reply(byte address, Dictionary<int, ushort> values)
        {
            byte[] data = new byte[146];
            data[0] = 146;
            data[2] = address;
            data[3] = Command.GetData.Code;
            foreach (var value in values)
                BitConverter.GetBytes(value.Value).CopyTo(data, value.Key);

            var reply = new List<byte> { 0x05, 0x64 };
            for (int i = 0; i < data.Length; i += 14)
            {
                byte[] block = data.Skip(i).Take(14).Concat(new byte[2]).ToArray();
                reply.AddRange(block.Take(block.Length - 2));
                reply.AddRange(BitConverter.GetBytes(FT3.Crc(block, 0, block.Length - 2)));
            }
            return reply.ToArray();
        }
    }
}
