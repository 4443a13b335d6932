namespace Ied.Protocols.Modbus
{
    /// <summary>
    /// Запрос Modbus RTU: адрес, функция, два 16-битных поля (старший байт первым) и CRC (младший байт первым)
    /// </summary>
    public class RequestBuilder : IRequestBuilder
    {
        private byte[] packet;

        /// <summary>
        /// Запрос функций 1, 3 (чтение) и 6 (запись регистра)
        /// </summary>
        /// <param name="address">Адрес устройства</param>
        /// <param name="function">Код функции</param>
        /// <param name="start">Адрес первого регистра (катушки)</param>
        /// <param name="countOrValue">Количество читаемых регистров (катушек) или записываемое значение</param>
        public RequestBuilder(byte address, byte function, ushort start, ushort countOrValue)
        {
            packet = new byte[8];
            packet[0] = address;
            packet[1] = function;
            packet[2] = (byte)(start >> 8);
            packet[3] = (byte)start;
            packet[4] = (byte)(countOrValue >> 8);
            packet[5] = (byte)countOrValue;

            ushort crc = Modbus.Crc(packet, 0, 6);
            packet[6] = (byte)crc;
            packet[7] = (byte)(crc >> 8);
        }

        /// <summary>
        /// Запрос функции 5: включение катушки (телеуправление)
        /// </summary>
        /// <param name="address">Адрес устройства</param>
        /// <param name="coil">Адрес катушки</param>
        public RequestBuilder(byte address, ushort coil)
            : this(address, 5, coil, 0xFF00)
        {
        }

        public byte[] GetBytes()
        {
            return packet;
        }
    }
}
