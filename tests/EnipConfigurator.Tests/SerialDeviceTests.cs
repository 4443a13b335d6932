/*
 * Runs each device scenario against the MeterFixture stub on its port. A group is opened on that
 * port, devices are added through Add, and each step starts an operation and waits for its event
 * with Wait. Sessions must not overlap: before each new operation Idle waits until the group has
 * closed the port, because a request made while it closes is dropped. Add wires the device events
 * to the group's non-public NextOrDisconnect, which hands the port on at the end of a session.
 */
using System;
using System.Reflection;
using System.Threading;
using Ied;
using Xunit;

namespace EnipConfigurator.Tests
{
    // Работа с прибором по последовательному порту, как её ведёт MainForm: группа на порту, прибор в группе,
    // проверка связи, опрос, таблица адресации Modbus. Прибор — заглушка stubs/EnipMeter на pty (MeterFixture).
    public class SerialDeviceTests
    {
        /// <summary>
        /// Milliseconds, shared by Idle and Wait; a step that takes longer fails its assertion.
        /// </summary>
        private const int Timeout = 15000;

        // Проверка связи по FT3: описание и разрешение прибора прочитаны; прибора с другим адресом нет.
        [Fact]
        public void CheckConnectionFT3ReadsDescriptionAndFailsAtAnotherAddress()
        {
            // The stub answers at address 5 with the given current and voltage resolutions; the
            // description checks below rest on these settings and the stub's defaults.
            using (var meter = new MeterFixture("address=5", "current-resolution=200", "voltage-resolution=40"))
            {
                ComGroup group = NewGroup(Protocol.FT3, meter);
                Enip device = Add(group, 5);
                // Nothing answers at address 6; it shares the group and port with device 5.
                Enip absent = Add(group, 6);
                try
                {
                    Assert.True(Wait(h => device.Connected += h, device.Connect));
                    Assert.True(device.IsConnected);
                    Assert.Equal(100001u, device.Description.SerialNumber);
                    Assert.Equal(5, device.Description.SoftVersion);
                    Assert.True(device.Description.RealTimeClock);
                    Assert.Equal(200, device.Description.Resolution.Current.Value);
                    Assert.Equal(380, device.Description.RatedVoltage);
                    // Without this wait absent.Connect would be dropped and the wait for
                    // ConnectionFailed would time out.
                    Idle(group);

                    // A device that does not answer raises ConnectionFailed instead of Connected;
                    // Add routes that event to NextOrDisconnect too.
                    Assert.True(Wait(h => absent.ConnectionFailed += h, absent.Connect));
                    Assert.False(absent.IsConnected);
                }
                finally
                {
                    group.Dispose();
                }
            }
        }

        // Проверка связи по Modbus: прибор с настраиваемой таблицей адресации (базовая модель).
        [Fact]
        public void CheckConnectionModbusFindsBaseModel()
        {
            using (var meter = new MeterFixture("protocol=Modbus", "address=7"))
            {
                ComGroup group = NewGroup(Protocol.Modbus, meter);
                Enip device = Add(group, 7);
                try
                {
                    Assert.True(Wait(h => device.Connected += h, device.Connect));
                    Assert.True(device.IsConnected);
                    Assert.Equal(EnipModel.Base, device.Description.Model);
                }
                finally
                {
                    group.Dispose();
                }
            }
        }

        // Опрос по Modbus и по Modbus с плавающей точкой (расширенная модель, пункт меню «Значения с плавающей
        // точкой»): получены значения прибора (57,7 В, 4 А, 50 Гц при разрешении 5 А / 100 В). Опрос по FT3 — PollingTests.
        [Theory]
        [InlineData("Modbus", "base")]
        [InlineData("Modbus", "extended")]
        public void PollingReceivesMeterValues(string protocol, string model)
        {
            using (var meter = new MeterFixture("protocol=" + protocol, "model=" + model))
            {
                ComGroup group = NewGroup(protocol == "FT3" ? Protocol.FT3 : Protocol.Modbus, meter);
                Enip device = Add(group, 1);
                try
                {
                    Assert.True(Wait(h => device.Connected += h, device.Connect));
                    Assert.Equal(model == "base" ? EnipModel.Base : EnipModel.Extended, device.Description.Model);
                    // Float values are requested only for the extended model, whose description
                    // the connection check has just read.
                    device.FloatValues = model == "extended";
                    Idle(group);
                    // Polling is started with 100; the wait ends at the first
                    // MeasurementDataReceived, and Disconnect in finally stops it.
                    Assert.True(Wait(h => device.MeasurementDataReceived += h, () => device.StartDataDemand(100)));
                    AssertMeterValues(device.MeasurementData);
                    // температура — последний регистр читаемого блока
                    Assert.InRange((float)device.MeasurementData.Temperature.Value, 24.7f, 25.3f);
                }
                finally
                {
                    device.Disconnect();
                    group.Dispose();
                }
            }
        }

