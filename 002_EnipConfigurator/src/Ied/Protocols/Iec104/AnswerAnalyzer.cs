using Ied.Protocols.Iec101;

namespace Ied.Protocols.Iec104
{
    /// <summary>
    /// Разбирает принятый APDU протокола МЭК 104.
    /// </summary>
    public class AnswerAnalyzer
    {
        private const byte StartByte = 0x68;
        private const int AcpiIndex = 2;
        /// <summary>
        /// The ASDU starts after the start byte, the length byte and the control field. The same
        /// offset is also the shortest APDU that is accepted.
        /// </summary>
        private const int AsduIndex = AcpiIndex + Acpi.Length;

        /// <summary>
        /// Управляющая часть APDU; null, если APDU неверен.
        /// </summary>
        public Acpi Acpi { get; private set; }

        /// <summary>
        /// ASDU кадра формата I; null для кадров S и U.
        /// </summary>
        public Asdu Asdu { get; private set; }

        public AnswerAnalyzer(byte[] apdu)
        {
            // The second byte must equal the count of bytes after it. For example, a 6-byte S
            // frame with its 4-byte control field must carry 4. A null array throws here.
            if (apdu.Length < AsduIndex || apdu[0] != StartByte || apdu[1] != apdu.Length - AcpiIndex)
                return;

            switch (Acpi.GetFormat(apdu, AcpiIndex))
            {
                case AcpiFormat.FormatU:
                    // U and S frames are the control field alone, so any extra byte rejects the
                    // frame.
                    if (apdu.Length == AsduIndex)
                        Acpi = new AcpiFormatU(apdu, AcpiIndex);
                    break;
                case AcpiFormat.FormatS:
                    if (apdu.Length == AsduIndex)
                        Acpi = new AcpiFormatS(apdu, AcpiIndex);
                    break;
                case AcpiFormat.FormatI:
                    if (apdu.Length >= AsduIndex + Asdu.ControlLength)
                    {
                        Acpi = new AcpiFormatI(apdu, AcpiIndex);
                        Asdu = new Asdu(apdu, AsduIndex, apdu.Length - AsduIndex);
                    }
                    break;
            }
        }
    }
}
