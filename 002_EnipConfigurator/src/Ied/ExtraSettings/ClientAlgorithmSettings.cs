/*
 * Holds a fixed table of algorithm settings for one client configuration and offers flat, grouped
 * and bulk views over it. The constructor fills a flat array in a set order. It then builds, in an
 * ArrayList, one two-dimensional matrix per algorithm group, plus a last matrix that lays all
 * those group matrices side by side; rows are measurement types and columns follow array order.
 * The matrices hold the same setting objects as the flat array, so edits made through the indexer,
 * the enumerator or the bulk setters show up in GetSettingsByGroup results. The Get...State
 * methods fold one flag over a group and measurement-type slice into Enabled, Disabled or
 * Indeterminate, and the Set...State methods write one value back to that slice.
 */
using System;
using System.Collections;


namespace Ied.ExtraSettings
{
    /// <summary>
    /// Marked serializable, so both the flat array and the grouped ArrayList are written out with
    /// the object, and every AlgorithmSetting they reference must itself be serializable for that
    /// to succeed.
    /// </summary>
    [Serializable]
    public class ClientAlgorithmSettings : IEnumerable
    {
        /// <summary>
        /// One AlgorithmSetting[4, n] matrix per counted group, at the index equal to the group's
        /// integer value, followed by one combined matrix at index groupCount; filled only by the
        /// constructor.
        /// </summary>
        ArrayList settingsByGroup = new ArrayList();
        /// <summary>
        /// Master list of all settings in declaration order; Length, the indexer, the enumerator
        /// and every state method read this array, not the grouped matrices.
        /// </summary>
        AlgorithmSetting[] settings = null;

