using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using IED.Protocols.Modbus;

namespace IED
{
    /// <summary>
    ///     <para>Конфигурация адресации Modbus регистров по умолчанию</para>
    /// </summary>
    public class ModbusAddressConfiguration
    {
        public const ushort MaximumMeasurementRegistersCount = 236;
        public const ushort MaximumDiscreteRegistersCount = 16;

        #region Константные наборы регистров

        #region Константный набор регистров измерений ShMv2
        private static readonly ReadOnlyCollection<ModbusMeasurementRegisterLocation> MeasurementLocations =
            new ReadOnlyCollection<ModbusMeasurementRegisterLocation>(new[]
                {
                    new ModbusMeasurementRegisterLocation(0, QuantityDefinition.FirstHarmonicPhaseAVoltage), // Напряжение 1-ой гармоники, фаза A, В
                    new ModbusMeasurementRegisterLocation(1, QuantityDefinition.FirstHarmonicPhaseBVoltage), // Напряжение 1-ой гармоники, фаза B, В
                    new ModbusMeasurementRegisterLocation(2, QuantityDefinition.FirstHarmonicPhaseCVoltage), // Напряжение 1-ой гармоники, фаза C, В
                    new ModbusMeasurementRegisterLocation(3, QuantityDefinition.FirstHarmonicPhaseACurrent), // Ток 1-ой гармоники, фаза A, А
                    new ModbusMeasurementRegisterLocation(4, QuantityDefinition.FirstHarmonicPhaseBCurrent), // Ток 1-ой гармоники, фаза B, А
                    new ModbusMeasurementRegisterLocation(5, QuantityDefinition.FirstHarmonicPhaseCCurrent), // Ток 1-ой гармоники, фаза C, А
                    new ModbusMeasurementRegisterLocation(6, QuantityDefinition.FirstHarmonicPhaseATotalPower), // Полная мощность 1-ой гармоники, фаза A, Ква
                    new ModbusMeasurementRegisterLocation(7, QuantityDefinition.FirstHarmonicPhaseBTotalPower), // Полная мощность 1-ой гармоники, фаза B, Ква
                    new ModbusMeasurementRegisterLocation(8, QuantityDefinition.FirstHarmonicPhaseCTotalPower), // Полная мощность 1-ой гармоники, фаза C, Ква
                    new ModbusMeasurementRegisterLocation(9, QuantityDefinition.PhaseAVoltage), // Напряжение, фаза A, В
                    new ModbusMeasurementRegisterLocation(10, QuantityDefinition.PhaseBVoltage), // Напряжение, фаза B, В
                    new ModbusMeasurementRegisterLocation(11, QuantityDefinition.PhaseCVoltage), // Напряжение, фаза C, В
                    new ModbusMeasurementRegisterLocation(12, QuantityDefinition.PhaseACurrent), // Ток, фаза A, А
                    new ModbusMeasurementRegisterLocation(13, QuantityDefinition.PhaseBCurrent), // Ток, фаза B, А
                    new ModbusMeasurementRegisterLocation(14, QuantityDefinition.PhaseCCurrent), // Ток, фаза C, А
                    new ModbusMeasurementRegisterLocation(15, QuantityDefinition.PhaseATotalPower), // Полная мощность, фаза A, Ква
                    new ModbusMeasurementRegisterLocation(16, QuantityDefinition.PhaseBTotalPower), // Полная мощность, фаза B, Ква
                    new ModbusMeasurementRegisterLocation(17, QuantityDefinition.PhaseCTotalPower), // Полная мощность, фаза C, Ква
                    new ModbusMeasurementRegisterLocation(18, QuantityDefinition.FirstHarmonicPhaseAActivePower), // Активная мощность 1-ой гармоники, фаза A, кВт
                    new ModbusMeasurementRegisterLocation(19, QuantityDefinition.FirstHarmonicPhaseBActivePower), // Активная мощность 1-ой гармоники, фаза B, кВт
                    new ModbusMeasurementRegisterLocation(20, QuantityDefinition.FirstHarmonicPhaseCActivePower), // Активная мощность 1-ой гармоники, фаза C, кВт
                    new ModbusMeasurementRegisterLocation(21, QuantityDefinition.FirstHarmonicPhaseAReactivePower), // Реактивная мощность 1-ой гармоники, фаза A, кВт
                    new ModbusMeasurementRegisterLocation(22, QuantityDefinition.FirstHarmonicPhaseBReactivePower), // Реактивная мощность 1-ой гармоники, фаза B, кВт
                    new ModbusMeasurementRegisterLocation(23, QuantityDefinition.FirstHarmonicPhaseCReactivePower), // Реактивная мощность 1-ой гармоники, фаза C, кВт
                    new ModbusMeasurementRegisterLocation(24, QuantityDefinition.PhaseAActivePower), // Активная мощность, фаза A, кВт
                    new ModbusMeasurementRegisterLocation(25, QuantityDefinition.PhaseBActivePower), // Активная мощность, фаза B, кВт
                    new ModbusMeasurementRegisterLocation(26, QuantityDefinition.PhaseCActivePower), // Активная мощность, фаза C, кВт
                    new ModbusMeasurementRegisterLocation(27, QuantityDefinition.PhaseAReactivePower), // Реактивная мощность, фаза A, кВт
                    new ModbusMeasurementRegisterLocation(28, QuantityDefinition.PhaseBReactivePower), // Реактивная мощность, фаза B, кВт
                    new ModbusMeasurementRegisterLocation(29, QuantityDefinition.PhaseCReactivePower), // Реактивная мощность, фаза C, кВт
                    new ModbusMeasurementRegisterLocation(30, QuantityDefinition.Frequency), // Частота, Гц
                    new ModbusMeasurementRegisterLocation(31, QuantityDefinition.Discretes), // Дискретные сигналы
                    new ModbusMeasurementRegisterLocation(76, QuantityDefinition.PhaseAPowerFactor), // Коэффициент мощности, фаза A, о.е.
                    new ModbusMeasurementRegisterLocation(77, QuantityDefinition.PhaseBPowerFactor), // Коэффициент мощности, фаза B, о.е.
                    new ModbusMeasurementRegisterLocation(78, QuantityDefinition.PhaseCPowerFactor), // Коэффициент мощности, фаза C, о.е.
                    new ModbusMeasurementRegisterLocation(79, QuantityDefinition.PowerFactor), // Коэффициент мощности, о.е.
                    new ModbusMeasurementRegisterLocation(81, QuantityDefinition.Temperature), // Температура, С
                    new ModbusMeasurementRegisterLocation(83, QuantityDefinition.LineVoltageAB), // Линейное напряжение, AB
                    new ModbusMeasurementRegisterLocation(84, QuantityDefinition.LineVoltageAC), // Линейное напряжение, AC
                    new ModbusMeasurementRegisterLocation(85, QuantityDefinition.LineVoltageBC), // Линейное напряжение, BC
                    new ModbusMeasurementRegisterLocation(86, QuantityDefinition.ActivePower), // Активная мощность, Вт
                    new ModbusMeasurementRegisterLocation(87, QuantityDefinition.ReactivePower), // Реактивная мощность, Вар
                    new ModbusMeasurementRegisterLocation(88, QuantityDefinition.FirstHarmonicActivePower), // Активная мощность 1-й гармоники, Вт
                    new ModbusMeasurementRegisterLocation(89, QuantityDefinition.FirstHarmonicReactivePower), // Реактивная мощность 1-й гармоники, Вар
                    new ModbusMeasurementRegisterLocation(90, QuantityDefinition.TotalPower), // Полная мощность, кВА
                    new ModbusMeasurementRegisterLocation(91, QuantityDefinition.FirstHarmonicTotalPower), // Полная мощность 1-й гармоники, кВА
                    new ModbusMeasurementRegisterLocation(92, QuantityDefinition.FirstHarmonicAverageVoltage), // Среднее напряжение 1-й гармоники, В
                    new ModbusMeasurementRegisterLocation(93, QuantityDefinition.FirstHarmonicAverageCurrent), // Средний ток 1-й гармоники, А
                    new ModbusMeasurementRegisterLocation(94, QuantityDefinition.AverageVoltage), // Среднее напряжение, В
                    new ModbusMeasurementRegisterLocation(95, QuantityDefinition.AverageCurrent), // Средний ток, А
                    new ModbusMeasurementRegisterLocation(96, QuantityDefinition.AverageLinearVoltage), // Среднее линейное напряжение, 

                    new ModbusMeasurementRegisterLocation(104, QuantityDefinition.FirstHarmonicPhaseAVoltage), // Напряжение 1-ой гармоники, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(105, QuantityDefinition.FirstHarmonicPhaseBVoltage), // Напряжение 1-ой гармоники, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(106, QuantityDefinition.FirstHarmonicPhaseCVoltage), // Напряжение 1-ой гармоники, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(107, QuantityDefinition.FirstHarmonicPhaseACurrent), // Ток 1-ой гармоники, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(108, QuantityDefinition.FirstHarmonicPhaseBCurrent), // Ток 1-ой гармоники, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(109, QuantityDefinition.FirstHarmonicPhaseCCurrent), // Ток 1-ой гармоники, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(110, QuantityDefinition.FirstHarmonicPhaseATotalPower), // Полная мощность 1-ой гармоники, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(111, QuantityDefinition.FirstHarmonicPhaseBTotalPower), // Полная мощность 1-ой гармоники, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(112, QuantityDefinition.FirstHarmonicPhaseCTotalPower), // Полная мощность 1-ой гармоники, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(113, QuantityDefinition.PhaseAVoltage), // Напряжение, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(114, QuantityDefinition.PhaseBVoltage), // Напряжение, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(115, QuantityDefinition.PhaseCVoltage), // Напряжение, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(116, QuantityDefinition.PhaseACurrent), // Ток, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(117, QuantityDefinition.PhaseBCurrent), // Ток, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(118, QuantityDefinition.PhaseCCurrent), // Ток, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(119, QuantityDefinition.PhaseATotalPower), // Полная мощность, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(120, QuantityDefinition.PhaseBTotalPower), // Полная мощность, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(121, QuantityDefinition.PhaseCTotalPower), // Полная мощность, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(122, QuantityDefinition.FirstHarmonicPhaseAActivePower), // Активная мощность 1-ой гармоники, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(123, QuantityDefinition.FirstHarmonicPhaseBActivePower), // Активная мощность 1-ой гармоники, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(124, QuantityDefinition.FirstHarmonicPhaseCActivePower), // Активная мощность 1-ой гармоники, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(125, QuantityDefinition.FirstHarmonicPhaseAReactivePower), // Реактивная мощность 1-ой гармоники, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(126, QuantityDefinition.FirstHarmonicPhaseBReactivePower), // Реактивная мощность 1-ой гармоники, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(127, QuantityDefinition.FirstHarmonicPhaseCReactivePower), // Реактивная мощность 1-ой гармоники, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(128, QuantityDefinition.PhaseAActivePower), // Активная мощность, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(129, QuantityDefinition.PhaseBActivePower), // Активная мощность, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(130, QuantityDefinition.PhaseCActivePower), // Активная мощность, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(131, QuantityDefinition.PhaseAReactivePower), // Реактивная мощность, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(132, QuantityDefinition.PhaseBReactivePower), // Реактивная мощность, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(133, QuantityDefinition.PhaseCReactivePower), // Реактивная мощность, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(134, QuantityDefinition.Frequency), // Частота, МАКС
                    new ModbusMeasurementRegisterLocation(135, QuantityDefinition.LineVoltageAB), // Линейное напряжение, AB
                    new ModbusMeasurementRegisterLocation(136, QuantityDefinition.LineVoltageAC), // Линейное напряжение, AC
                    new ModbusMeasurementRegisterLocation(137, QuantityDefinition.LineVoltageBC), // Линейное напряжение, BC
                    new ModbusMeasurementRegisterLocation(138, QuantityDefinition.ActivePower), // Активная мощность, Вт
                    new ModbusMeasurementRegisterLocation(139, QuantityDefinition.ReactivePower), // Реактивная мощность, Вар
                    new ModbusMeasurementRegisterLocation(140, QuantityDefinition.FirstHarmonicActivePower), // Активная мощность 1-й гармоники, Вт
                    new ModbusMeasurementRegisterLocation(141, QuantityDefinition.FirstHarmonicReactivePower), // Реактивная мощность 1-й гармоники, Вар
                    new ModbusMeasurementRegisterLocation(142, QuantityDefinition.TotalPower), // Полная мощность, кВА
                    new ModbusMeasurementRegisterLocation(143, QuantityDefinition.FirstHarmonicTotalPower), // Полная мощность 1-й гармоники, кВА
                    new ModbusMeasurementRegisterLocation(144, QuantityDefinition.FirstHarmonicAverageVoltage), // Среднее напряжение 1-й гармоники, В
                    new ModbusMeasurementRegisterLocation(145, QuantityDefinition.FirstHarmonicAverageCurrent), // Средний ток 1-й гармоники, А
                    new ModbusMeasurementRegisterLocation(146, QuantityDefinition.AverageVoltage), // Среднее напряжение, В
                    new ModbusMeasurementRegisterLocation(147, QuantityDefinition.AverageCurrent), // Средний ток, А
                    new ModbusMeasurementRegisterLocation(148, QuantityDefinition.AverageLinearVoltage), // Среднее линейное напряжение,
                    
                    new ModbusMeasurementRegisterLocation(160, QuantityDefinition.PhaseAPowerFactor), // Коэффициент мощности, фаза A, о.е.
                    new ModbusMeasurementRegisterLocation(161, QuantityDefinition.PhaseBPowerFactor), // Коэффициент мощности, фаза B, о.е.
                    new ModbusMeasurementRegisterLocation(162, QuantityDefinition.PhaseCPowerFactor), // Коэффициент мощности, фаза C, о.е.
                    new ModbusMeasurementRegisterLocation(163, QuantityDefinition.PowerFactor), // Коэффициент мощности, о.е.
                    new ModbusMeasurementRegisterLocation(165, QuantityDefinition.Temperature), // Температура, С, о.е.
                    new ModbusMeasurementRegisterLocation(178, QuantityDefinition.CurrentCoefficient), // Коэффициент трансформации по току
                    new ModbusMeasurementRegisterLocation(179, QuantityDefinition.VoltageCoefficient), // Коэффициент трансформации по напряжению
                    new ModbusMeasurementRegisterLocation(180, QuantityDefinition.CurrentResolution), // Разрешающая способность АЦП по току
                    new ModbusMeasurementRegisterLocation(181, QuantityDefinition.VoltageResolution), // Разрешающая способность АЦП по напряжению
                });
        #endregion

