using System;
using System.Collections.ObjectModel;

namespace Ied
{
    /// <summary>
    /// Представляет конфигурацию виртуальных портов прибора учета.
    /// </summary>
    public class EnipServiceConfiguration
    {
        #region Поля
        byte ElementsCount;
        byte PowerType;
        System.Byte SoftVersion;
        System.UInt32 Serial;
        #endregion

        #region Свойства
        /// <summary>
        /// Возвращает текущий коэффициент трансформации по току.
        /// </summary>
        public UInt16 CurrentCoefficient
        {
            get;
            private set;
        }

        /// <summary>
        /// Возвращает текущий коэффициент трансформации по напряжению.
        /// </summary>
        public UInt16 VoltageCoefficient
        {
            get;
            private set;
        }

        /// <summary>
        /// Возвращает текущее разрешение прибора учета.
        /// </summary>
        public EnipResolution Resolution
        {
            get;
            private set;
        }

        /// <summary>
        /// Возвращает список конфигураций порта.
        /// </summary>
        public ReadOnlyCollection<EnipPortConfiguration> Ports
        {
            get;
            private set;
        }
        #endregion

        #region Конструктор
        internal EnipServiceConfiguration()
        {
            CurrentCoefficient = 1000;
            VoltageCoefficient = 1000;
            // A clone is taken because RestoreFromBinaryData writes into Resolution in place, and
            // this must not alter the entry in the Resolutions table.
            Resolution = EnipResolution.Resolutions[0].Clone();
            Ports = new ReadOnlyCollection<EnipPortConfiguration>(new EnipPortConfiguration[] { new EnipPortConfiguration(), new EnipPortConfiguration() });
        }
        #endregion

        #region Методы
        /// <summary>
        /// Восстанавливает конфигурацию из массива байт.
        /// </summary>
        /// <param name="data">Массив данных, из которого восстанавливается конфигурация.</param>
        /// <param name="index">Индекс в массиве данных, с которого начинается конфигурация.</param>
        public void RestoreFromBinaryData(byte[] data, int index)
        {
            // Layout: current coefficient (2 bytes), voltage coefficient (2), resolution (4),
            // serial (4), elements count, power type, software version and one reserved byte (1
            // each), then 4 bytes per port, in BitConverter byte order.
            this.CurrentCoefficient = BitConverter.ToUInt16(data, index);
            index += 2;
            this.VoltageCoefficient = BitConverter.ToUInt16(data, index);
            index += 2;
            this.Resolution.RestoreFromBinaryData(data, index); index += 4;
            this.Serial = BitConverter.ToUInt32(data, index);
            index += 4;
            this.ElementsCount = data[index++];
            this.PowerType = data[index++];
            this.SoftVersion = data[index++];
            // The reserved byte is skipped so that the ports start at offset 16.
            index++;
            // Ports are read in collection order, the same order GetBytes writes them.
            foreach (var item in Ports)
            {
                item.RestoreFromBinaryData(data, index);
                index += 4;
            }
        }

        /// <summary>
        /// Возвращает массив байт, представляющий текущую конфигурацию.
        /// </summary>
        /// <returns>Массив байт, содержащий конфигурацию.</returns>
        public Byte[] GetBytes()
        {
            // 24 = 16 header bytes + 2 ports × 4 bytes; the constructor always creates exactly two
            // ports.
            Byte[] data = new Byte[24];
            int index = 0;
            BitConverter.GetBytes(CurrentCoefficient).CopyTo(data, index);
            index += 2;
            BitConverter.GetBytes(VoltageCoefficient).CopyTo(data, index);
            index += 2;
            Resolution.GetBytes().CopyTo(data, index);
            // Serial, elements count, power type and software version are read by
            // RestoreFromBinaryData but not written here, so bytes 8–15 stay zero.
            index += 4;
            // Пропускаем серийный номер
            index += 4;
            // Пропускаем количество элементов
            // Пропускаем номер типа питания
            // Пропускаем программную версию
            // Пропускаем зарезервированный байт
            index++;
            index++;
            index++;
            index++;
            foreach (EnipPortConfiguration cfg in Ports)
            {
                cfg.GetBytes().CopyTo(data, index);
                index += 4;
            }
            return data;
        }
        #endregion
    }
}