        /// <summary>
        /// Builds the full settings table and then derives the grouped matrices from it, so all
        /// views exist as soon as construction ends and no later call rebuilds them.
        /// </summary>
        public ClientAlgorithmSettings(string name)
        {
            this.Name = name;

            // Entry order here is significant: it is the order the indexer and enumerator expose,
            // and within each matrix row the columns are filled in this same order.
            this.settings = new AlgorithmSetting[]
			{
				#region data blocks
				new AlgorithmSetting("ТС1", "TS1Fast", "TS1", (ushort)0x0001, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТС2", "TS2Fast", "TS2", (ushort)0x0002, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТС3", "TS3Fast", "TS3", (ushort)0x0003, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТС4", "TS4Fast", "TS4", (ushort)0x0004, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТС5", "TS5Fast", "TS5", (ushort)0x0005, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТС6", "TS6Fast", "TS6", (ushort)0x0006, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТС7", "TS7Fast", "TS7", (ushort)0x0007, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТС8", "TS8Fast", "TS8", (ushort)0x0008, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТУ1", "TU1Fast", "TU1", (ushort)0x0009, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТУ2", "TU2Fast", "TU2", (ushort)0x000A, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТУ3", "TU3Fast", "TU3", (ushort)0x000B, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТУ4", "TU4Fast", "TU4", (ushort)0x000C, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТУ5", "TU5Fast", "TU5", (ushort)0x000D, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТУ6", "TU6Fast", "TU6", (ushort)0x000E, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТУ7", "TU7Fast", "TU7", (ushort)0x000F, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТУ8", "TU8Fast", "TU8", (ushort)0x0010, PhysicalMeaning.Discrete),
				
				new AlgorithmSetting("Ua1", "U1AFast", (ushort)0x0201, PhysicalMeaning.Voltage, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ub1", "U1BFast", (ushort)0x0202, PhysicalMeaning.Voltage, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Uc1", "U1CFast", (ushort)0x0203, PhysicalMeaning.Voltage, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ia1", "I1AFast", (ushort)0x0204, PhysicalMeaning.Current, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ib1", "I1BFast", (ushort)0x0205, PhysicalMeaning.Current, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ic1", "I1CFast", (ushort)0x0206, PhysicalMeaning.Current, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Sa1", "S1AFast", (ushort)0x0207, PhysicalMeaning.TotalPower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Sb1", "S1BFast", (ushort)0x0208, PhysicalMeaning.TotalPower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Sc1", "S1CFast", (ushort)0x0209, PhysicalMeaning.TotalPower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Uar", "UrAFast", (ushort)0x020A, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Ubr", "UrBFast", (ushort)0x020B, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Ucr", "UrCFast", (ushort)0x020C, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Iar", "IrAFast", (ushort)0x020D, PhysicalMeaning.Current),
				new AlgorithmSetting("Ibr", "IrBFast", (ushort)0x020E, PhysicalMeaning.Current),
				new AlgorithmSetting("Icr", "IrCFast", (ushort)0x020F, PhysicalMeaning.Current),
				new AlgorithmSetting("Sar", "SrAFast", (ushort)0x0210, PhysicalMeaning.TotalPower),
				new AlgorithmSetting("Sbr", "SrBFast", (ushort)0x0211, PhysicalMeaning.TotalPower),
				new AlgorithmSetting("Scr", "SrCFast", (ushort)0x0212, PhysicalMeaning.TotalPower),
				new AlgorithmSetting("Pa1", "P1AFast", (ushort)0x0213, PhysicalMeaning.ActivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Pb1", "P1BFast", (ushort)0x0214, PhysicalMeaning.ActivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Pc1", "P1CFast", (ushort)0x0215, PhysicalMeaning.ActivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Qa1", "Q1AFast", (ushort)0x0216, PhysicalMeaning.ReactivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Qb1", "Q1BFast", (ushort)0x0217, PhysicalMeaning.ReactivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Qc1", "Q1CFast", (ushort)0x0218, PhysicalMeaning.ReactivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Par", "PrAFast", (ushort)0x0219, PhysicalMeaning.ActivePower),
				new AlgorithmSetting("Pbr", "PrBFast", (ushort)0x021A, PhysicalMeaning.ActivePower),
				new AlgorithmSetting("Pcr", "PrCFast", (ushort)0x021B, PhysicalMeaning.ActivePower),
				new AlgorithmSetting("Qar", "QrAFast", (ushort)0x021C, PhysicalMeaning.ReactivePower),
				new AlgorithmSetting("Qbr", "QrBFast", (ushort)0x021D, PhysicalMeaning.ReactivePower),
				new AlgorithmSetting("Qcr", "QrCFast", (ushort)0x021E, PhysicalMeaning.ReactivePower),
				new AlgorithmSetting("F", "FFast", "Freq", (ushort)0x021F, PhysicalMeaning.Frequency),
				new AlgorithmSetting("Uabr", "UrABFast", (ushort)0x0220, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Uacr", "UrACFast", (ushort)0x0221, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Ubcr", "UrBCFast", (ushort)0x0222, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Pr", "PrFast", "Pr_", (ushort)0x0223, PhysicalMeaning.ActivePower),
				new AlgorithmSetting("Qr", "QrFast", "Qr_", (ushort)0x0224, PhysicalMeaning.ReactivePower),
				new AlgorithmSetting("P1", "P1Fast", "P1_", (ushort)0x0225, PhysicalMeaning.ActivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Q1", "Q1Fast", "Q1_", (ushort)0x0226, PhysicalMeaning.ReactivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Sr", "SrFast", "Sr_", (ushort)0x0227, PhysicalMeaning.TotalPower),
				new AlgorithmSetting("S1", "S1Fast", "S1_", (ushort)0x0228, PhysicalMeaning.TotalPower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("U1", "U1Fast", "U1_", (ushort)0x0229, PhysicalMeaning.Voltage, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("I1", "I1Fast", "I1_", (ushort)0x022A, PhysicalMeaning.Current, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ur", "UrFast", "Ur_", (ushort)0x022B, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Ir", "IrFast", "Ir_", (ushort)0x022C, PhysicalMeaning.Current),
				new AlgorithmSetting("Uлr", "UrLinFast", "Ur_lin", (ushort)0x022D, PhysicalMeaning.Voltage),
				new AlgorithmSetting("cosφA", "CosAFast", (ushort)0x022E, PhysicalMeaning.Cosine),
				new AlgorithmSetting("cosφB", "CosBFast", (ushort)0x022F, PhysicalMeaning.Cosine),
				new AlgorithmSetting("cosφC", "CosCFast", (ushort)0x0230, PhysicalMeaning.Cosine),
				new AlgorithmSetting("cosφ", "CosFast", (ushort)0x0231, PhysicalMeaning.Cosine),
				new AlgorithmSetting("Т", "TFast", "temperature", (ushort)0x0232, PhysicalMeaning.Temperature),
				
				new AlgorithmSetting("Wакт потр.", "WActPosFast", "Wak_pl", (ushort)0x0401, PhysicalMeaning.ActiveEnergy),
				new AlgorithmSetting("Wакт возвр.", "WActNegFast", "Wak_min", (ushort)0x0402, PhysicalMeaning.ActiveEnergy),
				new AlgorithmSetting("Wреакт инд.", "WReactPosFast", "Wr_pl", (ushort)0x0403, PhysicalMeaning.ReactiveEnergy),
				new AlgorithmSetting("Wреакт емк.", "WReactNegFast", "Wr_min", (ushort)0x0404, PhysicalMeaning.ReactiveEnergy),
				new AlgorithmSetting("dWакт потр.", "WActPosHFast", "dWa_potr", (ushort)0x0405, PhysicalMeaning.ActiveEnergy),
				new AlgorithmSetting("dWакт возвр.", "WActNegHFast", "dWa_vozvr", (ushort)0x0406, PhysicalMeaning.ActiveEnergy),
				new AlgorithmSetting("dWреакт инд.", "WReactPosHFast", "dWr_pl", (ushort)0x0407, PhysicalMeaning.ReactiveEnergy),
				new AlgorithmSetting("dWреакт емк.", "WReactNegHFast", "dWr_min", (ushort)0x0408, PhysicalMeaning.ReactiveEnergy),
				
				new AlgorithmSetting("Ua1", "U1ASlow", (ushort)0x0601, PhysicalMeaning.Voltage, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ub1", "U1BSlow", (ushort)0x0602, PhysicalMeaning.Voltage, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Uc1", "U1CSlow", (ushort)0x0603, PhysicalMeaning.Voltage, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ia1", "I1ASlow", (ushort)0x0604, PhysicalMeaning.Current, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ib1", "I1BSlow", (ushort)0x0605, PhysicalMeaning.Current, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ic1", "I1CSlow", (ushort)0x0606, PhysicalMeaning.Current, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Sa1", "S1ASlow", (ushort)0x0607, PhysicalMeaning.TotalPower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Sb1", "S1BSlow", (ushort)0x0608, PhysicalMeaning.TotalPower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Sc1", "S1CSlow", (ushort)0x0609, PhysicalMeaning.TotalPower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Uar", "UrASlow", (ushort)0x060A, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Ubr", "UrBSlow", (ushort)0x060B, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Ucr", "UrCSlow", (ushort)0x060C, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Iar", "IrASlow", (ushort)0x060D, PhysicalMeaning.Current),
				new AlgorithmSetting("Ibr", "IrBSlow", (ushort)0x060E, PhysicalMeaning.Current),
				new AlgorithmSetting("Icr", "IrCSlow", (ushort)0x060F, PhysicalMeaning.Current),
				new AlgorithmSetting("Sar", "SrASlow", (ushort)0x0610, PhysicalMeaning.TotalPower),
				new AlgorithmSetting("Sbr", "SrBSlow", (ushort)0x0611, PhysicalMeaning.TotalPower),
				new AlgorithmSetting("Scr", "SrCSlow", (ushort)0x0612, PhysicalMeaning.TotalPower),
				new AlgorithmSetting("Pa1", "P1ASlow", (ushort)0x0613, PhysicalMeaning.ActivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Pb1", "P1BSlow", (ushort)0x0614, PhysicalMeaning.ActivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Pc1", "P1CSlow", (ushort)0x0615, PhysicalMeaning.ActivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Qa1", "Q1ASlow", (ushort)0x0616, PhysicalMeaning.ReactivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Qb1", "Q1BSlow", (ushort)0x0617, PhysicalMeaning.ReactivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Qc1", "Q1CSlow", (ushort)0x0618, PhysicalMeaning.ReactivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Par", "PrASlow", (ushort)0x0619, PhysicalMeaning.ActivePower),
				new AlgorithmSetting("Pbr", "PrBSlow", (ushort)0x061A, PhysicalMeaning.ActivePower),
				new AlgorithmSetting("Pcr", "PrCSlow", (ushort)0x061B, PhysicalMeaning.ActivePower),
				new AlgorithmSetting("Qar", "QrASlow", (ushort)0x061C, PhysicalMeaning.ReactivePower),
				new AlgorithmSetting("Qbr", "QrBSlow", (ushort)0x061D, PhysicalMeaning.ReactivePower),
				new AlgorithmSetting("Qcr", "QrCSlow", (ushort)0x061E, PhysicalMeaning.ReactivePower),
				new AlgorithmSetting("F", "FSlow", "Freq", (ushort)0x061F, PhysicalMeaning.Frequency),
				new AlgorithmSetting("Uabr", "UrABSlow", (ushort)0x0620, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Uacr", "UrACSlow", (ushort)0x0621, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Ubcr", "UrBCSlow", (ushort)0x0622, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Pr", "PrSlow", "Pr_", (ushort)0x0623, PhysicalMeaning.ActivePower),
				new AlgorithmSetting("Qr", "QrSlow", "Qr_", (ushort)0x0624, PhysicalMeaning.ReactivePower),
				new AlgorithmSetting("P1", "P1Slow", "P1_", (ushort)0x0625, PhysicalMeaning.ActivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Q1", "Q1Slow", "Q1_", (ushort)0x0626, PhysicalMeaning.ReactivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Sr", "SrSlow", "Sr_", (ushort)0x0627, PhysicalMeaning.TotalPower),
				new AlgorithmSetting("S1", "S1Slow", "S1_", (ushort)0x0628, PhysicalMeaning.TotalPower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("U1", "U1Slow", "U1_", (ushort)0x0629, PhysicalMeaning.Voltage, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("I1", "I1Slow", "I1_", (ushort)0x062A, PhysicalMeaning.Current, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ur", "UrSlow", "Ur_", (ushort)0x062B, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Ir", "IrSlow", "Ir_", (ushort)0x062C, PhysicalMeaning.Current),
				new AlgorithmSetting("Uл", "UrLinSlow", "Ur_lin", (ushort)0x062D, PhysicalMeaning.Voltage),
				new AlgorithmSetting("cosφA", "CosASlow", (ushort)0x062E, PhysicalMeaning.Cosine),
				new AlgorithmSetting("cosφB", "CosBSlow", (ushort)0x062F, PhysicalMeaning.Cosine),
				new AlgorithmSetting("cosφC", "CosCSlow", (ushort)0x0630, PhysicalMeaning.Cosine),
				new AlgorithmSetting("cosφ", "CosSlow", (ushort)0x0631, PhysicalMeaning.Cosine),

				new AlgorithmSetting("ТС1", "TS1FixedFast", "TS1", (ushort)0x0801, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТС2", "TS2FixedFast", "TS2", (ushort)0x0802, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТС3", "TS3FixedFast", "TS3", (ushort)0x0803, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТС4", "TS4FixedFast", "TS4", (ushort)0x0804, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТС5", "TS5FixedFast", "TS5", (ushort)0x0805, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТС6", "TS6FixedFast", "TS6", (ushort)0x0806, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТС7", "TS7FixedFast", "TS7", (ushort)0x0807, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТС8", "TS8FixedFast", "TS8", (ushort)0x0808, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТУ1", "TU1FixedFast", "TU1", (ushort)0x0809, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТУ2", "TU2FixedFast", "TU2", (ushort)0x080A, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТУ3", "TU3FixedFast", "TU3", (ushort)0x080B, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТУ4", "TU4FixedFast", "TU4", (ushort)0x080C, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТУ5", "TU5FixedFast", "TU5", (ushort)0x080D, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТУ6", "TU6FixedFast", "TU6", (ushort)0x080E, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТУ7", "TU7FixedFast", "TU7", (ushort)0x080F, PhysicalMeaning.Discrete),
				new AlgorithmSetting("ТУ8", "TU8FixedFast", "TU8", (ushort)0x0810, PhysicalMeaning.Discrete),

				new AlgorithmSetting("Ua1", "U1AFixedFast", (ushort)0x0A01, PhysicalMeaning.Voltage, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ub1", "U1BFixedFast", (ushort)0x0A02, PhysicalMeaning.Voltage, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Uc1", "U1CFixedFast", (ushort)0x0A03, PhysicalMeaning.Voltage, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ia1", "I1AFixedFast", (ushort)0x0A04, PhysicalMeaning.Current, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ib1", "I1BFixedFast", (ushort)0x0A05, PhysicalMeaning.Current, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ic1", "I1CFixedFast", (ushort)0x0A06, PhysicalMeaning.Current, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Sa1", "S1AFixedFast", (ushort)0x0A07, PhysicalMeaning.TotalPower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Sb1", "S1BFixedFast", (ushort)0x0A08, PhysicalMeaning.TotalPower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Sc1", "S1CFixedFast", (ushort)0x0A09, PhysicalMeaning.TotalPower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Uar", "UrAFixedFast", (ushort)0x0A0A, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Ubr", "UrBFixedFast", (ushort)0x0A0B, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Ucr", "UrCFixedFast", (ushort)0x0A0C, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Iar", "IrAFixedFast", (ushort)0x0A0D, PhysicalMeaning.Current),
				new AlgorithmSetting("Ibr", "IrBFixedFast", (ushort)0x0A0E, PhysicalMeaning.Current),
				new AlgorithmSetting("Icr", "IrCFixedFast", (ushort)0x0A0F, PhysicalMeaning.Current),
				new AlgorithmSetting("Sar", "SrAFixedFast", (ushort)0x0A10, PhysicalMeaning.TotalPower),
				new AlgorithmSetting("Sbr", "SrBFixedFast", (ushort)0x0A11, PhysicalMeaning.TotalPower),
				new AlgorithmSetting("Scr", "SrCFixedFast", (ushort)0x0A12, PhysicalMeaning.TotalPower),
				new AlgorithmSetting("Pa1", "P1AFixedFast", (ushort)0x0A13, PhysicalMeaning.ActivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Pb1", "P1BFixedFast", (ushort)0x0A14, PhysicalMeaning.ActivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Pc1", "P1CFixedFast", (ushort)0x0A15, PhysicalMeaning.ActivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Qa1", "Q1AFixedFast", (ushort)0x0A16, PhysicalMeaning.ReactivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Qb1", "Q1BFixedFast", (ushort)0x0A17, PhysicalMeaning.ReactivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Qc1", "Q1CFixedFast", (ushort)0x0A18, PhysicalMeaning.ReactivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Par", "PrAFixedFast", (ushort)0x0A19, PhysicalMeaning.ActivePower),
				new AlgorithmSetting("Pbr", "PrBFixedFast", (ushort)0x0A1A, PhysicalMeaning.ActivePower),
				new AlgorithmSetting("Pcr", "PrCFixedFast", (ushort)0x0A1B, PhysicalMeaning.ActivePower),
				new AlgorithmSetting("Qar", "QrAFixedFast", (ushort)0x0A1C, PhysicalMeaning.ReactivePower),
				new AlgorithmSetting("Qbr", "QrBFixedFast", (ushort)0x0A1D, PhysicalMeaning.ReactivePower),
				new AlgorithmSetting("Qcr", "QrCFixedFast", (ushort)0x0A1E, PhysicalMeaning.ReactivePower),
				new AlgorithmSetting("F", "FFixedFast", "Freq", (ushort)0x0A1F, PhysicalMeaning.Frequency),
				new AlgorithmSetting("Uabr", "UrABFixedFast", (ushort)0x0A20, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Uacr", "UrACFixedFast", (ushort)0x0A21, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Ubcr", "UrBCFixedFast", (ushort)0x0A22, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Pr", "PrFixedFast", "Pr_", (ushort)0x0A23, PhysicalMeaning.ActivePower),
				new AlgorithmSetting("Qr", "QrFixedFast", "Qr_", (ushort)0x0A24, PhysicalMeaning.ReactivePower),
				new AlgorithmSetting("P1", "P1FixedFast", "P1_", (ushort)0x0A25, PhysicalMeaning.ActivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Q1", "Q1FixedFast", "Q1_", (ushort)0x0A26, PhysicalMeaning.ReactivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Sr", "SrFixedFast", "Sr_", (ushort)0x0A27, PhysicalMeaning.TotalPower),
				new AlgorithmSetting("S1", "S1FixedFast", "S1_", (ushort)0x0A28, PhysicalMeaning.TotalPower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("U1", "U1FixedFast", "U1_", (ushort)0x0A29, PhysicalMeaning.Voltage, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("I1", "I1FixedFast", "I1_", (ushort)0x0A2A, PhysicalMeaning.Current, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ur", "UrFixedFast", "Ur_", (ushort)0x0A2B, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Ir", "IrFixedFast", "Ir_", (ushort)0x0A2C, PhysicalMeaning.Current),
				new AlgorithmSetting("Uл", "UrLinFixedFast", "Ur_lin", (ushort)0x0A2D, PhysicalMeaning.Voltage),
				new AlgorithmSetting("cosφA", "CosAFixedFast", (ushort)0x0A2E, PhysicalMeaning.Cosine),
				new AlgorithmSetting("cosφB", "CosBFixedFast", (ushort)0x0A2F, PhysicalMeaning.Cosine),
				new AlgorithmSetting("cosφC", "CosCFixedFast", (ushort)0x0A30, PhysicalMeaning.Cosine),
				new AlgorithmSetting("cosφ", "CosFixedFast", (ushort)0x0A31, PhysicalMeaning.Cosine),
				new AlgorithmSetting("Т", "TFixedFast", "temperature", (ushort)0x0A32, PhysicalMeaning.Temperature),

				new AlgorithmSetting("Wакт потр.", "WActPosFixedFast", "Wak_pl", (ushort)0x0C01, PhysicalMeaning.ActiveEnergy),
				new AlgorithmSetting("Wакт возвр.", "WActNegFixedFast", "Wak_min", (ushort)0x0C02, PhysicalMeaning.ActiveEnergy),
				new AlgorithmSetting("Wреакт инд.", "WReactPosFixedFast", "Wr_pl", (ushort)0x0C03, PhysicalMeaning.ReactiveEnergy),
				new AlgorithmSetting("Wреакт емк.", "WReactNegFixedFast", "Wr_min", (ushort)0x0C04, PhysicalMeaning.ReactiveEnergy),
				new AlgorithmSetting("dWакт потр.", "WActPosHFixedFast", "dWa_potr", (ushort)0x0C05, PhysicalMeaning.ActiveEnergy),
				new AlgorithmSetting("dWакт возвр.", "WActNegHFixedFast", "dWa_vozvr", (ushort)0x0C06, PhysicalMeaning.ActiveEnergy),
				new AlgorithmSetting("dWреакт инд.", "WReactPosHFixedFast", "dWr_pl", (ushort)0x0C07, PhysicalMeaning.ReactiveEnergy),
				new AlgorithmSetting("dWреакт емк.", "WReactNegHFixedFast", "dWr_min", (ushort)0x0C08, PhysicalMeaning.ReactiveEnergy),

				new AlgorithmSetting("Ua1", "U1AFixedSlow", (ushort)0x0E01, PhysicalMeaning.Voltage, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ub1", "U1BFixedSlow", (ushort)0x0E02, PhysicalMeaning.Voltage, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Uc1", "U1CFixedSlow", (ushort)0x0E03, PhysicalMeaning.Voltage, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ia1", "I1AFixedSlow", (ushort)0x0E04, PhysicalMeaning.Current, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ib1", "I1BFixedSlow", (ushort)0x0E05, PhysicalMeaning.Current, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ic1", "I1CFixedSlow", (ushort)0x0E06, PhysicalMeaning.Current, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Sa1", "S1AFixedSlow", (ushort)0x0E07, PhysicalMeaning.TotalPower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Sb1", "S1BFixedSlow", (ushort)0x0E08, PhysicalMeaning.TotalPower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Sc1", "S1CFixedSlow", (ushort)0x0E09, PhysicalMeaning.TotalPower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Uar", "UrAFixedSlow", (ushort)0x0E0A, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Ubr", "UrBFixedSlow", (ushort)0x0E0B, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Ucr", "UrCFixedSlow", (ushort)0x0E0C, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Iar", "IrAFixedSlow", (ushort)0x0E0D, PhysicalMeaning.Current),
				new AlgorithmSetting("Ibr", "IrBFixedSlow", (ushort)0x0E0E, PhysicalMeaning.Current),
				new AlgorithmSetting("Icr", "IrCFixedSlow", (ushort)0x0E0F, PhysicalMeaning.Current),
				new AlgorithmSetting("Sar", "SrAFixedSlow", (ushort)0x0E10, PhysicalMeaning.TotalPower),
				new AlgorithmSetting("Sbr", "SrBFixedSlow", (ushort)0x0E11, PhysicalMeaning.TotalPower),
				new AlgorithmSetting("Scr", "SrCFixedSlow", (ushort)0x0E12, PhysicalMeaning.TotalPower),
				new AlgorithmSetting("Pa1", "P1AFixedSlow", (ushort)0x0E13, PhysicalMeaning.ActivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Pb1", "P1BFixedSlow", (ushort)0x0E14, PhysicalMeaning.ActivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Pc1", "P1CFixedSlow", (ushort)0x0E15, PhysicalMeaning.ActivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Qa1", "Q1AFixedSlow", (ushort)0x0E16, PhysicalMeaning.ReactivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Qb1", "Q1BFixedSlow", (ushort)0x0E17, PhysicalMeaning.ReactivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Qc1", "Q1CFixedSlow", (ushort)0x0E18, PhysicalMeaning.ReactivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Par", "PrAFixedSlow", (ushort)0x0E19, PhysicalMeaning.ActivePower),
				new AlgorithmSetting("Pbr", "PrBFixedSlow", (ushort)0x0E1A, PhysicalMeaning.ActivePower),
				new AlgorithmSetting("Pcr", "PrCFixedSlow", (ushort)0x0E1B, PhysicalMeaning.ActivePower),
				new AlgorithmSetting("Qar", "QrAFixedSlow", (ushort)0x0E1C, PhysicalMeaning.ReactivePower),
				new AlgorithmSetting("Qbr", "QrBFixedSlow", (ushort)0x0E1D, PhysicalMeaning.ReactivePower),
				new AlgorithmSetting("Qcr", "QrCFixedSlow", (ushort)0x0E1E, PhysicalMeaning.ReactivePower),
				new AlgorithmSetting("F", "FFixedSlow", "Freq", (ushort)0x0E1F, PhysicalMeaning.Frequency),
				new AlgorithmSetting("Uabr", "UrABFixedSlow", (ushort)0x0E20, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Uacr", "UrACFixedSlow", (ushort)0x0E21, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Ubcr", "UrBCFixedSlow", (ushort)0x0E22, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Pr", "PrFixedSlow", "Pr_", (ushort)0x0E23, PhysicalMeaning.ActivePower),
				new AlgorithmSetting("Qr", "QrFixedSlow", "Qr_", (ushort)0x0E24, PhysicalMeaning.ReactivePower),
				new AlgorithmSetting("P1", "P1FixedSlow", "P1_", (ushort)0x0E25, PhysicalMeaning.ActivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Q1", "Q1FixedSlow", "Q1_", (ushort)0x0E26, PhysicalMeaning.ReactivePower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Sr", "SrFixedSlow", "Sr_", (ushort)0x0E27, PhysicalMeaning.TotalPower),
				new AlgorithmSetting("S1", "S1FixedSlow", "S1_", (ushort)0x0E28, PhysicalMeaning.TotalPower, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("U1", "U1FixedSlow", "U1_", (ushort)0x0E29, PhysicalMeaning.Voltage, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("I1", "I1FixedSlow", "I1_", (ushort)0x0E2A, PhysicalMeaning.Current, AlgorithmGroup.FirstHarmonic),
				new AlgorithmSetting("Ur", "UrFixedSlow", "Ur_", (ushort)0x0E2B, PhysicalMeaning.Voltage),
				new AlgorithmSetting("Ir", "IrFixedSlow", "Ir_", (ushort)0x0E2C, PhysicalMeaning.Current),
				new AlgorithmSetting("Uл", "UrLinFixedSlow", "Ur_lin", (ushort)0x0E2D, PhysicalMeaning.Voltage),
				new AlgorithmSetting("cosφA", "CosAFixedSlow", (ushort)0x0E2E, PhysicalMeaning.Cosine),
				new AlgorithmSetting("cosφB", "CosBFixedSlow", (ushort)0x0E2F, PhysicalMeaning.Cosine),
				new AlgorithmSetting("cosφC", "CosCFixedSlow", (ushort)0x0E30, PhysicalMeaning.Cosine),
				new AlgorithmSetting("cosφ", "CosFixedSlow", (ushort)0x0E31, PhysicalMeaning.Cosine),
				#endregion
			};

            // One less than the number of enum values: only values 0 to groupCount-1 get a matrix
            // of their own, and the slot at index groupCount is reused for the combined matrix.
            int groupCount = Enum.GetValues(typeof(AlgorithmGroup)).Length - 1;
            // Four rows per matrix, one per measurement type: row 0 Fast (and any type not listed
            // below), 1 Slow, 2 FixedFast, 3 FixedSlow.
            int datablockCount = 4;
            // Sum of all group widths, which becomes the column count of the combined matrix.
            int totalCountOfRecords = 0;
            // Next free column for each group and row; after the fill loop each cell holds how
            // many settings landed in that row of that group.
            int[,] buffCounter = new int[groupCount, datablockCount];

            // First pass only sizes the matrices; no setting is placed yet.
            for (int i = 0; i < groupCount; i++)
            {
                // Counts this group's Fast entries, which fixes the column count of the group's
                // matrix.
                int startingPoint = 0;
                foreach (var item in this.settings)
                {
                    // Compares the group's underlying integer value to i, so a setting is counted
                    // only if its group's value falls in 0 to groupCount-1.
                    if ((int)item.AlgorithmGroup == i && item.MeasurementType == MeasurementType.Fast)
                        ++startingPoint;
                }
                // Every row of the group gets the same width as the Fast row, so each other
                // measurement type in the group must have no more entries than Fast has, or the
                // write in the fill loop runs past the last column and throws
                // IndexOutOfRangeException. Shorter rows leave their trailing cells null.
                this.settingsByGroup.Add(new AlgorithmSetting[datablockCount, startingPoint]);
                // Adds this group's width to the combined width.
                totalCountOfRecords += startingPoint;
            }

            // Added last, so it sits at index groupCount, directly after the per-group matrices.
            this.settingsByGroup.Add(new AlgorithmSetting[datablockCount, totalCountOfRecords]);

            // Second pass places each setting into its group's matrix, in flat-array order.
            foreach (var item in this.settings)
            {
                int groupNum = (int)item.AlgorithmGroup;
                // Starts at row 0, so a measurement type not matched below is stored in the Fast
                // row.
                int dataLevel = 0;

                if (item.MeasurementType == MeasurementType.Slow) dataLevel = 1;
                else if (item.MeasurementType == MeasurementType.FixedFast) dataLevel = 2;
                else if (item.MeasurementType == MeasurementType.FixedSlow) dataLevel = 3;

                // GetSettingsByGroup returns the matrix object stored in the list, so writing into
                // it fills the stored matrix. The post-increment reads the current free column and
                // then advances it; for example, the third Slow setting of a group goes to [1, 2].
                this.GetSettingsByGroup(groupNum)[dataLevel, buffCounter[groupNum, dataLevel]++] = item;
            }

            // Column offset in the combined matrix where the current group's block starts.
            int filledSetting = 0;
            // Third pass copies each group matrix, row for row, into the combined matrix after the
            // previous groups' columns.
            for (int i = 0; i < groupCount; i++)
            {
                for (int row = 0; row < this.GetSettingsByGroup(i).GetLength(0); row++)
                {
                    for (int col = 0; col < this.GetSettingsByGroup(i).GetLength(1); col++)
                    {
                        // Copies references only, including null cells of short rows, so the
                        // combined matrix shares setting objects with the group matrices and the
                        // flat array.
                        this.GetSettingsByGroup(groupCount)[row, col + filledSetting] = this.GetSettingsByGroup(i)[row, col];
                    }
                }

                // buffCounter[i, 0] equals the group's Fast count, which is its matrix width. For
                // example, if group 0 is 5 wide and group 1 is 3 wide, the combined matrix is 4 by
                // 8 and group 1 occupies columns 5 to 7.
                filledSetting += buffCounter[i, 0];
            }
        }

        /// <summary>
        /// Использование float в конфигурациях клиентов
        /// </summary>
        public bool UseFloat
        {
            // Writes the same value to every setting, including energy and discrete ones that the
            // getter ignores.
            set
            {
                for (int i = 0; i < this.settings.Length; i++)
                {
                    this.settings[i].UseFloat = value;
                }
            }
            // Reports true only when every setting that counts has float enabled, so one such
            // setting set to false makes the whole property false.
            get
            {
                for (int i = 0; i < this.settings.Length; i++)
                {
                    // Energy and discrete settings are skipped; their UseFloat value never affects
                    // the result.
                    if ((false == this.settings[i].UseFloat) &&
                        (PhysicalMeaning.ActiveEnergy != this.settings[i].PhysicalMeaning) &&
                        (PhysicalMeaning.ReactiveEnergy != this.settings[i].PhysicalMeaning) &&
                        (PhysicalMeaning.Discrete != this.settings[i].PhysicalMeaning))
                    {
                        return false;
                    }
                }
                // Also returned when no setting counts.
                return true;
            }
        }

        /// <summary>
        /// Set from the constructor argument; the class reads it nowhere else.
        /// </summary>
        public string Name{get;set;}

        /// <summary>
        /// Recomputes the IsAddressUnique flag on every setting and returns false if any clash was
        /// found.
        /// </summary>
        public bool CheckAddressUniqueness()
        {
            bool result = true;

            // Clears flags left over from an earlier call, so a setting is only marked non-unique
            // by a clash found in this run.
            for (int i = 0; i < this.settings.Length; i++)
            {
                this.settings[i].IsAddressUnique = true;
            }

            // Checks each unordered pair once: i runs to the second-last entry and j starts after
            // i, giving n*(n-1)/2 comparisons.
            for (int i = 0; i < this.settings.Length - 1; i++)
            {
                for (int j = i + 1; j < this.settings.Length; j++)
                {
                    // A clash needs a non-zero address shared by two settings that are both
                    // enabled; address 0x0000 and disabled settings are never reported, whatever
                    // their address.
                    if ((this.settings[i].Address != 0x0000) &&
                        (this.settings[i].Address == this.settings[j].Address) &&
                        (this.settings[i].Enabled) &&
                        (this.settings[j].Enabled))
                    {
                        // Marks both members of the clashing pair and the overall result false; a
                        // setting that clashes with several others is simply marked again.
                        result = this.settings[i].IsAddressUnique = this.settings[j].IsAddressUnique = false;
                    }
                }
            }

            // True when no enabled pair shares a non-zero address, including the case where every
            // setting is disabled.
            return result;
        }

        /// <summary>
        /// Count of the flat array, not of any grouped matrix.
        /// </summary>
        public int Length
        {
            get { return this.settings.Length; }
        }

        /// <summary>
        /// Indexes the flat array directly; an index outside 0 to Length-1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public AlgorithmSetting this[int index]
        {
            get { return this.settings[index]; }
        }

        /// <summary>
        /// Converts the group to its integer value and uses it as the list index, so a group
        /// outside the counted range cannot address its own matrix.
        /// </summary>
        public AlgorithmSetting[,] GetSettingsByGroup(AlgorithmGroup group)
        {
            return GetSettingsByGroup((int) group);
        }

        /// <summary>
        /// Index groupCount returns the combined matrix, smaller indexes return one group's matrix,
        /// and indexes past groupCount make ArrayList throw ArgumentOutOfRangeException.
        /// </summary>
        public AlgorithmSetting[,] GetSettingsByGroup(int index)
        {
            // The "as" cast yields null instead of throwing if the stored item is not an
            // AlgorithmSetting[,].
            return this.settingsByGroup[index] as AlgorithmSetting[,];
        }

        /// <summary>
        /// Folds the Enabled flags of one slice into a tri-state. With AlgorithmGroup.None every
        /// group takes part and only the measurement type filters.
        /// </summary>
        public SettingsEnabledState GetSettingsState(AlgorithmGroup algorithmGroup, MeasurementType measurementType)
        {
            // Becomes true once any matching setting is enabled.
            bool actual = false;
            // Stays true only while every matching setting seen so far is enabled.
            bool doCheck = true;

            foreach (AlgorithmSetting setting in this.settings)
            {
                if ((AlgorithmGroup.None == algorithmGroup) || (setting.AlgorithmGroup == algorithmGroup))
                {
                    if (setting.MeasurementType == measurementType)
                    {
                        // For example, flags [true, false] leave actual true and doCheck false
                        // after the second entry, and so do [false, true]; either order ends as
                        // Indeterminate.
                        bool state = setting.Enabled;

                        actual |= state;
                        doCheck &= state;

                        // определение нужно прервать, т.к. вернется Indeterminate
                        if ((false == doCheck) && actual)
                        {
                            return SettingsEnabledState.Indeterminate;
                        }
                    }
                }
            }

            // Reaching here means the flags never disagreed, so actual true means all matching
            // settings are enabled.
            if (actual)
            {
                return SettingsEnabledState.Enabled;
            }
            // Also returned when no setting matches the group and measurement type at all.
            return SettingsEnabledState.Disabled;
        }

        /// <summary>
        /// Same tri-state fold as GetSettingsState, but over each setting's Aperture.Enabled flag.
        /// </summary>
        public SettingsEnabledState GetApertureState(AlgorithmGroup algorithmGroup, MeasurementType measurementType)
        {
            // Unlike GetSettingsState, no all-groups query is allowed: None always reports
            // Indeterminate without looking at any setting.
            if (AlgorithmGroup.None == algorithmGroup)
            {
                return SettingsEnabledState.Indeterminate;
            }

            bool actual = false;
            bool doCheck = true;

            foreach (AlgorithmSetting setting in this.settings)
            {
                if ((AlgorithmGroup.None == algorithmGroup) || (setting.AlgorithmGroup == algorithmGroup))
                {
                    if (setting.MeasurementType == measurementType)
                    {
                        // Reads the flag of the Aperture object held by the setting, so that
                        // object must exist for every setting matching the slice.
                        bool state = setting.Aperture.Enabled;

                        actual |= state;
                        doCheck &= state;

                        // определение нужно прервать, т.к. вернется Indeterminate
                        if ((false == doCheck) && actual)
                        {
                            return SettingsEnabledState.Indeterminate;
                        }
                    }
                }
            }

            // All matching apertures are enabled; Disabled below also covers an empty slice.
            if (actual)
            {
                return SettingsEnabledState.Enabled;
            }
            return SettingsEnabledState.Disabled;
        }

        /// <summary>
        /// Same tri-state fold again, over each setting's TimeStamp flag, with None answered as
        /// Indeterminate up front.
        /// </summary>
        public SettingsEnabledState GetTimeStampState(AlgorithmGroup algorithmGroup, MeasurementType measurementType)
        {
            if (AlgorithmGroup.None == algorithmGroup)
            {
                return SettingsEnabledState.Indeterminate;
            }

            bool actual = false;
            bool doCheck = true;

            foreach (AlgorithmSetting setting in this.settings)
            {
                if ((AlgorithmGroup.None == algorithmGroup) || (setting.AlgorithmGroup == algorithmGroup))
                {
                    if (setting.MeasurementType == measurementType)
                    {
                        // Any mix of true and false among matching settings ends the scan early as
                        // Indeterminate.
                        bool state = setting.TimeStamp;

                        actual |= state;
                        doCheck &= state;

                        // определение нужно прервать, т.к. вернется Indeterminate
                        if ((false == doCheck) && actual)
                        {
                            return SettingsEnabledState.Indeterminate;
                        }
                    }
                }
            }

            if (actual)
            {
                // All matching settings have TimeStamp set; Disabled below also covers an empty
                // slice.
                return SettingsEnabledState.Enabled;
            }
            return SettingsEnabledState.Disabled;
        }

        /// <summary>
        /// Writes one Enabled value to every setting of the slice; with AlgorithmGroup.None it
        /// writes to that measurement type in all groups.
        /// </summary>
        public void SetSettingsState(AlgorithmGroup algorithmGroup, MeasurementType measurementType, SettingsEnabledState state)
        {
            // Indeterminate is not a value to store, so passing it changes nothing.
            if (SettingsEnabledState.Indeterminate != state)
            {
                foreach (AlgorithmSetting setting in this.settings)
                {
                    if ((AlgorithmGroup.None == algorithmGroup) || (setting.AlgorithmGroup == algorithmGroup))
                    {
                        if (setting.MeasurementType == measurementType)
                        {
                            // Enabled maps to true and Disabled to false.
                            setting.Enabled = (SettingsEnabledState.Enabled == state);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one Aperture.Enabled value to every setting of the slice.
        /// </summary>
        public void SetApertureState(AlgorithmGroup algorithmGroup, MeasurementType measurementType, SettingsEnabledState state)
        {
            // Unlike SetSettingsState, None does not mean all groups here; the call returns with
            // nothing changed.
            if (AlgorithmGroup.None == algorithmGroup)
            {
                return;
            }

            if (SettingsEnabledState.Indeterminate != state)
            {
                foreach (var setting in this.settings)
                {
                    // Only an exact group and measurement-type match is changed.
                    if ((setting.AlgorithmGroup == algorithmGroup) && (setting.MeasurementType == measurementType))
                    {
                        setting.Aperture.Enabled = (SettingsEnabledState.Enabled == state);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one TimeStamp value to every setting of the slice, following the same rules as
        /// SetApertureState.
        /// </summary>
        public void SetTimeStampState(AlgorithmGroup algorithmGroup, MeasurementType measurementType, SettingsEnabledState state)
        {
            // None returns with nothing changed, matching GetTimeStampState, which never reports a
            // state for None.
            if (AlgorithmGroup.None == algorithmGroup)
            {
                return;
            }

            // Indeterminate changes nothing; Enabled writes true and Disabled writes false.
            if (SettingsEnabledState.Indeterminate != state)
            {
                foreach (var setting in this.settings)
                {
                    if ((setting.AlgorithmGroup == algorithmGroup) && (setting.MeasurementType == measurementType))
                    {
                        setting.TimeStamp = (SettingsEnabledState.Enabled == state);
                    }
                }
            }
        }

        /// <summary>
        /// Enumerates the flat array in declaration order and yields the same setting objects the
        /// matrices hold, so a setting changed during enumeration is seen through every view.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this.settings.GetEnumerator();
        }
    }
}
