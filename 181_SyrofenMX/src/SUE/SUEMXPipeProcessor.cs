/*
 * Holds references to the data fields of a link element and resolves the core geometry, topology
 * and physical ones from the domain data set's field manager. InitializeFields runs the base
 * initialization, then InitializeBaseLinkFields, and only then sets Initialized. The lookups bind
 * to three alternatives: geometry for the link geometry, topology for the start and stop node
 * fields, and physical for inverts and cross-section sizes. Length values are tagged with the
 * project length unit. The remaining fields can only be assigned through the protected setters, so
 * by this class or a derived one.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.MX.Base;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.MX.SUE {
    /// <summary>
    /// Abstract, and unlike the node processor it fixes its element type code through
    /// DomainElementRefType.
    /// </summary>
    public abstract class SUEMXPipeProcessor : MXElementProcessor {
        /// <summary>
        /// Only the fields named in InitializeBaseLinkFields get a value here; the rest stay null
        /// until a derived class calls the matching setter.
        /// </summary>
        private IField m_materialField;
        private IField m_conduitTypeField;
        private IField m_conduitLibraryField;
        private IField m_startNodeField;
        private IField m_stopNodeField;
        private IField m_linkGeometryField;
        private IField m_geometryField;
        private IField m_diameterField;
        private IField m_downstreamInvertField;
        private IField m_upstreamInvertField;
        private IField m_setDownField;
        private IField m_setUpField;
        private IField m_isUserDefinedLengthField;
        private IField m_scaleLengthField;
        private IField m_isDesignField;
        private IField m_localConstraintField;
        private IField m_maximumVelocityField;
        private IField m_minimumVelocityField;
        private IField m_minimumCoverField;
        private IField m_maximumCoverField;
        private IField m_minimumSlopeField;
        private IField m_maximumSlopeField;
        private IField m_allowMultipleBarrelsField;
        private IField m_barrelsField;
        private IField m_riseField;
        private IField m_spanField;
        private IField m_holdUpstreamField;
        private IField m_holdDownstreamField;
        private IField m_UseLocalShapeLabel;
        private IField m_shapeLabel;
        private IField m_mannings;
        private IField m_DarcyWeisbachEField;
        private IField m_shapeType;
        private IField m_geometricLength;
        private IField m_thicknessField;
        private IField m_conduitShapeField;
        private IField m_baseWidthField;
        private IField m_leftSideSlopeField;
        private IField m_rightSideSlopeField;
        private IField m_offsetStringName;
        /// <summary>
        /// Hands the project to the base constructor rather than assigning ProjectData itself, as
        /// the node processor's constructor does.
        /// </summary>
        public SUEMXPipeProcessor(MXProjectBase proj) : base(proj) {

        }

        /// <summary>
        /// Same ordering as the node processor: base fields first, link fields second, flag last,
        /// so an exception in either lookup step means this call never sets Initialized.
        /// </summary>
        public override void InitializeFields(bool useUdx) {
            base.InitializeFields(useUdx);
            InitializeBaseLinkFields();
            Initialized = true;
        }

        /// <summary>
        /// Fetches three alternative ids up front; each field binds to the id of the alternative
        /// that owns its kind of data.
        /// </summary>
        public void InitializeBaseLinkFields() {
            int geometryAlternativeId = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);
            int geomAlternativeId = GetAlternativeId(AlternativeType.HMIDataSetTopologyAlternative);
            int htAlternativeId = GetAlternativeId(AlternativeType.PhysicalAlternative);
            // A domain-element field with no alternative id and, unlike the HMIGeometry field
            // below, no unit assigned.
            m_geometryField = DomainDataSet.FieldManager.DomainElementField("HMIRealGeometry", 1, 21);
            m_linkGeometryField = DomainDataSet.FieldManager.AlternativeField("HMIGeometry", 1, 21, geometryAlternativeId);
            SetUnits(m_linkGeometryField, ProjectData.Units.LengthUnit);

            // No unit is set for the start and stop node fields, which both bind to the topology
            // alternative.
            m_startNodeField = DomainDataSet.FieldManager.AlternativeField("HMITopologyStartNodeID", 2, 21, geomAlternativeId);
            m_stopNodeField = DomainDataSet.FieldManager.AlternativeField("HMITopologyStopNodeID", 2, 21, geomAlternativeId);
            // Upstream and downstream inverts share the same lookup arguments and unit, differing
            // only in field name.
            m_downstreamInvertField = DomainDataSet.FieldManager.AlternativeField("Physical_DownstreamInvert", 4, 3017, htAlternativeId);
            SetUnits(m_downstreamInvertField, ProjectData.Units.LengthUnit);
            m_upstreamInvertField = DomainDataSet.FieldManager.AlternativeField("Physical_UpstreamInvert", 4, 3017, htAlternativeId);
            SetUnits(m_upstreamInvertField, ProjectData.Units.LengthUnit);

            // Diameter, rise and span are all length-tagged, so cross-section sizes follow the
            // project unit.
            m_diameterField = DomainDataSet.FieldManager.AlternativeField("SegmentDiameter", 4, 21, htAlternativeId);
            SetUnits(m_diameterField, ProjectData.Units.LengthUnit);
            m_riseField = DomainDataSet.FieldManager.AlternativeField("SegmentRise", 4, 21, htAlternativeId);
            SetUnits(m_riseField, ProjectData.Units.LengthUnit);
            m_spanField = DomainDataSet.FieldManager.AlternativeField("SegmentSpan", 4, 21, htAlternativeId);
            SetUnits(m_spanField, ProjectData.Units.LengthUnit);
            // Shape type is the only physical field resolved here without a unit.
            m_shapeType = DomainDataSet.FieldManager.AlternativeField("SegmentShapeType", 4, 21, htAlternativeId);
            // The 21 here matches the value DomainElementRefType returns, as do the 21s passed to
            // the lookups above.
            m_featureDefinitionField = DomainDataSet.FieldManager.DomainElementField("FeatureDefinition", 21);

        }

        /// <summary>
        /// Straight-line distance in the x-y plane only; any other coordinate is ignored. Example:
        /// (0,0) and (3,4) give sqrt(9 + 16) = 5. The result is in the points' own coordinate unit,
        /// and swapping the arguments gives the same value.
        /// </summary>
        public double Distance(GeometryPoint pt1, GeometryPoint pt2) {
            return System.Math.Sqrt(System.Math.Pow((pt1.x - pt2.x), 2) + System.Math.Pow((pt1.y - pt2.y), 2));
        }

        /// <summary>
        /// Fixed element type code for links; InitializeBaseLinkFields passes the same value to its
        /// field lookups.
        /// </summary>
        public override int DomainElementRefType() {
            return 21;
        }

        #region Field Init
        /// <summary>
        /// Plain pass-through properties with no validation; the protected setters mean only this
        /// class and its subclasses can swap a field reference.
        /// </summary>
        protected IField MaterialField {
            get { return m_materialField; }
            set { m_materialField = value; }
        }

        protected IField ConduitTypeField {
            get { return m_conduitTypeField; }
            set { m_conduitTypeField = value; }
        }

        protected IField ConduitLibraryField {
            get { return m_conduitLibraryField; }
            set { m_conduitLibraryField = value; }
        }

        protected IField StartNodeField {
            get { return m_startNodeField; }
            set { m_startNodeField = value; }
        }

        protected IField StopNodeField {
            get { return m_stopNodeField; }
            set { m_stopNodeField = value; }
        }

        protected IField LinkGeometryField {
            get { return m_linkGeometryField; }
            set { m_linkGeometryField = value; }
        }

        protected IField DiameterField {
            get { return m_diameterField; }
            set { m_diameterField = value; }
        }

        protected IField ThicknessField {
            get { return m_thicknessField; }
            set { m_thicknessField = value; }
        }

        protected IField DownstreamInvertField {
            get { return m_downstreamInvertField; }
            set { m_downstreamInvertField = value; }
        }

        protected IField UpstreamInvertField {
            get { return m_upstreamInvertField; }
            set { m_upstreamInvertField = value; }
        }

        protected IField SetDownField {
            get { return m_setDownField; }
            set { m_setDownField = value; }
        }

        protected IField SetUpField {
            get { return m_setUpField; }
            set { m_setUpField = value; }
        }

        protected IField IsUserDefinedLengthField {
            get { return m_isUserDefinedLengthField; }
            set { m_isUserDefinedLengthField = value; }
        }

        protected IField ScaleLengthField {
            get { return m_scaleLengthField; }
            set { m_scaleLengthField = value; }
        }

        protected IField IsDesignField {
            get { return m_isDesignField; }
            set { m_isDesignField = value; }
        }

        protected IField LocalConstraintField {
            get { return m_localConstraintField; }
            set { m_localConstraintField = value; }
        }

        protected IField MaximumVelocityField {
            get { return m_maximumVelocityField; }
            set { m_maximumVelocityField = value; }
        }

        protected IField MinimumVelocityField {
            get { return m_minimumVelocityField; }
            set { m_minimumVelocityField = value; }
        }

        /// <summary>
        /// A separate reference from the node processor's property of the same name; the two
        /// classes share no field storage.
        /// </summary>
        protected IField MinimumCoverField {
            get { return m_minimumCoverField; }
            set { m_minimumCoverField = value; }
        }

        protected IField MaximumCoverField {
            get { return m_maximumCoverField; }
            set { m_maximumCoverField = value; }
        }

        protected IField MaximumSlopeField {
            get { return m_maximumSlopeField; }
            set { m_maximumSlopeField = value; }
        }

        protected IField MinimumSlopeField {
            get { return m_minimumSlopeField; }
            set { m_minimumSlopeField = value; }
        }

        /// <summary>
        /// Despite its name, this holds an IField reference like every other property here, not a
        /// string.
        /// </summary>
        protected IField OffsetStringName {
            get { return m_offsetStringName; }
            set { m_offsetStringName = value; }
        }

        protected IField AllowMultipleBarrelsField {
            get { return m_allowMultipleBarrelsField; }
            set { m_allowMultipleBarrelsField = value; }
        }

        protected IField BarrelsField {
            get { return m_barrelsField; }
            set { m_barrelsField = value; }
        }

        protected IField RiseField {
            get { return m_riseField; }
            set { m_riseField = value; }
        }

        protected IField SpanField {
            get { return m_spanField; }
            set { m_spanField = value; }
        }

        protected IField HoldUpstreamField {
            get { return m_holdUpstreamField; }
            set { m_holdUpstreamField = value; }
        }

        protected IField HoldDownstreamField {
            get { return m_holdDownstreamField; }
            set { m_holdDownstreamField = value; }
        }

        protected IField UseLocalShapeLabelField {
            get { return m_UseLocalShapeLabel; }
            set { m_UseLocalShapeLabel = value; }
        }

        protected IField ShapeLabelField {
            get { return m_shapeLabel; }
            set { m_shapeLabel = value; }
        }

        protected IField Mannings {
            get { return m_mannings; }
            set { m_mannings = value; }
        }

        protected IField DarcyWeisbachEField {
            get { return m_DarcyWeisbachEField; }
            set { m_DarcyWeisbachEField = value; }
        }

        protected IField ShapeType {
            get { return m_shapeType; }
            set { m_shapeType = value; }
        }

        protected IField ConduitShapeField {
            get { return m_conduitShapeField; }
            set { m_conduitShapeField = value; }
        }

        protected IField BaseWidthField {
            get { return m_baseWidthField; }
            set { m_baseWidthField = value; }
        }

        protected IField LeftSideSlopeField {
            get { return m_leftSideSlopeField; }
            set { m_leftSideSlopeField = value; }
        }

        protected IField RightSideSlopeField {
            get { return m_rightSideSlopeField; }
            set { m_rightSideSlopeField = value; }
        }

        /// <summary>
        /// Never resolved in this class; it stays null until a derived class assigns it.
        /// </summary>
        protected IField GeometricLengthField {
            get { return m_geometricLength; }
            set { m_geometricLength = value; }
        }

        /// <summary>
        /// Holds the domain-element HMIRealGeometry field, while LinkGeometryField holds the
        /// alternative-bound HMIGeometry field; they are distinct lookups and are not
        /// interchangeable.
        /// </summary>
        protected IField GeometryField {
            get { return m_geometryField; }
            set { m_geometryField = value; }
        }
        #endregion

    }
}
