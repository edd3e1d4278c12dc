/*
 * Configures an InRoads element processor for lateral links by reporting the lateral link element
 * type to its base class and registering its alternative-dependent fields. Setup runs the base
 * initialization first, then looks up one ID per alternative (topology, physical, geometry) and
 * adds each named field under that alternative, with a unit where the value is a measurement.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Support.InRoads;


namespace Syrofen.InRoads
{
    public class SyrofenLateralLinkProcessor : InRoadsElementProcessor
    {
        public SyrofenLateralLinkProcessor(IDomainDataSet dataSet, InRoadsUnits units)
            : base(dataSet, units)
        {
        }
        /// <summary>
        /// The enum value is cast to int, so the base class receives the lateral link manager type
        /// as a plain integer code.
        /// </summary>
        protected override int DomainElementRefType()
        {
            return (int)DomainElementType.LateralLinkElementManager;
        }

        protected override void InitializeFields(bool useUdx)
        {
            // Add alternative independent fields
            base.InitializeFields (useUdx);

            // Each ID is fetched once and reused for all fields of its alternative; the ID passed
            // must stay paired with the same AlternativeType.
            int ltSetID = GetAlternativeId(AlternativeType.HMIDataSetTopologyAlternative);
            int ptSetID = GetAlternativeId(AlternativeType.PhysicalAlternative);
            int ggSetID = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);

            AddAlternativeField("HMIGeometryScaledLength", AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.LateralLinkElementManager, ggSetID, Units.LengthUnit);

            // Node ID fields take no unit, since they hold references rather than measured values.
            AddAlternativeField("HMITopologyStartNodeID", AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.LateralLinkElementManager, ltSetID);
            AddAlternativeField("HMITopologyStopNodeID", AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.LateralLinkElementManager, ltSetID);

            // Flags, material and Manning's n also omit a unit; only lengths, inverts and the
            // diameter get one.
            AddAlternativeField("Physical_IsUserDefinedLength", AlternativeType.PhysicalAlternative, DomainElementType.LateralLinkElementManager, ptSetID);
            AddAlternativeField("Physical_UserDefinedLength", AlternativeType.PhysicalAlternative, DomainElementType.LateralLinkElementManager, ptSetID, Units.LengthUnit);
            AddAlternativeField("Physical_DownstreamInvert", AlternativeType.PhysicalAlternative, DomainElementType.LateralLinkElementManager, ptSetID, Units.LengthUnit);
            AddAlternativeField("Physical_UpstreamInvert", AlternativeType.PhysicalAlternative, DomainElementType.LateralLinkElementManager, ptSetID, Units.LengthUnit);
            AddAlternativeField("Physical_SetInvertToUpstream", AlternativeType.PhysicalAlternative, DomainElementType.LateralLinkElementManager, ptSetID);
            AddAlternativeField("Physical_SetInvertToDownstream", AlternativeType.PhysicalAlternative, DomainElementType.LateralLinkElementManager, ptSetID);
            // Diameter uses the dimension unit, not the length unit used above.
            AddAlternativeField("Physical_LateralDiameter", AlternativeType.PhysicalAlternative, DomainElementType.LateralLinkElementManager, ptSetID, Units.DimensionUnit);
            AddAlternativeField("Physical_LateralMaterial", AlternativeType.PhysicalAlternative, DomainElementType.LateralLinkElementManager, ptSetID);
            AddAlternativeField("Physical_LateralManningsN", AlternativeType.PhysicalAlternative, DomainElementType.LateralLinkElementManager, ptSetID);
        }
    }
}