        #region Константный набор регистров измерений ЩМ120
        private static readonly ReadOnlyCollection<ModbusMeasurementRegisterLocation> IndicatorMeasurementLocations =
            new ReadOnlyCollection<ModbusMeasurementRegisterLocation>(new[]
                {
                    new ModbusMeasurementRegisterLocation(104, QuantityDefinition.FirstHarmonicPhaseAVoltage), // Напряжение 1-ой гармоники, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(105, QuantityDefinition.FirstHarmonicPhaseBVoltage), // Напряжение 1-ой гармоники, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(106, QuantityDefinition.FirstHarmonicPhaseCVoltage), // Напряжение 1-ой гармоники, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(107, QuantityDefinition.FirstHarmonicPhaseACurrent), // Ток 1-ой гармоники, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(108, QuantityDefinition.FirstHarmonicPhaseBCurrent), // Ток 1-ой гармоники, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(109, QuantityDefinition.FirstHarmonicPhaseCCurrent), // Ток 1-ой гармоники, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(140, QuantityDefinition.FirstHarmonicActivePower), // Активная мощность 1-й гармоники, Вт
                    new ModbusMeasurementRegisterLocation(122, QuantityDefinition.FirstHarmonicPhaseAActivePower), // Активная мощность 1-ой гармоники, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(123, QuantityDefinition.FirstHarmonicPhaseBActivePower), // Активная мощность 1-ой гармоники, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(124, QuantityDefinition.FirstHarmonicPhaseCActivePower), // Активная мощность 1-ой гармоники, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(141, QuantityDefinition.FirstHarmonicReactivePower), // Реактивная мощность 1-й гармоники, Вар
                    new ModbusMeasurementRegisterLocation(125, QuantityDefinition.FirstHarmonicPhaseAReactivePower), // Реактивная мощность 1-ой гармоники, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(126, QuantityDefinition.FirstHarmonicPhaseBReactivePower), // Реактивная мощность 1-ой гармоники, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(127, QuantityDefinition.FirstHarmonicPhaseCReactivePower), // Реактивная мощность 1-ой гармоники, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(143, QuantityDefinition.FirstHarmonicTotalPower), // Полная мощность 1-й гармоники, кВА
                    new ModbusMeasurementRegisterLocation(110, QuantityDefinition.FirstHarmonicPhaseATotalPower), // Полная мощность 1-ой гармоники, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(111, QuantityDefinition.FirstHarmonicPhaseBTotalPower), // Полная мощность 1-ой гармоники, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(112, QuantityDefinition.FirstHarmonicPhaseCTotalPower), // Полная мощность 1-ой гармоники, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(113, QuantityDefinition.PhaseAVoltage), // Напряжение, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(114, QuantityDefinition.PhaseBVoltage), // Напряжение, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(115, QuantityDefinition.PhaseCVoltage), // Напряжение, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(116, QuantityDefinition.PhaseACurrent), // Ток, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(117, QuantityDefinition.PhaseBCurrent), // Ток, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(118, QuantityDefinition.PhaseCCurrent), // Ток, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(138, QuantityDefinition.ActivePower), // Активная мощность, Вт
                    new ModbusMeasurementRegisterLocation(128, QuantityDefinition.PhaseAActivePower), // Активная мощность, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(129, QuantityDefinition.PhaseBActivePower), // Активная мощность, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(130, QuantityDefinition.PhaseCActivePower), // Активная мощность, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(139, QuantityDefinition.ReactivePower), // Реактивная мощность, Вар
                    new ModbusMeasurementRegisterLocation(131, QuantityDefinition.PhaseAReactivePower), // Реактивная мощность, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(132, QuantityDefinition.PhaseBReactivePower), // Реактивная мощность, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(133, QuantityDefinition.PhaseCReactivePower), // Реактивная мощность, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(142, QuantityDefinition.TotalPower), // Полная мощность, кВА
                    new ModbusMeasurementRegisterLocation(119, QuantityDefinition.PhaseATotalPower), // Полная мощность, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(120, QuantityDefinition.PhaseBTotalPower), // Полная мощность, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(121, QuantityDefinition.PhaseCTotalPower), // Полная мощность, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(134, QuantityDefinition.Frequency), // Частота, МАКС
                    new ModbusMeasurementRegisterLocation(135, QuantityDefinition.LineVoltageAB), // Линейное напряжение, AB
                    new ModbusMeasurementRegisterLocation(137, QuantityDefinition.LineVoltageBC), // Линейное напряжение, BC
                    new ModbusMeasurementRegisterLocation(136, QuantityDefinition.LineVoltageAC), // Линейное напряжение, AC
                    new ModbusMeasurementRegisterLocation(31, QuantityDefinition.Discretes), // Дискретные сигналы
                    new ModbusMeasurementRegisterLocation(144, QuantityDefinition.FirstHarmonicAverageVoltage), // Среднее напряжение 1-й гармоники, В
                    new ModbusMeasurementRegisterLocation(145, QuantityDefinition.FirstHarmonicAverageCurrent), // Средний ток 1-й гармоники, А
                    new ModbusMeasurementRegisterLocation(146, QuantityDefinition.AverageVoltage), // Среднее напряжение, В
                    new ModbusMeasurementRegisterLocation(147, QuantityDefinition.AverageCurrent), // Средний ток, А
                    new ModbusMeasurementRegisterLocation(148, QuantityDefinition.AverageLinearVoltage), // Среднее линейное напряжение,
                    new ModbusMeasurementRegisterLocation(160, QuantityDefinition.PhaseAPowerFactor), // Коэффициент мощности, фаза A, о.е.
                    new ModbusMeasurementRegisterLocation(161, QuantityDefinition.PhaseBPowerFactor), // Коэффициент мощности, фаза B, о.е.
                    new ModbusMeasurementRegisterLocation(162, QuantityDefinition.PhaseCPowerFactor), // Коэффициент мощности, фаза C, о.е.
                    new ModbusMeasurementRegisterLocation(163, QuantityDefinition.PowerFactor), // Коэффициент мощности, о.е.
                    new ModbusMeasurementRegisterLocation(178, QuantityDefinition.CurrentCoefficient), // Коэффициент трансформации по току
                    new ModbusMeasurementRegisterLocation(179, QuantityDefinition.VoltageCoefficient), // Коэффициент трансформации по напряжению
                    new ModbusMeasurementRegisterLocation(180, QuantityDefinition.CurrentResolution), // Разрешающая способность АЦП по току
                    new ModbusMeasurementRegisterLocation(181, QuantityDefinition.VoltageResolution), // Разрешающая способность АЦП по напряжению

                    // Empty Locations
                    ModbusMeasurementRegisterLocation.Empty,
                    ModbusMeasurementRegisterLocation.Empty,
                    ModbusMeasurementRegisterLocation.Empty,
                    ModbusMeasurementRegisterLocation.Empty,
                    ModbusMeasurementRegisterLocation.Empty,
                    ModbusMeasurementRegisterLocation.Empty,
                    ModbusMeasurementRegisterLocation.Empty,
                    ModbusMeasurementRegisterLocation.Empty,

                    new ModbusMeasurementRegisterLocation(104, QuantityDefinition.FirstHarmonicPhaseAVoltage), // Напряжение 1-ой гармоники, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(105, QuantityDefinition.FirstHarmonicPhaseBVoltage), // Напряжение 1-ой гармоники, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(106, QuantityDefinition.FirstHarmonicPhaseCVoltage), // Напряжение 1-ой гармоники, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(107, QuantityDefinition.FirstHarmonicPhaseACurrent), // Ток 1-ой гармоники, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(108, QuantityDefinition.FirstHarmonicPhaseBCurrent), // Ток 1-ой гармоники, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(109, QuantityDefinition.FirstHarmonicPhaseCCurrent), // Ток 1-ой гармоники, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(140, QuantityDefinition.FirstHarmonicActivePower), // Активная мощность 1-й гармоники, Вт
                    new ModbusMeasurementRegisterLocation(122, QuantityDefinition.FirstHarmonicPhaseAActivePower), // Активная мощность 1-ой гармоники, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(123, QuantityDefinition.FirstHarmonicPhaseBActivePower), // Активная мощность 1-ой гармоники, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(124, QuantityDefinition.FirstHarmonicPhaseCActivePower), // Активная мощность 1-ой гармоники, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(141, QuantityDefinition.FirstHarmonicReactivePower), // Реактивная мощность 1-й гармоники, Вар
                    new ModbusMeasurementRegisterLocation(125, QuantityDefinition.FirstHarmonicPhaseAReactivePower), // Реактивная мощность 1-ой гармоники, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(126, QuantityDefinition.FirstHarmonicPhaseBReactivePower), // Реактивная мощность 1-ой гармоники, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(127, QuantityDefinition.FirstHarmonicPhaseCReactivePower), // Реактивная мощность 1-ой гармоники, фаза C, МАКС
                    new ModbusMeasurementRegisterLocation(143, QuantityDefinition.FirstHarmonicTotalPower), // Полная мощность 1-й гармоники, кВА
                    new ModbusMeasurementRegisterLocation(110, QuantityDefinition.FirstHarmonicPhaseATotalPower), // Полная мощность 1-ой гармоники, фаза A, МАКС
                    new ModbusMeasurementRegisterLocation(111, QuantityDefinition.FirstHarmonicPhaseBTotalPower), // Полная мощность 1-ой гармоники, фаза B, МАКС
                    new ModbusMeasurementRegisterLocation(112, QuantityDefinition.FirstHarmonicPhaseCTotalPower), // Полная мощность 1-ой гармоники, фаза C, МАКС
                });
        #endregion

