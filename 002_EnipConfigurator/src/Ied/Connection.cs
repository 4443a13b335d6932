using System.Net;

namespace Ied
{
    /// <summary>
    /// Представляет информацию о соединении с устройством
    /// </summary>
    public class Connection
    {
        /// <summary>
        /// Сетевой адрес устройства
        /// </summary>
        public byte Address { get; set; }

        /// <summary>
        /// Скорость обмена в битах в секунду
        /// Используется при подключении через COM порт
        /// </summary>
        public int BaudRate { get; set; }

        /// <summary>
        /// Порт интерфейса Ethernet
        /// Используется при подключении через Ethernet
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Класс интерфейса связи устройства с компьютером
        /// </summary>
        public Protocol Protocol { get; private set; }

        /// <summary>
        /// Объект, представляющий IP адрес интерфейса Ethernet
        /// </summary>
        public IPAddress IPAddress { get; set; }

        /// <summary>
        /// Конструктор соединения через сервер Ethernet
        /// </summary>
        /// <param name="protocol">Класс соединения с устройством</param>
        /// <param name="baudRate">Скорость в бодах (для связи по COM порту)</param>
        /// <param name="address">Адрес устройства в сети</param>
        /// <param name="ipAddress">IP адрес сервера Ethernet</param>
        /// <param name="port">Порт сервера Ethernet</param>
        public Connection(Protocol protocol, int baudRate, byte address, IPAddress ipAddress, int port)
        {
            // Protocol has a private setter, so the constructors are the only place it is
            // assigned. All values are stored as given, including baudRate, which this Ethernet
            // constructor also takes.
            Protocol = protocol;
            BaudRate = baudRate;
            Address = address;
            IPAddress = ipAddress;
            Port = port;
        }

        /// <summary>
        /// Конструктор для соединения через COM порт
        /// </summary>
        /// <param name="protocol">Класс соединения с устройством</param>
        /// <param name="baudRate">Скорость в бодах</param>
        /// <param name="address">Адрес устройства в сети</param>
        public Connection(Protocol protocol, int baudRate, byte address)
        {
            // IPAddress stays null and Port stays 0 with this constructor, so Ethernet-specific
            // code must not assume they are set.
            Protocol = protocol;
            BaudRate = baudRate;
            Address = address;
        }
    }
}