        // Адрес и скорость, применённые к прибору, и смена протокола (как btnApply…_Click и device_ProtocolChanged
        // в MainForm): прибор отвечает по новому адресу и скорости, а после смены — по другому протоколу.
        [Theory]
        [InlineData("FT3")]
        [InlineData("Modbus")]
        public void AddressBaudRateAndProtocolChangesAreApplied(string protocol)
        {
            using (var meter = new MeterFixture("protocol=" + protocol))
            {
                Protocol first = protocol == "FT3" ? Protocol.FT3 : Protocol.Modbus;
                ComGroup group = NewGroup(first, meter);
                Enip device = Add(group, 1);
                try
                {
                    Assert.True(Wait(h => device.Connected += h, device.Connect));
                    Idle(group);
                    // The wait ends at a new Connected event, after which Address must read 9; the
                    // baud rate change below works the same way.
                    Assert.True(Wait(h => device.Connected += h, () => device.SetAddress(9)));
                    Assert.Equal(9, device.Address);
                    Idle(group);
                    Assert.True(Wait(h => device.Connected += h, () => device.SetBaudRate(19200)));
                    Assert.Equal(19200, device.BaudRate);
                    Idle(group);

                    // Once ProtocolChanged fires, the device is removed, the group is switched to
                    // the other protocol and a new device is created with the address and baud
                    // rate applied above; its connection check shows the meter answers over the
                    // new protocol.
                    Assert.True(Wait(h => device.ProtocolChanged += h, device.ToggleProtocol));
                    group.Remove(device);
                    group.Protocol = first == Protocol.FT3 ? Protocol.Modbus : Protocol.FT3;
                    device = Add(group, 9, 19200);
                    Assert.True(Wait(h => device.Connected += h, device.Connect));
                }
                finally
                {
                    group.Dispose();
                }
            }
        }

        // Таблица адресации Modbus, как её читает и пишет ModbusConfigurationDialog: прочитана таблица прибора;
        // записаны изменённая таблица и параметры периодической передачи; после перезапуска прибора читаются
        // записанные, и опрос идёт уже по новой таблице.
        [Fact]
        public void ModbusTableWrittenIsReadBackAndUsedForPolling()
        {
            using (var meter = new MeterFixture("protocol=Modbus"))
            {
                ComGroup group = NewGroup(Protocol.Modbus, meter);
                Enip device = Add(group, 1);
                try
                {
                    Assert.True(Wait(h => device.Connected += h, device.Connect));
                    // The stub's initial table: measurements from 304, discretes from 16, six
                    // discretes, first measurement id 0, periodical transmission off.
                    ModbusAddressConfiguration read = ReadTable(device, group);
                    Assert.Equal(304, read.MeasurementsStartingAddress);
                    Assert.Equal(16, read.DiscretesStartingAddress);
                    Assert.Equal(6, read.Discretes.Count);
                    Assert.Equal(0, read.Measurements[0].Id);
                    Assert.False(read.Periodical.Enabled);

                    ModbusAddressConfiguration changed = read.Clone();
                    changed.MeasurementsStartingAddress = 1000;
                    // Removing the first entry makes the next one, id 1, the first; that id is
                    // checked after the restart.
                    changed.RemoveMeasurementRegister(0);
                    // Start 1000 and end 1009 are read back later as Count 10, both ends included.
                    var periodical = new PeriodicalModbusSettings { StartingAddress = 1000, EndingAddress = 1009 };
                    Idle(group);
                    Assert.True(Wait(h => device.ModbusAddressConfigurationWritten += h, () => device.WriteModbusAddressConfiguration(changed)));
                    // The table is read again right after writing, in the same connection, before
                    // the periodical settings are written.
                    Assert.True(Wait(h => device.ModbusAddressConfigurationReceived += h, device.ReadModbusAddressConfiguration));
                    Assert.True(Wait(h => device.PeriodicalModbusSettingsWritten += h, () => device.WritePeriodicalModbusSettings(periodical)));
                    // This session is closed before the stub restarts; the group and device below
                    // are new objects on the same port name.
                    device.Disconnect();
                    group.Dispose();

                    // After the restart everything the stub returns must come from the settings
                    // written above.
                    meter.Restart();
                    group = NewGroup(Protocol.Modbus, meter);
                    device = Add(group, 1);
                    Assert.True(Wait(h => device.Connected += h, device.Connect));
                    read = ReadTable(device, group);
                    // Whole configuration arrays are compared, so both starting addresses and
                    // every table word must match.
                    Assert.Equal(changed.GetConfigurationDataArray(), read.GetConfigurationDataArray());
                    Assert.Equal(1, read.Measurements[0].Id);
                    Assert.Equal(1000, read.Periodical.StartingAddress);
                    Assert.Equal(10, read.Periodical.Count);

                    Idle(group);
                    // Polling must still give the same meter values with measurements now
                    // addressed from 1000.
                    Assert.True(Wait(h => device.MeasurementDataReceived += h, () => device.StartDataDemand(100)));
                    AssertMeterValues(device.MeasurementData);
                }
                finally
                {
                    device.Disconnect();
                    group.Dispose();
                }
            }
        }

