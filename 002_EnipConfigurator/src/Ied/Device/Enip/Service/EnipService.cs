/*
 * Runs service operations on a device over an exchangeable transport, one operation at a time.
 * Each public method sets the current operation, records the expected SubFunction and sends one
 * ASDU. transport_AnswerReceived then either sends the next request of a multi-step operation or
 * ends it with Finish, which raises the matching success event. Connect reads the version and info
 * block, ReadHex requests lines by index until HexLines is full, and WriteHex clears memory,
 * writes each line, then resets the controller. Transport failures go through Fail, which maps the
 * current operation to its error event. ReadHex sizes HexLines from EnipVersion, so it needs a
 * completed Connect first.
 */
namespace Ied
{
    using System;
    using System.IO.Ports;
    using System.Net;
    using System.Text;
    using Ied.Protocols.Iec101;
    using global::UsbHid;

    /// <summary>
    /// Сервисное соединение с ЭНИП: чтение информации о приборе, чтение и запись конфигурации
    /// (строки Intel HEX), запись коэффициентов трансформации и конфигурации портов.
    /// </summary>
    public class EnipService
    {
        #region Поля
        /// <summary>
        /// The operation in progress; while it is None, answers and failures raise no events.
        /// </summary>
        private enum Operation { None, Connect, ReadHex, WriteHex, WriteCoefficients, WriteConfiguration }

        // Длина номера версии в ответе на ReadInfo, за ним следует блок EnipServiceConfiguration
        private const int VersionLength = 4;
        /// <summary>
        /// Size of the info block after the version; an answer shorter than version plus block
        /// keeps the previous Configuration.
        /// </summary>
        private const int ConfigurationLength = 24;

        // Очистка уставок основной группы (см. SubFunction.ClearMemory)
        private const byte ClearSettings = 4;

        private IEnipServiceTransport transport;
        /// <summary>
        /// Defaults to 1 for the serial and USB constructors; only the IP constructor sets it.
        /// </summary>
        private byte stationAddress = 1;
        private Operation operation;
        /// <summary>
        /// SubFunction of the last request; answers with any other SubFunction are dropped.
        /// </summary>
        private SubFunction request;
        /// <summary>
        /// Index of the next hex line to read or write.
        /// </summary>
        private int lineIndex;
        #endregion

        #region События
        public event EventHandler Connected;
        public event EventHandler ConnectionFailed;
        public event EventHandler UnknownVersionEncountered;
        public event EventHandler HexLineReceived;
        public event EventHandler HexDataReceived;
        public event EventHandler CoefficientsWritten;
        public event EventHandler CoefficientsWriteError;
        public event EventHandler MemoryCleared;
        public event EventHandler HexLineWritten;
        public event EventHandler ControllerReset;
        public event EventHandler HexDataWritten;
        public event EventHandler HexDataWriteErrorOccurred;
        public event EventHandler CorruptDataReported;
        public event EventHandler ConfigurationWritten;
        public event EventHandler ConfigurationWriteError;
        #endregion

        #region Свойства
        /// <summary>
        /// Имя порта (адрес прибора для Ethernet).
        /// </summary>
        public string PortName { get; private set; }

        /// <summary>
        /// Версия прибора, прочитанная при подключении.
        /// </summary>
        public EnipTopBoardVersion EnipVersion { get; private set; }

        /// <summary>
        /// Информационный блок прибора, прочитанный при подключении.
        /// </summary>
        public EnipServiceConfiguration Configuration { get; private set; }

        /// <summary>
        /// Строки конфигурации в формате Intel HEX.
        /// </summary>
        public string[] HexLines { get; private set; }
        #endregion

        #region Конструкторы
        /// <summary>
        /// USB and serial both use the FT1.2 transport; Ethernet uses EnipService104.
        /// </summary>
        public EnipService(EnipUsb enipUsb)
            : this(new EnipService101(new EnipServiceUsb(enipUsb)))
        {
            PortName = enipUsb.ToString();
        }