        #region Константный набор дискретных регистров ShMv2
        private static readonly ReadOnlyCollection<ModbusDiscreteRegisterLocation> DiscreteLocations =
            new ReadOnlyCollection<ModbusDiscreteRegisterLocation>(new[]
                {
                    new ModbusDiscreteRegisterLocation(DiscreteType.TS, 1, 10),
                    new ModbusDiscreteRegisterLocation(DiscreteType.TS, 2, 11),
                    new ModbusDiscreteRegisterLocation(DiscreteType.TS, 3, 12),
                    new ModbusDiscreteRegisterLocation(DiscreteType.TS, 4, 13),
                    new ModbusDiscreteRegisterLocation(DiscreteType.TS, 5, 14),
                    new ModbusDiscreteRegisterLocation(DiscreteType.TS, 6, 15),
                });
        #endregion

        #region Константный набор дискретных регистров ЩМ120
        private static readonly ReadOnlyCollection<ModbusDiscreteRegisterLocation> IndicatorDiscreteLocations =
            new ReadOnlyCollection<ModbusDiscreteRegisterLocation>(new[]
                {
                    ModbusDiscreteRegisterLocation.Empty,
                    ModbusDiscreteRegisterLocation.Empty,
                    ModbusDiscreteRegisterLocation.Empty,
                    ModbusDiscreteRegisterLocation.Empty,
                    ModbusDiscreteRegisterLocation.Empty,
                    ModbusDiscreteRegisterLocation.Empty,
                    ModbusDiscreteRegisterLocation.Empty,
                    ModbusDiscreteRegisterLocation.Empty,
                    new ModbusDiscreteRegisterLocation(DiscreteType.TS, 1, 10),
                    new ModbusDiscreteRegisterLocation(DiscreteType.TS, 2, 11),
                    new ModbusDiscreteRegisterLocation(DiscreteType.TS, 3, 12),
                    new ModbusDiscreteRegisterLocation(DiscreteType.TS, 4, 13),
                    new ModbusDiscreteRegisterLocation(DiscreteType.TS, 5, 14),
                    new ModbusDiscreteRegisterLocation(DiscreteType.TS, 6, 15),
                });
        #endregion
        #endregion

