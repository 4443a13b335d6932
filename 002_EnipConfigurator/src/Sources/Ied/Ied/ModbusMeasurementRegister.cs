/*
 * Holds two fixed lookup tables that map a Modbus register address to the network quantity stored
 * there, its averaging mode, its data type and how many 16-bit registers it takes. The static
 * constructor builds the Empty entry, the two name lists and both tables once, and nothing changes
 * them afterwards. Both constructors are private, so callers get instances only through Empty or
 * GetById. GetById scans the integer table and, only when asked, the float table, returning the
 * first entry whose Id matches or null. The == operator compares Id only, while Equals and
 * GetHashCode keep reference identity.
 */
using System;
using System.Collections.ObjectModel;
using Ied;

namespace Ied
{
	/// <summary>
	/// Запись регистра Modbus для чтения текущих значений всех типов вычисляемых дополнительных параметров сети
	/// </summary>
	public class ModbusMeasurementRegister
	{
		/// <summary>
		/// Набор регистров 16-битных или два 16-битных для чтения текущих значений всех типов вычисляемых дополнительных параметров сети, кроме результатов измерения включений
		/// </summary>
		private static readonly ModbusMeasurementRegister[] registers;

		/// <summary>
		/// Набор регистров с плавающей точкой для чтения текущих значений всех типов вычисляемых дополнительных параметров сети, кроме результатов измерения включений
		/// </summary>
		private static readonly ModbusMeasurementRegister[] floatRegisters;

		/// <summary>
		/// Названия интервалов усреднения первой гармоники
		/// </summary>
		private static readonly ReadOnlyCollection<string> harmonicNames;

		/// <summary>
		/// Названия типов измерения параметров сети
		/// </summary>
		private static readonly ReadOnlyCollection<string> measurementTypesNames;

		/// <summary>
		/// Запись Modbus-регистров без параметров
		/// </summary>
		public static readonly ModbusMeasurementRegister Empty;

		/// <summary>
		/// Названия интервалов усреднения первой гармоники
		/// </summary>
		public static ReadOnlyCollection<string> HarmonicNames
		{
			// Returns the shared read-only wrapper built once in the static constructor, so every
			// caller sees the same three entries at indices 0 to 2 and cannot add, remove or
			// replace any of them.
			get { return harmonicNames; }
		}

		/// <summary>
		/// Названия типов измерения параметров сети
		/// </summary>
		public static ReadOnlyCollection<string> MeasurementTypeNames
		{
			// Returns the shared read-only wrapper holding seven entries at indices 0 to 6.
			// Indices 0 and 3 yield an empty string, so a caller that prints the looked-up text
			// gets a blank label for those positions rather than an exception. Any index outside 0
			// to 6 throws ArgumentOutOfRangeException from the collection.
			get { return measurementTypesNames; }
		}

		/// <summary>
		/// Код регистра
		/// </summary>
		public ushort Id { get; private set; }

		/// <summary>
		/// Количество регистров, занимаемых этим измерением
		/// </summary>
		public ushort RegisterCount { get; private set; }

		/// <summary>
		/// Величина результата чтения регистов
		/// </summary>
		public QuantityDefinition Definition { get; private set; }

		/// <summary>
		/// Тип результата измерения
		/// </summary>
		public MeasurementType MeasurementType { get; private set; }

		/// <summary>
		/// Тип измерения параметров сети
		/// </summary>
		public Type Type { get; private set; }

