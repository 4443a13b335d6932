using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Ied.Protocols.Modbus;
using SolvoZa;

namespace Ied
{
    /// <summary>
    ///     <para>Конфигурация адресации Modbus регистров по умолчанию</para>
    /// </summary>
    public class ModbusAddressConfiguration : IXmlSerializable
    {
        /// <summary>
        /// Equals the 236 measurement words of the device area (60116-60351). The limit counts list
        /// entries, though, and one entry can span several words.
        /// </summary>
        public const ushort MaximumMeasurementRegistersCount = 236;
        /// <summary>
        /// Equals the 16 discrete slots of the device area, 60100-60115.
        /// </summary>
        public const ushort MaximumDiscreteRegistersCount = 16;

        #region Константные наборы регистров

        #region Константный набор регистров измерений ShMv2
        /// <summary>
        /// Static fields are initialized in textual order. These register sets must stay above the
        /// default configurations built from them, or those configurations would be given a null
        /// set. Position in each set is significant: an entry's index determines the address it is
        /// mapped to.
        /// </summary>
        private static readonly ReadOnlyCollection<ModbusMeasurementRegister> MeasurementLocations =
            new ReadOnlyCollection<ModbusMeasurementRegister>(new[]
                {
                    ModbusMeasurementRegister.GetById(0), // Напряжение 1-ой гармоники, фаза A, В
                    ModbusMeasurementRegister.GetById(1), // Напряжение 1-ой гармоники, фаза B, В
                    ModbusMeasurementRegister.GetById(2), // Напряжение 1-ой гармоники, фаза C, В
                    ModbusMeasurementRegister.GetById(3), // Ток 1-ой гармоники, фаза A, А
                    ModbusMeasurementRegister.GetById(4), // Ток 1-ой гармоники, фаза B, А
                    ModbusMeasurementRegister.GetById(5), // Ток 1-ой гармоники, фаза C, А
                    ModbusMeasurementRegister.GetById(6), // Полная мощность 1-ой гармоники, фаза A, Ква
                    ModbusMeasurementRegister.GetById(7), // Полная мощность 1-ой гармоники, фаза B, Ква
                    ModbusMeasurementRegister.GetById(8), // Полная мощность 1-ой гармоники, фаза C, Ква
                    ModbusMeasurementRegister.GetById(9), // Напряжение, фаза A, В
                    ModbusMeasurementRegister.GetById(10), // Напряжение, фаза B, В
                    ModbusMeasurementRegister.GetById(11), // Напряжение, фаза C, В
                    ModbusMeasurementRegister.GetById(12), // Ток, фаза A, А
                    ModbusMeasurementRegister.GetById(13), // Ток, фаза B, А
                    ModbusMeasurementRegister.GetById(14), // Ток, фаза C, А
                    ModbusMeasurementRegister.GetById(15), // Полная мощность, фаза A, Ква
                    ModbusMeasurementRegister.GetById(16), // Полная мощность, фаза B, Ква
                    ModbusMeasurementRegister.GetById(17), // Полная мощность, фаза C, Ква
                    ModbusMeasurementRegister.GetById(18), // Активная мощность 1-ой гармоники, фаза A, кВт
                    ModbusMeasurementRegister.GetById(19), // Активная мощность 1-ой гармоники, фаза B, кВт
                    ModbusMeasurementRegister.GetById(20), // Активная мощность 1-ой гармоники, фаза C, кВт
                    ModbusMeasurementRegister.GetById(21), // Реактивная мощность 1-ой гармоники, фаза A, кВт
                    ModbusMeasurementRegister.GetById(22), // Реактивная мощность 1-ой гармоники, фаза B, кВт
                    ModbusMeasurementRegister.GetById(23), // Реактивная мощность 1-ой гармоники, фаза C, кВт
                    ModbusMeasurementRegister.GetById(24), // Активная мощность, фаза A, кВт
                    ModbusMeasurementRegister.GetById(25), // Активная мощность, фаза B, кВт
                    ModbusMeasurementRegister.GetById(26), // Активная мощность, фаза C, кВт
                    ModbusMeasurementRegister.GetById(27), // Реактивная мощность, фаза A, кВт
                    ModbusMeasurementRegister.GetById(28), // Реактивная мощность, фаза B, кВт
                    ModbusMeasurementRegister.GetById(29), // Реактивная мощность, фаза C, кВт
                    ModbusMeasurementRegister.GetById(30), // Частота, Гц
                    ModbusMeasurementRegister.GetById(31), // Дискретные сигналы
                    ModbusMeasurementRegister.GetById(76), // Коэффициент мощности, фаза A, о.е.
                    ModbusMeasurementRegister.GetById(77), // Коэффициент мощности, фаза B, о.е.
                    ModbusMeasurementRegister.GetById(78), // Коэффициент мощности, фаза C, о.е.
                    ModbusMeasurementRegister.GetById(79), // Коэффициент мощности, о.е.
                    ModbusMeasurementRegister.GetById(81), // Температура, С
                    ModbusMeasurementRegister.GetById(83), // Линейное напряжение, AB
                    ModbusMeasurementRegister.GetById(84), // Линейное напряжение, AC
                    ModbusMeasurementRegister.GetById(85), // Линейное напряжение, BC
                    ModbusMeasurementRegister.GetById(86), // Активная мощность, Вт
                    ModbusMeasurementRegister.GetById(87), // Реактивная мощность, Вар
                    ModbusMeasurementRegister.GetById(88), // Активная мощность 1-й гармоники, Вт
                    ModbusMeasurementRegister.GetById(89), // Реактивная мощность 1-й гармоники, Вар
                    ModbusMeasurementRegister.GetById(90), // Полная мощность, кВА
                    ModbusMeasurementRegister.GetById(91), // Полная мощность 1-й гармоники, кВА
                    ModbusMeasurementRegister.GetById(92), // Среднее напряжение 1-й гармоники, В
                    ModbusMeasurementRegister.GetById(93), // Средний ток 1-й гармоники, А
                    ModbusMeasurementRegister.GetById(94), // Среднее напряжение, В
                    ModbusMeasurementRegister.GetById(95), // Средний ток, А
                    ModbusMeasurementRegister.GetById(96), // Среднее линейное напряжение, 

                    ModbusMeasurementRegister.GetById(104), // Напряжение 1-ой гармоники, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(105), // Напряжение 1-ой гармоники, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(106), // Напряжение 1-ой гармоники, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(107), // Ток 1-ой гармоники, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(108), // Ток 1-ой гармоники, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(109), // Ток 1-ой гармоники, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(110), // Полная мощность 1-ой гармоники, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(111), // Полная мощность 1-ой гармоники, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(112), // Полная мощность 1-ой гармоники, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(113), // Напряжение, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(114), // Напряжение, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(115), // Напряжение, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(116), // Ток, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(117), // Ток, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(118), // Ток, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(119), // Полная мощность, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(120), // Полная мощность, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(121), // Полная мощность, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(122), // Активная мощность 1-ой гармоники, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(123), // Активная мощность 1-ой гармоники, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(124), // Активная мощность 1-ой гармоники, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(125), // Реактивная мощность 1-ой гармоники, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(126), // Реактивная мощность 1-ой гармоники, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(127), // Реактивная мощность 1-ой гармоники, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(128), // Активная мощность, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(129), // Активная мощность, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(130), // Активная мощность, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(131), // Реактивная мощность, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(132), // Реактивная мощность, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(133), // Реактивная мощность, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(134), // Частота, МАКС
                    ModbusMeasurementRegister.GetById(135), // Линейное напряжение, AB
                    ModbusMeasurementRegister.GetById(136), // Линейное напряжение, AC
                    ModbusMeasurementRegister.GetById(137), // Линейное напряжение, BC
                    ModbusMeasurementRegister.GetById(138), // Активная мощность, Вт
                    ModbusMeasurementRegister.GetById(139), // Реактивная мощность, Вар
                    ModbusMeasurementRegister.GetById(140), // Активная мощность 1-й гармоники, Вт
                    ModbusMeasurementRegister.GetById(141), // Реактивная мощность 1-й гармоники, Вар
                    ModbusMeasurementRegister.GetById(142), // Полная мощность, кВА
                    ModbusMeasurementRegister.GetById(143), // Полная мощность 1-й гармоники, кВА
                    ModbusMeasurementRegister.GetById(144), // Среднее напряжение 1-й гармоники, В
                    ModbusMeasurementRegister.GetById(145), // Средний ток 1-й гармоники, А
                    ModbusMeasurementRegister.GetById(146), // Среднее напряжение, В
                    ModbusMeasurementRegister.GetById(147), // Средний ток, А
                    ModbusMeasurementRegister.GetById(148), // Среднее линейное напряжение,
                    
                    ModbusMeasurementRegister.GetById(160), // Коэффициент мощности, фаза A, о.е.
                    ModbusMeasurementRegister.GetById(161), // Коэффициент мощности, фаза B, о.е.
                    ModbusMeasurementRegister.GetById(162), // Коэффициент мощности, фаза C, о.е.
                    ModbusMeasurementRegister.GetById(163), // Коэффициент мощности, о.е.
                    ModbusMeasurementRegister.GetById(165), // Температура, С, о.е.
                    ModbusMeasurementRegister.GetById(178), // Коэффициент трансформации по току
                    ModbusMeasurementRegister.GetById(179), // Коэффициент трансформации по напряжению
                    ModbusMeasurementRegister.GetById(180), // Разрешающая способность АЦП по току
                    ModbusMeasurementRegister.GetById(181), // Разрешающая способность АЦП по напряжению
                });
        #endregion