        // Чтение, как в ModbusConfigurationDialog: таблица, параметры периодической передачи, конец сеанса.
        private static ModbusAddressConfiguration ReadTable(Enip device, ComGroup group)
        {
            // The previous session must free the port before the first read is requested.
            Idle(group);
            Assert.True(Wait(h => device.ModbusAddressConfigurationReceived += h, device.ReadModbusAddressConfiguration));
            Assert.True(Wait(h => device.PeriodicalModbusSettingsReceived += h, device.ReadPeriodicalModbusSettings));
            // Disconnect ends the session; the configuration read stays on the device object and
            // is returned from there.
            device.Disconnect();
            return device.ModbusAddressConfiguration;
        }

        private static void AssertMeterValues(MeasurementData data)
        {
            // Tolerances around the stub's values; active power is only bounded to 580-625.
            Assert.InRange((float)data.PhaseAVoltage.Value, 57.3f, 58.1f);
            Assert.InRange((float)data.PhaseCCurrent.Value, 3.9f, 4.1f);
            Assert.InRange((float)data.Frequency.Value, 49.9f, 50.1f);
            Assert.InRange((float)data.ActivePower.Value, 580f, 625f);
        }

        private static ComGroup NewGroup(Protocol protocol, MeterFixture meter)
        {
            // The group gets a parent object and is added to it, as in a project tree.
            var parent = new ComObject("Объект");
            var group = new ComGroup(parent, "Группа", protocol, meter.PortName);
            parent.Add(group);
            return group;
        }

        // Как MainForm.AddDevice и device_Updated: по окончании сеанса порт отдаётся следующему прибору группы
        // (ComGroup.NextOrDisconnect, internal).
        private static Enip Add(ComGroup group, byte address, int baudRate = 9600)
        {
            Enip device = Enip.Create(group, "ЭНИП " + address, baudRate, address);
            // NextOrDisconnect is internal, so it is found by reflection and called with the
            // device that raised the event.
            MethodInfo next = typeof(ComGroup).GetMethod("NextOrDisconnect", BindingFlags.NonPublic | BindingFlags.Instance);
            EventHandler updated = (sender, e) => next.Invoke(group, new object[] { sender });
            // All three end-of-session events pass the port on: Updated after an operation,
            // Connected and ConnectionFailed after a connection check.
            device.Updated += updated;
            device.Connected += updated;
            device.ConnectionFailed += updated;
            group.Add(device);
            return device;
        }

        // Ждёт, пока группа закроет порт после сеанса (ComGroup молча пропускает запрос, пока порт закрывается).
        private static void Idle(ComGroup group)
        {
            Assert.True(SpinWait.SpinUntil(() => !group.PortIsOpen, Timeout));
            // A short extra pause after the port reports closed, before the next request.
            Thread.Sleep(100);
        }

        // Подписывается на событие, запускает работу и ждёт события.
        private static bool Wait(Action<EventHandler> subscribe, Action start)
        {
            // не освобождается: событие может прийти и после ожидания
            var done = new ManualResetEventSlim();
            // Subscribed before starting, so an event raised during start itself is not missed;
            // each call adds one more handler that stays attached.
            subscribe((sender, e) => done.Set());
            start();
            // False on timeout; callers assert on the result.
            return done.Wait(Timeout);
        }
    }
}
