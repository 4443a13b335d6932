/*
 * Round-trips an ExtraSettings object through HexIniConverter in both file formats. Each test
 * fills some fields, writes a temporary file with one converter, reads it back with a new
 * parameterless converter, deletes the file and compares the fields. The hex test also checks a
 * socket whose protocol is never set. The ini test reaches the last of the eight client sockets
 * and one untouched algorithm entry, so values left as they were must survive the trip as well.
 */
using System.IO;
using Ied;
using Ied.ExtraSettings;
using Xunit;

namespace EnipConfigurator.Tests
{
    public class ExtraSettingsFileTests
    {
        // Экспорт доп. настроек в .hex и импорт обратно.
        [Fact]
        public void SettingsExportedAsHexAreImportedBack()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".hex");
            var settings = new ExtraSettings();
            settings.IPAddress1.SetValue("192.168.5.17");
            settings.ModbusSettings.Address = 17;
            settings.ModbusSettings.CurrentCoefficient = 600;
            settings.ClientBitSettings[1].Protocol = EthernetProtocol.Modbus;
            settings.ClientBitSettings[2].Protocol = EthernetProtocol.Iec61850;
            new HexIniConverter(settings).WriteHexFile(file);

            // A new converter built without settings reads the file, so every value asserted below
            // can only have come from the file, not from the object that was written.
            ExtraSettings read = new HexIniConverter().ReadHexFile(file);
            File.Delete(file);

            Assert.Equal(new byte[] { 192, 168, 5, 17 }, read.IPAddress1.Value);
            Assert.Equal(17, read.ModbusSettings.Address);
            Assert.Equal(600, read.ModbusSettings.CurrentCoefficient);
            // Socket 0 is never assigned above, yet it must read back as Iec104.
            Assert.Equal(EthernetProtocol.Iec104, read.ClientBitSettings[0].Protocol);
            Assert.Equal(EthernetProtocol.Modbus, read.ClientBitSettings[1].Protocol);
            Assert.Equal(EthernetProtocol.Iec61850, read.ClientBitSettings[2].Protocol);
        }

        // Экспорт доп. настроек в .ini (все восемь сокетов версии Monster) и импорт обратно.
        [Fact]
        public void SettingsExportedAsIniAreImportedBack()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");
            var settings = new ExtraSettings();
            settings.IPAddress1.SetValue("192.168.5.17");
            settings.ClientIP8.SetValue("10.0.0.8");
            settings.ExtraInfo.Text = "подстанция 7";
            settings.ModbusSettings.Address = 17;
            settings.ModbusSettings.BaudRate = 57600;
            settings.ModbusSettings.CurrentCoefficient = 600;
            settings.ModbusSettings.VoltageCoefficient = 350;
            settings.GlobalBitSettings.EnableEthernetPortReservation.Value = true;
            settings.ClientBitSettings[7].DenyDiscreteControl.Value = true;
            // Index 7 is the eighth client socket; entry 20 is one row of that socket's algorithm
            // table.
            settings.ClientAlgorithmSettings[7][20].Address = 4000;
            settings.ClientAlgorithmSettings[7][20].Aperture.RealValue = 7;
            new HexIniConverter(settings).WriteIniFile(file);

            ExtraSettings read = new HexIniConverter().ReadIniFile(file);
            File.Delete(file);

            Assert.Equal(new byte[] { 192, 168, 5, 17 }, read.IPAddress1.Value);
            Assert.Equal(new byte[] { 10, 0, 0, 8 }, read.ClientIP8.Value);
            Assert.Equal("подстанция 7", read.ExtraInfo.Text);
            Assert.Equal(new[] { 17, 57600, 600, 350 }, new[] { read.ModbusSettings.Address, read.ModbusSettings.BaudRate, read.ModbusSettings.CurrentCoefficient, read.ModbusSettings.VoltageCoefficient });
            Assert.True(read.GlobalBitSettings.EnableEthernetPortReservation.Value);
            Assert.True(read.ClientBitSettings[7].DenyDiscreteControl.Value);
            Assert.Equal(4000, read.ClientAlgorithmSettings[7][20].Address);
            Assert.Equal(7, read.ClientAlgorithmSettings[7][20].Aperture.RealValue);
            // Entry 30 of socket 0 is never changed, so its address must read back equal to
            // whatever the written object held.
            Assert.Equal(settings.ClientAlgorithmSettings[0][30].Address, read.ClientAlgorithmSettings[0][30].Address);
        }
    }
}