        #region Константный набор регистров измерений ЩМ120
        /// <summary>
        /// The eight Empty entries are gaps that place the repeated block after them at entry index
        /// 62. Removing or adding an entry before that block shifts every address behind it.
        /// </summary>
        private static readonly ReadOnlyCollection<ModbusMeasurementRegister> IndicatorMeasurementLocations =
            new ReadOnlyCollection<ModbusMeasurementRegister>(new[]
                {
                    ModbusMeasurementRegister.GetById(104), // Напряжение 1-ой гармоники, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(105), // Напряжение 1-ой гармоники, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(106), // Напряжение 1-ой гармоники, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(107), // Ток 1-ой гармоники, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(108), // Ток 1-ой гармоники, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(109), // Ток 1-ой гармоники, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(140), // Активная мощность 1-й гармоники, Вт
                    ModbusMeasurementRegister.GetById(122), // Активная мощность 1-ой гармоники, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(123), // Активная мощность 1-ой гармоники, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(124), // Активная мощность 1-ой гармоники, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(141), // Реактивная мощность 1-й гармоники, Вар
                    ModbusMeasurementRegister.GetById(125), // Реактивная мощность 1-ой гармоники, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(126), // Реактивная мощность 1-ой гармоники, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(127), // Реактивная мощность 1-ой гармоники, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(143), // Полная мощность 1-й гармоники, кВА
                    ModbusMeasurementRegister.GetById(110), // Полная мощность 1-ой гармоники, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(111), // Полная мощность 1-ой гармоники, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(112), // Полная мощность 1-ой гармоники, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(113), // Напряжение, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(114), // Напряжение, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(115), // Напряжение, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(116), // Ток, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(117), // Ток, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(118), // Ток, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(138), // Активная мощность, Вт
                    ModbusMeasurementRegister.GetById(128), // Активная мощность, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(129), // Активная мощность, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(130), // Активная мощность, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(139), // Реактивная мощность, Вар
                    ModbusMeasurementRegister.GetById(131), // Реактивная мощность, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(132), // Реактивная мощность, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(133), // Реактивная мощность, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(142), // Полная мощность, кВА
                    ModbusMeasurementRegister.GetById(119), // Полная мощность, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(120), // Полная мощность, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(121), // Полная мощность, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(134), // Частота, МАКС
                    ModbusMeasurementRegister.GetById(135), // Линейное напряжение, AB
                    ModbusMeasurementRegister.GetById(137), // Линейное напряжение, BC
                    ModbusMeasurementRegister.GetById(136), // Линейное напряжение, AC
                    ModbusMeasurementRegister.GetById(31), // Дискретные сигналы
                    ModbusMeasurementRegister.GetById(144), // Среднее напряжение 1-й гармоники, В
                    ModbusMeasurementRegister.GetById(145), // Средний ток 1-й гармоники, А
                    ModbusMeasurementRegister.GetById(146), // Среднее напряжение, В
                    ModbusMeasurementRegister.GetById(147), // Средний ток, А
                    ModbusMeasurementRegister.GetById(148), // Среднее линейное напряжение,
                    ModbusMeasurementRegister.GetById(160), // Коэффициент мощности, фаза A, о.е.
                    ModbusMeasurementRegister.GetById(161), // Коэффициент мощности, фаза B, о.е.
                    ModbusMeasurementRegister.GetById(162), // Коэффициент мощности, фаза C, о.е.
                    ModbusMeasurementRegister.GetById(163), // Коэффициент мощности, о.е.
                    ModbusMeasurementRegister.GetById(178), // Коэффициент трансформации по току
                    ModbusMeasurementRegister.GetById(179), // Коэффициент трансформации по напряжению
                    ModbusMeasurementRegister.GetById(180), // Разрешающая способность АЦП по току
                    ModbusMeasurementRegister.GetById(181), // Разрешающая способность АЦП по напряжению

                    // Empty Locations
                    ModbusMeasurementRegister.Empty,
                    ModbusMeasurementRegister.Empty,
                    ModbusMeasurementRegister.Empty,
                    ModbusMeasurementRegister.Empty,
                    ModbusMeasurementRegister.Empty,
                    ModbusMeasurementRegister.Empty,
                    ModbusMeasurementRegister.Empty,
                    ModbusMeasurementRegister.Empty,

                    ModbusMeasurementRegister.GetById(104), // Напряжение 1-ой гармоники, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(105), // Напряжение 1-ой гармоники, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(106), // Напряжение 1-ой гармоники, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(107), // Ток 1-ой гармоники, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(108), // Ток 1-ой гармоники, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(109), // Ток 1-ой гармоники, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(140), // Активная мощность 1-й гармоники, Вт
                    ModbusMeasurementRegister.GetById(122), // Активная мощность 1-ой гармоники, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(123), // Активная мощность 1-ой гармоники, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(124), // Активная мощность 1-ой гармоники, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(141), // Реактивная мощность 1-й гармоники, Вар
                    ModbusMeasurementRegister.GetById(125), // Реактивная мощность 1-ой гармоники, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(126), // Реактивная мощность 1-ой гармоники, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(127), // Реактивная мощность 1-ой гармоники, фаза C, МАКС
                    ModbusMeasurementRegister.GetById(143), // Полная мощность 1-й гармоники, кВА
                    ModbusMeasurementRegister.GetById(110), // Полная мощность 1-ой гармоники, фаза A, МАКС
                    ModbusMeasurementRegister.GetById(111), // Полная мощность 1-ой гармоники, фаза B, МАКС
                    ModbusMeasurementRegister.GetById(112), // Полная мощность 1-ой гармоники, фаза C, МАКС
                });
        #endregion

