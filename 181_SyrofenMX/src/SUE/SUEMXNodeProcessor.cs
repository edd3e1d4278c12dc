/*
 * Holds references to the data fields used when processing a node element and resolves a small
 * core set of them from the domain data set's field manager. InitializeFields runs the base class
 * initialization first, then InitializeBaseNodeFields, and only then marks the processor as
 * initialized. The core lookups bind to either the geometry alternative or the physical
 * alternative. Length-bearing fields are tagged with the project's length unit so their values
 * follow the project setting. Every other field declared here stays null unless it is assigned
 * through a property setter, and the properties themselves carry no logic beyond reading and
 * writing their backing field.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.MX.Base;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.MX.SUE {
    /// <summary>
    /// Abstract, so it is only used through a derived processor, which can fill the fields left
    /// null here by calling the setters below.
    /// </summary>
    public abstract class SUEMXNodeProcessor : MXElementProcessor {
        /// <summary>
        /// One of the few fields InitializeBaseNodeFields resolves: it binds to the geometry
        /// alternative and carries the project length unit.
        /// </summary>
        private IField m_pointField;
        private IField m_rimField;
        private IField m_outfallSetRimToGroundField;
        private IField m_outfallRimField;
        /// <summary>
        /// Rim, the rim-to-ground flags, invert and ground are never resolved in this class, so
        /// reading them before a derived class assigns them yields null.
        /// </summary>
        private IField m_setRimToGroundField;
        private IField m_setTopToGroundField;
        private IField m_invertField;
        private IField m_groundField;
        /// <summary>
        /// Top elevation is the only field from this group that InitializeBaseNodeFields resolves,
        /// against the physical alternative.
        /// </summary>
        private IField m_topField;

        private IField m_depressedGutterField;
        private IField m_gutterCrossSlope;
        private IField m_roadCrossSlope;
        private IField m_gutterWidthField;
        private IField m_minimumCoverField;

        private IField m_inletLocationField;
        private IField m_longitudinalSlopeField;
        private IField m_elevationField;
        private IField m_boundaryConditionField;
        private IField m_profileTypeField;
        private IField m_inletTypeField;
        private IField m_maxCapacityField;
        private IField m_percentCaptureEfficiency;

        private IField m_inletLibraryField;
        private IField m_tailwaterField;
        private IField m_diameterField;
        private IField m_lengthField;

        private IField m_widthField;
        private IField m_curbLengthField;
        private IField m_slotLengthField;
        private IField m_grateLengthField;
        private IField m_localPipeMatchingField;

        private IField m_sumpDepthField;
        private IField m_designStructureElevationField;

        private IField m_spreadInSagField;
        private IField m_depthInSagField;

        private IField m_specifyLocalInletConstraintsField;

        private IField m_headlossType;
        private IField m_hec22BenchingMethod;
        private IField m_standardHeadloss;
        private IField m_headlossDownstream;
        private IField m_headlossUpstream;
        private IField m_headlossCoefficient;

        private IField m_grateCloggingFactor;
        private IField m_designLocalMatchlineOffset;

        private IField m_gutterDownstreamField;
        private IField m_gutterUpstreamField;
        private IField m_gutterGeometryField;
        private IField m_gutterLabelField;

        private IField m_additionFlow;
        private IField m_externalTc;
        private IField m_externalCArea;

        private IField m_knownFlow;

        private IField m_gradeManningsN;
        private IField m_notesField;

        private IField m_designInletDesignField;

        private IField m_structureType;

        /// <summary>
        /// Exposed read-only through GutterDownstreamNodeIds as a non-generic IDictionary, so its
        /// keys and values are untyped objects and callers must cast them.
        /// </summary>
        private IDictionary m_downstreamGutterIDs;
        #region NodeBooleanFields

        /// <summary>
        /// Of this region only the rotation field is resolved in InitializeBaseNodeFields; the rest
        /// wait for a setter call.
        /// </summary>
        private IField m_UseBottomNodeField;
        private IField m_BottomLibraryField;
        private IField m_BottomLibraryDescriptionField;
        private IField m_ChainField;
        private IField m_ReferenceSurfaceField;
        private IField m_StationField;
        private IField m_InletSpreadSlope3Field;
        private IField m_InletSpreadWidth2Field;
        private IField m_InletSpreadWidth3Field;

        private IField m_NodeRotationField;
        #endregion
        #region Constructors
        /// <summary>
        /// Leaves ProjectData unassigned; it must be set before InitializeFields runs, because
        /// InitializeBaseNodeFields dereferences ProjectData.Units.
        /// </summary>
        public SUEMXNodeProcessor() {

        }

        /// <summary>
        /// Assigns ProjectData itself instead of passing it to a base constructor, so the base
        /// parameterless constructor runs first and ProjectData is set afterwards.
        /// </summary>
        public SUEMXNodeProcessor(MXProjectBase pProj) {
            ProjectData = pProj;
        }
        #endregion
        #region Field Init
        /// <summary>
        /// Order matters: base fields are set up before the node fields, and Initialized is set
        /// last, so an exception in either step means this call never sets the flag.
        /// </summary>
        public override void InitializeFields(bool useUdx) {
            base.InitializeFields(useUdx);
            InitializeBaseNodeFields();
            Initialized = true;
        }

        /// <summary>
        /// Fetches both alternative ids once and reuses them: point and rotation bind to the
        /// geometry alternative, top and elevation to the physical alternative.
        /// </summary>
        public void InitializeBaseNodeFields() {
            int alternativeId = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);
            int htAlternativeId = GetAlternativeId(AlternativeType.PhysicalAlternative);

            // The numeric arguments are passed unchanged to the field manager; the point and
            // rotation lookups share one pair of values, and the two elevation lookups share
            // another.
            m_pointField = DomainDataSet.FieldManager.AlternativeField("HMIGeometry", 1, 20, alternativeId);
            // Tagging with ProjectData.Units.LengthUnit makes the coordinates follow whatever
            // length unit the project is currently set to.
            SetUnits(m_pointField, ProjectData.Units.LengthUnit);

            m_NodeRotationField = DomainDataSet.FieldManager.AlternativeField("HmiDataSetGeometry_NodeRotation", 1, 20, alternativeId);
            // Rotation always uses degrees, independent of the project's unit setting, unlike
            // every other field resolved here.
            SetUnits(m_NodeRotationField, UnitConversionManager.UnitIndex.AngleDegrees);

            m_topField = DomainDataSet.FieldManager.AlternativeField("Physical_TopElevation", 4, 3016, htAlternativeId);
            SetUnits(m_topField, ProjectData.Units.LengthUnit);

            // Top and elevation use identical lookup arguments and the same unit; they differ only
            // in field name.
            m_elevationField = DomainDataSet.FieldManager.AlternativeField("Physical_Elevation", 4, 3016, htAlternativeId);
            SetUnits(m_elevationField, ProjectData.Units.LengthUnit);

            // m_featureDefinitionField is inherited; it is looked up as a domain-element field, so
            // it takes no alternative id and gets no unit.
            m_featureDefinitionField = DomainDataSet.FieldManager.DomainElementField("FeatureDefinition", 20);
        }

        #endregion

        #region Fields
        /// <summary>
        /// Each property is a plain pass-through to its backing field with no validation, so
        /// assigning null is accepted and simply clears the reference.
        /// </summary>
        protected IField DesignInletDesignField {
            get { return m_designInletDesignField; }
            set { m_designInletDesignField = value; }
        }

        protected IField NodeRotationField {
            get { return m_NodeRotationField; }
            set { m_NodeRotationField = value; }
        }

        protected IField PointField {
            get { return m_pointField; }
            set { m_pointField = value; }
        }

        /// <summary>
        /// Returns null until a derived class sets it, since no initializer in this class assigns
        /// the rim field.
        /// </summary>
        protected IField RimField {
            get { return m_rimField; }
            set { m_rimField = value; }
        }

        protected IField SetRimToGroundField {
            get { return m_setRimToGroundField; }
            set { m_setRimToGroundField = value; }
        }

        protected IField OutfallRimField {
            get { return m_outfallRimField; }
            set { m_outfallRimField = value; }
        }

        protected IField OutfallSetRimToGroundField {
            get { return m_outfallSetRimToGroundField; }
            set { m_outfallSetRimToGroundField = value; }
        }

        protected IField SetTopToGroundField {
            get { return m_setTopToGroundField; }
            set { m_setTopToGroundField = value; }
        }

        protected IField InvertField {
            get { return m_invertField; }
            set { m_invertField = value; }
        }

        protected IField GroundField {
            get { return m_groundField; }
            set { m_groundField = value; }
        }

        protected IField TopField {
            get { return m_topField; }
            set { m_topField = value; }
        }

        protected IField GrateCloggingFactorField {
            get { return m_grateCloggingFactor; }
            set { m_grateCloggingFactor = value; }
        }

        protected IField DepressedGutterField {
            get { return m_depressedGutterField; }
            set { m_depressedGutterField = value; }
        }

        protected IField GutterCrossSlopeField {
            get { return m_gutterCrossSlope; }
            set { m_gutterCrossSlope = value; }
        }

        protected IField RoadCrossSlopeField {
            get { return m_roadCrossSlope; }
            set { m_roadCrossSlope = value; }
        }

        protected IField GutterWidthField {
            get { return m_gutterWidthField; }
            set { m_gutterWidthField = value; }
        }

        protected IField MinimumCoverField {
            get { return m_minimumCoverField; }
            set { m_minimumCoverField = value; }
        }

        protected IField InletLocationField {
            get { return m_inletLocationField; }
            set { m_inletLocationField = value; }
        }

        protected IField LongitudinalSlopeField {
            get { return m_longitudinalSlopeField; }
            set { m_longitudinalSlopeField = value; }
        }

        /// <summary>
        /// Unlike most neighbours, this one is already populated after InitializeBaseNodeFields,
        /// bound to the physical alternative.
        /// </summary>
        protected IField ElevationField {
            get { return m_elevationField; }
            set { m_elevationField = value; }
        }

        protected IField BoundaryConditionField {
            get { return m_boundaryConditionField; }
            set { m_boundaryConditionField = value; }
        }

        protected IField ProfileTypeField {
            get { return m_profileTypeField; }
            set { m_profileTypeField = value; }
        }

        protected IField InletTypeField {
            get { return m_inletTypeField; }
            set { m_inletTypeField = value; }
        }

        protected IField MaximumCapacityField {
            get { return m_maxCapacityField; }
            set { m_maxCapacityField = value; }
        }

        protected IField PercentCaptureEfficiency {
            get { return m_percentCaptureEfficiency; }
            set { m_percentCaptureEfficiency = value; }
        }

        protected IField InletLibraryField {
            get { return m_inletLibraryField; }
            set { m_inletLibraryField = value; }
        }

        protected IField DiameterField {
            get { return m_diameterField; }
            set { m_diameterField = value; }
        }

        protected IField LengthField {
            get { return m_lengthField; }
            set { m_lengthField = value; }
        }

        protected IField WidthField {
            get { return m_widthField; }
            set { m_widthField = value; }
        }

        protected IField TailwaterField {
            get { return m_tailwaterField; }
            set { m_tailwaterField = value; }
        }

        protected IField CurbLengthField {
            get { return m_curbLengthField; }
            set { m_curbLengthField = value; }
        }

        protected IField SlotLengthField {
            get { return m_slotLengthField; }
            set { m_slotLengthField = value; }
        }

        protected IField GrateLengthField {
            get { return m_grateLengthField; }
            set { m_grateLengthField = value; }
        }

        #region NodeBooleanFields
        protected IField UseBottomNodeField {
            get { return m_UseBottomNodeField; }
            set { m_UseBottomNodeField = value; }
        }

        protected IField BottomLibraryField {
            get { return m_BottomLibraryField; }
            set { m_BottomLibraryField = value; }
        }

        /// <summary>
        /// From here on the properties are public rather than protected, so code outside the
        /// processor hierarchy can also read and replace these field references.
        /// </summary>
        public IField BottomLibraryDescriptionField {
            get { return m_BottomLibraryDescriptionField; }
            set { m_BottomLibraryDescriptionField = value; }
        }

        public IField ChainField {
            get { return m_ChainField; }
            set { m_ChainField = value; }
        }

        public IField ReferenceSurfaceField {
            get { return m_ReferenceSurfaceField; }
            set { m_ReferenceSurfaceField = value; }
        }

        public IField StationField {
            get { return m_StationField; }
            set { m_StationField = value; }
        }

        public IField InletSpreadSlope3Field {
            get { return m_InletSpreadSlope3Field; }
            set { m_InletSpreadSlope3Field = value; }
        }

        public IField InletSpreadWidth2Field {
            get { return m_InletSpreadWidth2Field; }
            set { m_InletSpreadWidth2Field = value; }
        }

        public IField InletSpreadWidth3Field {
            get { return m_InletSpreadWidth3Field; }
            set { m_InletSpreadWidth3Field = value; }
        }
        #endregion

        public IField LocalPipeMatchingField {
            get { return m_localPipeMatchingField; }
            set { m_localPipeMatchingField = value; }
        }

        public IField SumpDepthField {
            get { return m_sumpDepthField; }
            set { m_sumpDepthField = value; }
        }

        public IField DesignStructureElevationField {
            get { return m_designStructureElevationField; }
            set { m_designStructureElevationField = value; }
        }

        public IField DepthInSagField {
            get { return m_depthInSagField; }
            set { m_depthInSagField = value; }
        }

        public IField SpreadInSagField {
            get { return m_spreadInSagField; }
            set { m_spreadInSagField = value; }
        }

        public IField SpecifyLocalInletConstraintsField {
            get { return m_specifyLocalInletConstraintsField; }
            set { m_specifyLocalInletConstraintsField = value; }
        }

        /// <summary>
        /// HeadlossType through HeadlossCoefficient expose the headloss-related field references;
        /// none of them is resolved by InitializeBaseNodeFields.
        /// </summary>
        public IField HeadlossType {
            get { return m_headlossType; }
            set { m_headlossType = value; }
        }

        public IField Hec22BenchMethod {
            get { return m_hec22BenchingMethod; }
            set { m_hec22BenchingMethod = value; }
        }

        public IField StandardHeadloss {
            get { return m_standardHeadloss; }
            set { m_standardHeadloss = value; }
        }

        public IField HeadlossDownstreamCoefficient {
            get { return m_headlossDownstream; }
            set { m_headlossDownstream = value; }
        }

        public IField HeadlossUpstreamCoefficient {
            get { return m_headlossUpstream; }
            set { m_headlossUpstream = value; }
        }

        public IField HeadlossCoefficient {
            get { return m_headlossCoefficient; }
            set { m_headlossCoefficient = value; }
        }

        public IField AdditionFlowField {
            get { return m_additionFlow; }
            set { m_additionFlow = value; }
        }

        public IField ExternalTcField {
            get { return m_externalTc; }
            set { m_externalTc = value; }
        }

        public IField ExternalCAreaField {
            get { return m_externalCArea; }
            set { m_externalCArea = value; }
        }

        public IField KnownFlowField {
            get { return m_knownFlow; }
            set { m_knownFlow = value; }
        }

        public IField OnGradeManningsN {
            get { return m_gradeManningsN; }
            set { m_gradeManningsN = value; }
        }

        /// <summary>
        /// Read-only: these five properties have no setter, so their references can be read but not
        /// replaced through the property.
        /// </summary>
        public IField GutterDownstreamField {
            get { return m_gutterDownstreamField; }
        }

        public IField GutterUpstreamField {
            get { return m_gutterUpstreamField; }
        }

        public IField GutterGeometryField {
            get { return m_gutterGeometryField; }
        }

        public IField GutterLabelField {
            get { return m_gutterLabelField; }
        }

        public IField DesignLocalMatchlineOffsetField {
            get { return m_designLocalMatchlineOffset; }
        }

        public IField StructureType {
            get { return m_structureType; }
            set { m_structureType = value; }
        }

        /// <summary>
        /// Returns the dictionary reference itself, so a caller holding it can add or remove
        /// entries even though the property has no setter.
        /// </summary>
        public IDictionary GutterDownstreamNodeIds {
            get { return m_downstreamGutterIDs; }
        }

        #endregion








    }
}
