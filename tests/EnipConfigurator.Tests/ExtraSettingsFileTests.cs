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

            ExtraSettings read = new HexIniConverter().ReadHexFile(file);
            File.Delete(file);

            Assert.Equal(new byte[] { 192, 168, 5, 17 }, read.IPAddress1.Value);
            Assert.Equal(17, read.ModbusSettings.Address);
            Assert.Equal(600, read.ModbusSettings.CurrentCoefficient);
            Assert.Equal(EthernetProtocol.Iec104, read.ClientBitSettings[0].Protocol);
            Assert.Equal(EthernetProtocol.Modbus, read.ClientBitSettings[1].Protocol);
            Assert.Equal(EthernetProtocol.Iec61850, read.ClientBitSettings[2].Protocol);
        }
    }
}