        public EnipService(string portName, int baudRate, Parity parity)
            : this(new EnipService101(new EnipServiceSerial(portName, baudRate, parity)))
        {
            PortName = portName;
        }

        public EnipService(IPAddress ipAddress, byte stationAddress)
            : this(new EnipService104(ipAddress))
        {
            PortName = ipAddress.ToString();
            this.stationAddress = stationAddress;
        }

        /// <summary>
        /// Transport events are wired once here. Connection failure and timeout both go through
        /// Fail with ConnectionFailed as the read error, and a bad frame goes through Fail with
        /// CorruptDataReported. Every confirmation is answered with SendConfirmation, which
        /// requests the device's answer.
        /// </summary>
        private EnipService(IEnipServiceTransport transport)
        {
            this.transport = transport;
            Configuration = new EnipServiceConfiguration();
            HexLines = new string[0];

            transport.Connected += transport_Connected;
            transport.ConnectionFailed += (sender, e) => Fail(ConnectionFailed);
            transport.ResponseTimedOut += (sender, e) => Fail(ConnectionFailed);
            transport.BadConfirmationReceived += (sender, e) => Fail(CorruptDataReported);
            transport.ConfirmationReceived += (sender, e) => transport.SendConfirmation();
            transport.AnswerReceived += transport_AnswerReceived;
        }
        #endregion

        #region Методы
        /// <summary>
        /// Подключается к прибору и читает его версию и информационный блок.
        /// </summary>
        public void Connect()
        {
            // The operation is set before connecting so that transport_Connected knows to follow
            // up with ReadInfo.
            operation = Operation.Connect;
            transport.Connect();
        }

        public void Disconnect()
        {
            // Clearing the operation first means a late answer or failure raises nothing.
            operation = Operation.None;
            transport.Disconnect();
        }

        /// <summary>
        /// Читает конфигурацию построчно в HexLines.
        /// </summary>
        public void ReadHex()
        {
            HexLines = new string[EnipVersion.HexFileLineCount];
            lineIndex = 0;
            operation = Operation.ReadHex;
            Send(SubFunction.ReadConfiguration, BitConverter.GetBytes((ushort)lineIndex));
        }

        /// <summary>
        /// Записывает конфигурацию: очистка памяти, строки, перезагрузка контроллера.
        /// </summary>
        public void WriteHex(string[] hexLines)
        {
            // The caller's array is kept by reference and read by SendNextLine during the write.
            HexLines = hexLines;
            lineIndex = 0;
            operation = Operation.WriteHex;
            Send(SubFunction.ClearMemory, new byte[] { ClearSettings });
        }

        /// <summary>
        /// Записывает коэффициенты трансформации в информационный блок прибора.
        /// </summary>
        public void WriteCoefficients(ushort currentCoefficient, ushort voltageCoefficient)
        {
            // The current info block is serialized and its first four bytes overwritten: bytes 0–1
            // with the current coefficient and bytes 2–3 with the voltage coefficient. The rest of
            // the block is unchanged, and Configuration itself is not updated.
            byte[] data = Configuration.GetBytes();
            BitConverter.GetBytes(currentCoefficient).CopyTo(data, 0);
            BitConverter.GetBytes(voltageCoefficient).CopyTo(data, 2);
            operation = Operation.WriteCoefficients;
            Send(SubFunction.WriteInfo, data);
        }

        /// <summary>
        /// Записывает информационный блок Configuration (конфигурацию портов).
        /// </summary>
        public void WriteConfiguration()
        {
            operation = Operation.WriteConfiguration;
            Send(SubFunction.WriteInfo, Configuration.GetBytes());
        }

        private void Send(SubFunction subFunction, byte[] data)
        {
            // Recorded before sending so the answer can be matched against it.
            request = subFunction;
            transport.Send(new Asdu(stationAddress, COT.Activation, subFunction, data));
        }

