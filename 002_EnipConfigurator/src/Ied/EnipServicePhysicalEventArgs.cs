namespace Ied
{
    /// <summary>
    /// Аргументы события физического канала сервисного порта
    /// </summary>
    public class EnipServicePhysicalEventArgs : System.EventArgs
    {
        /// <summary>
        /// Пустой аргумент
        /// </summary>
        public static readonly EnipServicePhysicalEventArgs Empty = new EnipServicePhysicalEventArgs();

        /// <summary>
        /// Принятые данные
        /// </summary>
        public byte[] Data { get; private set; }

        /// <summary>
        /// Создает экземпляр класса
        /// </summary>
        public EnipServicePhysicalEventArgs()
        {
        }

        /// <summary>
        /// Создает экземпляр класса
        /// </summary>
        /// <param name="data">Принятые данные</param>
        public EnipServicePhysicalEventArgs(byte[] data)
        {
            // Stores the caller's array by reference, so changes the caller makes later show up in
            // Data.
            Data = data;
        }
    }
}
