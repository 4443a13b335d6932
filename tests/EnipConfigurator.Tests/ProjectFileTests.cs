/*
 * Round-trips a project tree through Serializer to a temporary XML file and checks what comes
 * back. It covers object names and indexes and groups with their ports. It also covers an FT3
 * device with a user resolution and Ethernet port count, and a Modbus device with a changed
 * address table and periodical settings. The device types read back are checked per group, and an
 * empty tree is saved and read as a second case.
 */
using System.IO;
using System.Linq;
using Ied;
using Xunit;

namespace EnipConfigurator.Tests
{
    public class ProjectFileTests
    {
        // Проект сохраняется и открывается тем же Serializer, что и в главном окне.
        [Fact]
        public void SavedProjectOpensWithTheSameTreeAndValues()
        {
            var tree = new ComTree();
            tree.Add(new ComObject("Подстанция 1"));
            var obj = new ComObject("Подстанция 2");
            tree.Add(obj);

            var ft3Group = new ComGroup(obj, "Ввод 1", Protocol.FT3, "COM3");
            obj.Add(ft3Group);
            // After reading, this device is expected as EnipFT3 and the one in the Modbus group as
            // EnipModbus.
            Enip ft3 = Enip.Create(ft3Group, "ЭНИП-1", 19200, 4);
            // A clone of a predefined resolution; after reading it must compare equal with == to
            // Resolutions[3].
            ft3.UserDefinedResolution = EnipResolution.Resolutions[3].Clone();
            ft3.UserDefinedEthernetPorts = 2;
            ft3Group.Add(ft3);

            var modbusGroup = new ComGroup(obj, "Ввод 2", Protocol.Modbus, "COM10");
            obj.Add(modbusGroup);
            Enip modbus = Enip.Create(modbusGroup, "ЭНИП-2", 57600, 17);
            // Cloned so the shared BaseModelDefault is not changed; every field changed below is
            // checked after reading.
            var configuration = ModbusAddressConfiguration.BaseModelDefault.Clone();
            configuration.MoveMeasurementRegister(0, 3);
            configuration.RemoveDiscreteRegister(1);
            configuration.AddMeasurementRegister(ModbusMeasurementRegister.GetById(50));
            configuration.MeasurementsStartingAddress = 1000;
            configuration.DiscretesStartingAddress = 40;
            configuration.Periodical.Enabled = true;
            configuration.Periodical.StartingAddress = 1002;
            configuration.Periodical.Count = 6;
            configuration.Periodical.Interval = 25;
            modbus.ModbusAddressConfiguration = configuration;
            modbusGroup.Add(modbus);

            // A random .xml name in the temp folder; the same path is written again for the empty
            // project.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            Assert.True(Serializer.Serialize(path, tree));
            ComTree read = Serializer.Deserialize<ComTree>(path);
            File.Delete(path);
            // The written tree is disposed before any check, so the assertions go only by what was
            // read from the file.
            tree.Dispose();

            Assert.NotNull(read);
            Assert.Equal(new[] { "Подстанция 1", "Подстанция 2" }, read.Objects.Select(o => o.Name));
            // Indexes are expected to follow position after reading: 0 and 1.
            Assert.Equal(new[] { 0, 1 }, read.Objects.Select(o => o.Index));
            ComObject readObj = read.Objects[1];
            Assert.Equal(new[] { "Ввод 1", "Ввод 2" }, readObj.Groups.Select(g => g.Name));
            Assert.Equal(new[] { "COM3", "COM10" }, readObj.Groups.Select(g => g.PortName));

            var readFt3 = Assert.IsType<EnipFT3>(readObj.Groups[0].Devices.Single());
            Assert.Equal("ЭНИП-1", readFt3.Name);
            Assert.Equal(19200, readFt3.BaudRate);
            Assert.Equal(4, readFt3.Address);
            Assert.True(readFt3.UserDefinedResolution == EnipResolution.Resolutions[3]);
            Assert.Equal(2, readFt3.UserDefinedEthernetPorts);

            var readModbus = Assert.IsType<EnipModbus>(readObj.Groups[1].Devices.Single());
            Assert.Equal(17, readModbus.Address);
            // No user resolution was set on the Modbus device, and none must appear after reading.
            Assert.Null(readModbus.UserDefinedResolution);
            ModbusAddressConfiguration readConfiguration = readModbus.ModbusAddressConfiguration;
            Assert.Equal(configuration.Measurements.Select(m => m.Id), readConfiguration.Measurements.Select(m => m.Id));
            Assert.Equal(configuration.Discretes.Select(d => d.Id), readConfiguration.Discretes.Select(d => d.Id));
            Assert.Equal(1000, readConfiguration.MeasurementsStartingAddress);
            Assert.Equal(40, readConfiguration.DiscretesStartingAddress);
            Assert.True(readConfiguration.Periodical.Enabled);
            // Starting address, count and interval are compared as one array: 1002, 6, 25.
            Assert.Equal(new[] { 1002, 6, 25 }, new int[] { readConfiguration.Periodical.StartingAddress,
                readConfiguration.Periodical.Count, readConfiguration.Periodical.Interval });
            read.Dispose();

            // проект без объектов (всё удалено) тоже открывается
            Assert.True(Serializer.Serialize(path, new ComTree()));
            // The file was deleted above; Serialize has just written it again for the empty tree.
            read = Serializer.Deserialize<ComTree>(path);
            File.Delete(path);
            Assert.NotNull(read);
            Assert.Empty(read.Objects);
        }
    }
}
