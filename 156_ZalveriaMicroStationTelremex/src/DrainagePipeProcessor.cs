/*
 * Binds the domain data set fields that a pipe or conduit link processor reads and writes, and
 * keeps each IField in a protected property for derived processors. InitializeFields drives the
 * work: it runs the base initializer, then InitializeBaseLinkFields, and, unless the project has
 * the IsSUE flag, InitializeConduitFields and, on request, InitializeUdxFields. Each lookup
 * resolves a field by name, alternative type and element type, mostly against the alternative id
 * from GetAlternativeId. Length, velocity and slope fields get their units straight after lookup.
 * Which properties this class binds depends on the IsSUE flag and the useUdx argument; the rest
 * keep their default null here.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Zalveria.MicroStation.Telremex
{
    public abstract class DrainagePipeProcessor : DrainageElementProcessor
    {
        /// <summary>
        /// InitializeBaseLinkFields binds the culvert reference only outside IsSUE projects and the
        /// feature definition in both modes.
        /// </summary>
        private IField m_referencedCulvertField;
        private IField m_featureDefinitionField;

        /// <summary>
        /// Backing stores for the protected properties below. Each starts null and is filled by one
        /// of the Initialize methods, some by more than one depending on the IsSUE flag.
        /// </summary>
        private IField m_materialField;
        private IField m_conduitTypeField;
        private IField m_conduitLibraryField;
        private IField m_conduitSizeField;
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
        private IField m_shapeType;
        private IField m_geometricLength;
        private IField m_conduitShapeField;
        private IField m_baseWidthField;
        private IField m_leftSideSlopeField;
        private IField m_rightSideSlopeField;
        private IField m_holdSlopeField;
        private IField m_corrugationsField;
        private IField m_maximumRiseField;
        private IField m_minimumRiseField;

        protected DrainagePipeProcessor(DrainageProjectBase pProj)
            : base(pProj)
        { }

        /// <summary>
        /// Always reports element type 21. The topology, link geometry and udx field lookups in
        /// this class use the same number as their element type.
        /// </summary>
        protected override int DomainElementRefType()
        {
            return 21;
        }

        /// <summary>
        /// The order matters: the base initializer runs first, then the link fields, then the
        /// conduit and udx fields. For IsSUE projects only the base link fields are bound, and
        /// Initialized is not set here. For other projects all conduit fields are bound, udx fields
        /// are added only when useUdx is true, and Initialized becomes true only after every lookup
        /// has returned.
        /// </summary>
        protected override void InitializeFields(bool useUdx)
        {
            base.InitializeFields(useUdx);

            if ((ProjectData.Flags & ProjectFlags.IsSUE) == ProjectFlags.IsSUE)
                InitializeBaseLinkFields();
            else
            {
                // InitializeBaseLinkFields takes its non-IsSUE branch here. As a result,
                // DiameterField, the invert fields and ShapeType are bound only by
                // InitializeConduitFields.
                InitializeBaseLinkFields();
                InitializeConduitFields();

                // When useUdx is false these lookups are skipped entirely. HoldSlopeField,
                // CorrugationsField and the two rise limit fields then stay null.
                if (useUdx)
                    InitializeUdxFields();

                Initialized = true;
            }
        }

        /// <summary>
        /// In both modes, binds link geometry under the geometry alternative and start and stop
        /// node topology under the flow alternative. IsSUE projects also get real geometry, plus
        /// segment diameter, rise, span, shape type and inverts from the physical alternative.
        /// Other projects get the referenced culvert field instead. For IsSUE projects
        /// InitializeFields uses this as the only step.
        /// </summary>
        protected void InitializeBaseLinkFields()
        {
            // Resolved once before the branch because both branches look up HMIGeometry under the
            // same geometry alternative id.
            int geoId = GetAlternativeId(AlternativeType.Geometry);

            if ((ProjectData.Flags & ProjectFlags.IsSUE) == ProjectFlags.IsSUE)
            {
                int physId = GetAlternativeId(AlternativeType.Physical);
                // This is bound as a domain element field, so no alternative id is passed.
                GeometryField = ProjectData.DomainDataSet.FieldManager.DomainElementField("HMIRealGeometry", (int)AlternativeType.Geometry, 21);

                LinkGeometryField = ProjectData.DomainDataSet.FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.Geometry
                    , 21, geoId);
                // Units are set straight after lookup, so the link geometry uses the project
                // length unit.
                SetUnits(LinkGeometryField, ProjectData.Units.LengthUnit);

                int flowId = GetAlternativeId(AlternativeType.Flow);
                StartNodeField = ProjectData.DomainDataSet.FieldManager.AlternativeField("HMITopologyStartNodeID", (int)AlternativeType.Flow
                    , 21, flowId);
                StopNodeField = ProjectData.DomainDataSet.FieldManager.AlternativeField("HMITopologyStopNodeID", (int)AlternativeType.Flow,
                    21, flowId);
                // These inverts use element type 3017. The other segment fields use 21, and the
                // conduit inverts in InitializeConduitFields use 3.
                DownstreamInvertField = ProjectData.DomainDataSet.FieldManager.AlternativeField("Physical_DownstreamInvert", 
                    (int)AlternativeType.Physical, 3017, physId);
                SetUnits(DownstreamInvertField, ProjectData.Units.LengthUnit);
                UpstreamInvertField = ProjectData.DomainDataSet.FieldManager.AlternativeField("Physical_UpstreamInvert",
                    (int)AlternativeType.Physical, 3017, physId);
                SetUnits(UpstreamInvertField, ProjectData.Units.LengthUnit);

                // Here diameter, rise and span come from the Segment fields, while
                // InitializeConduitFields binds the same properties to the Conduit fields. Code
                // using DiameterField, RiseField or SpanField gets whichever binding ran.
                DiameterField = ProjectData.DomainDataSet.FieldManager.AlternativeField("SegmentDiameter",
                    (int)AlternativeType.Physical, 21, physId);

                SetUnits(DiameterField, ProjectData.Units.LengthUnit);
                RiseField = ProjectData.DomainDataSet.FieldManager.AlternativeField("SegmentRise",
                    (int)AlternativeType.Physical, 21, physId);

                SetUnits(RiseField, ProjectData.Units.LengthUnit);
                SpanField = ProjectData.DomainDataSet.FieldManager.AlternativeField("SegmentSpan",
                    (int)AlternativeType.Physical, 21, physId);

                SetUnits(SpanField, ProjectData.Units.LengthUnit);
                // ShapeType uses SegmentShapeType here and ConduitShape in
                // InitializeConduitFields.
                ShapeType = ProjectData.DomainDataSet.FieldManager.AlternativeField("SegmentShapeType",
                    (int)AlternativeType.Physical, 21, physId);
                FeatureDefinitionField = ProjectData.DomainDataSet.FieldManager.DomainElementField("FeatureDefinition", 21);

            }
            else
            {
                LinkGeometryField = ProjectData.DomainDataSet.FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.Geometry, 
                    21, geoId);

                SetUnits(LinkGeometryField, ProjectData.Units.LengthUnit);
                int flowId = GetAlternativeId(AlternativeType.Flow);
                StartNodeField = ProjectData.DomainDataSet.FieldManager.AlternativeField("HMITopologyStartNodeID", (int)AlternativeType.Flow
                    , 21, flowId);
                StopNodeField = ProjectData.DomainDataSet.FieldManager.AlternativeField("HMITopologyStopNodeID", (int)AlternativeType.Flow, 
                    21, flowId);
                FeatureDefinitionField = ProjectData.DomainDataSet.FieldManager.DomainElementField("FeatureDefinition", 21);
                // Looked up with the flow alternative type and element type 800, and only outside
                // IsSUE projects. ReferencedCulvertField therefore stays null for IsSUE.
                ReferencedCulvertField = 
                    ProjectData.DomainDataSet.FieldManager.DomainElementField("HMIDataSetTopology_ReferencedCulvert", (int)AlternativeType.Flow, 800);
            }
        }

        /// <summary>
        /// Binds the conduit data for projects without the IsSUE flag: scaled length, physical
        /// attributes, design limits and shape parameters. Physical fields use the physical
        /// alternative id and design fields use the ConduitDesign alternative id, all with element
        /// type 3. It does not depend on anything InitializeBaseLinkFields binds.
        /// </summary>
        protected void InitializeConduitFields()
        {
            int geoId = GetAlternativeId(AlternativeType.Geometry);

            // The scaled geometric length takes the project length unit, like the user defined
            // length below.
            GeometricLengthField = ProjectData.DomainDataSet.FieldManager.AlternativeField("HMIGeometryScaledLength", (int)AlternativeType.Geometry
                    , 21, geoId);
            SetUnits(GeometricLengthField, ProjectData.Units.LengthUnit);

            // Conduit
            int physId = GetAlternativeId(AlternativeType.Physical);
            // Each length dimension (diameter, inverts, rise, span, user length, cover, base
            // width) gets the project length unit right after lookup. The type, library, size,
            // material and Manning fields get no SetUnits call.
            DiameterField = ProjectData.DomainDataSet.FieldManager.AlternativeField("ConduitDiameter", (int)AlternativeType.Physical, 3, physId);
            SetUnits(DiameterField, ProjectData.Units.LengthUnit);
            ConduitTypeField = ProjectData.DomainDataSet.FieldManager.AlternativeField("ConduitType", (int)AlternativeType.Physical, 3, physId);
            ConduitLibraryField = ProjectData.DomainDataSet.FieldManager.AlternativeField("CatalogPipeType_CatalogPipeID", (int)AlternativeType.Physical, 3, physId);
            ConduitSizeField = ProjectData.DomainDataSet.FieldManager.AlternativeField("CatalogPipeType_CatalogPipeSize", (int)AlternativeType.Physical, 3, physId);
            MaterialField = ProjectData.DomainDataSet.FieldManager.AlternativeField("Physical_Material", (int)AlternativeType.Physical, 3, physId);
            Mannings = ProjectData.DomainDataSet.FieldManager.AlternativeField("Physical_ManningsN", (int)AlternativeType.Physical, 3, physId);
            // ShapeType and ConduitShapeField further down are both bound to ConduitShape with the
            // same arguments.
            ShapeType = ProjectData.DomainDataSet.FieldManager.AlternativeField("ConduitShape", (int)AlternativeType.Physical, 3, physId);

            DownstreamInvertField = ProjectData.DomainDataSet.FieldManager.AlternativeField("Physical_DownstreamInvert", 
                (int)AlternativeType.Physical, 3, physId);
            SetUnits(DownstreamInvertField, ProjectData.Units.LengthUnit);
            UpstreamInvertField = ProjectData.DomainDataSet.FieldManager.AlternativeField("Physical_UpstreamInvert",
                (int)AlternativeType.Physical, 3, physId);
            SetUnits(UpstreamInvertField, ProjectData.Units.LengthUnit);

            SetUpField = ProjectData.DomainDataSet.FieldManager.AlternativeField("Physical_SetInvertToUpstream", (int)AlternativeType.Physical, 3, physId);
            SetDownField = ProjectData.DomainDataSet.FieldManager.AlternativeField("Physical_SetInvertToDownstream", (int)AlternativeType.Physical, 3, physId);


            RiseField = ProjectData.DomainDataSet.FieldManager.AlternativeField("ConduitRise", (int)AlternativeType.Physical, 3, physId);
            SetUnits(RiseField, ProjectData.Units.LengthUnit);
            SpanField = ProjectData.DomainDataSet.FieldManager.AlternativeField("ConduitSpan", (int)AlternativeType.Physical, 3, physId);
            SetUnits(SpanField, ProjectData.Units.LengthUnit);

            // Of this flag and length pair, only the length field gets a unit.
            IsUserDefinedLengthField = ProjectData.DomainDataSet.FieldManager.AlternativeField("Physical_IsUserDefinedLength", (int)AlternativeType.Physical, 3, physId);
            ScaleLengthField = ProjectData.DomainDataSet.FieldManager.AlternativeField("Physical_UserDefinedLength", (int)AlternativeType.Physical, 3, physId);
            SetUnits(ScaleLengthField, ProjectData.Units.LengthUnit);

            // Design
            IFieldManager structureFieldManager = ProjectData.DomainDataSet.FieldManager;
            // Design fields live under the ConduitDesign alternative, so its id is resolved
            // separately from physId.
            int structureDesignId = GetAlternativeId(AlternativeType.ConduitDesign);
            HoldUpstreamField = structureFieldManager.AlternativeField("Design_DesignStartInvert", (int)AlternativeType.ConduitDesign, 3, structureDesignId);
            HoldDownstreamField = structureFieldManager.AlternativeField("Design_DesignStopInvert", (int)AlternativeType.ConduitDesign, 3, structureDesignId);

            // Slope limits get UnitIndex.None. The velocity limits below take the project velocity
            // unit, and the cover limits take the length unit.
            m_minimumSlopeField = structureFieldManager.AlternativeField("Design_LocalMinSlope", (int)AlternativeType.ConduitDesign, 3, structureDesignId);
            SetUnits(m_minimumSlopeField, UnitConversionManager.UnitIndex.None);
            m_maximumSlopeField = structureFieldManager.AlternativeField("Design_LocalMaxSlope", (int)AlternativeType.ConduitDesign, 3, structureDesignId);
            SetUnits(m_maximumSlopeField , UnitConversionManager.UnitIndex.None);

            IsDesignField = structureFieldManager.AlternativeField("Design_DesignConduit", (int)AlternativeType.ConduitDesign, 3, structureDesignId);

            AllowMultipleBarrelsField = structureFieldManager.AlternativeField("Design_LocalAllowMultipleBarrels", (int)AlternativeType.ConduitDesign,
               3, structureDesignId);

            LocalConstraintField = structureFieldManager.AlternativeField("Design_SpecifyLocalConduitConstraint", (int)AlternativeType.ConduitDesign,
                  3, structureDesignId);
            MaximumVelocityField = structureFieldManager.AlternativeField("Design_LocalMaxVelocity", (int)AlternativeType.ConduitDesign,
                  3, structureDesignId);
            SetUnits(MaximumVelocityField, ProjectData.Units.VelocityUnit);
            MinimumVelocityField = structureFieldManager.AlternativeField("Design_LocalMinVelocity", (int)AlternativeType.ConduitDesign,
                  3, structureDesignId);
            SetUnits(MinimumVelocityField, ProjectData.Units.VelocityUnit);

            MinimumCoverField = structureFieldManager.AlternativeField("Design_LocalMinCover", (int)AlternativeType.ConduitDesign,
                3, structureDesignId);
            SetUnits(MinimumCoverField, ProjectData.Units.LengthUnit);

            MaximumCoverField = structureFieldManager.AlternativeField("Design_LocalMaxCover", (int)AlternativeType.ConduitDesign,
                3, structureDesignId);
            SetUnits(MaximumCoverField, ProjectData.Units.LengthUnit);

            // Shape
            ConduitShapeField = structureFieldManager.AlternativeField("ConduitShape", (int)AlternativeType.Physical,
                3, physId);

            BarrelsField = structureFieldManager.AlternativeField("Physical_NumberOfBarrels", (int)AlternativeType.Physical,
                3, physId);
            
            // Base width takes the length unit; the two side slope fields get no SetUnits call.
            BaseWidthField = structureFieldManager.AlternativeField("TrapezoidalChannelType_BaseWidth", (int)AlternativeType.Physical,
                3, physId);
            SetUnits(BaseWidthField, ProjectData.Units.LengthUnit);

            LeftSideSlopeField = structureFieldManager.AlternativeField("TrapezoidalChannelType_LeftSideSlope", (int)AlternativeType.Physical,
                3, physId);

            RightSideSlopeField = structureFieldManager.AlternativeField("TrapezoidalChannelType_RightSideSlope", (int)AlternativeType.Physical,
                3, physId);

            // UseLocalShapeLabelField and ShapeLabel are looked up as a pair with no units.
            UseLocalShapeLabelField = structureFieldManager.AlternativeField("Physical_UseLocalConduitShapeLabel", (int)AlternativeType.Physical,
                3, physId);

            ShapeLabel = structureFieldManager.AlternativeField("Physical_ConduitShapeLabel", (int)AlternativeType.Physical,
                3, physId);
        }

        protected void InitializeGutterFields()
        {
        }
        /// <summary>
        /// Binds the user defined fields whose names ProjectData.Udx supplies by index, all under
        /// ProjectData.TelremexAlternativeTypeId and element type 21. The first seven go to
        /// inherited properties: network, library, library description, the two pay item override
        /// fields, IsMSElement and MSElement. The last four fill this class's hold slope,
        /// corrugations and rise limit fields. In this class only InitializeFields calls it, and
        /// only when useUdx is true.
        /// </summary>
        protected void InitializeUdxFields()
        {
            IFieldManager fieldManager = ProjectData.DomainDataSet.FieldManager;
            // The alternative type id is held as an int. It is cast to AlternativeType for
            // GetAlternativeId and passed as an int to each lookup.
            int telremexId = GetAlternativeId((AlternativeType)ProjectData.TelremexAlternativeTypeId);
            NetworkField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.NetworkNameIndex), ProjectData.TelremexAlternativeTypeId, 21, telremexId);
            LibraryField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.LibraryItemIndex), ProjectData.TelremexAlternativeTypeId, 21, telremexId);
            LibraryDescriptionField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.LibraryItemDescriptionIndex), ProjectData.TelremexAlternativeTypeId, 21, telremexId);

            OverridePayItemBooleanField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.OverridePayItemBooleanIndex), ProjectData.TelremexAlternativeTypeId, 21, telremexId);
            OverridePayItemField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.OverridePayItemIndex), ProjectData.TelremexAlternativeTypeId, 21, telremexId);
            IsMSElementField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.IsMSElementIndex), ProjectData.TelremexAlternativeTypeId, 21, telremexId);
            MSElementField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.ElementRefIndex), ProjectData.TelremexAlternativeTypeId, 21, telremexId);

            m_holdSlopeField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.HoldSlopeIndex), ProjectData.TelremexAlternativeTypeId, 21, telremexId);
            m_corrugationsField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.CorrugationsIndex), ProjectData.TelremexAlternativeTypeId, 21, telremexId);

            // Of the udx fields, only the two rise limits get units, the project length unit.
            m_maximumRiseField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.MaximumRiseIndex), ProjectData.TelremexAlternativeTypeId, 21, telremexId);
            SetUnits(m_maximumRiseField, ProjectData.Units.LengthUnit);
            m_minimumRiseField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.MinimumRiseIndex), ProjectData.TelremexAlternativeTypeId, 21, telremexId);
            SetUnits(m_minimumRiseField, ProjectData.Units.LengthUnit);
        }

        protected IField MaterialField
        {
            get { return m_materialField; }
            set { m_materialField = value; }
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
        /// <summary>
        /// Bound only by the IsSUE branch of InitializeBaseLinkFields.
        /// </summary>
        protected IField GeometryField
        {
            get { return m_geometryField; }
            set { m_geometryField = value; }
        }
        /// <summary>
        /// Bound to SegmentDiameter for IsSUE projects and to ConduitDiameter otherwise; both get
        /// the length unit.
        /// </summary>
        protected IField DiameterField
        {
            get { return m_diameterField; }
            set { m_diameterField = value; }
        }
        protected IField DownstreamInvertField
        {
            get { return m_downstreamInvertField; }
            set { m_downstreamInvertField = value; }
        }
        protected IField UpstreamInvertField
        {
            get { return m_upstreamInvertField; }
            set { m_upstreamInvertField = value; }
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
        /// <summary>
        /// Filled only by InitializeUdxFields, as are CorrugationsField, MaximumRiseField and
        /// MinimumRiseField.
        /// </summary>
        protected IField HoldSlopeField
        {
            get { return m_holdSlopeField; }
            set { m_holdSlopeField = value; }
        }

        protected IField CorrugationsField
        {
            get { return m_corrugationsField; }
            set { m_corrugationsField = value; }
        }

        protected IField MaximumRiseField
        {
            get { return m_maximumRiseField; }
            set { m_maximumRiseField = value; }
        }

        protected IField MinimumRiseField
        {
            get { return m_minimumRiseField; }
            set { m_minimumRiseField = value; }
        }

        protected IField UseLocalShapeLabelField
        {
            get { return m_UseLocalShapeLabel; }
            set { m_UseLocalShapeLabel = value; }
        }
        protected IField ShapeLabel
        {
            get { return m_shapeLabel; }
            set { m_shapeLabel = value; }
        }
        protected IField Mannings
        {
            get { return m_mannings; }
            set { m_mannings = value; }
        }
        /// <summary>
        /// For non-IsSUE projects this is the same ConduitShape lookup as ConduitShapeField.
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
        protected IField GeometricLengthField
        {
            get { return m_geometricLength; }
            set { m_geometricLength = value; }
        }
        /// <summary>
        /// Bound in both modes as a domain element field with element type 21.
        /// </summary>
        protected IField FeatureDefinitionField
        {
            get { return m_featureDefinitionField; }
            set { m_featureDefinitionField = value; }
        }
        /// <summary>
        /// Bound only outside IsSUE projects; see InitializeBaseLinkFields.
        /// </summary>
        protected IField ReferencedCulvertField
        {
            get { return m_referencedCulvertField; }
            set { m_referencedCulvertField = value; }
        }
    }
}
