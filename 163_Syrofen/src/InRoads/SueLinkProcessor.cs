/*
 * Sets up the field list a link processor works with, from a data set and unit settings that the
 * constructor passes to the base class. InitializeFields first resolves the ids of the physical,
 * topology and geometry alternatives. It then adds the Label, Notes and HMIRealGeometry fields
 * taken from the data set's field manager. Next it registers fields scoped to each alternative,
 * each tagged with an element type, the alternative's id and, where needed, a unit. Finally it
 * sets Initialized.
 */
using Syrofen.Domain;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.InRoads
{
    public class SueLinkProcessor : SyrofenLinkProcessor
    {
        /// <summary>
        /// Numeric ids handed to the field manager or cast to DomainElementType. Geometry fields
        /// use id 21, while topology and physical fields use this link's own element type.
        /// </summary>
        private const int RealGeometryFieldType = 1;
        private const int GeometryElementTypeId = 21;
        private const DomainElementType GeometryElementType = (DomainElementType)GeometryElementTypeId;
        private const DomainElementType SueLinkElementType = (DomainElementType)3017;

        #region Constructors
        public SueLinkProcessor(IDomainDataSet dataSet, InRoadsUnits units)
            : base(dataSet, units)
        {
        }
        #endregion


        #region SyrofenLinkProcessor Implementation
        /// <summary>
        /// Reference type passed when looking up the Label and Notes modeling fields below.
        /// </summary>
        protected override int DomainElementRefType()
        {
            return 3;
        }

        protected override void InitializeFields(bool useUdx)
        {
            // Each id is resolved once here, so every alternative field below is registered
            // against the same id for its alternative.
            int physical = GetAlternativeId(AlternativeType.PhysicalAlternative);
            int topo = GetAlternativeId(AlternativeType.HMIDataSetTopologyAlternative);
            int geometry = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);

            IField label = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Modeling, DomainElementRefType());
            IField notes = DomainDataSet.FieldManager.ModelingElementField("Notes", ModelingElementType.Modeling, DomainElementRefType());
            // Unlike Label and Notes, this field is a domain element field keyed by the geometry
            // type id, not by the reference type.
            IField realGeometry = DomainDataSet.FieldManager.DomainElementField("HMIRealGeometry", RealGeometryFieldType, GeometryElementTypeId);

            AddField("Label", label);
            AddField("Notes", notes);
            AddField("HMIRealGeometry", realGeometry);

            // The geometry field belongs to the geometry element type rather than the link type,
            // and it carries a length unit. The topology node fields pass no unit.
            AddAlternativeField("HMIGeometry", AlternativeType.HmiDataSetGeometryAlternative, GeometryElementType, geometry,  Units.LengthUnit);
            AddAlternativeField("HMITopologyStartNodeID", AlternativeType.HMIDataSetTopologyAlternative, SueLinkElementType, topo);
            AddAlternativeField("HMITopologyStopNodeID", AlternativeType.HMIDataSetTopologyAlternative, SueLinkElementType, topo);
            
            // Inverts use the length unit, while the segment cross-section sizes below use the
            // dimension unit and the shape type has none.
            AddAlternativeField("Physical_DownstreamInvert", AlternativeType.PhysicalAlternative, SueLinkElementType, physical, Units.LengthUnit);
            AddAlternativeField("Physical_UpstreamInvert", AlternativeType.PhysicalAlternative, SueLinkElementType, physical, Units.LengthUnit);

            AddAlternativeField("SegmentShapeType", AlternativeType.PhysicalAlternative, SueLinkElementType, physical);
            AddAlternativeField("SegmentDiameter", AlternativeType.PhysicalAlternative, SueLinkElementType, physical, Units.DimensionUnit);
            AddAlternativeField("SegmentRise", AlternativeType.PhysicalAlternative, SueLinkElementType, physical, Units.DimensionUnit);
            AddAlternativeField("SegmentSpan", AlternativeType.PhysicalAlternative, SueLinkElementType, physical, Units.DimensionUnit);

            // This line runs only after every field is added, so a throw from any lookup or
            // registration leaves this call without setting the flag.
            Initialized = true;
        }
        #endregion

    }
}
