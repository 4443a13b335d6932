/*
 * Describes a measured quantity by physical meaning, phase, harmonic, short name, full name and
 * unit, and keeps a catalogue of predefined instances. Constructors either take names from the
 * caller or derive them from the PhysicalMeaningDefinitions and PhaseNames tables through
 * MakePhysicalMeaningDefinition, and all of them end in Initialize, which also looks up the unit.
 * Only Harmonic and ShortName are XML attributes. Setting ShortName searches Definitions for a
 * matching short name and harmonic and copies the name, phase and physical meaning from that
 * entry, so the catalogue also rebuilds a definition from its serialized form. The == operator
 * compares short name and harmonic only.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace IED
{
    /// <summary>
    /// Описание измеряемой величины
    /// </summary>
    public class QuantityDefinition
    {

        /// <summary>
        /// Фаза измеряемой величины
        /// </summary>
        [XmlIgnore]
        public Phase Phase;

        /// <summary>
        /// These backing fields are written only by Initialize and the property setters, and the
        /// ShortName setter may overwrite _name, Phase and _physicalMeaning together from a
        /// catalogue entry.
        /// </summary>
        private PhysicalMeaning _physicalMeaning;

        private Harmonic _harmonic;

        private string _shortName;

        private string _unit;

        private string _name;

        /// <summary>
        /// Indexed by the integer value of PhysicalMeaning, so entry order has to follow that
        /// enum's numbering; MakePhysicalMeaningDefinition, Initialize and the PhysicalMeaning
        /// setter all read it that way. Each entry holds unit, full name and short symbol in that
        /// order, matching the constructor call in MakePhysicalMeaningDefinition. It is declared
        /// above the static QuantityDefinition instances because static fields initialize in
        /// textual order and their constructors already read it.
        /// </summary>
        public static readonly PhysicalMeaningDefinition[] PhysicalMeaningDefinitions = new PhysicalMeaningDefinition[] //множество определений физических величин
        {
            new PhysicalMeaningDefinition(string.Empty, string.Empty, string.Empty),
            new PhysicalMeaningDefinition("Гц", "Частота", "f"),
            new PhysicalMeaningDefinition("A", "Ток", "I"),
            new PhysicalMeaningDefinition("В", "Напряжение", "U"),
            new PhysicalMeaningDefinition("Вт", "Активная мощность", "P"),
            new PhysicalMeaningDefinition("ВАр", "Реактивная мощность", "Q"),
            new PhysicalMeaningDefinition("ВА", "Полная мощность", "S"),
            new PhysicalMeaningDefinition("Вт·ч", "Активная энергия", "Wакт."),
            new PhysicalMeaningDefinition("ВАр·ч", "Реактивная энергия", "Wреакт."),
            new PhysicalMeaningDefinition("ВА·ч", "Полная энергия", "Wполн."),
            new PhysicalMeaningDefinition("°", "Угол", "∠"),
            new PhysicalMeaningDefinition("°C", "Температура", "T"),
            new PhysicalMeaningDefinition(string.Empty, "Коэффициент мощности", string.Empty),
            new PhysicalMeaningDefinition(string.Empty, "Метка времени + мс", string.Empty),
            new PhysicalMeaningDefinition(string.Empty, "Метка времени", string.Empty),
            new PhysicalMeaningDefinition(string.Empty, "Дискретное значение", string.Empty),
        };

        /// <summary>
        /// Indexed by the integer value of Phase, so its order must follow that enum;
        /// MakePhysicalMeaningDefinition reads it only when the phase is not None.
        /// </summary>
        private static readonly string[] PhaseNames = new string[] //имена фаз для составления имен величинам
        {
            string.Empty,
            "A",
            "B",
            "C",
            "AB",
            "AC",
            "BC"
        };

        /// <summary>
        /// Созадет уточненное определение величины, путем добавления информации о фазе
        /// </summary>
        private static PhysicalMeaningDefinition MakePhysicalMeaningDefinition(PhysicalMeaning m, Phase p)
        {
            // Starts from the table entry for the meaning; the table itself is left untouched and
            // a new definition is returned.
            PhysicalMeaningDefinition pd = PhysicalMeaningDefinitions[(int)m];
            StringBuilder sbName = new StringBuilder(pd.Name);
            StringBuilder sbShortName = new StringBuilder(pd.ShortName);
            // With a table entry of "Ток" / "I" and phase name "A", the result is "Ток фазы A" and
            // "Ia", since only the short form is lowercased; a phase name "AB" adds the suffix
            // "ab". With Phase.None both names come back exactly as in the table.
            if (p != Phase.None)
            {
                sbName.Append(" фазы ");
                sbName.Append(PhaseNames[(int)p]);
                sbShortName.Append(PhaseNames[(int)p].ToLower());
            }
            // The unit is carried over unchanged, because the phase never alters it.
            return new PhysicalMeaningDefinition(pd.Unit, sbName.ToString(), sbShortName.ToString());
        }

        /// <summary>
        /// This constructor leaves every field at its default, so name, unit and short name stay
        /// null until Initialize or the ShortName setter runs. XmlSerializer needs a public
        /// parameterless constructor like this to create instances.
        /// </summary>
        public QuantityDefinition()
        {
        }

        public QuantityDefinition(PhysicalMeaning physicalMeaning)
        {
            Harmonic harmonic = Harmonic.None;
            // Constructors without a Harmonic argument pick it from the meaning: Current, Voltage
            // and the three powers get RMS, and everything else gets None.
            if (physicalMeaning == PhysicalMeaning.Current || physicalMeaning == PhysicalMeaning.Voltage ||
                physicalMeaning == PhysicalMeaning.ActivePower || physicalMeaning == PhysicalMeaning.ReactivePower ||
                physicalMeaning == PhysicalMeaning.TotalPower)
            {
                harmonic = Harmonic.RMS;
            }
            // Both names are derived from the table entry alone, with no phase suffix.
            PhysicalMeaningDefinition def = MakePhysicalMeaningDefinition(physicalMeaning, Phase.None);
            Initialize(physicalMeaning, Phase.None, harmonic, def.ShortName, def.Name);
        }

        public QuantityDefinition(PhysicalMeaning physicalMeaning, Phase phase)
        {
            Harmonic harmonic = Harmonic.None;
            if (physicalMeaning == PhysicalMeaning.Current || physicalMeaning == PhysicalMeaning.Voltage ||
                physicalMeaning == PhysicalMeaning.ActivePower || physicalMeaning == PhysicalMeaning.ReactivePower ||
                physicalMeaning == PhysicalMeaning.TotalPower)
            {
                harmonic = Harmonic.RMS;
            }
            // Same harmonic rule as above, with the phase folded into both derived names, so
            // PhaseBVoltage gets the voltage symbol plus "b" and Harmonic.RMS.
            PhysicalMeaningDefinition def = MakePhysicalMeaningDefinition(physicalMeaning, phase);
            Initialize(physicalMeaning, phase, harmonic, def.ShortName, def.Name);
        }

        public QuantityDefinition(PhysicalMeaning physicalMeaning, string shortName, string name)
        {
            Harmonic harmonic = Harmonic.None;
            if (physicalMeaning == PhysicalMeaning.Current || physicalMeaning == PhysicalMeaning.Voltage ||
                physicalMeaning == PhysicalMeaning.ActivePower || physicalMeaning == PhysicalMeaning.ReactivePower ||
                physicalMeaning == PhysicalMeaning.TotalPower)
            {
                harmonic = Harmonic.RMS;
            }
            // Caller-supplied names are stored as given and the phase stays None, as for
            // AverageVoltage with "U"; only the harmonic and the unit are still derived.
            Initialize(physicalMeaning, Phase.None, harmonic, shortName, name);
        }

        public QuantityDefinition(PhysicalMeaning physicalMeaning, Phase phase, string shortName, string name)
        {
            Harmonic harmonic = Harmonic.None;
            if (physicalMeaning == PhysicalMeaning.Current || physicalMeaning == PhysicalMeaning.Voltage ||
                physicalMeaning == PhysicalMeaning.ActivePower || physicalMeaning == PhysicalMeaning.ReactivePower ||
                physicalMeaning == PhysicalMeaning.TotalPower)
            {
                harmonic = Harmonic.RMS;
            }
            // Used where the names are not derived from the tables, such as line voltages and
            // per-phase power factors.
            Initialize(physicalMeaning, phase, harmonic, shortName, name);
        }

        public QuantityDefinition(PhysicalMeaning physicalMeaning, Harmonic harmonic)
        {
            // Constructors that take an explicit Harmonic skip the RMS rule. This is how
            // first-harmonic entries share short names with RMS ones yet stay distinct for == and
            // for the ShortName lookup.
            PhysicalMeaningDefinition def = MakePhysicalMeaningDefinition(physicalMeaning, Phase.None);
            Initialize(physicalMeaning, Phase.None, harmonic, def.ShortName, def.Name);
        }

        public QuantityDefinition(PhysicalMeaning physicalMeaning, Phase phase, Harmonic harmonic)
        {
            PhysicalMeaningDefinition def = MakePhysicalMeaningDefinition(physicalMeaning, phase);
            Initialize(physicalMeaning, phase, harmonic, def.ShortName, def.Name);
        }

        public QuantityDefinition(PhysicalMeaning physicalMeaning, Harmonic harmonic, string shortName, string name)
        {
            Initialize(physicalMeaning, Phase.None, harmonic, shortName, name);
        }

        public QuantityDefinition(PhysicalMeaning physicalMeaning, Phase phase, Harmonic harmonic, string shortName, string name)
        {
            // In this fully explicit form, nothing is derived except the unit inside Initialize.
            Initialize(physicalMeaning, phase, harmonic, shortName, name);
        }

        /// <summary>
        /// All state is set here, so every constructor finds the unit the same way. The method is
        /// public and can be called again later, which overwrites all five values at once.
        /// </summary>
        public void Initialize(PhysicalMeaning physicalMeaning, Phase phase, Harmonic harmonic, string shortName, string name)
        {
            _physicalMeaning = physicalMeaning;
            _harmonic = harmonic;
            // PhysicalMeaning.None bypasses the table lookup and gets an empty unit, as for
            // CurrentCoefficient; any other meaning takes the unit from
            // PhysicalMeaningDefinitions.
            if (physicalMeaning == PhysicalMeaning.None)
            {
                _unit = string.Empty;
            }
            else
            {
                _unit = PhysicalMeaningDefinitions[(int)physicalMeaning].Unit;
            }
            _shortName = shortName;
            _name = name;
            Phase = phase;
        }

        /// <summary>
        /// Физическая величина
        /// </summary>
        [XmlIgnore]
        public PhysicalMeaning PhysicalMeaning
        {
            get
            {
                return _physicalMeaning;
            }
            set
            {
                // Setting the meaning also refreshes the unit, reading the table for every value
                // including None, and leaves the names and phase as they were.
                _physicalMeaning = value;
                _unit = PhysicalMeaningDefinitions[(int)value].Unit;
            }
        }

        /// <summary>
        /// Гармоника измеряемой величины
        /// </summary>
        [XmlAttribute]
        public Harmonic Harmonic
        {
            get
            {
                return _harmonic;
            }
            set
            {
                // Changing the harmonic does not redo the name lookup. Because the ShortName
                // setter matches on the current harmonic, Harmonic has to be assigned before
                // ShortName for the lookup to reach a first-harmonic entry.
                _harmonic = value;
            }
        }


        /// <summary>
        /// Краткое наименование измеряемой величины. При установке, подбирает полное
        /// наименование измеряемой величины
        /// </summary>
        [XmlAttribute]
        public string ShortName
        {
            get
            {
                return _shortName;
            }
            set
            {
                // The rest of the definition is rebuilt from the catalogue: the first entry in
                // Definitions whose short name and harmonic both match supplies the full name,
                // phase and physical meaning, and assigning PhysicalMeaning also brings the unit.
                // For example, if PhaseACurrent's derived short name is "Ia", setting "Ia" with
                // Harmonic.RMS copies from PhaseACurrent, while Harmonic.First copies from
                // FirstHarmonicPhaseACurrent. With no match only the short name changes, and the
                // other fields keep their earlier values.
                _shortName = value;
                foreach (QuantityDefinition d in Definitions)
                {
                    // Matching on harmonic as well is what separates pairs such as AverageVoltage
                    // and FirstHarmonicAverageVoltage, which both use "U".
                    if (_shortName == d.ShortName && _harmonic == d.Harmonic)
                    {
                        _name = d._name;
                        Phase = d.Phase;
                        PhysicalMeaning = d.PhysicalMeaning;
                        // The loop stops at the first match, so if two entries shared both short
                        // name and harmonic, the earlier one in Definitions would win.
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Полное наименование измеряемой величины
        /// </summary>
        public string Name
        {
            get
            {
                // Having no setter, Name is left out of XML serialization and comes back through
                // the ShortName lookup instead.
                return _name;
            }
        }

        /// <summary>
        /// Единица измерения
        /// </summary>
        public string Unit
        {
            get
            {
                // Unit is likewise read-only and follows the physical meaning, through Initialize
                // or the PhysicalMeaning setter.
                return _unit;
            }
        }

        #region Пользовательские определения величин

        /// <summary>
        /// Frequency is outside the RMS group, so it gets Harmonic.None, and its names and unit
        /// come from its table entry.
        /// </summary>
        public static readonly QuantityDefinition Frequency = new QuantityDefinition(PhysicalMeaning.Frequency); //частота

        /// <summary>
        /// These per-phase quantities have names derived from the tables and get Harmonic.RMS.
        /// </summary>
        public static readonly QuantityDefinition PhaseACurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.A); //ток фазы А
        public static readonly QuantityDefinition PhaseAVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.A); //напряжение фазы А
        public static readonly QuantityDefinition PhaseAActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.A); //Акт. мощность фазы А
        public static readonly QuantityDefinition PhaseAReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.A); //Реакт. мощность фазы А
        public static readonly QuantityDefinition PhaseATotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.A); //Полная мощность фазы А

        public static readonly QuantityDefinition PhaseBCurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.B); //ток фазы В
        public static readonly QuantityDefinition PhaseBVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.B); //напряжение фазы В
        public static readonly QuantityDefinition PhaseBActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.B); //Акт. мощность фазы В
        public static readonly QuantityDefinition PhaseBReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.B); //Реакт. мощность фазы В
        public static readonly QuantityDefinition PhaseBTotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.B); //Полная мощность фазы В

        public static readonly QuantityDefinition PhaseCCurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.C); //ток фазы С
        public static readonly QuantityDefinition PhaseCVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.C); //напряжение фазы С
        public static readonly QuantityDefinition PhaseCActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.C); //Акт. мощноть фазы С
        public static readonly QuantityDefinition PhaseCReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.C); //Реакт. мощность фазы С
        public static readonly QuantityDefinition PhaseCTotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.C); //Полная мощность фазы С

        /// <summary>
        /// The averages use explicit names and no phase, and they keep Harmonic.RMS because their
        /// meaning is Voltage or Current.
        /// </summary>
        public static readonly QuantityDefinition AverageVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, "U", "Среднее напряжение по трем фазам"); //среднее напряжение
        public static readonly QuantityDefinition AverageCurrent = new QuantityDefinition(PhysicalMeaning.Current, "I", "Средний ток по трем фазам");       //средний ток
        public static readonly QuantityDefinition AverageLinearVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, "Uл", "Среднее линейное напряжение по трем фазам"); //среднее линейное напряжение

        /// <summary>
        /// Without a phase, these take the bare table symbols with Harmonic.RMS.
        /// </summary>
        public static readonly QuantityDefinition ActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower); //Активная мощность
        public static readonly QuantityDefinition ReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower); //Реактивная мощность
        public static readonly QuantityDefinition TotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower); //Полная мощность

        /// <summary>
        /// The first-harmonic versions reuse exactly the derived names of the RMS entries and
        /// differ only in Harmonic.First.
        /// </summary>
        public static readonly QuantityDefinition FirstHarmonicPhaseACurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.A, Harmonic.First); //ток фазы А 1-ой гармоники
        public static readonly QuantityDefinition FirstHarmonicPhaseAVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.A, Harmonic.First);  //напряжение фазы А 1-ой гармоники
        public static readonly QuantityDefinition FirstHarmonicPhaseAActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.A, Harmonic.First); //Акт. мощность фазы А 1-ой гармоники
        public static readonly QuantityDefinition FirstHarmonicPhaseAReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.A, Harmonic.First); //Реакт. мощность фазы А 1-ой гармоники
        public static readonly QuantityDefinition FirstHarmonicPhaseATotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.A, Harmonic.First); //Полная мощность фазы А 1-ой гармоники

        public static readonly QuantityDefinition FirstHarmonicPhaseBCurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.B, Harmonic.First); //ток фазы В 1-ой гармоники
        public static readonly QuantityDefinition FirstHarmonicPhaseBVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.B, Harmonic.First);  //напряжение фазы В 1-ой гармоники
        public static readonly QuantityDefinition FirstHarmonicPhaseBActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.B, Harmonic.First); //Акт. мощность фазы В 1-ой гармоники
        public static readonly QuantityDefinition FirstHarmonicPhaseBReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.B, Harmonic.First); //Реакт. мощность фазы В 1-ой гармоники
        public static readonly QuantityDefinition FirstHarmonicPhaseBTotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.B, Harmonic.First); //Полная мощность фазы В 1-ой гармоники

        public static readonly QuantityDefinition FirstHarmonicPhaseCCurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.C, Harmonic.First);  //ток фазы С 1-ой гармоники
        public static readonly QuantityDefinition FirstHarmonicPhaseCVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.C, Harmonic.First);  //напряжение фазы С 1-ой гармоники
        public static readonly QuantityDefinition FirstHarmonicPhaseCActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.C, Harmonic.First); //Акт. мощность фазы С 1-ой гармоники
        public static readonly QuantityDefinition FirstHarmonicPhaseCReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.C, Harmonic.First); //Реакт. мощность фазы С 1-ой гармоники
        public static readonly QuantityDefinition FirstHarmonicPhaseCTotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.C, Harmonic.First); //Полная мощность фазы С 1-ой гармоники

        public static readonly QuantityDefinition FirstHarmonicActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Harmonic.First); //Активная мощность 1-ой гармоники
        public static readonly QuantityDefinition FirstHarmonicReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Harmonic.First); //Реактивная мощность 1-ой гармоники
        public static readonly QuantityDefinition FirstHarmonicTotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Harmonic.First); //Полная мощность 1-ой гармоники

        /// <summary>
        /// The short names "U" and "I" repeat those of AverageVoltage and AverageCurrent, and the
        /// harmonic keeps them apart.
        /// </summary>
        public static readonly QuantityDefinition FirstHarmonicAverageVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Harmonic.First, "U", "Среднее напряжение по трем фазам"); //среднее напряжение 1-ой гармоники
        public static readonly QuantityDefinition FirstHarmonicAverageCurrent = new QuantityDefinition(PhysicalMeaning.Current, Harmonic.First, "I", "Средний ток по трем фазам"); //средний ток 1-ой гармоники

        /// <summary>
        /// Line voltages carry the two-letter phases but pass their names explicitly, with "Uac"
        /// for AC, and they get Harmonic.RMS as voltages.
        /// </summary>
        public static readonly QuantityDefinition LineVoltageAB = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.AB, "Uab", "Линейное напряжение AB");//линейное напряжение AB
        public static readonly QuantityDefinition LineVoltageAC = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.AC, "Uac", "Линейное напряжение AC");//линейное напряжение AC
        public static readonly QuantityDefinition LineVoltageBC = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.BC, "Ubc", "Линейное напряжение BC");//линейное напряжение BC

        /// <summary>
        /// Angles are not in the RMS group, so they get Harmonic.None; their short and full names
        /// are the same text.
        /// </summary>
        public static readonly QuantityDefinition ABVoltageAngle = new QuantityDefinition(PhysicalMeaning.Angle, "∠Uab", "∠Uab"); //угол между векторами напряжения AB
        public static readonly QuantityDefinition BCVoltageAngle = new QuantityDefinition(PhysicalMeaning.Angle, "∠Ubc", "∠Ubc"); //угол между векторами напряжения BC
        public static readonly QuantityDefinition CAVoltageAngle = new QuantityDefinition(PhysicalMeaning.Angle, "∠Uca", "∠Uca"); //угол между векторами напряжения CA

        public static readonly QuantityDefinition AVoltageCurrentAngle = new QuantityDefinition(PhysicalMeaning.Angle, "∠UaIa", "∠UaIa"); //угол между векторами напряжения и тока фазы А
        public static readonly QuantityDefinition BVoltageCurrentAngle = new QuantityDefinition(PhysicalMeaning.Angle, "∠UbIb", "∠UbIb"); //угол между векторами напряжения и тока фазы В
        public static readonly QuantityDefinition CVoltageCurrentAngle = new QuantityDefinition(PhysicalMeaning.Angle, "∠UcIc", "∠UcIc"); //угол между векторами напряжения и тока фазы С

        public static readonly QuantityDefinition Temperature = new QuantityDefinition(PhysicalMeaning.Temperature); //температура

        /// <summary>
        /// The per-phase power factors carry the phase in the short name only. All four share the
        /// full name "cosφ" and have Harmonic.None.
        /// </summary>
        public static readonly QuantityDefinition PhaseAPowerFactor = new QuantityDefinition(PhysicalMeaning.Cosine, Phase.A, "cosφA", "cosφ");
        public static readonly QuantityDefinition PhaseBPowerFactor = new QuantityDefinition(PhysicalMeaning.Cosine, Phase.B, "cosφB", "cosφ");
        public static readonly QuantityDefinition PhaseCPowerFactor = new QuantityDefinition(PhysicalMeaning.Cosine, Phase.C, "cosφC", "cosφ");
        public static readonly QuantityDefinition PowerFactor = new QuantityDefinition(PhysicalMeaning.Cosine, "cosφ", "cosφ");

        /// <summary>
        /// The energy counters have no phase and are outside the RMS group, so Harmonic.None
        /// applies.
        /// </summary>
        public static readonly QuantityDefinition ActiveEnergyConsumed = new QuantityDefinition(PhysicalMeaning.ActiveEnergy, "Wакт. потр.", "Энергия активная потребленная");
        public static readonly QuantityDefinition ActiveEnergyReturned = new QuantityDefinition(PhysicalMeaning.ActiveEnergy, "Wакт. возвр.", "Энергия активная возвращенная");
        public static readonly QuantityDefinition ReactiveEnergyInductive = new QuantityDefinition(PhysicalMeaning.ReactiveEnergy, "Wреакт. инд.", "Энергия реактивная индуктивная");
        public static readonly QuantityDefinition ReactiveEnergyCapacitive = new QuantityDefinition(PhysicalMeaning.ReactiveEnergy, "Wреакт. емк.", "Энергия реактивная емкостная");

        public static readonly QuantityDefinition HalfAnHourActiveEnergyConsumed = new QuantityDefinition(PhysicalMeaning.ActiveEnergy, "dWакт. потр.", "Энергия активная, потребленная за полчаса");
        public static readonly QuantityDefinition HalfAnHourActiveEnergyReturned = new QuantityDefinition(PhysicalMeaning.ActiveEnergy, "dWакт. возвр.", "Энергия активная, возвращенная за полчаса");
        public static readonly QuantityDefinition HalfAnHourReactiveEnergyInductive = new QuantityDefinition(PhysicalMeaning.ReactiveEnergy, "dWреакт. инд.", "Энергия реактивная индуктивная за полчаса");
        public static readonly QuantityDefinition HalfAnHourReactiveEnergyCapacitive = new QuantityDefinition(PhysicalMeaning.ReactiveEnergy, "dWреакт. емк.", "Энергия реактивная емкостная за полчаса");

        /// <summary>
        /// This entry has a discrete meaning, so it gets Harmonic.None, and its short and full
        /// names are the same label.
        /// </summary>
        public static readonly QuantityDefinition HalfAnHourPowerUp = new QuantityDefinition(PhysicalMeaning.Discrete, "Метка включения прибора (bool)", "Метка включения прибора (bool)");

        /// <summary>
        /// The two timestamps use different meanings, one with milliseconds and one without.
        /// </summary>
        public static readonly QuantityDefinition TimeStamp = new QuantityDefinition(PhysicalMeaning.TimeStampIncludingMilliseconds, "Метка времени (Unix-секунды и миллисекунды)", "Метка времени (Unix-секунды и миллисекунды)");
        public static readonly QuantityDefinition TimeStampEnergy = new QuantityDefinition(PhysicalMeaning.TimeStamp, "Метка времени получасовок (Unix-секунды)", "Метка времени получасовок (Unix-секунды)");

        /// <summary>
        /// PhysicalMeaning.None takes the Initialize branch that sets an empty unit.
        /// </summary>
        public static readonly QuantityDefinition CurrentCoefficient = new QuantityDefinition(PhysicalMeaning.None, "KI", "Коэффициент трансформации по току");
        public static readonly QuantityDefinition VoltageCoefficient = new QuantityDefinition(PhysicalMeaning.None, "KU", "Коэффициент трансформации по напряжению");

        public static readonly QuantityDefinition CurrentResolution = new QuantityDefinition(PhysicalMeaning.None, "Разрешение по току", "Разрешение по току");
        public static readonly QuantityDefinition VoltageResolution = new QuantityDefinition(PhysicalMeaning.None, "Разрешение по напряжению", "Разрешение по напряжению");

        public static readonly QuantityDefinition Discretes = new QuantityDefinition(PhysicalMeaning.Discrete, "ТС", "Состояние дискретных выходов ТС");

        /// <summary>
        /// This is the catalogue searched by the ShortName setter. Static fields initialize in
        /// textual order, so every entry listed here must be declared above this array; an entry
        /// declared below would still be null when the array is built, and the setter would then
        /// fail on it. Order matters only where short name and harmonic coincide, since the first
        /// match wins.
        /// </summary>
        public static QuantityDefinition[] Definitions =
        {
            Frequency,

            PhaseACurrent, PhaseBCurrent, PhaseCCurrent,

            PhaseAVoltage, PhaseBVoltage, PhaseCVoltage,

            PhaseAActivePower, PhaseBActivePower, PhaseCActivePower,

            PhaseAReactivePower, PhaseBReactivePower, PhaseCReactivePower,

            PhaseATotalPower, PhaseBTotalPower, PhaseCTotalPower,

            AverageVoltage, AverageCurrent, AverageLinearVoltage,

            ActivePower, ReactivePower, TotalPower,

            FirstHarmonicPhaseACurrent, FirstHarmonicPhaseBCurrent, FirstHarmonicPhaseCCurrent,

            FirstHarmonicPhaseAVoltage, FirstHarmonicPhaseBVoltage, FirstHarmonicPhaseCVoltage,

            FirstHarmonicPhaseAActivePower, FirstHarmonicPhaseBActivePower, FirstHarmonicPhaseCActivePower,

            FirstHarmonicPhaseAReactivePower, FirstHarmonicPhaseBReactivePower, FirstHarmonicPhaseCReactivePower,

            FirstHarmonicPhaseATotalPower, FirstHarmonicPhaseBTotalPower, FirstHarmonicPhaseCTotalPower,

            FirstHarmonicActivePower, FirstHarmonicReactivePower, FirstHarmonicTotalPower,

            FirstHarmonicAverageVoltage, FirstHarmonicAverageCurrent,

            LineVoltageAB, LineVoltageAC, LineVoltageBC,

            ABVoltageAngle, BCVoltageAngle, CAVoltageAngle,

            AVoltageCurrentAngle, BVoltageCurrentAngle, CVoltageCurrentAngle,

            Temperature,

            PhaseAPowerFactor, PhaseBPowerFactor, PhaseCPowerFactor, PowerFactor,

            ActiveEnergyConsumed, ActiveEnergyReturned, ReactiveEnergyInductive, ReactiveEnergyCapacitive,

            HalfAnHourActiveEnergyConsumed, HalfAnHourActiveEnergyReturned,

            HalfAnHourReactiveEnergyInductive, HalfAnHourReactiveEnergyCapacitive,

            HalfAnHourPowerUp,

            TimeStamp, TimeStampEnergy,

            CurrentCoefficient, VoltageCoefficient,

            CurrentResolution, VoltageResolution,

            Discretes
        };

        /// <summary>
        /// Empty is declared after Definitions and is not listed in it, so setting ShortName to
        /// "(пусто)" finds no match and changes nothing else.
        /// </summary>
        public static readonly QuantityDefinition Empty = new QuantityDefinition(PhysicalMeaning.None, "(пусто)", "пусто");

        #endregion

        /// <summary>
        /// Equals and GetHashCode keep reference semantics from object, while == and != compare
        /// values. Two separately built definitions with the same short name and harmonic are
        /// therefore == but not Equals, and hash collections treat them as different keys.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(QuantityDefinition d1, QuantityDefinition d2)
        {
            // Two definitions are equal when both are null, or when both are non-null with the
            // same ShortName and Harmonic; phase, meaning and full name are ignored. The casts to
            // object keep the null checks from recursing into this operator. For example,
            // PhaseACurrent == FirstHarmonicPhaseACurrent is false because their harmonics differ.
            return ((object)d1 != null && (object)d2 != null && d1.ShortName == d2.ShortName && d1.Harmonic == d2.Harmonic) || ((object)d1 == null && (object)d2 == null);
        }

        public static bool operator !=(QuantityDefinition d1, QuantityDefinition d2)
        {
            // This is the negation of ==, so the two operators always agree.
            return !(d1 == d2);
        }

    }
}
