/*
 * Declares a support-element map for the extreme flow factor type. It maps seven EffEquationType
 * fields from that type back onto the same type under identical names, using
 * MapMethod.OverrideElement. Giving new fields default values is left to a separate updater.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Support = Syrofen.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.NanjingII
{
	//
	//	From the PO 2.0 schema upgrader class NanjingIIXFlowFactorMap.
	//	This map should only rename the right fields, the new fields that need default values are initialized in the XFlowFactorUpdater
	//
	public class NanjingIIExtremeFlowFactorMap : SupportElementMap
    {
        /// <summary>
        /// The source and target support types are the same, so values stay on the extreme flow
        /// factor elements rather than moving to another type.
        /// </summary>
        public NanjingIIExtremeFlowFactorMap() : base((int)SupportElementType.ExtremeFlowFactorElementManager, (int)SupportElementType.ExtremeFlowFactorElementManager, MapMethod.OverrideElement ) { }

        /// <summary>
        /// Each entry pairs a source and a target field with the same name on the same support
        /// type, one per EffEquationType field (C1–C3, E1–E2, M1–M2).
        /// </summary>
        protected override void InitializeFieldMaps()
        {
            FieldMaps.Add(new SupportElementFieldMap("EffEquationType_EffC1", "EffEquationType_EffC1", (int)SupportElementType.ExtremeFlowFactorElementManager, (int)SupportElementType.ExtremeFlowFactorElementManager));
            FieldMaps.Add(new SupportElementFieldMap("EffEquationType_EffC2", "EffEquationType_EffC2", (int)SupportElementType.ExtremeFlowFactorElementManager, (int)SupportElementType.ExtremeFlowFactorElementManager));
            FieldMaps.Add(new SupportElementFieldMap("EffEquationType_EffC3", "EffEquationType_EffC3", (int)SupportElementType.ExtremeFlowFactorElementManager, (int)SupportElementType.ExtremeFlowFactorElementManager));
            FieldMaps.Add(new SupportElementFieldMap("EffEquationType_EffE1", "EffEquationType_EffE1", (int)SupportElementType.ExtremeFlowFactorElementManager, (int)SupportElementType.ExtremeFlowFactorElementManager));
            FieldMaps.Add(new SupportElementFieldMap("EffEquationType_EffE2", "EffEquationType_EffE2", (int)SupportElementType.ExtremeFlowFactorElementManager, (int)SupportElementType.ExtremeFlowFactorElementManager));
            FieldMaps.Add(new SupportElementFieldMap("EffEquationType_EffM1", "EffEquationType_EffM1", (int)SupportElementType.ExtremeFlowFactorElementManager, (int)SupportElementType.ExtremeFlowFactorElementManager));
            FieldMaps.Add(new SupportElementFieldMap("EffEquationType_EffM2", "EffEquationType_EffM2", (int)SupportElementType.ExtremeFlowFactorElementManager, (int)SupportElementType.ExtremeFlowFactorElementManager));
        }
    }
}
