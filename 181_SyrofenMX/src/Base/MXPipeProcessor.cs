/*
 * Resolves and caches the domain field handles that link and pipe processors use to read and write
 * conduit, lateral, node, cross-section and transition data. InitializeFields(bool) runs the base
 * initialisation and then each group initialiser in a fixed order. Each group first gets the
 * current alternative id for its alternative type through GetAlternativeId and then asks the field
 * manager for fields by name for a given element manager. Where a value has a unit, the field's
 * working unit is set from the project units, so that later reads and writes use those units. UDX
 * fields are resolved only on request, and Initialized is set last. Subclasses then use the cached
 * handles through protected properties.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.MX.Base
{
    /// <summary>
    /// Subclasses inherit the cached field handles and DomainElementRefType, which ties this
    /// processor to the base link element manager.
    /// </summary>
    public abstract class MXPipeProcessor : MXElementProcessor
    {
        #region Fields
        #region conduit fields

        /// <summary>
        /// Conduit and link field handles. They are null until the matching Initialize method runs.
        /// Most are bound to the physical or design alternative that is current at that moment.
        /// </summary>
        IField m_isCulvertField;
        IField m_referencedCulvertField;
        IField m_materialField;
        IField m_lateralMaterialField;
        IField m_conduitTypeField;
        IField m_conduitLibraryField;
        IField m_conduitSizeField;
        IField m_startNodeField;
        IField m_stopNodeField;
        IField m_linkGeometryField;
        IField m_geometryField;
        IField m_diameterField;
        IField m_lateralDiameterField;
        IField m_downstreamInvertField;
        IField m_lateralDownstreamInvertField;
        IField m_upstreamInvertField;
        IField m_lateralUpstreamInvertField;
        IField m_tapLabelField;
        IField m_tapNotesField;
        IField m_setDownField;
        IField m_setUpField;
        /// <summary>
        /// Lateral set-invert handles. They use the same field names as the conduit set-invert
        /// fields but are resolved for GutterLinkElementManager.
        /// </summary>
        IField m_LateralSetDownField;
        IField m_LateralSetUpField;
        IField m_isUserDefinedLengthField;
        IField m_scaleLengthField;
        IField m_isDesignField;
        IField m_localConstraintField;
        IField m_maximumVelocityField;
        IField m_minimumVelocityField;
        IField m_minimumCoverField;
        IField m_maximumCoverField;
        IField m_minimumSlopeField;
        IField m_maximumSlopeField;
        IField m_allowMultipleBarrelsField;
        IField m_barrelsField;
        IField m_riseField;
        IField m_spanField;
        IField m_holdUpstreamField;
        IField m_holdDownstreamField;
        IField m_UseLocalShapeLabel;
        IField m_shapeLabel;
        IField m_mannings;
        IField m_lateralMannings;
        IField m_DarcyWeisbachEField;
        IField m_shapeType;
        IField m_geometricLength;
        IField m_thicknessField;
        IField m_conduitShapeField;
        IField m_baseWidthField;
        IField m_leftSideSlopeField;
        IField m_rightSideSlopeField;
        #endregion conduit fields

        #region cross section fields
        /// <summary>
        /// Cross-section handles are typed IEditField because GetField casts each lookup result to
        /// that interface.
        /// </summary>
        protected IEditField m_cxTypeField;
        protected IEditField m_cxShapeField;
        protected IEditField m_cxBaseWidthField;
        protected IEditField m_cxDepthField;
        protected IEditField m_cxLSSField;
        protected IEditField m_cxRSSField;
        protected IEditField m_cxInvertField;
        protected IEditField m_cxGroundElevationField;

        #endregion cross section fields

        #region Transition fields
        /// <summary>
        /// Transition handles use the same field names as the cross-section invert and ground
        /// elevation fields, but under DomainElementType.Transition.
        /// </summary>
        protected IEditField m_TransitionInvertField;
        protected IEditField m_TransitionTopField;
        #endregion

        // start node fields
        protected IEditField m_BaseNodeLabelField;
        /// <summary>
        /// Both base node handles are filled by InitializeBaseNodeFields on every InitializeFields
        /// call, whether or not useUdx is set.
        /// </summary>
        protected IEditField m_BaseNodeNetworkField;

        /// <summary>
        /// Assigned only in InitializeUdxFields, so it stays null for an instance initialised with
        /// useUdx false.
        /// </summary>
        private IField m_offsetStringName;

        #endregion

        public MXPipeProcessor(MXProjectBase proj)
            : base(proj)
        {
        }

        /// <summary>
        /// Runs the base initialisation first, then the link, base node, conduit, gutter, lateral,
        /// cross-section and transition groups, then the UDX group if requested. Initialized is set
        /// only after all of these lookups return. If any lookup or cast throws, the flag is not
        /// set.
        /// </summary>
        public override void InitializeFields(bool useUdx)
        {
            // Called first so that anything the base class resolves is already in place before the
            // pipe-specific fields.
            base.InitializeFields(useUdx);

            InitializeBaseLinkFields();

            InitializeBaseNodeFields();

            InitializeConduitFields();

            InitializeGutterFields();

            InitializeLateralFields();

            InitializeCrossSectionFields();

            InitializeTransitionFields();

            // When useUdx is false, NetworkField, LibraryField, LibraryDescriptionField and
            // OffsetStringName are not assigned here.
            if (useUdx)
            {
                InitializeUdxFields();
            }

            Initialized = true;
        }

        /// <summary>
        /// Base node handles. The alternative id comes from the project's MX alternative type id
        /// cast to AlternativeType. The network field name is taken from the UDX field list at
        /// NetworkNameIndex. The label is a modeling element field and is not tied to any
        /// alternative.
        /// </summary>
        private void InitializeBaseNodeFields()
        {
            Int32 altID = GetAlternativeId((AlternativeType)ProjectData.MXAlternativeTypeId);

            m_BaseNodeNetworkField = (IEditField)DomainDataSet.FieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.NetworkNameIndex),
                ProjectData.MXAlternativeTypeId, (int)DomainElementType.BaseNodeElementManager, altID);
            m_BaseNodeLabelField = (IEditField)DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, (int)DomainElementType.BaseNodeElementManager);
        }

        /// <summary>
        /// Link-level handles. Geometry and topology live in different alternatives, so this method
        /// fetches two alternative ids. The start and stop node ids use the topology alternative,
        /// and the link geometry uses the geometry alternative.
        /// </summary>
        public void InitializeBaseLinkFields()
        {
            Int32 calcAltID = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);
            Int32 hydAltID = GetAlternativeId(AlternativeType.HMIDataSetTopologyAlternative);

            // HMIRealGeometry is a domain element field with no alternative id, so it gives the
            // same handle whatever alternative is current.
            m_geometryField = DomainDataSet.FieldManager.DomainElementField("HMIRealGeometry",
                (int)DomainElementType.BaseLinkElementManager);

            m_linkGeometryField = DomainDataSet.FieldManager.AlternativeField("HMIGeometry",
                (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.BaseLinkElementManager, calcAltID);
            // The working unit is set to the project length unit so that geometry coordinates are
            // read and written in project units.
            SetUnits(m_linkGeometryField, ProjectData.Units.LengthUnit);

            m_startNodeField = DomainDataSet.FieldManager.AlternativeField("HMITopologyStartNodeID",
                (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.BaseLinkElementManager, hydAltID);

            m_stopNodeField = DomainDataSet.FieldManager.AlternativeField("HMITopologyStopNodeID",
                (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.BaseLinkElementManager, hydAltID);

            m_referencedCulvertField = DomainDataSet.FieldManager.DomainElementField("HMIDataSetTopology_ReferencedCulvert", 2, 800);
            m_featureDefinitionField = DomainDataSet.FieldManager.DomainElementField("FeatureDefinition", (int)DomainElementType.BaseLinkElementManager);
        }

        /// <summary>
        /// Conduit handles from three alternatives: the scaled length from the geometry
        /// alternative, shape, size, inverts and roughness from the physical alternative, and
        /// design constraints from the design alternative. Each alternative id is read once at the
        /// start of its block.
        /// </summary>
        public void InitializeConduitFields()
        {
            Int32 calcAltID = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);

            // Bound to BaseLinkElementManager rather than ConduitElementManager, so it covers any
            // link, not only conduits.
            this.GeometricLengthField = DomainDataSet.FieldManager.AlternativeField("HMIGeometryScaledLength",
                (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.BaseLinkElementManager, calcAltID);

            Int32 physAltId = GetAlternativeId(AlternativeType.PhysicalAlternative);

            m_isCulvertField = DomainDataSet.FieldManager.AlternativeField("isCulvert",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);

            m_diameterField = DomainDataSet.FieldManager.AlternativeField("ConduitDiameter",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);
            SetUnits(m_diameterField, ProjectData.Units.LengthUnit);

            m_thicknessField = DomainDataSet.FieldManager.AlternativeField("ConduitThickness",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);
            SetUnits(m_thicknessField, ProjectData.Units.LengthUnit);

            m_conduitTypeField = DomainDataSet.FieldManager.AlternativeField("ConduitType", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);
            m_conduitLibraryField = DomainDataSet.FieldManager.AlternativeField("CatalogPipeType_CatalogPipeID", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);
            m_conduitSizeField = DomainDataSet.FieldManager.AlternativeField("CatalogPipeType_CatalogPipeSize", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);

            m_materialField = DomainDataSet.FieldManager.AlternativeField("Physical_Material",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);

            m_mannings = DomainDataSet.FieldManager.AlternativeField("Physical_ManningsN",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);

            m_shapeType = DomainDataSet.FieldManager.AlternativeField("ConduitShape",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);

            m_DarcyWeisbachEField = DomainDataSet.FieldManager.AlternativeField("Physical_DarcyWeisbachE",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);
            // The Darcy-Weisbach roughness field gets the project sub-length unit rather than the
            // main length unit.
            SetUnits(m_DarcyWeisbachEField, ProjectData.Units.SubLengthUnit);

            m_downstreamInvertField = DomainDataSet.FieldManager.AlternativeField("Physical_DownstreamInvert",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);
            SetUnits(m_downstreamInvertField, ProjectData.Units.LengthUnit);

            m_upstreamInvertField = DomainDataSet.FieldManager.AlternativeField("Physical_UpstreamInvert",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);
            SetUnits(m_upstreamInvertField, ProjectData.Units.LengthUnit);

            m_setUpField = DomainDataSet.FieldManager.AlternativeField("Physical_SetInvertToUpstream",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);

            m_setDownField = DomainDataSet.FieldManager.AlternativeField("Physical_SetInvertToDownstream",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);

            // These two use the same field names as the conduit set-invert fields above but target
            // GutterLinkElementManager, so lateral links keep their own setting.
            m_LateralSetUpField = DomainDataSet.FieldManager.AlternativeField("Physical_SetInvertToUpstream",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.GutterLinkElementManager, physAltId);

            m_LateralSetDownField = DomainDataSet.FieldManager.AlternativeField("Physical_SetInvertToDownstream",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.GutterLinkElementManager, physAltId);

            m_riseField = DomainDataSet.FieldManager.AlternativeField("ConduitRise",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);
            SetUnits(m_riseField, ProjectData.Units.LengthUnit);

            m_spanField = DomainDataSet.FieldManager.AlternativeField("ConduitSpan",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);
            SetUnits(m_spanField, ProjectData.Units.LengthUnit);

            m_isUserDefinedLengthField = DomainDataSet.FieldManager.AlternativeField("Physical_IsUserDefinedLength",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);

            m_scaleLengthField = DomainDataSet.FieldManager.AlternativeField("Physical_UserDefinedLength",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);
            SetUnits(m_scaleLengthField, ProjectData.Units.LengthUnit);

            // Short alias for the field manager, used by the rest of this method.
            IFieldManager fm = DomainDataSet.FieldManager;

            // Design-alternative fields below use this id, which is separate from the physical id
            // used above.
            Int32 designAltID = GetAlternativeId(AlternativeType.DesignAlternative);

            m_holdUpstreamField = fm.AlternativeField("Design_DesignStartInvert",
                (int)AlternativeType.DesignAlternative, (int)DomainElementType.ConduitElementManager, designAltID);

            m_holdDownstreamField = fm.AlternativeField("Design_DesignStopInvert",
                (int)AlternativeType.DesignAlternative, (int)DomainElementType.ConduitElementManager, designAltID);

            m_minimumSlopeField = fm.AlternativeField("Design_LocalMinSlope",
                (int)AlternativeType.DesignAlternative, (int)DomainElementType.ConduitElementManager, designAltID);
            // Slope fields get the fixed FootPerFoot unit instead of a project unit, so slopes are
            // handled as a ratio. For example, a 1 ft drop over 100 ft is written as 0.01.
            SetUnits(m_minimumSlopeField, UnitConversionManager.UnitIndex.FootPerFoot);

            m_maximumSlopeField = fm.AlternativeField("Design_LocalMaxSlope",
                (int)AlternativeType.DesignAlternative, (int)DomainElementType.ConduitElementManager, designAltID);
            SetUnits(m_maximumSlopeField, UnitConversionManager.UnitIndex.FootPerFoot);

            m_isDesignField = fm.AlternativeField("Design_DesignConduit",
                (int)AlternativeType.DesignAlternative, (int)DomainElementType.ConduitElementManager, designAltID);

            m_allowMultipleBarrelsField = fm.AlternativeField("Design_LocalAllowMultipleBarrels",
                (int)AlternativeType.DesignAlternative, (int)DomainElementType.ConduitElementManager, designAltID);

            m_localConstraintField = fm.AlternativeField("Design_SpecifyLocalConduitConstraint",
                (int)AlternativeType.DesignAlternative, (int)DomainElementType.ConduitElementManager, designAltID);

            m_maximumVelocityField = fm.AlternativeField("Design_LocalMaxVelocity",
                (int)AlternativeType.DesignAlternative, (int)DomainElementType.ConduitElementManager, designAltID);
            // SetUnits gets the property here rather than the field. The getter returns the field
            // that was just assigned, so the effect is the same.
            SetUnits(MaximumVelocityField, ProjectData.Units.VelocityUnit);

            m_minimumVelocityField = fm.AlternativeField("Design_LocalMinVelocity",
                (int)AlternativeType.DesignAlternative, (int)DomainElementType.ConduitElementManager, designAltID);
            SetUnits(MinimumVelocityField, ProjectData.Units.VelocityUnit);

            m_minimumCoverField = fm.AlternativeField("Design_LocalMinCover",
                (int)AlternativeType.DesignAlternative, (int)DomainElementType.ConduitElementManager, designAltID);
            SetUnits(MinimumCoverField, ProjectData.Units.LengthUnit);

            m_maximumCoverField = fm.AlternativeField("Design_LocalMaxCover",
                (int)AlternativeType.DesignAlternative, (int)DomainElementType.ConduitElementManager, designAltID);
            SetUnits(MaximumCoverField, ProjectData.Units.LengthUnit);

            // From here on, assignments go through the property setters, which store into the same
            // backing fields.
            this.ConduitShapeField = fm.AlternativeField("ConduitShape", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);

            this.BarrelsField = fm.AlternativeField("Physical_NumberOfBarrels",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);

            // The trapezoidal base width gets the project length unit. The side slope fields that
            // follow get no SetUnits call, unlike the cross-section side slopes, which use
            // FootHorizontalPerFootVertical.
            this.BaseWidthField = fm.AlternativeField("TrapezoidalChannelType_BaseWidth",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);
            SetUnits(BaseWidthField, ProjectData.Units.LengthUnit);

            this.LeftSideSlopeField = fm.AlternativeField("TrapezoidalChannelType_LeftSideSlope",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);

            this.RightSideSlopeField = fm.AlternativeField("TrapezoidalChannelType_RightSideSlope",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);

            // The flag that chooses the local conduit shape label is stored next to the label
            // field itself.
            this.UseLocalShapeLabelField = fm.AlternativeField("Physical_UseLocalConduitShapeLabel",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);

            this.ShapeLabelField = fm.AlternativeField("Physical_ConduitShapeLabel",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physAltId);
        }

        public void InitializeGutterFields()
        {

        }

        /// <summary>
        /// Lateral handles come from the physical alternative for GutterLinkElementManager. The tap
        /// fields are modeling element fields on TapNodeElementManager and are not tied to an
        /// alternative.
        /// </summary>
        public void InitializeLateralFields()
        {
            Int32 physAltId = GetAlternativeId(AlternativeType.PhysicalAlternative);

            m_lateralDiameterField = DomainDataSet.FieldManager.AlternativeField("Physical_LateralDiameter",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.GutterLinkElementManager, physAltId);
            SetUnits(m_lateralDiameterField, ProjectData.Units.LengthUnit);

            m_lateralMaterialField = DomainDataSet.FieldManager.AlternativeField("Physical_LateralMaterial",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.GutterLinkElementManager, physAltId);

            m_lateralMannings = DomainDataSet.FieldManager.AlternativeField("Physical_LateralManningsN",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.GutterLinkElementManager, physAltId);

            m_lateralDownstreamInvertField = DomainDataSet.FieldManager.AlternativeField("Physical_DownstreamInvert",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.GutterLinkElementManager, physAltId);
            SetUnits(m_lateralDownstreamInvertField, ProjectData.Units.LengthUnit);

            m_lateralUpstreamInvertField = DomainDataSet.FieldManager.AlternativeField("Physical_UpstreamInvert",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.GutterLinkElementManager, physAltId);
            SetUnits(m_lateralUpstreamInvertField, ProjectData.Units.LengthUnit);

            // Label field of tap nodes, resolved as a modeling element field and not per
            // alternative.
            m_tapLabelField = DomainDataSet.FieldManager.ModelingElementField("Label",
                ModelingElementType.DomainElement, (int)DomainElementType.TapNodeElementManager);

            m_tapNotesField = DomainDataSet.FieldManager.ModelingElementField("Label",
                ModelingElementType.DomainElement, (int)DomainElementType.TapNodeElementManager);

            SetUnits(m_lateralUpstreamInvertField, ProjectData.Units.LengthUnit);
        }

        /// <summary>
        /// Cross-section node handles, all resolved from the physical alternative through GetField.
        /// The type and data-type fields are requested without a unit, so GetField leaves their
        /// working unit unchanged. Each dimension field gets the unit that is passed in.
        /// </summary>
        private void InitializeCrossSectionFields()
        {
            Int32 physAltId = GetAlternativeId(AlternativeType.PhysicalAlternative);

            m_cxTypeField = GetField(
                "CrossSectionType",
                AlternativeType.PhysicalAlternative,
                DomainElementType.CrossSectionNodeElementManager,
                physAltId);

            m_cxShapeField = GetField(
                "CxDataType",
                AlternativeType.PhysicalAlternative,
                DomainElementType.CrossSectionNodeElementManager,
                physAltId);

            m_cxBaseWidthField = GetField(
                "TrapizoidalCxType_CxBottomWidth",
                AlternativeType.PhysicalAlternative,
                DomainElementType.CrossSectionNodeElementManager,
                physAltId,
                ProjectData.Units.LengthUnit);

            m_cxDepthField = GetField(
                "TrapizoidalCxType_CxChannelDepth",
                AlternativeType.PhysicalAlternative,
                DomainElementType.CrossSectionNodeElementManager,
                physAltId,
                ProjectData.Units.LengthUnit);

            // Side slopes use horizontal-per-vertical units. For example, a 2:1 bank is written as
            // 2.
            m_cxLSSField = GetField(
                "TrapizoidalCxType_CxLeftSideSlope",
                AlternativeType.PhysicalAlternative,
                DomainElementType.CrossSectionNodeElementManager,
                physAltId,
                UnitConversionManager.UnitIndex.FootHorizontalPerFootVertical);

            m_cxRSSField = GetField(
                "TrapizoidalCxType_CxRightSideSlope",
                AlternativeType.PhysicalAlternative,
                DomainElementType.CrossSectionNodeElementManager,
                physAltId,
                UnitConversionManager.UnitIndex.FootHorizontalPerFootVertical);

            m_cxInvertField = GetField(
                "Physical_InvertElevation",
                AlternativeType.PhysicalAlternative,
                DomainElementType.CrossSectionNodeElementManager,
                physAltId,
                ProjectData.Units.LengthUnit);

            m_cxGroundElevationField = GetField(
                "Physical_GroundElevation",
                AlternativeType.PhysicalAlternative,
                DomainElementType.CrossSectionNodeElementManager,
                physAltId,
                ProjectData.Units.LengthUnit);
        }

        /// <summary>
        /// Transition handles read invert and top values through the physical elevation fields and
        /// use the project length unit.
        /// </summary>
        private void InitializeTransitionFields()
        {
            Int32 physAltId = GetAlternativeId(AlternativeType.PhysicalAlternative);

            m_TransitionInvertField = GetField(
                "Physical_InvertElevation",
                AlternativeType.PhysicalAlternative,
                DomainElementType.Transition,
                physAltId,
                ProjectData.Units.LengthUnit);

            m_TransitionTopField = GetField(
                "Physical_GroundElevation",
                AlternativeType.PhysicalAlternative,
                DomainElementType.Transition,
                physAltId,
                ProjectData.Units.LengthUnit);

        }

        /// <summary>
        /// Looks up an alternative field and casts it to IEditField. This is a direct cast, so a
        /// field without that interface throws InvalidCastException. The working unit is set only
        /// for a real unit. For example, a call for "CxDataType" keeps the default None and skips
        /// the unit step, while "TrapizoidalCxType_CxBottomWidth" with LengthUnit sets
        /// WorkingUnitIndex to LengthUnit.
        /// </summary>
        private IEditField GetField(string fieldName, AlternativeType altType, DomainElementType domType, Int32 altID, UnitConversionManager.UnitIndex workingUnit = UnitConversionManager.UnitIndex.None)
        {
            IEditField tempField = (IEditField)DomainDataSet.FieldManager.AlternativeField(fieldName,
                            (int)altType, (int)domType, altID);

            // None and UnitlessUnit both mean the field's unit is left as resolved. Any other
            // index requires the field to implement IUnitizedField, or the cast throws.
            if (workingUnit != UnitConversionManager.UnitIndex.None
                && workingUnit != UnitConversionManager.UnitIndex.UnitlessUnit)
            {
                ((IUnitizedField)tempField).WorkingUnitIndex = workingUnit;
            }

            return tempField;
        }

        /// <summary>
        /// UDX handles. Each name comes from ProjectData.Udx.FieldName at a fixed index and is
        /// resolved under the project's MX alternative type for BaseLinkElementManager. They are
        /// called only when InitializeFields is given useUdx true.
        /// </summary>
        public void InitializeUdxFields()
        {
            IFieldManager fm = DomainDataSet.FieldManager;

            Int32 mxDatAltId = GetAlternativeId((AlternativeType)ProjectData.MXAlternativeTypeId);

            NetworkField = fm.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.NetworkNameIndex),
                                               ProjectData.MXAlternativeTypeId,
                                               (int)DomainElementType.BaseLinkElementManager, mxDatAltId);
            LibraryField = fm.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.LibraryItemIndex),
                                               ProjectData.MXAlternativeTypeId,
                                               (int)DomainElementType.BaseLinkElementManager, mxDatAltId);
            LibraryDescriptionField = fm.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.LibraryItemDescriptionIndex),
                                               ProjectData.MXAlternativeTypeId,
                                               (int)DomainElementType.BaseLinkElementManager, mxDatAltId);
            m_offsetStringName = fm.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.OffsetStringNameIndex),
                                               ProjectData.MXAlternativeTypeId,
                                               (int)DomainElementType.BaseLinkElementManager, mxDatAltId);
        }

        /// <summary>
        /// Plan distance computed from the x and y coordinates only. For example, (0,0) to (3,4)
        /// gives sqrt(9 + 16) = 5. The result is in whatever units the points carry.
        /// </summary>
        public double Distance(GeometryPoint pt1, GeometryPoint pt2)
        {
            return Math.Sqrt(Math.Pow(pt1.x - pt2.x, 2) + Math.Pow(pt1.y - pt2.y, 2));
        }

        /// <summary>
        /// Ties this processor to base link elements, unlike the options processor, which returns
        /// -1.
        /// </summary>
        public override Int32 DomainElementRefType()
        {
            return (Int32)DomainElementType.BaseLinkElementManager;
        }

        #region Properties
        /// <summary>
        /// Protected accessors over the cached handles. Each returns null until the initialiser
        /// that fills its field has run.
        /// </summary>
        protected IField MaterialField
        {
            get { return m_materialField; }
            set { m_materialField = value; }
        }

        /// <summary>
        /// Has only a getter, so the lateral handles can be replaced only inside this class.
        /// </summary>
        protected IField LateralMaterialField
        {
            get { return m_lateralMaterialField; }
        }

        protected IField ConduitTypeField
        {
            get { return m_conduitTypeField; }
            set { m_conduitTypeField = value; }
        }

        protected IField ConduitLibraryField
        {
            get { return m_conduitLibraryField; }
            set { m_conduitLibraryField = value; }
        }

        protected IField ConduitSizeField
        {
            get { return m_conduitSizeField; }
            set { m_conduitSizeField = value; }
        }
        protected IField StartNodeField
        {
            get { return m_startNodeField; }
            set { m_startNodeField = value; }
        }

        protected IField StopNodeField
        {
            get { return m_stopNodeField; }
            set { m_stopNodeField = value; }
        }

        protected IField LinkGeometryField
        {
            get { return m_linkGeometryField; }
            set { m_linkGeometryField = value; }
        }

        protected IField GeometryField
        {
            get { return m_geometryField; }
            set { m_geometryField = value; }
        }

        protected IField DiameterField
        {
            get { return m_diameterField; }
            set { m_diameterField = value; }
        }
        protected IField LateralDiameterField
        {
            get { return m_lateralDiameterField; }
        }

        protected IField ThicknessField
        {
            get { return m_thicknessField; }
            set { m_thicknessField = value; }
        }

        protected IField DownstreamInvertField
        {
            get { return m_downstreamInvertField; }
            set { m_downstreamInvertField = value; }
        }

        protected IField LateralDownstreamInvertField
        {
            get { return m_lateralDownstreamInvertField; }
        }

        protected IField UpstreamInvertField
        {
            get { return m_upstreamInvertField; }
            set { m_upstreamInvertField = value; }
        }

        protected IField LateralUpstreamInvertField
        {
            get { return m_lateralUpstreamInvertField; }
        }

        /// <summary>
        /// Getter-only access to the tap node label handle set in InitializeLateralFields.
        /// </summary>
        protected IField TapLabelField
        {
            get { return m_tapLabelField; }
        }
        protected IField TapNotesField
        {
            get { return m_tapNotesField; }
        }

        protected IField SetDownField
        {
            get { return m_setDownField; }
            set { m_setDownField = value; }
        }

        protected IField SetUpField
        {
            get { return m_setUpField; }
            set { m_setUpField = value; }
        }

        protected IField LateralSetDownField
        {
            get { return m_LateralSetDownField; }
            set { m_LateralSetDownField = value; }
        }

        protected IField LateralSetUpField
        {
            get { return m_LateralSetUpField; }
            set { m_LateralSetUpField = value; }
        }

        protected IField IsUserDefinedLengthField
        {
            get { return m_isUserDefinedLengthField; }
            set { m_isUserDefinedLengthField = value; }
        }

        protected IField ScaleLengthField
        {
            get { return m_scaleLengthField; }
            set { m_scaleLengthField = value; }
        }

        protected IField IsDesignField
        {
            get { return m_isDesignField; }
            set { m_isDesignField = value; }
        }

        protected IField LocalConstraintField
        {
            get { return m_localConstraintField; }
            set { m_localConstraintField = value; }
        }

        protected IField MaximumVelocityField
        {
            get { return m_maximumVelocityField; }
            set { m_maximumVelocityField = value; }
        }

        protected IField MinimumVelocityField
        {
            get { return m_minimumVelocityField; }
            set { m_minimumVelocityField = value; }
        }

        protected IField MinimumCoverField
        {
            get { return m_minimumCoverField; }
            set { m_minimumCoverField = value; }
        }

        protected IField MaximumCoverField
        {
            get { return m_maximumCoverField; }
            set { m_maximumCoverField = value; }
        }

        protected IField MaximumSlopeField
        {
            get { return m_maximumSlopeField; }
            set { m_maximumSlopeField = value; }
        }

        protected IField MinimumSlopeField
        {
            get { return m_minimumSlopeField; }
            set { m_minimumSlopeField = value; }
        }

        /// <summary>
        /// Filled only by InitializeUdxFields and null otherwise, unless a subclass assigns it
        /// through the setter.
        /// </summary>
        protected IField OffsetStringName
        {
            get { return m_offsetStringName; }
            set { m_offsetStringName = value; }
        }

        protected IField AllowMultipleBarrelsField
        {
            get { return m_allowMultipleBarrelsField; }
            set { m_allowMultipleBarrelsField = value; }
        }

        protected IField BarrelsField
        {
            get { return m_barrelsField; }
            set { m_barrelsField = value; }
        }

        protected IField RiseField
        {
            get { return m_riseField; }
            set { m_riseField = value; }
        }

        protected IField SpanField
        {
            get { return m_spanField; }
            set { m_spanField = value; }
        }

        protected IField HoldUpstreamField
        {
            get { return m_holdUpstreamField; }
            set { m_holdUpstreamField = value; }
        }

        protected IField HoldDownstreamField
        {
            get { return m_holdDownstreamField; }
            set { m_holdDownstreamField = value; }
        }

        protected IField UseLocalShapeLabelField
        {
            get { return m_UseLocalShapeLabel; }
            set { m_UseLocalShapeLabel = value; }
        }

        protected IField ShapeLabelField
        {
            get { return m_shapeLabel; }
            set { m_shapeLabel = value; }
        }

        protected IField ManningsField
        {
            get { return m_mannings; }
            set { m_mannings = value; }
        }

        protected IField LateralManningsField
        {
            get { return m_lateralMannings; }
        }

        protected IField DarcyWeisbachEField
        {
            get { return m_DarcyWeisbachEField; }
            set { m_DarcyWeisbachEField = value; }
        }

        /// <summary>
        /// Physical-alternative field handle resolved from the "ConduitShape" name in
        /// InitializeConduitFields.
        /// </summary>
        protected IField ShapeType
        {
            get { return m_shapeType; }
            set { m_shapeType = value; }
        }

        protected IField ConduitShapeField
        {
            get { return m_conduitShapeField; }
            set { m_conduitShapeField = value; }
        }

        protected IField BaseWidthField
        {
            get { return m_baseWidthField; }
            set { m_baseWidthField = value; }
        }

        protected IField LeftSideSlopeField
        {
            get { return m_leftSideSlopeField; }
            set { m_leftSideSlopeField = value; }
        }

        protected IField RightSideSlopeField
        {
            get { return m_rightSideSlopeField; }
            set { m_rightSideSlopeField = value; }
        }

        /// <summary>
        /// Holds the geometry-alternative scaled length handle set at the start of
        /// InitializeConduitFields.
        /// </summary>
        protected IField GeometricLengthField
        {
            get { return m_geometricLength; }
            set { m_geometricLength = value; }
        }

        protected IField ReferencedCulvertField
        {
            get { return m_referencedCulvertField; }
            set { m_referencedCulvertField = value; }
        }

        /// <summary>
        /// Bound to the physical alternative that was current when InitializeConduitFields ran. It
        /// does not follow later alternative changes until the fields are initialised again.
        /// </summary>
        protected IField IsCulvertField
        {
            get { return m_isCulvertField; }
            set { m_isCulvertField = value; }
        }
        #endregion
    }
}
