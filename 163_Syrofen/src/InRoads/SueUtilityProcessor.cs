/*
 * Builds the field list for a utility element processor in the same order and way as
 * SueLinkProcessor. The difference is that it uses its own element type for the topology and
 * physical fields and registers no invert fields. InitializeFields resolves the three alternative
 * ids, adds Label, Notes and HMIRealGeometry, then adds the alternative-scoped fields with their
 * units. Finally it marks the processor initialized.
 */
using Syrofen.Domain;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.InRoads
{
    public class SueUtilityProcessor : SyrofenLinkProcessor
    {
        private const int RealGeometryFieldType = 1;
        private const int GeometryElementTypeId = 21;
        private const DomainElementType GeometryElementType = (DomainElementType)GeometryElementTypeId;
        /// <summary>
        /// Element type used for the topology and physical fields. Geometry fields use the type
        /// built from id 21 instead.
        /// </summary>
        private const DomainElementType SueUtilityElementType = (DomainElementType)3013;

        #region Constructors
        public SueUtilityProcessor(IDomainDataSet dataSet, InRoadsUnits units)
            : base(dataSet, units)
        {
        }
        #endregion


        #region SyrofenLinkProcessor Implementation
        /// <summary>
        /// Reference type used when the Label and Notes modeling fields are looked up.
        /// </summary>
        protected override int DomainElementRefType()
        {
            return 3;
        }

        protected override void InitializeFields(bool useUdx)
        {
            // Each alternative id is fetched once and reused by every field registered for that
            // alternative.
            int physical = GetAlternativeId(AlternativeType.PhysicalAlternative);
            int topo = GetAlternativeId(AlternativeType.HMIDataSetTopologyAlternative);
            int geometry = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);

            IField label = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Modeling, DomainElementRefType());
            IField notes = DomainDataSet.FieldManager.ModelingElementField("Notes", ModelingElementType.Modeling, DomainElementRefType());
            IField realGeometry = DomainDataSet.FieldManager.DomainElementField("HMIRealGeometry", RealGeometryFieldType, GeometryElementTypeId);

            AddField("Label", label);
            AddField("Notes", notes);
            AddField("HMIRealGeometry", realGeometry);

            // Geometry is tied to the geometry element type and a length unit, while the topology
            // node fields take no unit.
            AddAlternativeField("HMIGeometry", AlternativeType.HmiDataSetGeometryAlternative, GeometryElementType, geometry, Units.LengthUnit);
            AddAlternativeField("HMITopologyStartNodeID", AlternativeType.HMIDataSetTopologyAlternative, SueUtilityElementType, topo);
            AddAlternativeField("HMITopologyStopNodeID", AlternativeType.HMIDataSetTopologyAlternative, SueUtilityElementType, topo);

            // Only cross-section fields are registered for the physical alternative. Sizes use the
            // dimension unit and the shape type has none.
            AddAlternativeField("SegmentShapeType", AlternativeType.PhysicalAlternative, SueUtilityElementType, physical);
            AddAlternativeField("SegmentDiameter", AlternativeType.PhysicalAlternative, SueUtilityElementType, physical, Units.DimensionUnit);
            AddAlternativeField("SegmentRise", AlternativeType.PhysicalAlternative, SueUtilityElementType, physical, Units.DimensionUnit);
            AddAlternativeField("SegmentSpan", AlternativeType.PhysicalAlternative, SueUtilityElementType, physical, Units.DimensionUnit);

            // Reached only if every field above was added without throwing.
            Initialized = true;
        }
        #endregion

    }
}
