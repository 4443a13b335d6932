/*
 * Checks the Modbus side of the device model without a port: request frames from RequestBuilder,
 * the 254-word configuration array of ModbusAddressConfiguration and its restore, the list rules
 * for moving, copying and removing registers, and how EnipModbus reads the device table. Device
 * exchange is driven by hand. Exchange calls the device's non-public BeforeSend to take the next
 * request and Process to feed it a reply built by Reply. Each Exchange call stands for one
 * request-response turn, so the calls must follow the device's own request order.
 */
using System;
using System.Linq;
using System.Reflection;
using Ied;
using Ied.Protocols.Modbus;
using Xunit;

namespace EnipConfigurator.Tests
{
    public class ModbusTests
    {
        // Кадры запросов с CRC (младший байт первым) - примеры из описания протокола Modbus RTU.
        [Fact]
        public void RequestFramesCarryModbusCrcLowByteFirst()
        {
            // Functions 3 (read) and 6 (write single register) take slave address, function,
            // register and value; the two-argument form builds function 5 with the value 0xFF00 in
            // the frame.
            Assert.Equal(new byte[] { 0x11, 0x03, 0x00, 0x6B, 0x00, 0x03, 0x76, 0x87 }, new RequestBuilder(0x11, 3, 0x006B, 3).GetBytes());
            Assert.Equal(new byte[] { 0x11, 0x06, 0x00, 0x01, 0x00, 0x03, 0x9A, 0x9B }, new RequestBuilder(0x11, 6, 0x0001, 3).GetBytes());
            Assert.Equal(new byte[] { 0x11, 0x05, 0x00, 0xAC, 0xFF, 0x00, 0x4E, 0x8B }, new RequestBuilder(0x11, 0x00AC).GetBytes());
        }

        // Таблица регистров 60100-60351 из массива конфигурации читается обратно в ту же адресацию.
        [Fact]
        public void DeviceTableArrayRestoresTheSameConfiguration()
        {
            // Cloned so the static IndicatorCompatible set stays unchanged by the additions below.
            var configuration = ModbusAddressConfiguration.IndicatorCompatible.Clone();
            configuration.AddMeasurementRegister(ModbusMeasurementRegister.GetById(50)); // два регистра
            configuration.AddMeasurementRegister(ModbusMeasurementRegister.GetById(81));

            // The array holds two starting-address words, discretes then measurements (compare the
            // 24/400 reply in the EnipModbus test), followed by the 252-word table: 2 + 252 = 254.
            ushort[] words = configuration.GetConfigurationDataArray();
            Assert.Equal(254, words.Length);
            Assert.Equal(new ushort[] { 16, 304 }, words.Take(2));

            var restored = new ModbusAddressConfiguration();
            // Only the 252 table words are restored, as big-endian bytes; the two leading address
            // words are not part of the binary data.
            restored.RestoreFromBinaryData(ToBytes(words.Skip(2).ToArray()));

            Assert.Equal(Ids(configuration), Ids(restored));
            Assert.Equal(configuration.Discretes.Select(d => d.Id), restored.Discretes.Select(d => d.Id));

            // копии двухрегистрового измерения сверх 236 слов таблицы: в таблицу идут первые 236 слов
            var copies = new ModbusAddressConfiguration();
            copies.AddMeasurementRegister(ModbusMeasurementRegister.GetById(81));
            copies.AddMeasurementRegister(ModbusMeasurementRegister.GetById(50));
            // Copies of the two-register measurement 50 are added until the list reaches its
            // maximum count, so the list needs more words than the 236-word measurement area
            // holds.
            while (copies.Measurements.Count < ModbusAddressConfiguration.MaximumMeasurementRegistersCount)
                copies.CopyMeasurementRegister(1, 1);
            words = copies.GetConfigurationDataArray();
            Assert.Equal(254, words.Length);
            // The array stays 254 words long; its last two words, table positions 250 and 251,
            // hold 51 and 50, the words that fall at the 236-word limit.
            Assert.Equal(new ushort[] { 51, 50 }, words.Skip(252));
        }

        // Правила перемещения, копирования и удаления, которыми пользуется ModbusConfigurationDialog.
        [Fact]
        public void MoveCopyAndRemoveFollowTheListRules()
        {
            var configuration = ModbusAddressConfiguration.BaseModelDefault.Clone();
            ushort[] before = Ids(configuration);

            // Moving index 0 to index 2 shifts the next two entries up: [a, b, c, d] becomes [b,
            // c, a, d].
            configuration.MoveMeasurementRegister(0, 2);
            Assert.Equal(new[] { before[1], before[2], before[0], before[3] }, Ids(configuration).Take(4));

            // Index 0 now holds before[1]; a destination past the end appends the copy.
            configuration.CopyMeasurementRegister(0, 1000); // за концом списка - в конец
            Assert.Equal(before[1], Ids(configuration).Last());
            configuration.RemoveMeasurementRegister(configuration.Measurements.Count - 1);
            // Removing the appended copy and moving index 2 back to 0 undoes both earlier steps.
            configuration.MoveMeasurementRegister(2, 0);
            Assert.Equal(before, Ids(configuration));

            // Discretes are filled to 16 by copying the first one; the add and the copy after the
            // loop find the list full and leave it at 16.
            for (int i = configuration.Discretes.Count; i < 16; i++)
                configuration.CopyDiscreteRegister(0, 0);
            configuration.AddDiscreteRegister(ModbusDiscreteRegister.Empty); // больше 16 не помещается
            configuration.CopyDiscreteRegister(1, 1);
            Assert.Equal(16, configuration.Discretes.Count);

            configuration.RemoveDiscreteRegister(0);
            Assert.Equal(15, configuration.Discretes.Count);
            // копия независима от конфигурации по умолчанию
            Assert.Equal(before, Ids(ModbusAddressConfiguration.BaseModelDefault));
            Assert.Equal(6, ModbusAddressConfiguration.BaseModelDefault.Discretes.Count);
        }

