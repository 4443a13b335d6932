using Ied.Protocols.Iec101;

namespace Ied
{
    /// <summary>
    /// Аргументы события передачи ПДУ 101-го протокола
    /// </summary>
    public class EnipServiceTransportEventArgs : System.EventArgs
    {
        /// <summary>
        /// Пустой аргумент
        /// </summary>
        public static readonly EnipServiceTransportEventArgs Empty = new EnipServiceTransportEventArgs();

        /// <summary>
        /// Оболочка ПДУ
        /// </summary>
        public Asdu Asdu { get; private set; }

        /// <summary>
        /// Создает экземпляр класса
        /// </summary>
        public EnipServiceTransportEventArgs()
        {
        }

        /// <summary>
        /// Создает экземпляр класса
        /// </summary>
        /// <param name="asdu">Оболочка ПДУ</param>
        public EnipServiceTransportEventArgs(Asdu asdu)
        {
            // Asdu is null when built with the parameterless constructor, which includes Empty, so
            // handlers must check it before use.
            Asdu = asdu;
        }
    }
}
