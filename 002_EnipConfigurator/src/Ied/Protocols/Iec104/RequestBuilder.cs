/*
 * Builds an IEC 104 APDU once, in the constructor. It holds either a bare ACPI for S and U frames,
 * or an I-format ACPI followed by an ASDU.
 */
using Ied.Protocols.Iec101;

namespace Ied.Protocols.Iec104
{
    /// <summary>
    /// Формирует APDU протокола МЭК 104: 0x68, длина, ACPI (4 байта), ASDU.
    /// </summary>
    public class RequestBuilder : IRequestBuilder
    {
        private const byte StartByte = 0x68;

        private byte[] packet;

        public RequestBuilder(Acpi acpi)
        {
            Build(acpi, new byte[0]);
        }

        public RequestBuilder(AcpiFormatI acpi, Asdu asdu)
        {
            Build(acpi, asdu.GetBytes());
        }

        private void Build(Acpi acpi, byte[] asdu)
        {
            packet = new byte[2 + Acpi.Length + asdu.Length];
            packet[0] = StartByte;
            // The length byte counts only the bytes after it, so a bare ACPI gives 4.
            packet[1] = (byte)(Acpi.Length + asdu.Length);
            acpi.GetBytes().CopyTo(packet, 2);
            asdu.CopyTo(packet, 2 + Acpi.Length);
        }

        #region IRequestBuilder Members

        /// <summary>
        /// Every call returns the same array built in the constructor.
        /// </summary>
        public byte[] GetBytes()
        {
            return packet;
        }

        #endregion
    }
}