        private void SendNextLine()
        {
            // The post-increment sends line i and leaves lineIndex at i+1; once all lines are
            // sent, the controller reset is sent with no data.
            if (lineIndex < HexLines.Length)
                Send(SubFunction.WriteConfiguration, Encoding.ASCII.GetBytes(HexLines[lineIndex++]));
            else
                Send(SubFunction.ResetController, null);
        }

        private void Finish(EventHandler handler)
        {
            operation = Operation.None;
            Raise(handler);
        }

        /// <summary>
        /// readError is raised only for ReadHex; the other operations have fixed error events. The
        /// operation is saved and cleared before raising, so a handler can start a new operation.
        /// </summary>
        private void Fail(EventHandler readError)
        {
            Operation failed = operation;
            operation = Operation.None;
            switch (failed)
            {
                case Operation.Connect:
                    Raise(ConnectionFailed);
                    break;
                case Operation.ReadHex:
                    Raise(readError);
                    break;
                case Operation.WriteHex:
                    Raise(HexDataWriteErrorOccurred);
                    break;
                case Operation.WriteCoefficients:
                    Raise(CoefficientsWriteError);
                    break;
                case Operation.WriteConfiguration:
                    Raise(ConfigurationWriteError);
                    break;
            }
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void transport_Connected(object sender, EnipServiceTransportEventArgs e)
        {
            // Only a Connect operation is followed by the ReadInfo request.
            if (operation == Operation.Connect)
                Send(SubFunction.ReadInfo, null);
        }

        private void transport_AnswerReceived(object sender, EnipServiceTransportEventArgs e)
        {
            Asdu asdu = e.Asdu;
            // Answers outside an operation or for another SubFunction are ignored; a matching
            // answer with any COT other than ActivationConfirm aborts the operation.
            if (operation == Operation.None || asdu.SubFunction != request)
                return;
            if (asdu.COT != COT.ActivationConfirm)
            {
                Fail(CorruptDataReported);
                return;
            }

            switch (request)
            {
                case SubFunction.ReadInfo:
                    // The version is null when the data is missing or shorter than four bytes, and
                    // then the connect ends with UnknownVersionEncountered instead of Connected.
                    EnipVersion = (asdu.Data == null || asdu.Data.Length < VersionLength) ? null : (EnipTopBoardVersion)BitConverter.ToInt32(asdu.Data, 0);
                    if (EnipVersion == null)
                    {
                        Finish(UnknownVersionEncountered);
                        break;
                    }
                    // The info block is restored from offset 4 only when all of it is present.
                    if (asdu.Data.Length >= VersionLength + ConfigurationLength)
                        Configuration.RestoreFromBinaryData(asdu.Data, VersionLength);
                    // HexLines is sized here, so its Length gives the expected line count before
                    // any read.
                    HexLines = new string[EnipVersion.HexFileLineCount];
                    Finish(Connected);
                    break;

                case SubFunction.ReadConfiguration:
                    if (asdu.Data == null)
                    {
                        Fail(CorruptDataReported);
                        break;
                    }
                    HexLines[lineIndex++] = Encoding.ASCII.GetString(asdu.Data);
                    Raise(HexLineReceived);
                    if (lineIndex < HexLines.Length)
                        Send(SubFunction.ReadConfiguration, BitConverter.GetBytes((ushort)lineIndex));
                    else
                        Finish(HexDataReceived);
                    break;

                case SubFunction.ClearMemory:
                    Raise(MemoryCleared);
                    SendNextLine();
                    break;

                case SubFunction.WriteConfiguration:
                    Raise(HexLineWritten);
                    SendNextLine();
                    break;

                case SubFunction.ResetController:
                    // ControllerReset is the last step of WriteHex; HexDataWritten then ends the
                    // operation.
                    Raise(ControllerReset);
                    Finish(HexDataWritten);
                    break;

                case SubFunction.WriteInfo:
                    // WriteInfo serves two operations; the operation, still set at this point,
                    // picks the success event.
                    Finish(operation == Operation.WriteCoefficients ? CoefficientsWritten : ConfigurationWritten);
                    break;
            }
        }
        #endregion
    }
}