        #region Константный набор дискретных регистров ShMv2
        private static readonly ReadOnlyCollection<ModbusDiscreteRegister> DiscreteLocations =
            new ReadOnlyCollection<ModbusDiscreteRegister>(new[]
                {
                    ModbusDiscreteRegister.GetById(10),
                    ModbusDiscreteRegister.GetById(11),
                    ModbusDiscreteRegister.GetById(12),
                    ModbusDiscreteRegister.GetById(13),
                    ModbusDiscreteRegister.GetById(14),
                    ModbusDiscreteRegister.GetById(15),
                });
        #endregion

        #region Константный набор дискретных регистров ЩМ120
        /// <summary>
        /// The eight Empty gaps put codes 10-15 into discrete slots 8-13. DiscreteLocations puts
        /// the same codes into slots 0-5.
        /// </summary>
        private static readonly ReadOnlyCollection<ModbusDiscreteRegister> IndicatorDiscreteLocations =
            new ReadOnlyCollection<ModbusDiscreteRegister>(new[]
                {
                    ModbusDiscreteRegister.Empty,
                    ModbusDiscreteRegister.Empty,
                    ModbusDiscreteRegister.Empty,
                    ModbusDiscreteRegister.Empty,
                    ModbusDiscreteRegister.Empty,
                    ModbusDiscreteRegister.Empty,
                    ModbusDiscreteRegister.Empty,
                    ModbusDiscreteRegister.Empty,
                    ModbusDiscreteRegister.GetById(10),
                    ModbusDiscreteRegister.GetById(11),
                    ModbusDiscreteRegister.GetById(12),
                    ModbusDiscreteRegister.GetById(13),
                    ModbusDiscreteRegister.GetById(14),
                    ModbusDiscreteRegister.GetById(15),
                });
        #endregion