		/// <summary>
		/// Runs once before the first use of any static member. The order of the assignments
		/// matters. Empty is assigned first because the registers array literal reads it as its
		/// first element. If Empty were set after the array, the array would hold null in slot 0,
		/// and GetById would then throw NullReferenceException on register.Id for every lookup.
		/// </summary>
		static ModbusMeasurementRegister()
		{
			// Uses the count-based constructor, so RegisterCount is 1 and Type stays null. Because
			// this same instance is also placed in the registers table, GetById(177) returns
			// exactly this object. A comparison such as reg == ModbusMeasurementRegister.Empty is
			// therefore true for that lookup result.
			Empty = new ModbusMeasurementRegister(177, QuantityDefinition.Empty, MeasurementType.None, 1);

			// The three strings are fixed. The wrapper keeps callers from changing the underlying
			// array, because the array itself is never exposed.
			harmonicNames = new ReadOnlyCollection<string>(new[] { "", "r", "1" });
			// Seven labels, two of them empty. Their positions are what callers rely on, so
			// inserting or reordering an entry here shifts the label every existing index resolves
			// to.
			measurementTypesNames = new ReadOnlyCollection<string>(new[] { "", "Быстр.", "Усредн.", "", "Фикс.", "Фикс. быстр.", "Фикс. усредн." });

			// The integer table. Ids are distinct across this array and the float array, which
			// keeps the first-match search in GetById unambiguous. Entries built with
			// typeof(short) or typeof(ushort) get RegisterCount 1, and typeof(uint) gets 2.
			// Entries built with a plain count, namely Empty, DiscreteOutputValues, TimeStamp,
			// TimeStampEnergy and HalfAnHourPowerUp, have Type null. The same QuantityDefinition
			// appears under several ids with different MeasurementType values. For example,
			// GetById(9) yields PhaseAVoltage marked Fast and GetById(113) yields PhaseAVoltage
			// marked Slow. The energy quantities appear twice, at 50 and 150 and so on, both times
			// marked None. Adding a row with an Id already present would make the later row
			// unreachable, because the search stops at the first match.
			registers = new[]
			{
				Empty,

				new ModbusMeasurementRegister(0, QuantityDefinition.FirstHarmonicPhaseAVoltage, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(1, QuantityDefinition.FirstHarmonicPhaseBVoltage, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(2, QuantityDefinition.FirstHarmonicPhaseCVoltage, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(3, QuantityDefinition.FirstHarmonicPhaseACurrent, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(4, QuantityDefinition.FirstHarmonicPhaseBCurrent, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(5, QuantityDefinition.FirstHarmonicPhaseCCurrent, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(6, QuantityDefinition.FirstHarmonicPhaseATotalPower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(7, QuantityDefinition.FirstHarmonicPhaseBTotalPower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(8, QuantityDefinition.FirstHarmonicPhaseCTotalPower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(9, QuantityDefinition.PhaseAVoltage, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(10, QuantityDefinition.PhaseBVoltage, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(11, QuantityDefinition.PhaseCVoltage, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(12, QuantityDefinition.PhaseACurrent, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(13, QuantityDefinition.PhaseBCurrent, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(14, QuantityDefinition.PhaseCCurrent, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(15, QuantityDefinition.PhaseATotalPower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(16, QuantityDefinition.PhaseBTotalPower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(17, QuantityDefinition.PhaseCTotalPower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(18, QuantityDefinition.FirstHarmonicPhaseAActivePower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(19, QuantityDefinition.FirstHarmonicPhaseBActivePower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(20, QuantityDefinition.FirstHarmonicPhaseCActivePower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(21, QuantityDefinition.FirstHarmonicPhaseAReactivePower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(22, QuantityDefinition.FirstHarmonicPhaseBReactivePower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(23, QuantityDefinition.FirstHarmonicPhaseCReactivePower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(24, QuantityDefinition.PhaseAActivePower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(25, QuantityDefinition.PhaseBActivePower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(26, QuantityDefinition.PhaseCActivePower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(27, QuantityDefinition.PhaseAReactivePower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(28, QuantityDefinition.PhaseBReactivePower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(29, QuantityDefinition.PhaseCReactivePower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(30, QuantityDefinition.Frequency, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(31, QuantityDefinition.DiscreteOutputValues, MeasurementType.None, 1),
				new ModbusMeasurementRegister(50, QuantityDefinition.ActiveEnergyConsumed, MeasurementType.None, typeof(uint)),
				new ModbusMeasurementRegister(56, QuantityDefinition.ActiveEnergyReturned, MeasurementType.None, typeof(uint)),
				new ModbusMeasurementRegister(62, QuantityDefinition.ReactiveEnergyInductive, MeasurementType.None, typeof(uint)),
				new ModbusMeasurementRegister(68, QuantityDefinition.ReactiveEnergyCapacitive, MeasurementType.None, typeof(uint)),
				new ModbusMeasurementRegister(72, QuantityDefinition.TimeStamp, MeasurementType.None, 3),
				new ModbusMeasurementRegister(76, QuantityDefinition.PhaseAPowerFactor, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(77, QuantityDefinition.PhaseBPowerFactor, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(78, QuantityDefinition.PhaseCPowerFactor, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(79, QuantityDefinition.PowerFactor, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(81, QuantityDefinition.Temperature, MeasurementType.None, typeof(ushort)),
				new ModbusMeasurementRegister(83, QuantityDefinition.LineVoltageAB, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(84, QuantityDefinition.LineVoltageAC, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(85, QuantityDefinition.LineVoltageBC, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(86, QuantityDefinition.ActivePower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(87, QuantityDefinition.ReactivePower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(88, QuantityDefinition.FirstHarmonicActivePower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(89, QuantityDefinition.FirstHarmonicReactivePower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(90, QuantityDefinition.TotalPower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(91, QuantityDefinition.FirstHarmonicTotalPower, MeasurementType.Fast, typeof(short)),
				new ModbusMeasurementRegister(92, QuantityDefinition.FirstHarmonicAverageVoltage, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(93, QuantityDefinition.FirstHarmonicAverageCurrent, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(94, QuantityDefinition.AverageVoltage, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(95, QuantityDefinition.AverageCurrent, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(96, QuantityDefinition.AverageLinearVoltage, MeasurementType.Fast, typeof(ushort)),
				new ModbusMeasurementRegister(97, QuantityDefinition.TimeStampEnergy, MeasurementType.None, 2),
				new ModbusMeasurementRegister(99, QuantityDefinition.HalfAnHourActiveEnergyConsumed, MeasurementType.None, typeof(ushort)),
				new ModbusMeasurementRegister(100, QuantityDefinition.HalfAnHourActiveEnergyReturned, MeasurementType.None, typeof(ushort)),
				new ModbusMeasurementRegister(101, QuantityDefinition.HalfAnHourReactiveEnergyInductive, MeasurementType.None, typeof(ushort)),
				new ModbusMeasurementRegister(102, QuantityDefinition.HalfAnHourReactiveEnergyCapacitive, MeasurementType.None, typeof(ushort)),
				new ModbusMeasurementRegister(103, QuantityDefinition.HalfAnHourPowerUp, MeasurementType.None, 1),

				new ModbusMeasurementRegister(104, QuantityDefinition.FirstHarmonicPhaseAVoltage, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(105, QuantityDefinition.FirstHarmonicPhaseBVoltage, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(106, QuantityDefinition.FirstHarmonicPhaseCVoltage, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(107, QuantityDefinition.FirstHarmonicPhaseACurrent, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(108, QuantityDefinition.FirstHarmonicPhaseBCurrent, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(109, QuantityDefinition.FirstHarmonicPhaseCCurrent, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(110, QuantityDefinition.FirstHarmonicPhaseATotalPower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(111, QuantityDefinition.FirstHarmonicPhaseBTotalPower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(112, QuantityDefinition.FirstHarmonicPhaseCTotalPower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(113, QuantityDefinition.PhaseAVoltage, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(114, QuantityDefinition.PhaseBVoltage, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(115, QuantityDefinition.PhaseCVoltage, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(116, QuantityDefinition.PhaseACurrent, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(117, QuantityDefinition.PhaseBCurrent, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(118, QuantityDefinition.PhaseCCurrent, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(119, QuantityDefinition.PhaseATotalPower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(120, QuantityDefinition.PhaseBTotalPower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(121, QuantityDefinition.PhaseCTotalPower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(122, QuantityDefinition.FirstHarmonicPhaseAActivePower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(123, QuantityDefinition.FirstHarmonicPhaseBActivePower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(124, QuantityDefinition.FirstHarmonicPhaseCActivePower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(125, QuantityDefinition.FirstHarmonicPhaseAReactivePower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(126, QuantityDefinition.FirstHarmonicPhaseBReactivePower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(127, QuantityDefinition.FirstHarmonicPhaseCReactivePower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(128, QuantityDefinition.PhaseAActivePower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(129, QuantityDefinition.PhaseBActivePower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(130, QuantityDefinition.PhaseCActivePower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(131, QuantityDefinition.PhaseAReactivePower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(132, QuantityDefinition.PhaseBReactivePower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(133, QuantityDefinition.PhaseCReactivePower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(134, QuantityDefinition.Frequency, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(135, QuantityDefinition.LineVoltageAB, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(136, QuantityDefinition.LineVoltageAC, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(137, QuantityDefinition.LineVoltageBC, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(138, QuantityDefinition.ActivePower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(139, QuantityDefinition.ReactivePower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(140, QuantityDefinition.FirstHarmonicActivePower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(141, QuantityDefinition.FirstHarmonicReactivePower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(142, QuantityDefinition.TotalPower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(143, QuantityDefinition.FirstHarmonicTotalPower, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(144, QuantityDefinition.FirstHarmonicAverageVoltage, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(145, QuantityDefinition.FirstHarmonicAverageCurrent, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(146, QuantityDefinition.AverageVoltage, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(147, QuantityDefinition.AverageCurrent, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(148, QuantityDefinition.AverageLinearVoltage, MeasurementType.Slow, typeof(ushort)),
				new ModbusMeasurementRegister(150, QuantityDefinition.ActiveEnergyConsumed, MeasurementType.None, typeof(uint)),
				new ModbusMeasurementRegister(152, QuantityDefinition.ActiveEnergyReturned, MeasurementType.None, typeof(uint)),
				new ModbusMeasurementRegister(154, QuantityDefinition.ReactiveEnergyInductive, MeasurementType.None, typeof(uint)),
				new ModbusMeasurementRegister(156, QuantityDefinition.ReactiveEnergyCapacitive, MeasurementType.None, typeof(uint)),
				new ModbusMeasurementRegister(160, QuantityDefinition.PhaseAPowerFactor, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(161, QuantityDefinition.PhaseBPowerFactor, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(162, QuantityDefinition.PhaseCPowerFactor, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(163, QuantityDefinition.PowerFactor, MeasurementType.Slow, typeof(short)),
				new ModbusMeasurementRegister(165, QuantityDefinition.Temperature, MeasurementType.None, typeof(ushort)),
				new ModbusMeasurementRegister(167, QuantityDefinition.TimeStamp, MeasurementType.None, 3),
				new ModbusMeasurementRegister(170, QuantityDefinition.TimeStampEnergy, MeasurementType.None, 2),
				new ModbusMeasurementRegister(172, QuantityDefinition.HalfAnHourActiveEnergyConsumed, MeasurementType.None, typeof(ushort)),
				new ModbusMeasurementRegister(173, QuantityDefinition.HalfAnHourActiveEnergyReturned, MeasurementType.None, typeof(ushort)),
				new ModbusMeasurementRegister(174, QuantityDefinition.HalfAnHourReactiveEnergyInductive, MeasurementType.None, typeof(ushort)),
				new ModbusMeasurementRegister(175, QuantityDefinition.HalfAnHourReactiveEnergyCapacitive, MeasurementType.None, typeof(ushort)),
				new ModbusMeasurementRegister(176, QuantityDefinition.HalfAnHourPowerUp, MeasurementType.None, 1),

				new ModbusMeasurementRegister(178, QuantityDefinition.CurrentCoefficient, MeasurementType.None, typeof(ushort)),
				new ModbusMeasurementRegister(179, QuantityDefinition.VoltageCoefficient, MeasurementType.None, typeof(ushort)),
				new ModbusMeasurementRegister(180, QuantityDefinition.CurrentResolution, MeasurementType.None, typeof(ushort)),
				new ModbusMeasurementRegister(181, QuantityDefinition.VoltageResolution, MeasurementType.None, typeof(ushort)),
			};

			// The float table. Every entry is typeof(float), so each has RegisterCount 2, and the
			// Ids run in even steps from 256 to 354. That gives 50 entries, each occupying its Id
			// and the next address, for example 256 and 257. All entries here are marked Fast,
			// including Temperature, which the integer table marks None at 81 and 165. The
			// line-voltage order differs from the integer table: here it is AB, BC, AC at 330, 332
			// and 334. A lookup by Id still returns the correct quantity, but code that assumes
			// matching order between the two tables would not.
			floatRegisters = new[]
			{
				new ModbusMeasurementRegister(256, QuantityDefinition.FirstHarmonicPhaseAVoltage, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(258, QuantityDefinition.FirstHarmonicPhaseBVoltage, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(260, QuantityDefinition.FirstHarmonicPhaseCVoltage, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(262, QuantityDefinition.FirstHarmonicPhaseACurrent, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(264, QuantityDefinition.FirstHarmonicPhaseBCurrent, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(266, QuantityDefinition.FirstHarmonicPhaseCCurrent, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(268, QuantityDefinition.FirstHarmonicActivePower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(270, QuantityDefinition.FirstHarmonicPhaseAActivePower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(272, QuantityDefinition.FirstHarmonicPhaseBActivePower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(274, QuantityDefinition.FirstHarmonicPhaseCActivePower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(276, QuantityDefinition.FirstHarmonicReactivePower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(278, QuantityDefinition.FirstHarmonicPhaseAReactivePower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(280, QuantityDefinition.FirstHarmonicPhaseBReactivePower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(282, QuantityDefinition.FirstHarmonicPhaseCReactivePower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(284, QuantityDefinition.FirstHarmonicTotalPower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(286, QuantityDefinition.FirstHarmonicPhaseATotalPower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(288, QuantityDefinition.FirstHarmonicPhaseBTotalPower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(290, QuantityDefinition.FirstHarmonicPhaseCTotalPower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(292, QuantityDefinition.PhaseAVoltage, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(294, QuantityDefinition.PhaseBVoltage, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(296, QuantityDefinition.PhaseCVoltage, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(298, QuantityDefinition.PhaseACurrent, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(300, QuantityDefinition.PhaseBCurrent, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(302, QuantityDefinition.PhaseCCurrent, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(304, QuantityDefinition.ActivePower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(306, QuantityDefinition.PhaseAActivePower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(308, QuantityDefinition.PhaseBActivePower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(310, QuantityDefinition.PhaseCActivePower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(312, QuantityDefinition.ReactivePower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(314, QuantityDefinition.PhaseAReactivePower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(316, QuantityDefinition.PhaseBReactivePower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(318, QuantityDefinition.PhaseCReactivePower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(320, QuantityDefinition.TotalPower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(322, QuantityDefinition.PhaseATotalPower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(324, QuantityDefinition.PhaseBTotalPower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(326, QuantityDefinition.PhaseCTotalPower, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(328, QuantityDefinition.Frequency, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(330, QuantityDefinition.LineVoltageAB, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(332, QuantityDefinition.LineVoltageBC, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(334, QuantityDefinition.LineVoltageAC, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(336, QuantityDefinition.Temperature, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(338, QuantityDefinition.FirstHarmonicAverageVoltage, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(340, QuantityDefinition.FirstHarmonicAverageCurrent, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(342, QuantityDefinition.AverageVoltage, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(344, QuantityDefinition.AverageCurrent, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(346, QuantityDefinition.AverageLinearVoltage, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(348, QuantityDefinition.PhaseAPowerFactor, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(350, QuantityDefinition.PhaseBPowerFactor, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(352, QuantityDefinition.PhaseCPowerFactor, MeasurementType.Fast, typeof(float)),
				new ModbusMeasurementRegister(354, QuantityDefinition.PowerFactor, MeasurementType.Fast, typeof(float)),
			};
		}

		/// <summary>
		/// Возвращает запись Modbus-регистра по его коду
		/// </summary>
		/// <param name="id">Код регистра</param>
		/// <param name="searchFloats">Признак поиска в регистрах, позволяющих получить значения с плавающей точкой</param>
		/// <returns>Запись Modbus-регистра</returns>
		internal static ModbusMeasurementRegister GetById(ushort id, bool searchFloats)
		{
			// Linear scan in array order, returning the first entry with a matching Id. The
			// integer table is always searched, whatever the flag, and its Ids all lie between 0
			// and 181. An Id of 256 or above therefore falls through to the float search or to
			// null.
			foreach (var register in registers)
				if (register.Id == id) return register;

			// The float table is consulted only when the caller passes true. Since no float Id
			// repeats an integer Id, the order of the two scans never changes which entry is
			// found; it only decides whether float addresses are reachable at all. Example:
			// GetById(300, true) returns PhaseBCurrent as float, while GetById(300, false) returns
			// null.
			if (searchFloats)
				foreach (var register in floatRegisters)
					if (register.Id == id) return register;

			// Null means the address is in neither searched table; it is also the result for gaps
			// such as 32 or 149. Callers can test the result with == null, which the overloaded
			// operator handles through its reference checks.
			return null;
		}

		/// <summary>
		/// Возвращает запись Modbus-регистра по его коду
		/// </summary>
		/// <param name="id">Код регистра</param>
		/// <returns>Запись Modbus-регистра</returns>
		public static ModbusMeasurementRegister GetById(ushort id)
		{
			// The public overload never looks at float addresses. Code outside the assembly
			// therefore gets null for any Id from 256 to 354, even though those entries exist;
			// only code inside the assembly can reach them through the two-argument overload.
			return GetById(id, false);
		}

		/// <summary>
		/// Two nulls compare equal, and a null against a non-null compares unequal, without
		/// touching Id. Only when both sides are non-null are the Ids compared.
		/// </summary>
		public static bool operator ==(ModbusMeasurementRegister m1, ModbusMeasurementRegister m2)
		{
			// ReferenceEquals is used instead of == here because m1 == null inside this operator
			// would call the operator again and recurse until the stack overflows.
			if (ReferenceEquals(m1, null))
				return ReferenceEquals(m2, null);
			else if (ReferenceEquals(m2, null))
				return false;

			// Equality is by Id alone; Definition, MeasurementType, Type and RegisterCount are
			// ignored. Every instance is created inside the static constructor with a distinct Id.
			// For these instances, equal Ids therefore also mean the same object, so this result
			// agrees with Equals.
			return m1.Id == m2.Id;
		}

		/// <summary>
		/// Defined as the exact negation of == so that both operators treat null the same way: a
		/// null and a non-null are unequal, and two nulls are not unequal.
		/// </summary>
		public static bool operator !=(ModbusMeasurementRegister m1, ModbusMeasurementRegister m2)
		{
			return !(m1 == m2);
		}

		/// <summary>
		/// Keeps reference equality from object. Collections such as Dictionary and HashSet, and
		/// calls to Equals, therefore compare identity. This agrees with == for the table entries,
		/// because each Id has exactly one instance.
		/// </summary>
		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		/// <summary>
		/// Uses the identity hash from object, which stays consistent with the reference-based
		/// Equals above. Each entry hashes the same way for the life of the process.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Конструктор регистра Modbus
		/// </summary>
		/// <param name="id">Код регистра Modbus</param>
		/// <param name="definition">Тип хранимых данных</param>
		/// <param name="measurementType">Тип измерения параметров сети</param>
		/// <param name="type">Тип данных этого регистра</param>
		private ModbusMeasurementRegister(ushort id, QuantityDefinition definition, MeasurementType measurementType, Type type)
		{
			// Derives the width from the CLR type: 16-bit types take one Modbus register, and
			// 32-bit integers and float take two. Any other type throws ArgumentException. Because
			// every call sits in the static constructor, such a throw would surface as
			// TypeInitializationException on first use of the class, and the class would then stay
			// unusable for the rest of the process. Example: typeof(uint) at Id 50 gives
			// RegisterCount 2.
			if (type == typeof(short) || type == typeof(ushort)) RegisterCount = 1;
			else if (type == typeof(int) || type == typeof(uint) || type == typeof(float)) RegisterCount = 2;
			else throw new ArgumentException("Неверный тип данных", "type");
			// These assignments come after the width check, so a rejected type never produces a
			// half-filled instance.
			Id = id;
			Definition = definition;
			MeasurementType = measurementType;
			Type = type;
		}
		
		/// <summary>
		/// Конструктор регистра Modbus
		/// </summary>
		/// <param name="id">Код регистра Modbus</param>
		/// <param name="definition">Тип хранимых данных</param>
		/// <param name="measurementType">Тип измерения параметров сети</param>
		/// <param name="registerCount">Количество регистров, занимаемых этим измерением</param>
		private ModbusMeasurementRegister(ushort id, QuantityDefinition definition, MeasurementType measurementType, ushort registerCount)
		{
			// This overload takes the width directly and never sets Type, so Type stays null for
			// every entry built this way. Code that inspects Type to choose a decoding must handle
			// null for those ids, for example 177, 31, 72, 97 and 103. RegisterCount is taken as
			// given, with no range check; TimeStamp passes 3 and TimeStampEnergy passes 2.
			Id = id;
			Definition = definition;
			MeasurementType = measurementType;
			RegisterCount = registerCount;
		}
	}
}
