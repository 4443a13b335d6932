/*
 * Converts a configuration between an in-memory ExtraSettings object and two file forms: an Intel
 * HEX image of one fixed-size byte block, and a sectioned INI text. The ExtraSettings constructor
 * flattens the configuration into one ordered setting list plus header markers. WriteIniFile and
 * MakeHexLines/WriteHexFile both walk that same list, so the byte layout and the INI line order
 * stay in step. ReadHexFile/ReadHexLines and ReadIniFile go the other way: they build a fresh
 * ExtraSettings and overwrite the converter's version from the file, but leave the list untouched.
 * The layout depends on the version: the socket count, reserve bytes, and a reordering of discrete
 * points before version Third.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Ied.ExtraSettings
{
    /// <summary>
    /// Thrown when a version number read from a hex or INI file is 0 or -1, or does not map to a
    /// known EnipTopBoardVersion.
    /// </summary>
    public class UnknownExtraSettingsVersionException : Exception
    {
        public UnknownExtraSettingsVersionException()
        {}

        public UnknownExtraSettingsVersionException(string message) : base(message)
        {}
    }

    /// <summary>
    /// One instance holds one layout version and one flattened setting list. Only the ExtraSettings
    /// constructor fills the list, so WriteIniFile and MakeHexLines give configuration content only
    /// on an instance built that way; the other constructors suit the read methods.
    /// </summary>
    public class HexIniConverter
    {
        /// <summary>
        /// Marks a section header or comment line that WriteIniFile prints just before the setting
        /// at Index in the flat list. Several markers may share one index; they print in the order
        /// they were added.
        /// </summary>
        private class IniLine
        {
            private int _index;
            private string _header;

            public int Index { get { return _index; } }

            public string Header { get { return _header; } }

            public IniLine(int index, string header)
            {
                _index = index;
                _header = header;
            }

            public override string ToString()
            {
                return _header;
            }
        }

        /// <summary>
        /// Chooses the byte layout, socket count and checksum form. It is set by the constructors
        /// and overwritten by ReadIniFile and ReadHexLines when they parse a version.
        /// </summary>
        private EnipTopBoardVersion _enipVersion;
        /// <summary>
        /// The order of this list is both the byte order of the hex block and the line order of the
        /// INI file. The constructor argument is only the initial capacity.
        /// </summary>
        private List<IExtraSetting> IExtraSettings = new List<IExtraSetting>(2978);
        /// <summary>
        /// Each marker's Index points into IExtraSettings, taken as the list's Count just before
        /// the setting it precedes is added.
        /// </summary>
        private List<IniLine> IniLines = new List<IniLine>(10);

        /// <summary>
        /// Starts from the first known version with an empty setting list. Writing from such an
        /// instance produces no configuration settings.
        /// </summary>
        public HexIniConverter()
        {
            _enipVersion = EnipTopBoardVersion.KnownVersions[0];
        }

        public HexIniConverter(EnipTopBoardVersion enipVersion)
        {
            _enipVersion = enipVersion;
        }

        /// <summary>
        /// Order matters throughout: every Add here must match the offsets ReadHexLines walks and
        /// the section numbering ReadIniFile expects.
        /// </summary>
        public HexIniConverter(ExtraSettings extraSettings)
        {
            _enipVersion = extraSettings.EnipVersion;

            // SchM120 is tested first, so it gets 2 sockets even if it also orders below Monster.
            // Other versions below Monster get 3. Monster and later use as many sockets as there
            // are algorithm setting groups.
            int sockCount = extraSettings.ClientAlgorithmSettings.Count;
            if (_enipVersion == EnipTopBoardVersion.SchM120)
                sockCount = 2;
            else if (_enipVersion < EnipTopBoardVersion.Monster)
                sockCount = 3;

            IniLines.Add(new IniLine(0, "[Settings]"));

            if (_enipVersion == EnipTopBoardVersion.SchM120)
            {
                // For SchM120 only the first two ASDU address bytes are packed, as a separate
                // 2-byte setting. ReadHexLines reads back sockCount (2) bytes at the same spot.
                IExtraSettings.AddRange(
                    new IExtraSetting[]
                    {
                        extraSettings.IPAddress1,
                        extraSettings.ClientIP1,
                        extraSettings.ClientIP2,
                        new ConnectionSetting("", "", new byte[] { extraSettings.ClientAsduAddresses.Value[0], extraSettings.ClientAsduAddresses.Value[1] })
                    });
            }
            else if (_enipVersion < EnipTopBoardVersion.Monster)
            {
                // Versions below Monster always pack four client IP fields and the full ASDU
                // address block, even though they use only three sockets.
                IExtraSettings.AddRange(
                    new IExtraSetting[]
                    {
                        extraSettings.IPAddress1,
                        extraSettings.ClientIP1,
                        extraSettings.ClientIP2,
                        extraSettings.ClientIP3,
                        extraSettings.ClientIP4,
                        extraSettings.ClientAsduAddresses
                    });
            }
            else
            {
                // Monster and later take their connection data from the ConnectionSettings
                // collection in its own order instead of the named fields.
                foreach (ConnectionSetting conSet in extraSettings.ConnectionSettings)
                    IExtraSettings.Add(conSet);
            }

            IniLines.Add(new IniLine(IExtraSettings.Count, ";Полная длина строки 256 байт"));
            IExtraSettings.Add(extraSettings.ExtraInfo);

            // Version First gets a placeholder after ExtraInfo. ReadHexLines matches it by
            // skipping 6 bytes at the same offset.
            if (_enipVersion == EnipTopBoardVersion.First)
                IExtraSettings.Add(new ConnectionSetting("", "", 6));

            IniLines.Add(new IniLine(IExtraSettings.Count, ";Aдрес модбаса, циклическая передача (0 или 1), линейное напряжение (0 или 1), скорость, коэффициент по напряжению, коэффициент по току"));
            // This writes the converter's version into the caller's object. ReadHexLines likewise
            // sets ModbusSettings.Version before decoding it.
            extraSettings.ModbusSettings.Version = _enipVersion;
            IExtraSettings.Add(extraSettings.ModbusSettings);

            // Bit groups exist only after version First. Each group object is listed, followed by
            // each of its bits. MakeHexLines skips BitSetting entries and WriteIniFile skips
            // BitArraySetting entries, so each output takes one of the two forms.
            if (_enipVersion > EnipTopBoardVersion.First)
            {
                IniLines.Add(new IniLine(IExtraSettings.Count, "[GlobalBitSettings]"));
                IniLines.Add(new IniLine(IExtraSettings.Count, ";Настройка синхронизации"));
                IExtraSettings.Add(extraSettings.GlobalBitSettings);

                foreach (BitSetting bitSet in extraSettings.GlobalBitSettings)
                    IExtraSettings.Add(bitSet);

                // ClientBitSettings must hold at least sockCount groups. Socket section names are
                // 1-based: socket 0 is written as [Socket1BitSettings].
                for (int i = 0; i < sockCount; i++)
                {
                    IniLines.Add(new IniLine(IExtraSettings.Count, string.Format("[Socket{0}BitSettings]", i + 1)));
                    IniLines.Add(new IniLine(IExtraSettings.Count, string.Format(";Запрет синхронизации и телеуправления по сокету {0}", i + 1)));
                    IExtraSettings.Add(extraSettings.ClientBitSettings[i]);

                    foreach (BitSetting bitSet in extraSettings.ClientBitSettings[i])
                        IExtraSettings.Add(bitSet);
                }
            }

            // Monster and later reserve 2 bytes after the socket bit groups. ReadHexLines skips 2
            // bytes at the same point.
            if (_enipVersion >= EnipTopBoardVersion.Monster)
                IExtraSettings.Add(new ConnectionSetting("", "", new byte[2]));

            for (int ind = 0; ind < sockCount; ind++)
            {
                // mType is the next measurement group whose header has not yet been printed for
                // this socket. It restarts at Fast for each socket.
                MeasurementType mType = MeasurementType.Fast;
                IniLines.Add(new IniLine(IExtraSettings.Count, string.Format("[Socket{0}AlgorithmSettings]", ind + 1)));
                if (ind == 0) // Комментарий выводить только в первый раз
                    IniLines.Add(new IniLine(IExtraSettings.Count, ";Наименование измеряемой величины = адрес ТИ (ТС), номер АСДУ, период передачи, команда 100 [5], команда 101 [3]"));

                // i is the index the current algorithm would take if appended. Both Add and Insert
                // grow the list by one, so incrementing i once per algorithm keeps i equal to the
                // list's Count.
                int i = IExtraSettings.Count;
                foreach (AlgorithmSetting algSet in extraSettings.ClientAlgorithmSettings[ind])
                {
                    // A group header appears only when an item's type equals the expected next
                    // type. This relies on the list being grouped Fast, Slow, FixedFast,
                    // FixedSlow. For example, if a socket has no Slow items, mType stays Slow and
                    // no later group header is printed for that socket.
                    if (algSet.MeasurementType == mType)
                    {
                        if (mType == MeasurementType.Fast)
                        {
                            IniLines.Add(new IniLine(IExtraSettings.Count, ";Быстрые измерения"));
                            mType = MeasurementType.Slow;
                        }
                        else if (mType == MeasurementType.Slow)
                        {
                            IniLines.Add(new IniLine(IExtraSettings.Count, ";Усредненные измерения"));
                            mType = MeasurementType.FixedFast;
                        }
                        else if (mType == MeasurementType.FixedFast)
                        {
                            IniLines.Add(new IniLine(IExtraSettings.Count, ";Фиксированные быстрые измерения"));
                            mType = MeasurementType.FixedSlow;
                        }
                        else if (mType == MeasurementType.FixedSlow)
                        {
                            IniLines.Add(new IniLine(IExtraSettings.Count, ";Фиксированные усредненные измерения"));
                            mType = MeasurementType.None;
                        }
                    }

                    // Before version Third, discrete points ТС7 and ТС8 move ahead of ТС1–ТС6. If
                    // ТС1..ТС8 would take slots p..p+7, ТС7 (i = p+6) is inserted at p and ТС8 (i
                    // = p+7) at p+1, giving ТС7, ТС8, ТС1..ТС6. ReadHexLines undoes this by
                    // offsets, which assumes the eight points are consecutive, in this order, and
                    // of equal byte size.
                    if (_enipVersion < EnipTopBoardVersion.Third && algSet.PhysicalMeaning == PhysicalMeaning.Discrete)
                    {
                        switch (algSet.Name)
                        {
                            case "ТС7":
                            case "ТС8":
                                IExtraSettings.Insert(i - 6, algSet); break;
                            default:
                                IExtraSettings.Add(algSet); break;
                        }
                    }
                    else
                        IExtraSettings.Add(algSet);

                    i++;
                }
            }

            for (int ind = 0; ind < sockCount; ind++)
            {
                // Aperture headers track only Fast then Slow. Fixed items have no aperture and no
                // header here.
                MeasurementType mType = MeasurementType.Fast;
                IniLines.Add(new IniLine(IExtraSettings.Count, string.Format("[Socket{0}Aperture]", ind + 1)));

                foreach (AlgorithmSetting algSet in extraSettings.ClientAlgorithmSettings[ind])
                {
                    if (algSet.MeasurementType == mType)
                    {
                        if (mType == MeasurementType.Fast)
                        {
                            IniLines.Add(new IniLine(IExtraSettings.Count, ";Апертура для быстрых измерений"));
                            mType = MeasurementType.Slow;
                        }
                        else if (mType == MeasurementType.Slow)
                        {
                            IniLines.Add(new IniLine(IExtraSettings.Count, ";Апертура для усредненных измерений"));
                            mType = MeasurementType.None;
                        }
                    }
                    // Only non-fixed measurements contribute an aperture. ReadHexLines and
                    // ReadIniFile apply the same rule, so the aperture offsets stay aligned.
                    if ((algSet.MeasurementType & MeasurementType.Fixed) == 0)
                        IExtraSettings.Add(algSet.Aperture);
                }
            }
        }

        public void WriteHexFile(string fileName)
        {
            // The image is built before the file is opened. An exception while packing therefore
            // never creates or truncates the target file.
            string[] hexLines = MakeHexLines();
            StreamWriter sw = null;

            // Opening errors are rethrown as the same exception type with a localized message,
            // without the original as inner exception. DirectoryNotFoundException must stay before
            // IOException, since it derives from it and C# rejects a catch that can never be
            // reached.
            try
            {
                sw = new StreamWriter(fileName);
            }
            catch (DirectoryNotFoundException)
            {
                throw new DirectoryNotFoundException(string.Format("Указанная папка \"{0}\" не найдена", Path.GetDirectoryName(fileName)));
            }
            catch (UnauthorizedAccessException)
            {
                throw new UnauthorizedAccessException(string.Format("Файл {0} используется другим приложением", Path.GetFileName(fileName)));
            }
            catch (IOException)
            {
                throw new IOException(string.Format("Невозможно открыть файл {0} для записи", Path.GetFileName(fileName)));
            }
            catch
            {
                throw new Exception("Возникла ошибка при создании файла");
            }

            // Any write error becomes a general exception, and the writer is closed in every case.
            try
            {
                foreach (string line in hexLines)
                    sw.WriteLine(line);
            }
            catch
            {
                throw new Exception("Возникла ошибка при создании файла");
            }
            finally
            {
                sw.Close();
            }
        }

        /// <summary>
        /// Writes a fixed [Init] and [Common] preamble, then one line per listed setting, with
        /// markers printed before the setting they point at.
        /// </summary>
        public void WriteIniFile(string fileName)
        {
            TextWriter tw = null;

            try
            {
                tw = new StreamWriter(fileName);
            }
            catch (DirectoryNotFoundException)
            {
                throw new DirectoryNotFoundException(string.Format("Указанная папка \"{0}\" не найдена", Path.GetDirectoryName(fileName)));
            }
            catch (UnauthorizedAccessException)
            {
                throw new UnauthorizedAccessException(string.Format("Файл {0} используется другим приложением", Path.GetFileName(fileName)));
            }
            catch (IOException)
            {
                throw new IOException(string.Format("Невозможно открыть файл {0} для записи", Path.GetFileName(fileName)));
            }
            catch
            {
                throw new Exception("Возникла ошибка при создании файла");
            }

            tw.WriteLine("[Init]");
            tw.WriteLine("Address=0xffa000");
            tw.WriteLine();
            tw.WriteLine("[Common]");
            // The L suffix is accepted by ReadIniFile, whose filter drops 'L' and 'S' from numeric
            // values.
            tw.WriteLine("Version={0}L", _enipVersion.Number);
            tw.WriteLine("Date={0}L", _enipVersion.Date);

            for (int i = 0; i < IExtraSettings.Count; i++)
            {
                bool iniLineWritten = false;
                // Every marker is scanned for each setting. A single blank line separates the
                // previous content from the first marker printed at this index.
                foreach (IniLine iniLine in IniLines)
                {
                    if (i == iniLine.Index)
                    {
                        if (!iniLineWritten) tw.WriteLine();
                        tw.WriteLine(iniLine.ToString());
                        iniLineWritten = true;
                    }
                }

                // Bit group objects are skipped here because their bits were listed individually
                // after them. The check covers the type itself and direct subclasses only.
                if (IExtraSettings[i].GetType() != typeof(BitArraySetting)
                    && IExtraSettings[i].GetType().BaseType != typeof(BitArraySetting))
                {
                    // A setting whose INI conversion throws ExtraSettingConvertException is left
                    // out of the file without notice.
                    try
                    {
                        tw.WriteLine(IExtraSettings[i].GetIniString());
                    }
                    catch (ExtraSettingConvertException)
                    {}
                }
            }

            tw.Close();
        }

        /// <summary>
        /// Reads every line into memory, then parses with ReadHexLines. The reader is closed by the
        /// finally block whether reading succeeded or not.
        /// </summary>
        public ExtraSettings ReadHexFile(string fileName)
        {
            List<string> list = new List<string>(350);
            StreamReader sr = null;

            try
            {
                sr = new StreamReader(fileName);
                while (!sr.EndOfStream)
                    list.Add(sr.ReadLine());
            }
            catch (FileNotFoundException)
            {
                throw new FileNotFoundException(string.Format("Указанный файл \"{0}\" не найден", Path.GetFileName(fileName)));
            }
            catch (DirectoryNotFoundException)
            {
                throw new DirectoryNotFoundException(string.Format("Указанная папка \"{0}\" не найдена", Path.GetDirectoryName(fileName)));
            }
            catch (IOException)
            {
                throw new IOException(string.Format("Файл {0} используется другим приложением", Path.GetFileName(fileName)));
            }
            catch
            {
                throw new Exception("Возникла ошибка при открытии файла");
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }

            return ReadHexLines(list.ToArray());
        }

        /// <summary>
        /// Sections are recognized by their position, not their name: [Init] becomes 0, [Common] 1,
        /// [Settings] 2, [GlobalBitSettings] 3, then socket bit, algorithm and aperture sections in
        /// that order. Section titles are kept only for error messages.
        /// </summary>
        public ExtraSettings ReadIniFile(string fileName)
        {
            ExtraSettings es = new ExtraSettings();
            StreamReader sr = null;

            try
            {
                sr = new StreamReader(fileName);
            }
            catch (FileNotFoundException)
            {
                throw new FileNotFoundException(string.Format("Указанный файл \"{0}\" не найден", Path.GetFileName(fileName)));
            }
            catch (DirectoryNotFoundException)
            {
                throw new DirectoryNotFoundException(string.Format("Указанная папка \"{0}\" не найдена", Path.GetDirectoryName(fileName)));
            }
            catch (IOException)
            {
                throw new IOException(string.Format("Файл {0} используется другим приложением", Path.GetFileName(fileName)));
            }
            catch
            {
                throw new Exception("Возникла ошибка при открытии файла");
            }

            // lineNumber is 1-based for messages. sectionNumber starts at -1, so the first header
            // makes it 0. parametrNumber is the position within the current section, and
            // parametrCount is checked against the version's expected total at the end.
            int lineNumber = 0;
            int sectionNumber = -1;
            int parametrNumber = 0;
            int parametrCount = 0;
            // These defaults fit version First, which has no bit sections: algorithm sections are
            // 3 to 5 for three sockets, and apertures start at 6. A later Version line recomputes
            // them.
            int algorithmFirstSectionNumber = 3;
            int apertureFirstSectionNumber = 6;
            string sectionTitle = string.Empty;

            while (!sr.EndOfStream)
            {
                string line = sr.ReadLine();
                lineNumber++;

                // Empty lines and lines starting with ';' are skipped. Any other line that does
                // not start with '[' is parsed as a parameter.
                if (line.Length > 0 && line[0] != ';')
                {
                    if (line[0] == '[')
                    {
                        #region Заголовки разделов
                        sectionTitle = string.Empty;
                        int commentStart = line.IndexOf(';');
                        int squareBracketEnd = line.IndexOf(']');

                        // When the line has no ';', only whitespace may follow ']'. For example,
                        // "[Settings] x" is rejected at the x.
                        if (squareBracketEnd > -1 && squareBracketEnd < line.Length - 1
                            && commentStart == -1)
                        {
                            for (int i = squareBracketEnd + 1; i < line.Length; ++i)
                            {
                                if (!char.IsWhiteSpace(line[i]))
                                {
                                    sr.Close();
                                    throw new FormatException(string.Format("Запрещенный символ \"{0}\" в заголовке раздела (строка: {1}, символ: {2})", line[i], lineNumber, i + 1));
                                }
                            }
                        }

                        // A missing ']' or a ';' before ']' is rejected.
                        if (squareBracketEnd == -1 || commentStart > -1 && commentStart < squareBracketEnd)
                        {
                            sr.Close();
                            throw new FormatException(string.Format("Неверный формат строки заголовка раздела (строка: {0})", lineNumber));
                        }

                        // Only letters, digits and whitespace are allowed inside the brackets.
                        // Error positions are 1-based character numbers.
                        for (int i = 1; i < squareBracketEnd; i++)
                        {
                            if (char.IsLetterOrDigit(line[i]) || char.IsWhiteSpace(line[i]))
                                sectionTitle += line[i];
                            else if (line[i] == ';')
                                break;
                            else
                            {
                                sr.Close();
                                throw new FormatException(string.Format("Запрещенный символ \"{0}\" в заголовке раздела (строка: {1}, символ: {2})", line[i], lineNumber, i + 1));
                            }
                        }
                        // Every header advances the section number, whatever its title, and
                        // restarts the in-section position.
                        sectionNumber++;
                        parametrNumber = 0;
                        #endregion
                    }
                    else // Не строка с заголовком раздела
                    {
                        #region Параметры
                        int commentStart = line.IndexOf(';');
                        int equalsSignNumber = line.IndexOf('=');

                        // A parameter needs '=' with no ';' before it. Lines before the first
                        // header (section -1) pass this check and are then ignored.
                        if (equalsSignNumber == -1 || commentStart > -1 && commentStart < equalsSignNumber)
                        {
                            sr.Close();
                            throw new FormatException(string.Format("Неверный формат строки параметра (строка: {0})", lineNumber));
                        }

                        string parametrHeader = line.Substring(0, equalsSignNumber);
                        string strPar = line.Substring(equalsSignNumber + 1);
                        string parameterValue = string.Empty;

                        // Values in section 0 and the ExtraInfo value are not filtered, so
                        // "Address=0xffa000" in [Init] does not fail on 'x' or 'f'. Elsewhere only
                        // digits and commas are kept: 'L', 'S' and whitespace are dropped, ';'
                        // ends the value, and any other character throws. For example,
                        // "Version=12L" yields "12".
                        if (sectionNumber > 0 && parametrHeader != es.ExtraInfo.IniName)
                        {
                            for (int i = 0; i < strPar.Length; i++)
                            {
                                if (char.IsDigit(strPar[i]) || strPar[i] == ',')
                                    parameterValue += strPar[i];
                                else if (strPar[i] == ';')
                                    break;
                                else if (strPar[i] != 'L' && strPar[i] != 'S' && !char.IsWhiteSpace(strPar[i]))
                                {
                                    sr.Close();
                                    throw new FormatException(string.Format(
                                        "Запрещенный символ \"{0}\" в строке параметра (раздел: \"{1}\", параметр: \"{2}\", строка: {3}, символ: {4})",
                                        strPar[i], sectionTitle, parametrHeader, lineNumber, i + 1 + parametrHeader.Length));
                                }
                            }
                        }

                        if (sectionNumber == 1)
                        {
                            if (parametrHeader == "Version")
                            {
                                // int.Parse throws if the filtered value is empty or contains a
                                // comma. A cast result of null is treated as an unknown version.
                                _enipVersion = (EnipTopBoardVersion)int.Parse(parameterValue);
                                if (_enipVersion == null)
                                {
                                    sr.Close();
                                    throw new UnknownExtraSettingsVersionException("Неизвестная версия конфигурации");
                                }
                                else if (_enipVersion > EnipTopBoardVersion.First)
                                {
                                    // разделы битов сокетов, затем их алгоритмы и апертуры: до версии Monster - по 3 сокета, SchM120 - 2
                                    int sockCount = _enipVersion == EnipTopBoardVersion.SchM120 ? 2 : _enipVersion < EnipTopBoardVersion.Monster ? 3 : es.ClientBitSettings.Count;
                                    // Example: a version with 3 sockets has bit sections 4 to 6,
                                    // algorithm sections 7 to 9, and apertures from 10. SchM120
                                    // has algorithms at 6 and 7, and apertures from 8.
                                    algorithmFirstSectionNumber = 4 + sockCount;
                                    apertureFirstSectionNumber = algorithmFirstSectionNumber + sockCount;
                                }
                            }
                        }

                        else if (sectionNumber > 1)
                        {
                            // Every parameter in sections after [Common] counts toward the total
                            // checked at the end, including empty-named reserve lines.
                            parametrCount++;

                            if (sectionNumber == 2)
                            {
                                // The first ConnectionSettings.Count parameters fill connection
                                // settings in order, whatever their names. After that, ExtraInfo
                                // and Modbus are matched by name, and other lines are counted but
                                // not stored.
                                if (parametrNumber < es.ConnectionSettings.Count)
                                {
                                    try
                                    {
                                        es.ConnectionSettings[parametrNumber++].SetValue(parameterValue);
                                    }
                                    catch (ArgumentException avx)
                                    {
                                        sr.Close();
                                        throw new FormatException(string.Format("Неверный формат параметра {0} (раздел: {1}, строка: {2})", parametrHeader, sectionTitle, lineNumber), avx);
                                    }
                                }
                                else if (parametrHeader == es.ExtraInfo.IniName)
                                    es.ExtraInfo.SetValue(strPar);
                                else if (parametrHeader == es.ModbusSettings.IniName)
                                {
                                    try
                                    {
                                        es.ModbusSettings.SetValue(parameterValue);
                                    }
                                    catch (ArgumentException avx)
                                    {
                                        sr.Close();
                                        throw new FormatException(string.Format("Неверный формат параметра {0} (раздел: {1}, строка: {2})", parametrHeader, sectionTitle, lineNumber), avx);
                                    }
                                }
                            }
                            else if (_enipVersion > EnipTopBoardVersion.First
                                && sectionNumber == 3)
                            {
                                // Global bits are mapped by position, not name. Parameters after
                                // the third are counted but not stored.
                                if (parametrNumber == 0)
                                    es.GlobalBitSettings.UseLocalTime.SetValue(parameterValue);
                                else if (parametrNumber == 1)
                                {
                                    es.GlobalBitSettings.UseLocalTimeSynchronization.SetValue(parameterValue);
                                    // The second global bit parameter is subtracted back out, so
                                    // it does not count toward the expected total.
                                    parametrCount--;
                                }
                                else if (parametrNumber == 2)
                                    es.GlobalBitSettings.EnableEthernetPortReservation.SetValue(parameterValue);
                                parametrNumber++;
                            }
                            else if (_enipVersion > EnipTopBoardVersion.First
                                && sectionNumber < algorithmFirstSectionNumber)
                            {
                                if (parametrHeader.Length == 0) // резерв версии Monster после битов последнего сокета
                                    continue;

                                // Socket bit sections start at section 4, so section 4 maps to
                                // socket 0. More lines than the group has bits throws.
                                if (es.ClientBitSettings[sectionNumber - 4].Length <= parametrNumber)
                                {
                                    sr.Close();
                                    throw new IndexOutOfRangeException(string.Format("Количество параметров в разделе {0} превышает установленное значение", sectionTitle));
                                }

                                es.ClientBitSettings[sectionNumber - 4][parametrNumber++].SetValue(parameterValue);
                            }
                            else if (sectionNumber >= algorithmFirstSectionNumber
                                && sectionNumber < apertureFirstSectionNumber)
                            {
                                // Algorithm lines map to algorithms by position within the
                                // socket's list. Extra lines throw instead of being dropped.
                                if (es.ClientAlgorithmSettings[sectionNumber - algorithmFirstSectionNumber].Length <= parametrNumber)
                                {
                                    sr.Close();
                                    throw new IndexOutOfRangeException(string.Format("Количество параметров в разделе {0} превышает установленное значение", sectionTitle));
                                }

                                try
                                {
                                    es.ClientAlgorithmSettings[sectionNumber - algorithmFirstSectionNumber][parametrNumber++].SetValue(parameterValue);
                                }
                                catch (ArgumentException avx)
                                {
                                    sr.Close();
                                    throw new FormatException(string.Format("Неверный формат параметра {0} (раздел: {1}, строка: {2})", parametrHeader, sectionTitle, lineNumber), avx);
                                }
                            }
                            else if (sectionNumber >= apertureFirstSectionNumber)
                            {
                                // Aperture lines are also mapped by raw position in the algorithm
                                // list, while WriteIniFile writes apertures only for non-fixed
                                // items. The two agree only while the fixed items come after all
                                // the others, as the grouped order assumes.
                                if (es.ClientAlgorithmSettings[sectionNumber - apertureFirstSectionNumber].Length <= parametrNumber)
                                {
                                    sr.Close();
                                    throw new IndexOutOfRangeException(string.Format("Количество параметров в разделе {0} превышает установленное значение", sectionTitle));
                                }

                                es.ClientAlgorithmSettings[sectionNumber - apertureFirstSectionNumber][parametrNumber++].Aperture.SetValue(parameterValue);
                            }
                        }
                        #endregion
                    }
                }
            }

            sr.Close();
            // The total must equal the version's IniParametersCount, which catches files with
            // missing or extra parameters.
            if (parametrCount != _enipVersion.IniParametersCount)
                throw new Exception("Неверное количество параметров в файле конфигурации");

            return es;
        }

        /// <summary>
        /// Packs the version, date and every listed setting into a zero-filled block of
        /// HexFileByteLength bytes. It then writes a checksum into the block's tail and formats the
        /// block as Intel HEX records of up to 16 data bytes.
        /// </summary>
        public string[] MakeHexLines()
        {
            byte lineByteLength = 16;
            ushort addr;
            ulong crc = 0;
            byte[] data = new byte[_enipVersion.HexFileByteLength];
            List<string> hexFileLines = new List<string>(_enipVersion.HexFileLineCount + 3);

            // The data records start at a lower 16-bit address that depends on whether the version
            // is below Monster.
            if (_enipVersion < EnipTopBoardVersion.Monster)
                addr = 0xa000;
            else addr = 0x8000;

            // The version number goes at offset 0 and the date at offset 4. Setting data starts at
            // offset 8, which ReadHexLines also assumes.
            BitConverter.GetBytes(_enipVersion.Number).CopyTo(data, 0);
            BitConverter.GetBytes(_enipVersion.Date).CopyTo(data, 4);

            int index = 8;
            for (int i = 0; i < IExtraSettings.Count; i++)
            {
                // Individual bits are skipped because their group object, listed before them,
                // supplies the bytes. Any exception from a setting is swallowed, and that setting
                // then takes no bytes and does not advance the offset.
                if (IExtraSettings[i].GetType() != typeof(BitSetting)
                    && IExtraSettings[i].GetType().BaseType != typeof(BitSetting))
                {
                    try
                    {
                        IExtraSettings[i].GetBytes().CopyTo(data, index);
                        index += IExtraSettings[i].BytesCount;
                    }
                    catch (ExtraSettingConvertException)
                    {}
                    catch
                    {}
                }
            }

            // Sums the block as little-endian 16-bit words, leaving out the final two bytes.
            for (int i = 0; i < data.Length - 2; i += 2)
            {
                if (i + 1 > data.Length - 2)
                    crc += data[i];
                else crc += BitConverter.ToUInt16(data, i);
            }
            // Carries above 16 bits are folded back in until none remain, and the complement is
            // stored in the last 2 bytes. Example: 0x12345 folds to 0x2345 + 0x1 = 0x2346, which
            // is stored as 0xDCB9.
            if (_enipVersion < EnipTopBoardVersion.Monster)
            {
                while ((crc & 0xffff0000) != 0)
                    crc = (crc & 0x0ffff) + ((crc & 0xffff0000) / 0x10000);
                BitConverter.GetBytes((ushort)~crc).CopyTo(data, data.Length - 2);
            }
            else
            {
                // Monster and later store the complement of the low 32 bits of the sum in the last
                // 4 bytes.
                BitConverter.GetBytes((uint)~crc).CopyTo(data, data.Length - 4);
            }

            // An Intel HEX type 04 extended linear address record comes first. Its value differs
            // between the two layouts.
            if (_enipVersion < EnipTopBoardVersion.Monster)
                hexFileLines.Add(":0200000400FFFB");
            else hexFileLines.Add(":020000040003F7");

            // Each record holds 16 bytes, except the last one, which takes whatever remains.
            for (int i = 0; i < data.Length; i += 0x10)
            {
                if ((data.Length - i) < lineByteLength)
                    lineByteLength = (byte)(data.Length - i);

                byte[] arr = new byte[lineByteLength + 5];
                byte[] buffer = BitConverter.GetBytes(addr);

                // The record layout is byte count, address high byte, address low byte, then
                // record type. The type byte stays 0, meaning a data record. BitConverter output
                // is taken as little-endian here, so buffer[1] is the high byte.
                arr[0] = lineByteLength;
                arr[1] = buffer[1];
                arr[2] = buffer[0];

                for (int index1 = i, index2 = 4; index2 < arr.Length - 1; index2++)
                {
                    arr[index2] = data[index1];
                    index1++;
                }

                // The checksum byte is still 0 at this point, so it does not affect its own sum.
                arr[arr.Length - 1] = MakeCrc(arr);

                string hexLine = ":";

                // Each byte becomes two uppercase hex digits. For example, 0x0A becomes "0A".
                for (int j = 0; j < arr.Length; j++)
                    hexLine += Convert.ToString(arr[j], 16).ToUpper().PadLeft(2, '0');

                hexFileLines.Add(hexLine);
                // The address advances by the bytes just written, so consecutive records are
                // contiguous.
                addr += lineByteLength;
            }

            // Monster and later add a type 05 start linear address record before the end-of-file
            // record.
            if (_enipVersion >= EnipTopBoardVersion.Monster)
                hexFileLines.Add(":0400000500000000F7");

            hexFileLines.Add(":00000001FF");

            return hexFileLines.ToArray();
        }

        /// <summary>
        /// Rebuilds a block from the data records, takes the version from its first four bytes,
        /// then decodes the settings at the same offsets and in the same order that the
        /// ExtraSettings constructor and MakeHexLines lay them out.
        /// </summary>
        public ExtraSettings ReadHexLines(string[] lines)
        {
            ExtraSettings settings = new ExtraSettings();
            byte[] data = null;
            int dataIndex = 0;

            int sockCount = settings.ClientAlgorithmSettings.Count;
            if (_enipVersion == EnipTopBoardVersion.SchM120)
                sockCount = 2;
            else if (_enipVersion < EnipTopBoardVersion.Monster)
                sockCount = 3;

            foreach (string line in lines)
            {
                // Every line must start with ':', so a blank or foreign line stops parsing with a
                // format exception.
                if (line[0] == ':')
                {
                    ushort addr = 0;

                    try
                    {
                        // The byte count is parsed only to confirm it is valid hex. The record
                        // type and the per-record checksum are not examined.
                        byte.Parse(line.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
                        addr = ushort.Parse(line.Substring(3, 4), System.Globalization.NumberStyles.HexNumber);
                    }
                    catch (Exception ex)
                    {
                        throw new InvalidExtraSettingsFileFormatException("Данный файл не соответствует формату hex", ex);
                    }

                    // Records with address 0 are skipped. This covers the type 04, 05 and
                    // end-of-file records that MakeHexLines writes.
                    if (addr != 0)
                    {
                        if (data == null)
                        {
                            // The first data record supplies the first four block bytes, which are
                            // read as the little-endian version number.
                            byte[] numByteArr = new byte[4];
                            for (int index1 = 9, index2 = 0; index1 < line.Length - 3 && index2 < numByteArr.Length; index1 += 2, index2++)
                            {
                                try
                                {
                                    numByteArr[index2] = byte.Parse(line.Substring(index1, 2), System.Globalization.NumberStyles.HexNumber);
                                }
                                catch (Exception ex)
                                {
                                    throw new InvalidExtraSettingsFileFormatException("Данный файл не соответствует формату hex", ex);
                                }
                            }

                            int versionNum = BitConverter.ToInt32(numByteArr, 0);

                            if (versionNum == -1)
                            {
                                throw new UnknownExtraSettingsVersionException("Конфигурация повреждена. Для устранения ошибки следует записать конфигурацию по умолчанию");
                            }
                            if (versionNum == 0)
                            {
                                throw new UnknownExtraSettingsVersionException("В ходе чтения конфигурации возникла ошибка, проверьте исправность подключения и повторите попытку");
                            }

                            // A cast result of null is treated as an unknown version, after 0 and
                            // -1 have already been rejected with their own messages.
                            _enipVersion = (EnipTopBoardVersion)versionNum;

                            if (_enipVersion == null)
                            {
                                throw new UnknownExtraSettingsVersionException(
                                    "В ходе чтения конфигурации возникла ошибка, проверьте исправность подключения и повторите попытку.\nЕсли ошибка повторится, обновите программное обеспечение до последней версии");
                            }

                            data = new byte[_enipVersion.HexFileByteLength];
                        }

                        // Data hex pairs run from character 9 up to the final two checksum
                        // characters. For example, ":02A00000ABCDxx" yields 0xAB and 0xCD. Bytes
                        // beyond the block size are dropped.
                        for (int index = 9; index < line.Length - 3 && dataIndex < data.Length; index += 2)
                        {
                            try
                            {
                                data[dataIndex++] = byte.Parse(line.Substring(index, 2), System.Globalization.NumberStyles.HexNumber);
                            }
                            catch (Exception ex)
                            {
                                throw new InvalidExtraSettingsFileFormatException("Данный файл не соответствует формату hex", ex);
                            }
                        }
                    }
                }
                else
                    throw new InvalidExtraSettingsFileFormatException("Данный файл не соответствует формату hex");
            }
            // A file with no data records, or one that does not fill the whole block, is rejected.
            if (data == null || dataIndex != data.Length)
                throw new InvalidExtraSettingsFileFormatException("Данный файл не соответствует формату hex");

            dataIndex = 8;
            if (_enipVersion == EnipTopBoardVersion.SchM120)
            {
                for (int i = 0; i < settings.IPAddress1.BytesCount; i++)
                    settings.IPAddress1.Value[i] = data[dataIndex++];
                for (int i = 0; i < settings.ClientIP1.BytesCount; i++)
                    settings.ClientIP1.Value[i] = data[dataIndex++];
                for (int i = 0; i < settings.ClientIP2.BytesCount; i++)
                    settings.ClientIP2.Value[i] = data[dataIndex++];
                // SchM120 stores only two ASDU address bytes, matching the 2-byte setting the
                // constructor packs.
                for (int i = 0; i < sockCount; i++)
                    settings.ClientAsduAddresses.Value[i] = data[dataIndex++];
            }
            else if (_enipVersion < EnipTopBoardVersion.Monster)
            {
                for (int i = 0; i < settings.IPAddress1.BytesCount; i++)
                    settings.IPAddress1.Value[i] = data[dataIndex++];
                for (int i = 0; i < settings.ClientIP1.BytesCount; i++)
                    settings.ClientIP1.Value[i] = data[dataIndex++];
                for (int i = 0; i < settings.ClientIP2.BytesCount; i++)
                    settings.ClientIP2.Value[i] = data[dataIndex++];
                for (int i = 0; i < settings.ClientIP3.BytesCount; i++)
                    settings.ClientIP3.Value[i] = data[dataIndex++];
                for (int i = 0; i < settings.ClientIP4.BytesCount; i++)
                    settings.ClientIP4.Value[i] = data[dataIndex++];
                for (int i = 0; i < settings.ClientAsduAddresses.BytesCount; i++)
                    settings.ClientAsduAddresses.Value[i] = data[dataIndex++];
            }
            else
            {
                // Each Monster connection setting gets a fresh array of BytesCount bytes before it
                // is filled.
                foreach (ConnectionSetting cs in settings.ConnectionSettings)
                {
                    cs.Value = new byte[cs.BytesCount];
                    for (int i = 0; i < cs.BytesCount; i++)
                        cs.Value[i] = data[dataIndex++];
                }
            }

            settings.ExtraInfo.SetValue(data, dataIndex);
            dataIndex += settings.ExtraInfo.BytesCount;
            // Skips the version First placeholder that the constructor adds after ExtraInfo.
            if (_enipVersion == EnipTopBoardVersion.First)
                dataIndex += 6;

            settings.ModbusSettings.Version = _enipVersion;
            settings.ModbusSettings.SetValue(data, dataIndex);
            dataIndex += settings.ModbusSettings.BytesCount;

            if (_enipVersion > EnipTopBoardVersion.First)
            {
                settings.GlobalBitSettings.SetValue(data, dataIndex);
                dataIndex += settings.GlobalBitSettings.BytesCount;
                for (int i = 0; i < sockCount; i++)
                {
                    settings.ClientBitSettings[i].SetValue(data, dataIndex);
                    dataIndex += settings.ClientBitSettings[i].BytesCount;
                }
            }

            // Skips the 2 reserve bytes that Monster and later place after the socket bit groups.
            if (_enipVersion >= EnipTopBoardVersion.Monster)
                dataIndex += 2;

            for (int i = 0; i < sockCount; i++)
            {
                for (int j = 0; j < settings.ClientAlgorithmSettings[i].Length; j++)
                {
                    AlgorithmSetting algSet = settings.ClientAlgorithmSettings[i][j];
                    // Reverses the constructor's reordering for versions before Third. If ТС1
                    // would sit at slot p, the stored order is ТС7, ТС8, ТС1..ТС6, so ТС1 is read
                    // from slot p+2 and ТС7 from slot p+6-6 = p. dataIndex still advances one slot
                    // per algorithm.
                    if (_enipVersion < EnipTopBoardVersion.Third && algSet.PhysicalMeaning == PhysicalMeaning.Discrete)
                    {
                        switch (algSet.Name)
                        {
                            case "ТС1":
                            case "ТС2":
                            case "ТС3":
                            case "ТС4":
                            case "ТС5":
                            case "ТС6":
                                algSet.SetValue(data, dataIndex + 2 * algSet.BytesCount);
                                break;
                            case "ТС7":
                            case "ТС8":
                                algSet.SetValue(data, dataIndex - 6 * algSet.BytesCount);
                                break;
                            default:
                                algSet.SetValue(data, dataIndex);
                                break;
                        }
                    }
                    else
                        algSet.SetValue(data, dataIndex);

                    dataIndex += algSet.BytesCount;
                }
            }
            for (int i = 0; i < sockCount; i++)
            {
                // Only non-fixed measurements have an aperture to read. The extra bound stops each
                // socket's loop once dataIndex reaches the block's last byte.
                for (int j = 0; j < settings.ClientAlgorithmSettings[i].Length && dataIndex < data.Length - 1; j++)
                {
                    if ((settings.ClientAlgorithmSettings[i][j].MeasurementType & MeasurementType.Fixed) == 0)
                    {
                        settings.ClientAlgorithmSettings[i][j].Aperture.SetValue(data, dataIndex);
                        dataIndex += settings.ClientAlgorithmSettings[i][j].Aperture.BytesCount;
                    }
                }
            }

            return settings;
        }

        /// <summary>
        /// Intel HEX record checksum: the two's complement of the low byte of the sum of all record
        /// bytes. Example: bytes summing to 0x48 give 0xB8.
        /// </summary>
        private byte MakeCrc(byte[] data)
        {
            byte result = 0;

            for (int i = 0; i < data.Length; i++)
                result = (byte)((result + data[i]) & 0xFF);

            result = (byte)(-result & 0xFF);

            return result;
        }
    }
}
