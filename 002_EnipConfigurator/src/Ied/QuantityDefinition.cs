/*
 * Builds a fixed catalogue of electrical and time quantities, where each instance pairs a physical
 * meaning with a phase, a harmonic kind, display names, a unit and the CLR type of its value. The
 * static constructor first fills a list of phase letters and a per-meaning table of default name,
 * symbol and unit. It then creates every instance through private constructors, and each of those
 * ends in Initialize, which looks the meaning up in that table. Instances are exposed as static
 * properties and, except Empty and Discrete, gathered in the read-only Definitions list. The ==
 * operator compares only Harmonic and ShortName, while Equals keeps reference identity.
 */
using System;
using System.Collections.ObjectModel;

namespace Ied
{
    /// <summary>
    /// Instances can only be created inside this class, so the set of definitions is closed. Every
    /// instance property has a private setter and is written once during construction.
    /// </summary>
    public class QuantityDefinition
    {
        /// <summary>
        /// Indexed by the integer value of a Phase in Initialize, so the position of each entry
        /// must match the numbering of that enum.
        /// </summary>
        static ReadOnlyCollection<string> PhaseNames;

        /// <summary>
        /// Full display name. For default-named quantities it is the table name plus a phase suffix
        /// built from PhaseNames.
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Compact symbol. Together with Harmonic it is the whole identity used by the == operator,
        /// so two definitions sharing a symbol must differ in Harmonic to stay distinct.
        /// </summary>
        public string ShortName { get; private set; }
        /// <summary>
        /// Always taken from the PhysicalMeaningDefinitions row matching PhysicalMeaning, never
        /// from constructor arguments. It is empty for meanings whose row has no unit, such as
        /// Cosine or None.
        /// </summary>
        public string Unit { get; private set; }

        public Phase Phase { get; private set; }
        /// <summary>
        /// Either passed explicitly (Harmonic.First for the first-harmonic set) or derived by
        /// GetHarmonic, which gives RMS to current, voltage and power meanings and None to the
        /// rest.
        /// </summary>
        public Harmonic Harmonic { get; private set; }
        public PhysicalMeaning PhysicalMeaning { get; private set; }
        /// <summary>
        /// The CLR type of the stored value. It is float unless a constructor overload takes a
        /// Type, which here yields DateTime for the two time stamps and Boolean for Discrete.
        /// </summary>
        public Type ValueType { get; private set; }