        #region Константный набор регистров измерений порта 3 (расширенная модель)
        // Порядок ЩМ120, быстрые измерения; за ним с адреса 358 идут регистры с плавающей точкой
        private static readonly ReadOnlyCollection<ModbusMeasurementRegister> ExtendedMeasurementLocations =
            new ReadOnlyCollection<ModbusMeasurementRegister>(Array.ConvertAll(new ushort[]
                {
                    0, 1, 2, 3, 4, 5,       // Напряжения и токи 1-ой гармоники, фазы A, B, C
                    88, 18, 19, 20,         // Активная мощность 1-ой гармоники: сумма, фазы A, B, C
                    89, 21, 22, 23,         // Реактивная мощность 1-ой гармоники: сумма, фазы A, B, C
                    91, 6, 7, 8,            // Полная мощность 1-ой гармоники: сумма, фазы A, B, C
                    9, 10, 11, 12, 13, 14,  // Напряжения и токи, фазы A, B, C
                    86, 24, 25, 26,         // Активная мощность: сумма, фазы A, B, C
                    87, 27, 28, 29,         // Реактивная мощность: сумма, фазы A, B, C
                    90, 15, 16, 17,         // Полная мощность: сумма, фазы A, B, C
                    30,                     // Частота
                    83, 85, 84,             // Линейные напряжения AB, BC, AC
                    31,                     // Дискретные сигналы
                    92, 93, 94, 95, 96,     // Средние напряжения и токи
                    76, 77, 78, 79,         // Коэффициенты мощности, фазы A, B, C и общий
                    178, 179, 180, 181,     // Коэффициенты трансформации и разрешающая способность АЦП
                }, ModbusMeasurementRegister.GetById));
        #endregion

        #region Константный набор регистров измерений с плавающей точкой (расширенная модель)
        /// <summary>
        /// Codes 256-354 are laid out by GetRegisters with float lookups. ExtendedModelFloat maps
        /// them starting at address 358.
        /// </summary>
        private static readonly ReadOnlyCollection<ModbusMeasurementRegister> FloatMeasurementLocations =
            new ReadOnlyCollection<ModbusMeasurementRegister>(GetRegisters(256, 354, true));
        #endregion

        #region Набор регистров измерений ранних версий (по порядку кодов, без настройки)
        /// <summary>
        /// Every code from 0 to 181 either resolves or leaves an Empty gap, so entry order follows
        /// code order.
        /// </summary>
        private static readonly ReadOnlyCollection<ModbusMeasurementRegister> OldMeasurementLocations =
            new ReadOnlyCollection<ModbusMeasurementRegister>(GetRegisters(0, 181, false));
        #endregion