        // EnipModbus читает начальные адреса и таблицу регистров прибора (три ответа по 84 регистра).
        [Fact]
        public void EnipModbusReadsRegisterTableIntoItsConfiguration()
        {
            // With null as its first argument the device has no group, and it is driven only
            // through Exchange; slave address 7.
            var enip = new EnipModbus(null, "ЭНИП", 19200, 7);
            bool received = false;
            enip.ModbusAddressConfigurationReceived += (s, e) => received = true;

            enip.ReadModbusAddressConfiguration();
            // The first request reads the two starting-address words: slave 7, function 3,
            // register 0xEAC2 (60098, two below the table at 60100), count 2; the reply gives
            // discretes 24 and measurements 400.
            Assert.Equal(new byte[] { 7, 3, 0xEA, 0xC2, 0, 2 }, Exchange(enip, Reply(7, 24, 400)).Take(6));

            // Table image: words 0-15 for discretes, 16-251 for measurements, everything else
            // padded with 177.
            ushort[] table = Enumerable.Repeat((ushort)177, 252).ToArray();
            new ushort[] { 12, 10, 5, 5 }.CopyTo(table, 0);
            new ushort[] { 9, 177, 50, 51, 30, 31, 104 }.CopyTo(table, 16);
            table[16 + 100] = 81;
            // Each turn answers the current request with 84 words and takes the next request:
            // registers 60100, 60184 and 60268, 3 × 84 = 252.
            for (int i = 0; i < 3; i++)
            {
                byte[] request = Exchange(enip, Reply(7, table.Skip(84 * i).Take(84).ToArray()));
                Assert.Equal(new byte[] { 7, 3 }.Concat(ToBytes(new ushort[] { (ushort)(60100 + 84 * i), 84 })), request.Take(6));
            }

            Assert.True(received);
            ModbusAddressConfiguration configuration = enip.ModbusAddressConfiguration;
            Assert.Equal(24, configuration.DiscretesStartingAddress);
            Assert.Equal(400, configuration.MeasurementsStartingAddress);
            Assert.Equal(new ushort[] { 12, 10 }, configuration.Discretes.Select(d => d.Id));
            // Expected are 100 ids: 51 after 50 is not a separate entry, 93 fillers follow, then
            // 81 from table[116]; the fillers after it are not in the list.
            ushort[] expected = new ushort[] { 9, 177, 50, 30, 31, 104 }
                .Concat(Enumerable.Repeat((ushort)177, 93)).Concat(new ushort[] { 81 }).ToArray();
            Assert.Equal(expected, Ids(configuration));
        }

        private static ushort[] Ids(ModbusAddressConfiguration configuration)
        {
            return configuration.Measurements.Select(m => m.Id).ToArray();
        }

        private static byte[] ToBytes(ushort[] words)
        {
            // Big-endian words, as Modbus sends them: 304 becomes 0x01, 0x30.
            return words.SelectMany(w => new[] { (byte)(w >> 8), (byte)w }).ToArray();
        }

        // Ответ на чтение регистров (функция 3).
        private static byte[] Reply(byte address, params ushort[] words)
        {
            // Function-3 response: slave address, function 3, byte count (two words give 4), then
            // the data; the CRC from Modbus.Crc is appended low byte first.
            byte[] data = new byte[] { address, 3, (byte)(words.Length * 2) }.Concat(ToBytes(words)).ToArray();
            ushort crc = Modbus.Crc(data);
            return data.Concat(new[] { (byte)crc, (byte)(crc >> 8) }).ToArray();
        }

        // Отправка текущего запроса прибора и приём ответа - как это делает ComGroup через порт.
        internal static byte[] Exchange(Enip enip, byte[] reply)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // BeforeSend yields the frame the device would send now, and Process then handles the
            // reply as if read from the port; this order mirrors one send and one receive.
            byte[] request = (byte[])typeof(Enip).GetMethod("BeforeSend", flags).Invoke(enip, null);
            typeof(Enip).GetMethod("Process", flags).Invoke(enip, new object[] { reply });
            return request;
        }
    }
}