        #region Конфигурации по умолчанию

        // Конфигурация адресации регистров по умолчанию
        private static readonly ModbusAddressConfiguration defaultConfig 
            = new ModbusAddressConfiguration(MeasurementLocations, DiscreteLocations);

        public static ModbusAddressConfiguration Default
        {
            get { return defaultConfig; }
        }

        private static readonly ModbusAddressConfiguration indicatorCompatible
            = new ModbusAddressConfiguration(IndicatorMeasurementLocations, IndicatorDiscreteLocations);

        public static ModbusAddressConfiguration IndicatorCompatible
        {
            get { return indicatorCompatible; }
        }

        #endregion

        #region Поля и конструкторы

        private List<ModbusMeasurementRegisterLocation> _measurementRegisterLocations;
        private List<ModbusDiscreteRegisterLocation> _discreteRegisterLocations;

        public List<ModbusMeasurementRegisterLocation> MeasurementRegisterLocations
        {
            get { return _measurementRegisterLocations; }
        }

        public List<ModbusDiscreteRegisterLocation> DiscreteRegisterLocations
        {
            get { return _discreteRegisterLocations; }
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

        private ushort _discretesStartingAddress = 16;
        private ushort _measurementsStartingAddress = 304;

        /// <summary>
        ///     <para>Конструктор класса ModbusAddressConfiguration с параметрами по умолчанию</para>
        /// </summary>
        public ModbusAddressConfiguration()
        {
            _measurementRegisterLocations = new List<ModbusMeasurementRegisterLocation>();
            _discreteRegisterLocations = new List<ModbusDiscreteRegisterLocation>();
        }

        /// <summary>
        ///     <para>
        ///     Конструктор класса ModbusAddressConfiguration с указанием конфигурации адресации регистров, 
        ///     используя начальные адреса по умолчанию
        ///     </para>
        /// </summary>
        /// <param name="measurementDataLocations">Конфигурация адресации регистров измерений</param>
        /// <param name="discreteDataLocations">Конфигурация адресации дискретных регистров</param>
        public ModbusAddressConfiguration(IEnumerable<ModbusMeasurementRegisterLocation> measurementDataLocations,
            IEnumerable<ModbusDiscreteRegisterLocation> discreteDataLocations)
        {
            _measurementRegisterLocations = new List<ModbusMeasurementRegisterLocation>(measurementDataLocations);
            _discreteRegisterLocations = new List<ModbusDiscreteRegisterLocation>(discreteDataLocations);
        }

        /// <summary>
        ///     <para>Конструктор класса ModbusAddressConfiguration с указанием конфигурации адресации регистров</para>
        /// </summary>
        /// <param name="measurementsStartingAddress">Начальный адрес регистров измерений</param>
        /// <param name="measurementDataLocations">Конфигурация адресации регистров измерений</param>
        /// <param name="discretesStartingAddress">Начальный адрес дискретных регистров</param>
        /// <param name="discreteDataLocations">Конфигурация адресации дискретных регистров</param>
        public ModbusAddressConfiguration(ushort measurementsStartingAddress,
            IEnumerable<ModbusMeasurementRegisterLocation> measurementDataLocations,
            ushort discretesStartingAddress,
            IEnumerable<ModbusDiscreteRegisterLocation> discreteDataLocations)
        {
            _measurementsStartingAddress = measurementsStartingAddress;
            _measurementRegisterLocations = new List<ModbusMeasurementRegisterLocation>(measurementDataLocations);
            _discretesStartingAddress = discretesStartingAddress;
            _discreteRegisterLocations = new List<ModbusDiscreteRegisterLocation>(discreteDataLocations);
        }
        #endregion

        #region Методы для управления адресами регистров
        /// <summary>
        ///     <para>Метод перемещения элементов в списке ModbusMeasurementRegisterLocations, 
        ///     как в буфере обмена </para>
        /// </summary>
        /// <param name="fromIndex">Индекс перемещаемого элемента</param>
        /// <param name="toIndex">Индекс, куда перемещается элемент</param>
        public void MoveMeasurementRegisterLocation(int fromIndex, int toIndex)
        {
            ModbusMeasurementRegisterLocation location = _measurementRegisterLocations[fromIndex];

            _measurementRegisterLocations.Remove(location);
            _measurementRegisterLocations.Insert(toIndex, new ModbusMeasurementRegisterLocation(location.Id,
                location.Definition));
        }

        /// <summary>
        ///     <para>Метод копирования элементов в списке ModbusMeasurementRegisterLocations</para>
        /// </summary>
        /// <param name="fromIndex">Индекс копируемого элемента</param>
        /// <param name="toIndex">Индекс, куда вставляется копия элемента</param>
        public void CopyMeasurementRegisterLocation(int fromIndex, int toIndex)
        {
            ModbusMeasurementRegisterLocation location = new ModbusMeasurementRegisterLocation(_measurementRegisterLocations[fromIndex].Id,
                _measurementRegisterLocations[fromIndex].Definition);
            if (toIndex < _measurementRegisterLocations.Count) _measurementRegisterLocations.Insert(toIndex, location);
            else _measurementRegisterLocations.Add(location);
        }

        /// <summary>
        ///     <para>Метод удаления элемента в списке ModbusMeasurementRegisterLocations</para>
        /// </summary>
        /// <param name="index">Индекс удаляемого элемента</param>
        public void RemoveMeasurementRegisterLocation(int index)
        {
            _measurementRegisterLocations.RemoveAt(index);
        }

        /// <summary>
        ///     <para>Метод вставки элемента в конец списка ModbusMeasurementRegisterLocations</para>
        /// </summary>
        /// <param name="location">Добавляемый элемент</param>
        public void AddMeasurementRegisterLocation(ModbusMeasurementRegisterLocation location)
        {
            _measurementRegisterLocations.Add(location);
        }



        /// <summary>
        ///     <para>Метод перемещения элементов в списке ModbusDiscreteRegisterLocations, 
        ///     как в буфере обмена </para>
        /// </summary>
        /// <param name="fromIndex">Индекс перемещаемого элемента</param>
        /// <param name="toIndex">Индекс, куда перемещается элемент</param>
        public void MoveDiscreteRegisterLocation(int fromIndex, int toIndex)
        {
            ModbusDiscreteRegisterLocation location = _discreteRegisterLocations[fromIndex];

            _discreteRegisterLocations.Remove(location);
            _discreteRegisterLocations.Insert(toIndex, new ModbusDiscreteRegisterLocation(location.DiscreteType,
                location.Number, location.Id));
        }

        /// <summary>
        ///     <para>Метод копирования элементов в списке ModbusDiscreteRegisterLocations</para>
        /// </summary>
        /// <param name="fromIndex">Индекс копируемого элемента</param>
        /// <param name="toIndex">Индекс, куда вставляется копия элемента</param>
        public void CopyDiscreteRegisterLocation(int fromIndex, int toIndex)
        {
            ModbusDiscreteRegisterLocation location = new ModbusDiscreteRegisterLocation(
                _discreteRegisterLocations[fromIndex].DiscreteType,
                _discreteRegisterLocations[fromIndex].Number,
                _discreteRegisterLocations[fromIndex].Id);
            if (toIndex < _discreteRegisterLocations.Count) _discreteRegisterLocations.Insert(toIndex, location);
            else _discreteRegisterLocations.Add(location);
        }

        /// <summary>
        ///     <para>Метод удаления элемента в списке ModbusDiscreteRegisterLocations</para>
        /// </summary>
        /// <param name="index">Индекс удаляемого элемента</param>
        public void RemoveDiscreteRegisterLocation(int index)
        {
            _discreteRegisterLocations.RemoveAt(index);
        }

        /// <summary>
        ///     <para>Метод вставки элемента в конец списка ModbusDiscreteRegisterLocations</para>
        /// </summary>
        /// <param name="location">Добавляемый элемент</param>
        public void AddDiscreteRegisterLocation(ModbusDiscreteRegisterLocation location)
        {
            _discreteRegisterLocations.Add(location);
        }

        /// <summary>
        ///     <para>Метод поиска конфигурации расположения регистров измерений по идентификатору</para>
        /// </summary>
        /// <param name="id">Идентификатор регистров измерений</param>
        /// <returns>
        ///     В случае успешного выполнения метод возвращает конфигурацию расположения измерений, 
        ///     а в случае неудачи - Empty
        /// </returns>
        public ModbusMeasurementRegisterLocation GetMeasurementRegisterLocationById(int id)
        {
            foreach (ModbusMeasurementRegisterLocation measurementRegister in _measurementRegisterLocations)
                if (measurementRegister.Id == id)
                    return measurementRegister;

            return ModbusMeasurementRegisterLocation.Empty;
        }

        /// <summary>
        ///     <para>Метод поиска конфигурации расположения дискретных регистров по идентификатору</para>
        /// </summary>
        /// <param name="id">Идентификатор дискретных регистров</param>
        /// <returns>
        ///     В случае успешного выполнения метод возвращает конфигурацию расположения дискретных регистров, 
        ///     а в случае неудачи - Empty
        /// </returns>
        public ModbusDiscreteRegisterLocation GetDiscreteRegisterLocationById(int id)
        {
            foreach (ModbusDiscreteRegisterLocation discreteRegister in _discreteRegisterLocations)
                if (discreteRegister.Id == id)
                    return discreteRegister;

            return ModbusDiscreteRegisterLocation.Empty;
        }

        /// <summary>
        ///     <para>Метод восстановления конфигурации из бинарных данных</para>
        /// </summary>
        /// <param name="data">Бинарные данные</param>
        public void RestoreLocationsFromBinaryData(byte[] data)
        {
            this._discreteRegisterLocations = new List<ModbusDiscreteRegisterLocation>();

            for (int i = 0; i < 32; i += 2)
            {
                int value = ModbusBitConverter.ToUInt16(data, i);
                ModbusDiscreteRegisterLocation discreteRegisterLocation = ModbusAddressConfiguration.Default.GetDiscreteRegisterLocationById(value);
                if (discreteRegisterLocation != (ModbusDiscreteRegisterLocation)null)
                {
                    this._discreteRegisterLocations.Add(new ModbusDiscreteRegisterLocation(
                        discreteRegisterLocation.DiscreteType, discreteRegisterLocation.Number, discreteRegisterLocation.Id));
                }
                else
                {
                    this._discreteRegisterLocations.Add(ModbusDiscreteRegisterLocation.Empty);
                }
            }

            this._measurementRegisterLocations = new List<ModbusMeasurementRegisterLocation>();
            int registerCount = 0;            
            for (int i = 32; i < data.Length; i += 2)
            {                
                int value = ModbusBitConverter.ToUInt16(data, i);
                ModbusMeasurementRegisterLocation measurementRegisterLocation = ModbusAddressConfiguration.Default.GetMeasurementRegisterLocationById(value);
                if (measurementRegisterLocation != (ModbusMeasurementRegisterLocation)null)
                {
                    this._measurementRegisterLocations.Add(new ModbusMeasurementRegisterLocation(
                        measurementRegisterLocation.Id, measurementRegisterLocation.Definition));
                    registerCount = measurementRegisterLocation.RegisterCount;
                }
                else if (registerCount > 1)
                {
                    registerCount--;
                }
                else
                {
                    this._measurementRegisterLocations.Add(ModbusMeasurementRegisterLocation.Empty);
                }
            }

            for (int i = this._discreteRegisterLocations.Count - 1; i >= 0; i--)
            {
                if (this._discreteRegisterLocations[i] == ModbusDiscreteRegisterLocation.Empty)
                {
                    this._discreteRegisterLocations.RemoveAt(i);
                }
                else
                {
                    break;
                }
            }

            for (int i = this._measurementRegisterLocations.Count - 1; i >= 0; i--)
            {
                if (this._measurementRegisterLocations[i] == ModbusMeasurementRegisterLocation.Empty)
                {
                    this._measurementRegisterLocations.RemoveAt(i);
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
        /// Метод, который генерирует массив конфигурации регистров устройства
        /// </summary>
        /// <returns>Массив ushort конфигурации регистров устройства</returns>
        public ushort[] GetConfigurationDataArray()
        {
            ushort[] data = new ushort[254];
            data[0] = this._discretesStartingAddress;
            data[1] = this._measurementsStartingAddress;

            int start = 2;

            int i = 0;
            while (start < 18)
            {
                if (i < this._discreteRegisterLocations.Count)
                {
                    data[start] = this._discreteRegisterLocations[i++].Id;
                }
                else
                {
                    data[start] = ModbusDiscreteRegisterLocation.Empty.Id;
                }
                start++;
            }

            int j = 0;
            start = 18;
            while (start < data.Length)
            {
                if (j < this._measurementRegisterLocations.Count)
                {
                    for (int k = 0; k < this._measurementRegisterLocations[j].RegisterCount; k++)
                    {
                        data[start] = (ushort)(this._measurementRegisterLocations[j].Id + k);
                        start++;
                    }
                }
                else
                {
                    data[start++] = ModbusMeasurementRegisterLocation.Empty.Id;
                }

                j++;
            }

            return data;
        }

        /// <summary>
        ///     <para>Метод создания копий объектов ModbusAddressConfiguration,
        ///     чтобы не изменить оригинал, который находится в Default</para>
        /// </summary>
        /// <returns>Возвращает копию объекта класса ModbusAddressConfiguration</returns>
        public ModbusAddressConfiguration Clone()
        {
            ModbusAddressConfiguration result =
                new ModbusAddressConfiguration(this._measurementRegisterLocations, this._discreteRegisterLocations);
            result.MeasurementsStartingAddress = _measurementsStartingAddress;
            result.DiscretesStartingAddress = _discretesStartingAddress;
            return result;
        }

        internal void Unwrap(ModbusAddressConfigurationWrapper wrapper)
        {
            this._measurementsStartingAddress = wrapper.MeasurementsStartingAddress;
            this._discretesStartingAddress = wrapper.DiscretesStartingAddress;

            this._measurementRegisterLocations.Clear();
            foreach (RegisterLocationWrapper wrappedRegisterLocation in wrapper.MeasurementRegisters)
            {
                this._measurementRegisterLocations.Add(
                    ModbusAddressConfiguration.Default.GetMeasurementRegisterLocationById(wrappedRegisterLocation.Id));

                if (this._measurementRegisterLocations.Count == MaximumMeasurementRegistersCount)
                    break;
            }


            this._discreteRegisterLocations.Clear();
            foreach (RegisterLocationWrapper wrappedRegisterLocation in wrapper.DiscreteRegisters)
            {
                this._discreteRegisterLocations.Add(
                    ModbusAddressConfiguration.Default.GetDiscreteRegisterLocationById(wrappedRegisterLocation.Id));

                if (this._discreteRegisterLocations.Count == MaximumDiscreteRegistersCount)
                    break;
            }

        }

        #endregion
    }
}