        /// <summary>
        ///     <para>Возвращает регистры с кодами от first до last в порядке адресов: 
        ///     регистр занимает адреса кодов first + смещение, свободные адреса - Empty</para>
        /// </summary>
        private static List<ModbusMeasurementRegister> GetRegisters(ushort first, ushort last, bool floats)
        {
            List<ModbusMeasurementRegister> result = new List<ModbusMeasurementRegister>();
            // The loop step is the RegisterCount of the entry just added, so a register that spans
            // several words also uses up that many codes. For example, if code 256 resolves to a
            // register with RegisterCount 2, the next code looked up is 258. The increment runs
            // only after the body has added an entry, so the list is never empty when its last
            // element is read. A code that does not resolve becomes Empty and keeps its position
            // as a gap.
            for (ushort id = first; id <= last; id += result[result.Count - 1].RegisterCount)
                result.Add(ModbusMeasurementRegister.GetById(id, floats) ?? ModbusMeasurementRegister.Empty);
            return result;
        }
        #endregion

        #region Конфигурации по умолчанию

        // Конфигурация адресации регистров по умолчанию (порты 1 и 2)
        private static readonly ModbusAddressConfiguration baseModelDefault 
            = new ModbusAddressConfiguration(MeasurementLocations, DiscreteLocations);

        /// <summary>
        /// The default configurations are single shared instances. Their lists can be changed
        /// through Measurements, Discretes and the Move, Copy, Remove and Add methods. Edit a Clone
        /// instead, otherwise every later user of the default sees the change.
        /// </summary>
        public static ModbusAddressConfiguration BaseModelDefault
        {
            get { return baseModelDefault; }
        }

        private static readonly ModbusAddressConfiguration indicatorCompatible
            = new ModbusAddressConfiguration(IndicatorMeasurementLocations, IndicatorDiscreteLocations);

        public static ModbusAddressConfiguration IndicatorCompatible
        {
            get { return indicatorCompatible; }
        }

        // Неизменяемая адресация порта 3 расширенной модели
        private static readonly ModbusAddressConfiguration extendedModelDefault
            = new ModbusAddressConfiguration(ExtendedMeasurementLocations, DiscreteLocations);

        public static ModbusAddressConfiguration ExtendedModelDefault
        {
            get { return extendedModelDefault; }
        }

        /// <summary>
        /// 358 = 304 + 54, where 54 is the number of codes in ExtendedMeasurementLocations. At the
        /// default start of 304 those codes end at 357 only while each of them occupies one word.
        /// The discrete start of 16 is the same as the default.
        /// </summary>
        private static readonly ModbusAddressConfiguration extendedModelFloat
            = new ModbusAddressConfiguration(358, FloatMeasurementLocations, 16, DiscreteLocations);

        public static ModbusAddressConfiguration ExtendedModelFloat
        {
            get { return extendedModelFloat; }
        }

        // Адресация портов 1 и 2 ранних версий
        private static readonly ModbusAddressConfiguration baseModelOld
            = new ModbusAddressConfiguration(OldMeasurementLocations, DiscreteLocations);

        public static ModbusAddressConfiguration BaseModelOld
        {
            get { return baseModelOld; }
        }

        #endregion

        #region Поля и конструкторы

        private readonly RestrictedList<ModbusMeasurementRegister> _measurements
            = new RestrictedList<ModbusMeasurementRegister>(MaximumMeasurementRegistersCount);
        private readonly RestrictedList<ModbusDiscreteRegister> _discretes
            = new RestrictedList<ModbusDiscreteRegister>(MaximumDiscreteRegistersCount);
        private readonly PeriodicalModbusSettings _periodical = new PeriodicalModbusSettings();

        public RestrictedList<ModbusMeasurementRegister> Measurements
        {
            get { return _measurements; }
        }

        public RestrictedList<ModbusDiscreteRegister> Discretes
        {
            get { return _discretes; }
        }

        /// <summary>
        ///     <para>Настройки периодической передачи регистров</para>
        /// </summary>
        public PeriodicalModbusSettings Periodical
        {
            get { return _periodical; }
        }

        public ushort DiscretesStartingAddress
        {
            get { return _discretesStartingAddress; }
            set { _discretesStartingAddress = value; }
        }

        public ushort MeasurementsStartingAddress
        {
            get { return _measurementsStartingAddress; }
            set { _measurementsStartingAddress = value; }
        }

        /// <summary>
        /// These defaults apply to every configuration created without explicit addresses,
        /// including BaseModelDefault, IndicatorCompatible, ExtendedModelDefault and BaseModelOld.
        /// </summary>
        private ushort _discretesStartingAddress = 16;
        private ushort _measurementsStartingAddress = 304;

        /// <summary>
        ///     <para>Конструктор класса ModbusAddressConfiguration с параметрами по умолчанию</para>
        /// </summary>
        public ModbusAddressConfiguration()
        {
        }

        /// <summary>
        ///     <para>
        ///     Конструктор класса ModbusAddressConfiguration с указанием конфигурации адресации регистров, 
        ///     используя начальные адреса по умолчанию
        ///     </para>
        /// </summary>
        /// <param name="measurementDataLocations">Конфигурация адресации регистров измерений</param>
        /// <param name="discreteDataLocations">Конфигурация адресации дискретных регистров</param>
        public ModbusAddressConfiguration(IEnumerable<ModbusMeasurementRegister> measurementDataLocations,
            IEnumerable<ModbusDiscreteRegister> discreteDataLocations)
        {
            _measurements.AddRange(measurementDataLocations);
            _discretes.AddRange(discreteDataLocations);
        }

