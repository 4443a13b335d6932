using System.Xml.Serialization;


namespace IED
{
    /// <summary>
    /// Нормализационный коэффициент. Нормализационный коэффициент применяется для дискретных переменных, имеющих величину.
    /// Коэффициент показывает, каким числом следует умножить дискретное представление измеряемой величины, с тем, чтобы получить
    /// непрерывное представление.
    /// </summary>
    public class NormalizationCoefficient
    {
        /// <summary>
        /// Физическая величина, к которой будет применен нормализационный коэффициент
        /// </summary>
        public PhysicalMeaning PhysicalMeaning
        {
            get
            {
                return _physicalMeaning;
            }
        }
        
        private PhysicalMeaning _physicalMeaning;

        /// <summary>
        /// Получает нормализационный множитель
        /// </summary>
        public float Multiplier
        {
            get
            {
                return _multiplier;
            }
            
        }
        private float _multiplier;

        /// <summary>
        /// The continuous value is the raw value times Multiplier. For example, a raw frequency of
        /// 50000 gives 50 Hz and a raw voltage of 23000 gives 230 V. The multiplier is not checked,
        /// and float cannot hold 0.001 or 0.1 exactly, so products can differ from the decimal
        /// result in the last digits.
        /// </summary>
        public NormalizationCoefficient(PhysicalMeaning physicalMeaning, float multiplier)
        {
            _physicalMeaning = physicalMeaning;
            _multiplier = multiplier;
        }

        /// <summary>
        /// Нормализационный коэффициент для частоты. Перевод из милигерц в герцы.
        /// </summary>
        public static NormalizationCoefficient FrequencyNormalization = new NormalizationCoefficient(PhysicalMeaning.Frequency, (float)0.001);
        
        /// <summary>
        /// Нормализационный коэффициент для тока. Перевод из милиампер в амперы.
        /// </summary>
        public static NormalizationCoefficient CurrentNormalization = new NormalizationCoefficient(PhysicalMeaning.Current, (float)0.001);
        
        /// <summary>
        /// Нормализационный коэффициент для напряжения. Перевод из сантивольт в вольты.
        /// </summary>
        public static NormalizationCoefficient VoltageNormalization = new NormalizationCoefficient(PhysicalMeaning.Voltage, (float)0.01);

        /// <summary>
        /// Нормализационный коэффициент для активной мощности. Перевод из дециватт в ватты.
        /// </summary>
        public static NormalizationCoefficient ActivePowerNormalization = new NormalizationCoefficient(PhysicalMeaning.ActivePower, (float)0.1);
        
        /// <summary>
        /// Нормализационный коэффициент для реактивной мощности. Перевод из децивольт-ампер в вольт-ампер.
        /// </summary>
        public static NormalizationCoefficient ReactivePowerNormalization = new NormalizationCoefficient(PhysicalMeaning.ReactivePower, (float)0.1);
        
        /// <summary>
        /// Нормализационный коэффициент для полной мощности. Перевод из децивольт-ампер в вольт-ампер.
        /// </summary>
        public static NormalizationCoefficient TotalPowerNormalization = new NormalizationCoefficient(PhysicalMeaning.TotalPower, (float)0.1);

        /// <summary>
        /// Нормализационный коэффициент для температуры. Перевод из сотых долей градусов в градусы.
        /// </summary>
        public static NormalizationCoefficient TemperatureNormalization = new NormalizationCoefficient(PhysicalMeaning.Temperature, (float)0.01);

        /// <summary>
        /// Нормализационный коэффициент для косинуса. Перевод из тысячных долей в целые.
        /// </summary>
        public static NormalizationCoefficient CosineNormalization = new NormalizationCoefficient(PhysicalMeaning.Cosine, (float)0.001);

        /// <summary>
        /// Нормализационный коэффициент для дискретного значения. Отсутствие преобразования.
        /// </summary>
        public static NormalizationCoefficient DiscreteNormalization = new NormalizationCoefficient(PhysicalMeaning.Discrete, (float)1);

        /// <summary>
        /// Energy uses the same 0.1 step as power, so a raw 12345 becomes 1234.5.
        /// </summary>
        public static NormalizationCoefficient ActiveEnergyNormalization = new NormalizationCoefficient(PhysicalMeaning.ActiveEnergy, (float)0.1);
        public static NormalizationCoefficient ReactiveEnergyNormalization = new NormalizationCoefficient(PhysicalMeaning.ReactiveEnergy, (float)0.1);

        /// <summary>
        /// Static initializers run in textual order, so this array must stay below the fields it
        /// lists or it would hold nulls. It captures the references once; assigning a new object to
        /// one of the public fields later does not change this array. Meanings without an entry
        /// here, such as Angle or TimeStamp, have no coefficient.
        /// </summary>
        public static readonly NormalizationCoefficient[] Normalization = new NormalizationCoefficient[]
        {
            FrequencyNormalization, CurrentNormalization, VoltageNormalization, ActivePowerNormalization, 
            ReactivePowerNormalization, TotalPowerNormalization, TemperatureNormalization, CosineNormalization, 
            DiscreteNormalization, ActiveEnergyNormalization, ReactiveEnergyNormalization
        };
        
    }
}