        /// <summary>
        /// Order matters here. PhaseNames and PhysicalMeaningDefinitions must be assigned before
        /// the first instance is created, because every Initialize overload reads them. Moving an
        /// instance above them would throw while the type is being initialized, and a failed static
        /// constructor leaves the whole class unusable for the rest of the process.
        /// </summary>
        static QuantityDefinition()
        {
            PhaseNames = new ReadOnlyCollection<string>(new string[] { "", "A", "B", "C", "AB", "AC", "BC" });
            // One row per meaning with its full name, symbol and unit. Initialize scans it
            // linearly for the first matching meaning and falls back to row 0
            // (PhysicalMeaning.None) when nothing matches, so a meaning absent from this table
            // gets that row's names and unit.
            PhysicalMeaningDefinitions = new ReadOnlyCollection<PhysicalMeaningDefinition>(new PhysicalMeaningDefinition[]{
                new PhysicalMeaningDefinition(PhysicalMeaning.None, "", "", ""),
                new PhysicalMeaningDefinition(PhysicalMeaning.Frequency, "Частота", "f", "Гц"),
                new PhysicalMeaningDefinition(PhysicalMeaning.Current, "Ток", "I", "A"),
                new PhysicalMeaningDefinition(PhysicalMeaning.Voltage, "Напряжение", "U", "В"),
                new PhysicalMeaningDefinition(PhysicalMeaning.ActivePower, "Активная мощность", "P", "Вт"),
                new PhysicalMeaningDefinition(PhysicalMeaning.ReactivePower, "Реактивная мощность", "Q", "ВАр"),
                new PhysicalMeaningDefinition(PhysicalMeaning.TotalPower, "Полная мощность", "S", "ВА"),
                new PhysicalMeaningDefinition(PhysicalMeaning.ActiveEnergy, "Активная энергия", "Wакт.", "Вт·ч"),
                new PhysicalMeaningDefinition(PhysicalMeaning.ReactiveEnergy, "Реактивная энергия", "Wреакт.", "ВАр·ч"),
                new PhysicalMeaningDefinition(PhysicalMeaning.TotalEnergy, "Полная энергия", "Wполн.", "ВА·ч"),
                new PhysicalMeaningDefinition(PhysicalMeaning.Angle, "Угол", "∠", "°"),
                new PhysicalMeaningDefinition(PhysicalMeaning.Temperature, "Температура", "T", "°C"),
                new PhysicalMeaningDefinition(PhysicalMeaning.Cosine, "Коэффициент мощности", "", ""),
                new PhysicalMeaningDefinition(PhysicalMeaning.TimeStamp, "Метка времени", "", ""),
                new PhysicalMeaningDefinition(PhysicalMeaning.TimeStampWMilliseconds, "Метка времени + мс", "", ""),
                new PhysicalMeaningDefinition(PhysicalMeaning.Discrete, "Дискретное значение", "", "")
            });

            // The three-string overload takes shortName before name, so here ShortName is
            // "(пусто)" and Name is "пусто". Empty is a readonly field and is left out of
            // Definitions.
            Empty = new QuantityDefinition(PhysicalMeaning.None, "(пусто)", "пусто");

            // Default-named path: Name "Частота", ShortName "f", unit "Гц". Harmonic is None
            // because Frequency is not among GetHarmonic's RMS meanings.
            Frequency = new QuantityDefinition(PhysicalMeaning.Frequency);
            // Traced example: the Current row gives "Ток" and "I". The PhaseNames entry selected
            // by Phase.A is appended as " фазы " plus the letter to the name, and lower-cased to
            // the symbol. With the letter "A" this yields Name "Ток фазы A", ShortName "Ia", unit
            // "A" and Harmonic RMS.
            PhaseACurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.A);
            PhaseAVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.A);
            PhaseAActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.A);
            PhaseAReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.A);
            PhaseATotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.A);

            // Same pattern for phase B. These symbols differ from the phase A ones only in the
            // phase letter, which keeps them unequal under ==.
            PhaseBCurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.B);
            PhaseBVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.B);
            PhaseBActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.B);
            PhaseBReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.B);
            PhaseBTotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.B);

            PhaseCCurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.C);
            PhaseCVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.C);
            PhaseCActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.C);
            PhaseCReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.C);
            PhaseCTotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.C);

            // Explicit names bypass the phase suffix. Here ShortName is "U" with Harmonic RMS,
            // while FirstHarmonicAverageVoltage also uses "U" but with Harmonic.First, and only
            // that difference keeps the two unequal.
            AverageVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, "U", "Среднее напряжение по трем фазам");
            AverageCurrent = new QuantityDefinition(PhysicalMeaning.Current, "I", "Средний ток по трем фазам");
            // Uses Phase.None, so only its ShortName "Uл" distinguishes it from AverageVoltage
            // under ==.
            AverageLinearVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, "Uл", "Среднее линейное напряжение по трем фазам");

            // Phase-less totals: Name and ShortName come straight from the table ("Активная
            // мощность", "P" and so on), and Harmonic is RMS.
            ActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower);
            ReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower);
            TotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower);

            // First-harmonic entries produce the same Name and ShortName as their RMS counterparts
            // above, e.g. "Ia" for both. Only Harmonic.First versus RMS separates them, so == must
            // keep comparing Harmonic.
            FirstHarmonicPhaseACurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.A, Harmonic.First);
            FirstHarmonicPhaseAVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.A, Harmonic.First); 
            FirstHarmonicPhaseAActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.A, Harmonic.First);
            FirstHarmonicPhaseAReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.A, Harmonic.First);
            FirstHarmonicPhaseATotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.A, Harmonic.First);

            FirstHarmonicPhaseBCurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.B, Harmonic.First);
            FirstHarmonicPhaseBVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.B, Harmonic.First);
            FirstHarmonicPhaseBActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.B, Harmonic.First);
            FirstHarmonicPhaseBReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.B, Harmonic.First);
            FirstHarmonicPhaseBTotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.B, Harmonic.First);

            FirstHarmonicPhaseCCurrent = new QuantityDefinition(PhysicalMeaning.Current, Phase.C, Harmonic.First);
            FirstHarmonicPhaseCVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.C, Harmonic.First);
            FirstHarmonicPhaseCActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Phase.C, Harmonic.First);
            FirstHarmonicPhaseCReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Phase.C, Harmonic.First);
            FirstHarmonicPhaseCTotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Phase.C, Harmonic.First);

            // Phase-less first-harmonic totals share the symbols "P", "Q" and "S" with
            // ActivePower, ReactivePower and TotalPower, differing only by Harmonic.
            FirstHarmonicActivePower = new QuantityDefinition(PhysicalMeaning.ActivePower, Harmonic.First);
            FirstHarmonicReactivePower = new QuantityDefinition(PhysicalMeaning.ReactivePower, Harmonic.First);
            FirstHarmonicTotalPower = new QuantityDefinition(PhysicalMeaning.TotalPower, Harmonic.First);

            // Passes the harmonic explicitly along with explicit names, so neither GetHarmonic nor
            // the phase suffix is involved.
            FirstHarmonicAverageVoltage = new QuantityDefinition(PhysicalMeaning.Voltage, Harmonic.First, "U", "Среднее напряжение по трем фазам");
            FirstHarmonicAverageCurrent = new QuantityDefinition(PhysicalMeaning.Current, Harmonic.First, "I", "Средний ток по трем фазам");

            // Explicit symbols are used, so PhaseNames is not consulted for the two-letter phases.
            // Phase still records AB, AC or BC, and Harmonic becomes RMS through GetHarmonic.
            LineVoltageAB = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.AB, "Uab", "Линейное напряжение AB");
            LineVoltageAC = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.AC, "Uac", "Линейное напряжение AC");
            LineVoltageBC = new QuantityDefinition(PhysicalMeaning.Voltage, Phase.BC, "Ubc", "Линейное напряжение BC");

            // Angles get Harmonic None and unit "°" from the table. The given symbol also serves
            // as the full name.
            ABVoltageAngle = new QuantityDefinition(PhysicalMeaning.Angle, "∠Uab", "∠Uab");
            BCVoltageAngle = new QuantityDefinition(PhysicalMeaning.Angle, "∠Ubc", "∠Ubc");
            CAVoltageAngle = new QuantityDefinition(PhysicalMeaning.Angle, "∠Uca", "∠Uca");

            // Phase-pair angles between voltage and current of the same phase. They have no Phase
            // set and are told apart only by their symbols.
            AVoltageCurrentAngle = new QuantityDefinition(PhysicalMeaning.Angle, "∠UaIa", "∠UaIa");
            BVoltageCurrentAngle = new QuantityDefinition(PhysicalMeaning.Angle, "∠UbIb", "∠UbIb");
            CVoltageCurrentAngle = new QuantityDefinition(PhysicalMeaning.Angle, "∠UcIc", "∠UcIc");

            // Table defaults apply: Name "Температура", ShortName "T", unit "°C", Harmonic None.
            Temperature = new QuantityDefinition(PhysicalMeaning.Temperature);

            // PhysicalMeaning.None gives no unit and Harmonic None, and the value type stays
            // float.
            DiscreteOutputValues = new QuantityDefinition(PhysicalMeaning.None, "ТС", "Состояние дискретных входов ТС");

            // Cosine has Harmonic None and no unit. The three phase entries keep their Phase and
            // share the full name "cosφ", while their symbols carry the phase letter.
            PhaseAPowerFactor = new QuantityDefinition(PhysicalMeaning.Cosine, Phase.A, "cosφA", "cosφ");
            PhaseBPowerFactor = new QuantityDefinition(PhysicalMeaning.Cosine, Phase.B, "cosφB", "cosφ");
            PhaseCPowerFactor = new QuantityDefinition(PhysicalMeaning.Cosine, Phase.C, "cosφC", "cosφ");
            PowerFactor = new QuantityDefinition(PhysicalMeaning.Cosine, "cosφ", "cosφ");

            // Energy entries take their units from the table: "Вт·ч" for active and "ВАр·ч" for
            // reactive. Harmonic is None because energies are not in GetHarmonic's list.
            ActiveEnergyConsumed = new QuantityDefinition(PhysicalMeaning.ActiveEnergy, "Wакт. потр.", "Энергия активная потребленная");
            ActiveEnergyReturned = new QuantityDefinition(PhysicalMeaning.ActiveEnergy, "Wакт. возвр.", "Энергия активная возвращенная");
            ReactiveEnergyInductive = new QuantityDefinition(PhysicalMeaning.ReactiveEnergy, "Wреакт. инд.", "Энергия реактивная индуктивная");
            ReactiveEnergyCapacitive = new QuantityDefinition(PhysicalMeaning.ReactiveEnergy, "Wреакт. емк.", "Энергия реактивная емкостная");
            // Half-hour increments use the same meanings and units as the totals above. They are
            // told apart only by the "dW" symbol prefix.
            HalfAnHourActiveEnergyConsumed = new QuantityDefinition(PhysicalMeaning.ActiveEnergy, "dWакт. потр.", "Энергия активная, потребленная за полчаса");
            HalfAnHourActiveEnergyReturned = new QuantityDefinition(PhysicalMeaning.ActiveEnergy, "dWакт. возвр.", "Энергия активная, возвращенная за полчаса");
            HalfAnHourReactiveEnergyInductive = new QuantityDefinition(PhysicalMeaning.ReactiveEnergy, "dWреакт. инд.", "Энергия реактивная индуктивная за полчаса");
            HalfAnHourReactiveEnergyCapacitive = new QuantityDefinition(PhysicalMeaning.ReactiveEnergy, "dWреакт. емк.", "Энергия реактивная емкостная за полчаса");
            // Uses PhysicalMeaning.Discrete but goes through the three-string overload, so its
            // ValueType is float, unlike Discrete below.
            HalfAnHourPowerUp = new QuantityDefinition(PhysicalMeaning.Discrete, "Метка включения прибора (bool)", "Метка включения прибора (bool)");

            // The Type overload sets DateTime. Unit is empty because the TimeStamp and
            // TimeStampWMilliseconds rows carry none.
            TimeStamp = new QuantityDefinition(PhysicalMeaning.TimeStampWMilliseconds, typeof(DateTime), "Метка времени", "Метка времени (Unix-секунды и миллисекунды)");
            TimeStampEnergy = new QuantityDefinition(PhysicalMeaning.TimeStamp, typeof(DateTime), "Метка времени получасовок", "Метка времени получасовок (Unix-секунды)");

            // Meaning None gives no unit, Harmonic None and a float value, so identity under ==
            // rests on the symbol alone.
            CurrentCoefficient = new QuantityDefinition(PhysicalMeaning.None, "KI", "Коэффициент трансформации по току");
            VoltageCoefficient = new QuantityDefinition(PhysicalMeaning.None, "KU", "Коэффициент трансформации по напряжению");

            // Name and ShortName are the same text here.
            CurrentResolution = new QuantityDefinition(PhysicalMeaning.None, "Разрешение по току", "Разрешение по току");
            VoltageResolution = new QuantityDefinition(PhysicalMeaning.None, "Разрешение по напряжению", "Разрешение по напряжению");

            // Takes the table defaults for the Discrete meaning, with Boolean as the value type.
            // This instance is not added to Definitions.
            Discrete = new QuantityDefinition(PhysicalMeaning.Discrete, typeof(System.Boolean));

            // Ordered list exposed for enumeration. It groups quantities by kind and phase rather
            // than following creation order, and it omits Empty and Discrete. A new static
            // definition has to be listed here as well to be visible through this collection.
            Definitions = new ReadOnlyCollection<QuantityDefinition>(new QuantityDefinition[]{
                Frequency,
                PhaseACurrent,
                PhaseBCurrent,
                PhaseCCurrent,
                PhaseAVoltage,
                PhaseBVoltage,
                PhaseCVoltage,
                PhaseAActivePower,
                PhaseBActivePower,
                PhaseCActivePower,
                PhaseAReactivePower,
                PhaseBReactivePower,
                PhaseCReactivePower,
                PhaseATotalPower,
                PhaseBTotalPower,
                PhaseCTotalPower,
                AverageVoltage,
                AverageCurrent,
                AverageLinearVoltage,
                ActivePower,
                ReactivePower,
                TotalPower,
                FirstHarmonicPhaseACurrent,
                FirstHarmonicPhaseBCurrent,
                FirstHarmonicPhaseCCurrent,
                FirstHarmonicPhaseAVoltage,
                FirstHarmonicPhaseBVoltage,
                FirstHarmonicPhaseCVoltage,
                FirstHarmonicPhaseAActivePower,
                FirstHarmonicPhaseBActivePower,
                FirstHarmonicPhaseCActivePower,
                FirstHarmonicPhaseAReactivePower,
                FirstHarmonicPhaseBReactivePower,
                FirstHarmonicPhaseCReactivePower,
                FirstHarmonicPhaseATotalPower,
                FirstHarmonicPhaseBTotalPower,
                FirstHarmonicPhaseCTotalPower,
                FirstHarmonicActivePower,
                FirstHarmonicReactivePower,
                FirstHarmonicTotalPower,
                FirstHarmonicAverageVoltage,
                FirstHarmonicAverageCurrent,
                LineVoltageAB,
                LineVoltageAC,
                LineVoltageBC,
                ABVoltageAngle,
                BCVoltageAngle,
                CAVoltageAngle,                
                AVoltageCurrentAngle,
                BVoltageCurrentAngle,
                CVoltageCurrentAngle,
                Temperature,
                DiscreteOutputValues,
                PhaseAPowerFactor,
                PhaseBPowerFactor,
                PhaseCPowerFactor,
                PowerFactor,
                ActiveEnergyConsumed,
                ActiveEnergyReturned,
                ReactiveEnergyInductive,
                ReactiveEnergyCapacitive,
                HalfAnHourActiveEnergyConsumed,
                HalfAnHourActiveEnergyReturned,
                HalfAnHourReactiveEnergyInductive,
                HalfAnHourReactiveEnergyCapacitive,
                HalfAnHourPowerUp,
                TimeStamp,
                TimeStampEnergy,
                CurrentCoefficient,
                VoltageCoefficient,
                CurrentResolution,
                VoltageResolution
            });
        }

        /// <summary>
        /// The constructor overloads differ only in what they supply. Missing pieces default to
        /// Phase.None, the harmonic from GetHarmonic and float, and every overload ends in one
        /// Initialize call.
        /// </summary>
        private QuantityDefinition(PhysicalMeaning physicalMeaning)
        {
            Initialize(physicalMeaning, Phase.None, GetHarmonic(physicalMeaning), typeof(float));
        }

        private QuantityDefinition(PhysicalMeaning physicalMeaning, Type type)
        {
            Initialize(physicalMeaning, Phase.None, GetHarmonic(physicalMeaning), type);
        }

        private QuantityDefinition(PhysicalMeaning physicalMeaning, Phase phase)
        {
            Initialize(physicalMeaning, phase, GetHarmonic(physicalMeaning), typeof(float));
        }
        
        /// <summary>
        /// Overloads taking names pass them to the six-argument Initialize, which keeps the names
        /// as given and only fetches the unit.
        /// </summary>
        private QuantityDefinition(PhysicalMeaning physicalMeaning, string shortName, string name)
        {
            Initialize(physicalMeaning, Phase.None, GetHarmonic(physicalMeaning), shortName, name, typeof(float));
        }

        private QuantityDefinition(PhysicalMeaning physicalMeaning, Type type, string shortName, string name)
        {
            Initialize(physicalMeaning, Phase.None, GetHarmonic(physicalMeaning), shortName, name, type);
        }
        
        private QuantityDefinition(PhysicalMeaning physicalMeaning, Phase phase, string shortName, string name)
        {
            Initialize(physicalMeaning, phase, GetHarmonic(physicalMeaning), shortName, name, typeof(float));
        }

        /// <summary>
        /// Overloads taking a Harmonic skip GetHarmonic. This is how the first-harmonic entries
        /// avoid being marked RMS.
        /// </summary>
        private QuantityDefinition(PhysicalMeaning physicalMeaning, Harmonic harmonic)
        {
            Initialize(physicalMeaning, Phase.None, harmonic, typeof(float));
        }

        private QuantityDefinition(PhysicalMeaning physicalMeaning, Phase phase, Harmonic harmonic)
        {
            Initialize(physicalMeaning, phase, harmonic, typeof(float));
        }

        private QuantityDefinition(PhysicalMeaning physicalMeaning, Harmonic harmonic, string shortName, string name)
        {
            Initialize(physicalMeaning, Phase.None, harmonic, shortName, name, typeof(float));
        }

        private QuantityDefinition(PhysicalMeaning physicalMeaning, Phase phase, Harmonic harmonic, string shortName, string name)
        {
            Initialize(physicalMeaning, phase, harmonic, shortName, name, typeof(float));
        }

        /// <summary>
        /// Default-naming path. It finds the row for the meaning, starts from that row's name and
        /// symbol, and appends the phase when one is given. It then hands the unit from the same
        /// row to the final Initialize.
        /// </summary>
        private void Initialize(PhysicalMeaning physicalMeaning, Phase phase, Harmonic harmonic, Type type)
        {
            // Row 0 is the fallback when the loop finds no matching meaning.
            PhysicalMeaningDefinition defaultDef = PhysicalMeaningDefinitions[0];
            foreach (var def in PhysicalMeaningDefinitions)
            {
                if (physicalMeaning == def.PhysicalMeaning)
                {
                    defaultDef = def;
                    break;
                }
            }

            string name = defaultDef.Name;
            string shortName = defaultDef.ShortName;
            // (int)phase indexes PhaseNames directly, so a Phase value beyond the list's range
            // would throw here.
            if (phase != Phase.None)
            {
                name += " фазы " + PhaseNames[(int)phase];
                shortName += PhaseNames[(int)phase].ToLower();
            }
            Initialize(physicalMeaning, phase, harmonic, shortName, name, defaultDef.Unit, type);
        }

        /// <summary>
        /// Same lookup as above, but the caller's names are kept unchanged. Only the unit is taken
        /// from the table.
        /// </summary>
        private void Initialize(PhysicalMeaning physicalMeaning, Phase phase, Harmonic harmonic, string shortName, string name, Type type)
        {
            PhysicalMeaningDefinition defaultDef = PhysicalMeaningDefinitions[0];
            foreach (var def in PhysicalMeaningDefinitions)
            {
                if (physicalMeaning == def.PhysicalMeaning)
                {
                    defaultDef = def;
                    break;
                }
            }

            Initialize(physicalMeaning, phase, harmonic, shortName, name, defaultDef.Unit, type);
        }

        /// <summary>
        /// The single place that writes the instance properties. Every constructor reaches it
        /// exactly once through one of the other Initialize overloads.
        /// </summary>
        private void Initialize(PhysicalMeaning physicalMeaning, Phase phase, Harmonic harmonic, string shortName, string name, string unit, Type type)
        {
            Name = name;
            ShortName = shortName;
            Phase = phase;
            Harmonic = harmonic;
            PhysicalMeaning = physicalMeaning;
            Unit = unit;
            ValueType = type;
        }

        /// <summary>
        /// Assigns RMS to current, voltage and the three power meanings, and None to everything
        /// else. It reads no instance state, so it can run before Initialize has set anything.
        /// </summary>
        private Harmonic GetHarmonic(PhysicalMeaning physicalMeaning)
        {
            Harmonic harmonic = Harmonic.None;
            switch (physicalMeaning)
            {
                case PhysicalMeaning.Current:
                case PhysicalMeaning.Voltage:
                case PhysicalMeaning.ActivePower:
                case PhysicalMeaning.ReactivePower:
                case PhysicalMeaning.TotalPower:
                    harmonic = Harmonic.RMS;
                    break;
            }
            return harmonic;
        }

        /// <summary>
        /// Keeps reference equality from object. Equals, GetHashCode and collections that rely on
        /// them, such as Dictionary keys or List.Contains, match only the same instance, whatever
        /// == says.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The casts to Object force a reference comparison with null. Writing d1 == null directly
        /// would call this operator again and recurse without end.
        /// </summary>
        public static bool operator ==(QuantityDefinition d1, QuantityDefinition d2)
        {
            // Two nulls are equal, and null never equals a non-null definition.
            if ((Object)d1 == null)
                return (Object)d2 == null;

            if ((Object)d2 == null)
            {
                return false;
            }

            // Identity is Harmonic plus ShortName only. Name, Phase, Unit, PhysicalMeaning and
            // ValueType are ignored, so ActivePower ("P", RMS) equals any definition with that
            // symbol and harmonic, while FirstHarmonicActivePower ("P", First) does not.
            if (d1.Harmonic != d2.Harmonic)
                return false;

            return (d1.ShortName == d2.ShortName);
        }

        /// <summary>
        /// Defined as the negation of == so the two operators cannot disagree.
        /// </summary>
        public static bool operator !=(QuantityDefinition d1, QuantityDefinition d2)
        {
            return !(d1 == d2);
        }

        /// <summary>
        /// Placeholder definition created first among the instances. Unlike the other entries it is
        /// a readonly field rather than a property.
        /// </summary>
        public static readonly QuantityDefinition Empty;
        /// <summary>
        /// Each static property is assigned once by the static constructor, and the private setter
        /// stops code outside the class from replacing catalogue entries.
        /// </summary>
        public static QuantityDefinition Frequency { get; private set; }
        public static QuantityDefinition PhaseACurrent { get; private set; }
        public static QuantityDefinition PhaseBCurrent { get; private set; }
        public static QuantityDefinition PhaseCCurrent { get; private set; }
        public static QuantityDefinition PhaseAVoltage { get; private set; }
        public static QuantityDefinition PhaseBVoltage { get; private set; }
        public static QuantityDefinition PhaseCVoltage { get; private set; }
        public static QuantityDefinition PhaseAActivePower { get; private set; }
        public static QuantityDefinition PhaseBActivePower { get; private set; }
        public static QuantityDefinition PhaseCActivePower { get; private set; }
        public static QuantityDefinition PhaseAReactivePower { get; private set; }
        public static QuantityDefinition PhaseBReactivePower { get; private set; }
        public static QuantityDefinition PhaseCReactivePower { get; private set; }
        public static QuantityDefinition PhaseATotalPower { get; private set; }
        public static QuantityDefinition PhaseBTotalPower { get; private set; }
        public static QuantityDefinition PhaseCTotalPower { get; private set; }
        public static QuantityDefinition AverageVoltage { get; private set; }
        public static QuantityDefinition AverageCurrent { get; private set; }
        public static QuantityDefinition AverageLinearVoltage { get; private set; }
        public static QuantityDefinition ActivePower { get; private set; }
        public static QuantityDefinition ReactivePower { get; private set; }
        public static QuantityDefinition TotalPower { get; private set; }
        public static QuantityDefinition FirstHarmonicPhaseACurrent { get; private set; }
        public static QuantityDefinition FirstHarmonicPhaseBCurrent { get; private set; }
        public static QuantityDefinition FirstHarmonicPhaseCCurrent { get; private set; }
        public static QuantityDefinition FirstHarmonicPhaseAVoltage { get; private set; }
        public static QuantityDefinition FirstHarmonicPhaseBVoltage { get; private set; }
        public static QuantityDefinition FirstHarmonicPhaseCVoltage { get; private set; }
        public static QuantityDefinition FirstHarmonicPhaseAActivePower { get; private set; }
        public static QuantityDefinition FirstHarmonicPhaseBActivePower { get; private set; }
        public static QuantityDefinition FirstHarmonicPhaseCActivePower { get; private set; }
        public static QuantityDefinition FirstHarmonicPhaseAReactivePower { get; private set; }
        public static QuantityDefinition FirstHarmonicPhaseBReactivePower { get; private set; }
        public static QuantityDefinition FirstHarmonicPhaseCReactivePower { get; private set; }
        public static QuantityDefinition FirstHarmonicPhaseATotalPower { get; private set; }
        public static QuantityDefinition FirstHarmonicPhaseBTotalPower { get; private set; }
        public static QuantityDefinition FirstHarmonicPhaseCTotalPower { get; private set; }
        public static QuantityDefinition FirstHarmonicActivePower { get; private set; }
        public static QuantityDefinition FirstHarmonicReactivePower { get; private set; }
        public static QuantityDefinition FirstHarmonicTotalPower { get; private set; }
        public static QuantityDefinition FirstHarmonicAverageVoltage { get; private set; }
        public static QuantityDefinition FirstHarmonicAverageCurrent { get; private set; }
        public static QuantityDefinition ABVoltageAngle { get; private set; }
        public static QuantityDefinition LineVoltageAB { get; private set; }
        public static QuantityDefinition LineVoltageAC { get; private set; }
        public static QuantityDefinition LineVoltageBC { get; private set; }
        public static QuantityDefinition BCVoltageAngle { get; private set; }
        public static QuantityDefinition CAVoltageAngle { get; private set; }
        public static QuantityDefinition AVoltageCurrentAngle { get; private set; }
        public static QuantityDefinition BVoltageCurrentAngle { get; private set; }
        public static QuantityDefinition CVoltageCurrentAngle { get; private set; }
        public static QuantityDefinition Temperature { get; private set; }
        public static QuantityDefinition DiscreteOutputValues { get; private set; }
        public static QuantityDefinition PhaseAPowerFactor { get; private set; }
        public static QuantityDefinition PhaseBPowerFactor { get; private set; }
        public static QuantityDefinition PhaseCPowerFactor { get; private set; }
        public static QuantityDefinition PowerFactor { get; private set; }
        public static QuantityDefinition ActiveEnergyConsumed { get; private set; }
        public static QuantityDefinition ActiveEnergyReturned { get; private set; }
        public static QuantityDefinition ReactiveEnergyInductive { get; private set; }
        public static QuantityDefinition ReactiveEnergyCapacitive { get; private set; }
        public static QuantityDefinition HalfAnHourActiveEnergyConsumed { get; private set; }
        public static QuantityDefinition HalfAnHourActiveEnergyReturned { get; private set; }
        public static QuantityDefinition HalfAnHourReactiveEnergyInductive { get; private set; }
        public static QuantityDefinition HalfAnHourReactiveEnergyCapacitive { get; private set; }
        public static QuantityDefinition HalfAnHourPowerUp { get; private set; }
        public static QuantityDefinition TimeStamp { get; private set; }
        public static QuantityDefinition TimeStampEnergy { get; private set; }
        public static QuantityDefinition CurrentCoefficient { get; private set; }
        public static QuantityDefinition VoltageCoefficient { get; private set; }
        public static QuantityDefinition CurrentResolution { get; private set; }
        public static QuantityDefinition VoltageResolution { get; private set; }
        /// <summary>
        /// Boolean-valued definition reachable only through this property, since Definitions leaves
        /// it out.
        /// </summary>
        public static QuantityDefinition Discrete { get; private set; }

        /// <summary>
        /// Catalogue for enumeration. The static constructor decides which entries it contains and
        /// in what order.
        /// </summary>
        public static ReadOnlyCollection<QuantityDefinition> Definitions { get; private set; }
        /// <summary>
        /// Per-meaning defaults read by every Initialize overload, with row 0 serving as the
        /// fallback.
        /// </summary>
        public static ReadOnlyCollection<PhysicalMeaningDefinition> PhysicalMeaningDefinitions { get; private set; }
    }
}