        /// <summary>
        ///     <para>Конструктор класса ModbusAddressConfiguration с указанием конфигурации адресации регистров</para>
        /// </summary>
        /// <param name="measurementsStartingAddress">Начальный адрес регистров измерений</param>
        /// <param name="measurementDataLocations">Конфигурация адресации регистров измерений</param>
        /// <param name="discretesStartingAddress">Начальный адрес дискретных регистров</param>
        /// <param name="discreteDataLocations">Конфигурация адресации дискретных регистров</param>
        public ModbusAddressConfiguration(ushort measurementsStartingAddress,
            IEnumerable<ModbusMeasurementRegister> measurementDataLocations,
            ushort discretesStartingAddress,
            IEnumerable<ModbusDiscreteRegister> discreteDataLocations)
            : this(measurementDataLocations, discreteDataLocations)
        {
            _measurementsStartingAddress = measurementsStartingAddress;
            _discretesStartingAddress = discretesStartingAddress;
        }
        #endregion

        #region Методы для управления адресами регистров
        /// <summary>
        ///     <para>Метод перемещения элементов в списке Measurements, 
        ///     как в буфере обмена </para>
        /// </summary>
        /// <param name="fromIndex">Индекс перемещаемого элемента</param>
        /// <param name="toIndex">Индекс, куда перемещается элемент</param>
        public void MoveMeasurementRegister(int fromIndex, int toIndex)
        {
            ModbusMeasurementRegister register = _measurements[fromIndex];

            // The element is removed before it is inserted, so toIndex refers to positions in the
            // shortened list. For example, moving index 0 to 2 in [a, b, c, d] gives [b, c, a, d].
            _measurements.RemoveAt(fromIndex);
            _measurements.Insert(toIndex, register);
        }

        /// <summary>
        ///     <para>Метод копирования элементов в списке Measurements</para>
        /// </summary>
        /// <param name="fromIndex">Индекс копируемого элемента</param>
        /// <param name="toIndex">Индекс, куда вставляется копия элемента</param>
        public void CopyMeasurementRegister(int fromIndex, int toIndex)
        {
            ModbusMeasurementRegister register = _measurements[fromIndex];
            // Any toIndex at or beyond Count means the end of the list. fromIndex must still point
            // to an existing entry.
            if (toIndex < _measurements.Count) _measurements.Insert(toIndex, register);
            else _measurements.Add(register);
        }

        /// <summary>
        ///     <para>Метод удаления элемента в списке Measurements</para>
        /// </summary>
        /// <param name="index">Индекс удаляемого элемента</param>
        public void RemoveMeasurementRegister(int index)
        {
            _measurements.RemoveAt(index);
        }

        /// <summary>
        ///     <para>Метод вставки элемента в конец списка Measurements</para>
        /// </summary>
        /// <param name="register">Добавляемый элемент</param>
        public void AddMeasurementRegister(ModbusMeasurementRegister register)
        {
            _measurements.Add(register);
        }



        /// <summary>
        ///     <para>Метод перемещения элементов в списке Discretes, 
        ///     как в буфере обмена </para>
        /// </summary>
        /// <param name="fromIndex">Индекс перемещаемого элемента</param>
        /// <param name="toIndex">Индекс, куда перемещается элемент</param>
        public void MoveDiscreteRegister(int fromIndex, int toIndex)
        {
            ModbusDiscreteRegister register = _discretes[fromIndex];

            // Same index rule as MoveMeasurementRegister: toIndex refers to the list after the
            // removal.
            _discretes.RemoveAt(fromIndex);
            _discretes.Insert(toIndex, register);
        }

        /// <summary>
        ///     <para>Метод копирования элементов в списке Discretes</para>
        /// </summary>
        /// <param name="fromIndex">Индекс копируемого элемента</param>
        /// <param name="toIndex">Индекс, куда вставляется копия элемента</param>
        public void CopyDiscreteRegister(int fromIndex, int toIndex)
        {
            ModbusDiscreteRegister register = _discretes[fromIndex];
            // Any toIndex at or beyond Count appends to the end of the list.
            if (toIndex < _discretes.Count) _discretes.Insert(toIndex, register);
            else _discretes.Add(register);
        }

        /// <summary>
        ///     <para>Метод удаления элемента в списке Discretes</para>
        /// </summary>
        /// <param name="index">Индекс удаляемого элемента</param>
        public void RemoveDiscreteRegister(int index)
        {
            _discretes.RemoveAt(index);
        }

        /// <summary>
        ///     <para>Метод вставки элемента в конец списка Discretes</para>
        /// </summary>
        /// <param name="register">Добавляемый элемент</param>
        public void AddDiscreteRegister(ModbusDiscreteRegister register)
        {
            _discretes.Add(register);
        }

        /// <summary>
        ///     <para>Метод восстановления конфигурации из бинарных данных 
        ///     (регистры 60100-60351: 16 кодов дискретных регистров, затем 236 кодов регистров измерений)</para>
        /// </summary>
        /// <param name="data">Бинарные данные</param>
        public void RestoreFromBinaryData(byte[] data)
        {
            // The data begins at register 60100, after the two start addresses that
            // GetConfigurationDataArray puts first. This method therefore leaves both starting
            // addresses and Periodical unchanged.
            _discretes.Clear();

            // The first 32 bytes are the 16 discrete codes, two bytes each. This loop always reads
            // all 16, so data must hold at least 32 bytes. Codes that do not resolve become Empty
            // placeholders, so slot positions are kept.
            for (int i = 0; i < 32; i += 2)
            {
                ushort value = ModbusBitConverter.ToUInt16(data, i);
                _discretes.Add(ModbusDiscreteRegister.GetById(value) ?? ModbusDiscreteRegister.Empty);
            }

            _measurements.Clear();
            int registerCount = 0;            
            // From byte 32 on, each word is a measurement code. A code that resolves starts a new
            // entry and records how many words it spans. Up to RegisterCount - 1 unresolved codes
            // after it are treated as its continuation words and add nothing. Any other unresolved
            // code becomes an Empty gap, so later entries keep their addresses. For example, a
            // register with RegisterCount 3 followed by three unresolved codes gives that
            // register, then nothing, nothing, and finally Empty.
            for (int i = 32; i < data.Length; i += 2)
            {                
                ushort value = ModbusBitConverter.ToUInt16(data, i);
                ModbusMeasurementRegister register = ModbusMeasurementRegister.GetById(value, true);
                if (register != null)
                {
                    _measurements.Add(register);
                    registerCount = register.RegisterCount;
                }
                else if (registerCount > 1)
                {
                    registerCount--;
                }
                else
                {
                    _measurements.Add(ModbusMeasurementRegister.Empty);
                }
            }

            // Trailing Empty entries are dropped because GetConfigurationDataArray pads every
            // unused slot with Empty.Id. The scan stops at the first real entry from the end, so
            // Empty gaps in the middle stay. A configuration that really ended in gaps comes back
            // without them.
            for (int i = _discretes.Count - 1; i >= 0; i--)
            {
                if (_discretes[i] == ModbusDiscreteRegister.Empty)
                {
                    _discretes.RemoveAt(i);
                }
                else
                {
                    break;
                }
            }

            for (int i = _measurements.Count - 1; i >= 0; i--)
            {
                if (_measurements[i] == ModbusMeasurementRegister.Empty)
                {
                    _measurements.RemoveAt(i);
                }
                else
                {
                    break;
                }
            }            
        }
        #endregion

        #region Методы для обработки конфигурации
        /// <summary>
        /// Метод, который генерирует массив конфигурации регистров устройства (регистры 60098-60351)
        /// </summary>
        /// <returns>Массив ushort конфигурации регистров устройства</returns>
        public ushort[] GetConfigurationDataArray()
        {
            // Layout of the 254 words: word 0 is the discrete start address and word 1 is the
            // measurement start address. Words 2-17 hold the 16 discrete codes (60100-60115), and
            // words 18-253 hold the 236 measurement words (60116-60351). 2 + 16 + 236 = 254.
            ushort[] data = new ushort[254];
            data[0] = this._discretesStartingAddress;
            data[1] = this._measurementsStartingAddress;

            int start = 2;

            int i = 0;
            while (start < 18)
            {
                if (i < this._discretes.Count)
                {
                    data[start] = this._discretes[i++].Id;
                }
                else
                {
                    data[start] = ModbusDiscreteRegister.Empty.Id;
                }
                start++;
            }

            int j = 0;
            start = 18;
            while (start < data.Length)
            {
                if (j < this._measurements.Count)
                {
                    // A register spanning several words writes its Id, then Id + 1, Id + 2 and so
                    // on, one per word. For example, a two-word register with Id 256 placed at
                    // word 18 fills words 18 and 19 with 256 and 257. The start < data.Length
                    // check cuts a register off at word 253. Entries that no longer fit are not
                    // written, because the list limit counts entries, not words.
                    for (int k = 0; k < this._measurements[j].RegisterCount && start < data.Length; k++)
                    {
                        data[start] = (ushort)(this._measurements[j].Id + k);
                        start++;
                    }
                }
                else
                {
                    // Unused words are padded with Empty.Id, and RestoreFromBinaryData trims this
                    // padding off again.
                    data[start++] = ModbusMeasurementRegister.Empty.Id;
                }

                j++;
            }

            return data;
        }

        /// <summary>
        ///     <para>Метод создания копий объектов ModbusAddressConfiguration,
        ///     чтобы не изменить оригинал, который находится в BaseModelDefault</para>
        /// </summary>
        /// <returns>Возвращает копию объекта класса ModbusAddressConfiguration</returns>
        public ModbusAddressConfiguration Clone()
        {
            // The constructor copies this instance's entries into the clone's own new lists, so
            // editing the clone's lists leaves this instance's lists untouched. The clone gets its
            // own new Periodical object, so each setting is copied by hand. Any setting added to
            // PeriodicalModbusSettings must also be copied here.
            ModbusAddressConfiguration result = new ModbusAddressConfiguration(
                _measurementsStartingAddress, _measurements, _discretesStartingAddress, _discretes);
            result.Periodical.Enabled = _periodical.Enabled;
            result.Periodical.StartingAddress = _periodical.StartingAddress;
            result.Periodical.Count = _periodical.Count;
            result.Periodical.Interval = _periodical.Interval;
            return result;
        }

        #endregion

        #region XML

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            ReadXml(reader, ComTree.Version);
        }

        /// <summary>
        ///     <para>Читает конфигурацию из элемента, на котором стоит reader, до его конца</para>
        /// </summary>
        /// <param name="version">Версия файла проекта (формат конфигурации во всех версиях один)</param>
        public void ReadXml(XmlReader reader, int version)
        {
            // The attributes must be read before ReadStartElement moves the reader past the start
            // tag. If an attribute is missing, UInt16.Parse throws.
            _measurementsStartingAddress = UInt16.Parse(reader["MeasurementsStartingAddress"], CultureInfo.InvariantCulture);
            _discretesStartingAddress = UInt16.Parse(reader["DiscretesStartingAddress"], CultureInfo.InvariantCulture);
            reader.ReadStartElement();

            // The child elements are read in a fixed order: Periodical, Measurements, Discretes,
            // the same order WriteXml writes them. A file with a different order fails to load.
            reader.MoveToContent();
            // Boolean.Parse ignores case, so it accepts the lowercase value written by WriteXml as
            // well as "True".
            _periodical.Enabled = Boolean.Parse(reader["Enabled"]);
            _periodical.StartingAddress = UInt16.Parse(reader["StartingAddress"], CultureInfo.InvariantCulture);
            _periodical.Count = UInt16.Parse(reader["Count"], CultureInfo.InvariantCulture);
            _periodical.Interval = UInt16.Parse(reader["Interval"], CultureInfo.InvariantCulture);
            // Skip consumes the whole Periodical element after its attributes have been read, and
            // leaves the reader on Measurements.
            reader.Skip();

            _measurements.Clear();
            // Measurement codes are looked up with the float flag set, so float register codes
            // read back. An unknown code becomes an Empty gap instead of being dropped, which
            // keeps the addresses of the entries after it.
            foreach (ushort id in ReadIds(reader, "Measurements"))
                _measurements.Add(ModbusMeasurementRegister.GetById(id, true) ?? ModbusMeasurementRegister.Empty);

            _discretes.Clear();
            foreach (ushort id in ReadIds(reader, "Discretes"))
                _discretes.Add(ModbusDiscreteRegister.GetById(id) ?? ModbusDiscreteRegister.Empty);

            // Consumes the end tag of the element whose start tag was read above. The reader is
            // left just after that element.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, ComTree.Version);
        }

        /// <summary>
        ///     <para>Записывает конфигурацию в открытый элемент writer</para>
        /// </summary>
        /// <param name="version">Версия файла проекта (формат конфигурации во всех версиях один)</param>
        public void WriteXml(XmlWriter writer, int version)
        {
            // Attributes have to be written before the first child element, so these two lines
            // must stay ahead of Periodical.
            writer.WriteAttributeString("MeasurementsStartingAddress", _measurementsStartingAddress.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("DiscretesStartingAddress", _discretesStartingAddress.ToString(CultureInfo.InvariantCulture));

            writer.WriteStartElement("Periodical");
            // bool formats as "True" or "False", so the value is lowercased to the usual XML
            // boolean form.
            writer.WriteAttributeString("Enabled", _periodical.Enabled.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            writer.WriteAttributeString("StartingAddress", _periodical.StartingAddress.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Count", _periodical.Count.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Interval", _periodical.Interval.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();

            // Коды регистров через пробел
            List<string> ids = new List<string>();
            foreach (ModbusMeasurementRegister register in _measurements)
                ids.Add(register.Id.ToString(CultureInfo.InvariantCulture));
            // An empty list writes an empty element, and ReadIds reads that back as no codes.
            writer.WriteElementString("Measurements", String.Join(" ", ids));

            ids.Clear();
            foreach (ModbusDiscreteRegister register in _discretes)
                ids.Add(register.Id.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("Discretes", String.Join(" ", ids));
        }

        private static ushort[] ReadIds(XmlReader reader, string name)
        {
            // RemoveEmptyEntries makes an empty element yield no codes and tolerates repeated
            // spaces. For example, "3  17 4" gives [3, 17, 4]. A token that is not a number from 0
            // to 65535 throws.
            return Array.ConvertAll(
                reader.ReadElementString(name).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries),
                id => UInt16.Parse(id, CultureInfo.InvariantCulture));
        }

        #endregion
    }
}
