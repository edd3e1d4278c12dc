/*
 * Resolves, during initialization, the data-set field handles that drainage node processors use to
 * read and write node attributes, and caches them for derived classes. Each handle is looked up by
 * attribute name, alternative type, element type and the id of the current alternative of that
 * type. Fields holding lengths, slopes or discharge also get the project's matching unit.
 * InitializeFields chooses which groups of handles to resolve from the project's IsSUE flag and
 * the useUdx argument, then marks the processor initialized. Derived classes reach every handle
 * through protected properties, which return null for any group the chosen path did not resolve.
 */
using System;
using Syrofen.Domain;
using Syrofen.Mapping;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;

namespace Zalveria.MicroStation.Telremex
{
	/// <summary>
	/// Keeps one set of handles for manholes, catch basins, outfalls and headwalls. The element
	/// type passed with each lookup decides which element a handle belongs to, so the same
	/// attribute name, such as Physical_RimElevation, yields separate handles for
	/// StormSewerStructure and FreeOutfall.
	/// </summary>
	public abstract class DrainageNodeProcessor: DrainageElementProcessor
	{
		#region Fields

		/// <summary>
		/// Geometry handle for the node itself; it is resolved in both branches of
		/// InitializeBaseNodeFields, so it is set whether or not the project is flagged IsSUE.
		/// </summary>
		private IField m_pointField;
		/// <summary>
		/// Geometry of headwall elements, kept apart from m_pointField because it is looked up
		/// against the Headwall element type rather than Manhole.
		/// </summary>
		private IField m_headwallPointField;
		private IField m_rimField;
		private IField m_outFallRimField;
		private IField m_setRimToGroundField;
		private IField m_setOutfallRimToGroundField;
		private IField m_invertField;
		private IField m_groundField;
		private IField m_depressedGutterField;
		private IField m_gutterShapeField;
		private IField m_gutterCrossSlope;
		private IField m_roadCrossSlope;
		private IField m_gutterWidthField;
		private IField m_ditchBottomWidthField;
		private IField m_gutterMaxDepthField;
		private IField m_rotationAngleField;
		private IField m_featureDefinitionField;
		private IField m_minimumCoverField;
		private IField m_inletLocationField;
		private IField m_longitudinalSlopeField;
		private IField m_elevationField;
		private IField m_topElevationField;
		private IField m_boundaryConditionField;
		private IField m_boundaryConditionHeadwallField;
		private IField m_profileTypeField;
		private IField m_headwallBoundaryTypeField;
		private IField m_inletTypeField;
		private IField m_maxCapacityField;
		private IField m_inletLibraryField;
		private IField m_tailwaterField;
		private IField m_tailwaterHeadwallField;
		private IField m_invertHeadwallField;
		private IField m_groundElevationHeadwallField;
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
		private IField m_gutterTypeField;
		private IField m_gutterActiveTopologyField;
		private IField m_absoluteHeadloss;
		private IField m_headlossDownstream;
		private IField m_headlossUpstream;
		private IField m_headlossCoefficient;
		private IField m_gutterDownstreamField;
		private IField m_gutterUpstreamField;
		private IField m_gutterGeometryField;
		private IField m_gutterLabelField;
		/// <summary>
		/// Snapshot of the gutter stop-node values taken once, at the end of
		/// InitializeCatchBasinFields; it is private and assigned nowhere else here, so later edits
		/// to gutter topology show up only after that method runs again.
		/// </summary>
		private IDictionary m_downstreamGutterIDs;
		private IField m_gradeManningsN;
		private IField m_UseBottomNodeField;
		private IField m_BottomLibraryField;
		private IField m_BottomLibraryDescriptionField;
		private IField m_ChainField;
		private IField m_ReferenceSurfaceField;
		private IField m_StationField;
		private IField m_MaxBypassField;
		private IField m_InletSpreadSlope3Field;
		private IField m_InletSpreadWidth2Field;
		private IField m_InletSpreadWidth3Field;
		private IField m_gutterShapeTypeRightSideSlopeField;
		private IField m_gutterShapeTypeLeftSideSlopeField;
		# endregion Fields

		#region Constructors
		/// <summary>
		/// Only hands the project to the base class; every field handle stays null until
		/// InitializeFields runs.
		/// </summary>
		protected DrainageNodeProcessor(DrainageProjectBase pProj)
			: base(pProj)
		{
		}
		#endregion Constructors

		#region Methods

		#region Protected Methods
		/// <summary>
		/// Reports Manhole as the domain element type for this processor and any subclass that does
		/// not override it again.
		/// </summary>
		protected override int DomainElementRefType()
		{
			return (int)DomainElementTypeEnum.Manhole;
		}

		/// <summary>
		/// Fills the handle cache in a fixed order and sets Initialized last, so a caller that
		/// checks Initialized sees true only after every lookup for the chosen path has returned.
		/// </summary>
		protected override void InitializeFields(bool useUdx)
		{
			// Runs the base initialization first, so the base class's own setup is in place before
			// the node-specific lookups below.
			base.InitializeFields(useUdx);

			// Masks the project flags with IsSUE, so other flags set alongside it do not change
			// the branch; for example, flags holding IsSUE plus any other bit still take the first
			// branch.
			if ((ProjectData.Flags & ProjectFlags.IsSUE) == ProjectFlags.IsSUE)
			{
				// SUE projects get only the base node handles; catch basin, outfall, headwall and
				// UDX handles stay null in this mode, even when useUdx is true, so derived code
				// must not read them here.
				InitializeBaseNodeFields();
			}
			else
			{
				// The base node handles come first; the catch basin, outfall and headwall groups
				// are resolved independently of one another after it.
				InitializeBaseNodeFields();
				InitializeCatchBasinFields();
				InitializeOutfallFields();
				InitializeHeadwallFields();

				// UDX handles are resolved only on this non-SUE path and only when the caller asks
				// for them; otherwise the UDX properties and the base-class UDX fields stay unset.
				if (useUdx)
				{
					InitializeUdxFields();
				}
			}



			// Mark the fields as initialized.
			Initialized = true;
		}

		/// <summary>
		/// Repeats the IsSUE test itself rather than relying on the caller, so it picks the right
		/// set of base handles whenever it is called.
		/// </summary>
		protected void InitializeBaseNodeFields()
		{
			// The geometry alternative id is fetched once up front because both branches bind the
			// point and rotation handles to it.
			int existingId = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);
			IDomainDataSet dataSet = ProjectData.DomainDataSet;

			// The SUE branch binds elevation and top elevation on the StormSewerNode modeling
			// type; the other branch binds design handles instead, so each property is non-null
			// only in one of the two modes.
			if ((ProjectData.Flags & ProjectFlags.IsSUE) == ProjectFlags.IsSUE)
			{
				int physicalId = GetAlternativeId(AlternativeType.PhysicalAlternative);

				// Point geometry is bound to the Manhole element in the geometry alternative and
				// given the project length unit.
				m_pointField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementTypeEnum.Manhole, existingId);

				SetUnits(m_pointField, ProjectData.Units.LengthUnit);

				// Elevation and top elevation come from the Physical alternative on
				// StormSewerNode, both in the project length unit; they are set only for SUE
				// projects.
				m_elevationField = dataSet.FieldManager.AlternativeField("Physical_Elevation", (int)AlternativeType.PhysicalAlternative, (int)ModelingElementTypeEnum.StormSewerNode, physicalId);
				SetUnits(m_elevationField, ProjectData.Units.LengthUnit);

				m_topElevationField = dataSet.FieldManager.AlternativeField("Physical_TopElevation", (int)AlternativeType.PhysicalAlternative, (int)ModelingElementTypeEnum.StormSewerNode, physicalId);
				SetUnits(m_topElevationField, ProjectData.Units.LengthUnit);

				// Rotation uses the same geometry alternative id as the point field; it has no
				// unit set.
				m_rotationAngleField = dataSet.FieldManager.AlternativeField("HmiDataSetGeometry_NodeRotation", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementTypeEnum.Manhole, existingId);

				// FeatureDefinition is a plain domain element field, so it takes no alternative
				// type or id and reads the same value in every alternative.
				m_featureDefinitionField = dataSet.FieldManager.DomainElementField("FeatureDefinition", (int)DomainElementTypeEnum.Manhole);
			}
			else
			{
				// Non-SUE projects bind the same point geometry as the SUE branch, then add the
				// design-alternative handles below.
				m_pointField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementTypeEnum.Manhole, existingId);

				SetUnits(m_pointField, ProjectData.Units.LengthUnit);

				// The design alternative id is fetched only on this path because only the design
				// handles need it.
				int designId = GetAlternativeId(AlternativeType.DesignAlternative);

				// The three design handles sit on the OutletControlStructure modeling type in the
				// design alternative; only the sump depth gets a length unit.
				m_localPipeMatchingField = dataSet.FieldManager.AlternativeField("LocalPipeMatching", (int) AlternativeType.DesignAlternative, (int) ModelingElementTypeEnum.OutletControlStructure, designId);
				m_sumpDepthField = dataSet.FieldManager.AlternativeField("Design_DesiredSumpDepth", (int) AlternativeType.DesignAlternative, (int) ModelingElementTypeEnum.OutletControlStructure, designId);
				SetUnits(m_sumpDepthField, ProjectData.Units.LengthUnit);
				m_designStructureElevationField = dataSet.FieldManager.AlternativeField("Design_DesignStructureElevation", (int) AlternativeType.DesignAlternative, (int) ModelingElementTypeEnum.OutletControlStructure, designId);
				// Rotation and feature definition are bound exactly as in the SUE branch, so both
				// properties are available in either mode.
				m_rotationAngleField = dataSet.FieldManager.AlternativeField("HmiDataSetGeometry_NodeRotation", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementTypeEnum.Manhole, existingId);

				m_featureDefinitionField = dataSet.FieldManager.DomainElementField("FeatureDefinition", (int)DomainElementTypeEnum.Manhole);
			}
		}

		/// <summary>
		/// Resolves catch basin, inlet, headloss and gutter handles across five alternatives:
		/// Physical, AllAlternatives, Design, active topology, project base and geometry. Each
		/// lookup uses the id of the current alternative of its type.
		/// </summary>
		protected void InitializeCatchBasinFields()
		{
			// Kind of an odd way to declare and instantiate when compared to the majority of the other declarations. As the general rule,
			// we try to obtain references to the data items right before we need them. However, in this instace, we override the
			// base class method, and need to declare our fields before we make the callback. There might be other cases where
			// we need to do something similar. Not ideal.

			// Retrieve the alternative id for the Physical alternative.
			int physicalId = GetAlternativeId(AlternativeType.PhysicalAlternative);

			// Add the Rim Field
			m_rimField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("Physical_RimElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.StormSewerStructure, physicalId);
			// Rim elevation for StormSewerStructure elements, in the project length unit.
			SetUnits(m_rimField, ProjectData.Units.LengthUnit);

			// Add the Outfall Rim Field
			m_outFallRimField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("Physical_RimElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.FreeOutfall, physicalId);
			SetUnits(m_outFallRimField, ProjectData.Units.LengthUnit);
			// Add the Ground field
			m_groundField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative, (int)ModelingElementTypeEnum.OutletControlStructure, physicalId);
			SetUnits(m_groundField, ProjectData.Units.LengthUnit);
			// Add the Invert field
			m_invertField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, (int)ModelingElementTypeEnum.OutletControlStructure, physicalId);
			SetUnits(m_invertField, ProjectData.Units.LengthUnit);
			// Specific Data items for the Node API
			m_setRimToGroundField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("Physical_SetRimToGroundElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.StormSewerStructure, physicalId);
			m_setOutfallRimToGroundField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("Physical_SetRimToGroundElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.FreeOutfall, physicalId);
			// Longitudinal slope takes the project slope unit, while the gutter and road cross
			// slopes below take the separate cross-slope unit.
			m_longitudinalSlopeField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("OnGradeType_LongitudinalSlope", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.CatchBasin, physicalId);
			SetUnits(m_longitudinalSlopeField, ProjectData.Units.SlopeUnit);
			// Manning's n for on-grade inlets has no SetUnits call, so it is read as stored.
			m_gradeManningsN = (ProjectData.DomainDataSet).FieldManager.AlternativeField("OnGradeType_ManningsN", (int) AlternativeType.PhysicalAlternative, (int) DomainElementTypeEnum.CatchBasin, physicalId);

			// Headloss handles are bound to the AllAlternatives type on InletControlDevice, so
			// they use that alternative's id rather than the physical one.
			int allId = GetAlternativeId(AlternativeType.AllAlternatives);
			m_headlossType = (ProjectData.DomainDataSet).FieldManager.AlternativeField("HeadlossMethod", (int)AlternativeType.AllAlternatives, (int)ModelingElementTypeEnum.InletControlDevice, allId);
			// Only the absolute headloss receives a length unit; the downstream, upstream and
			// standard coefficients are left unitized as retrieved.
			IField field = (ProjectData.DomainDataSet).FieldManager.AlternativeField("AbsoluteType_AbsoluteHeadloss", (int)AlternativeType.AllAlternatives, (int)ModelingElementTypeEnum.InletControlDevice, allId);
			m_absoluteHeadloss = field;
			SetUnits(field, ProjectData.Units.LengthUnit);
			m_headlossDownstream = (ProjectData.DomainDataSet).FieldManager.AlternativeField("GenericType_DownstreamHeadlossCoefficient", (int)AlternativeType.AllAlternatives, (int)ModelingElementTypeEnum.InletControlDevice, allId);
			m_headlossUpstream = (ProjectData.DomainDataSet).FieldManager.AlternativeField("GenericType_UpstreamHeadlossCoefficient", (int)AlternativeType.AllAlternatives, (int)ModelingElementTypeEnum.InletControlDevice, allId);
			m_headlossCoefficient = (ProjectData.DomainDataSet).FieldManager.AlternativeField("StandardType_StandardHeadlossCoefficient", (int)AlternativeType.AllAlternatives, (int)ModelingElementTypeEnum.InletControlDevice, allId);

			// Depressed gutter flag for catch basins, read from the Physical alternative with no
			// unit.
			m_depressedGutterField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("Physical_DepressedGutter", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.CatchBasin, physicalId);
			m_gutterCrossSlope = (ProjectData.DomainDataSet).FieldManager.AlternativeField("Physical_GutterCrossSlope", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.CatchBasin, physicalId);
			// Gutter and road cross slopes both use CrossSlopeUnit rather than the general slope
			// unit.
			SetUnits(m_gutterCrossSlope, ProjectData.Units.CrossSlopeUnit);
			m_roadCrossSlope = (ProjectData.DomainDataSet).FieldManager.AlternativeField("Physical_RoadCrossSlope", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.CatchBasin, physicalId);
			SetUnits(m_roadCrossSlope, ProjectData.Units.CrossSlopeUnit);
			// Gutter width, ditch bottom width, maximum gutter depth and the curb, slot and grate
			// lengths all use the project length unit.
			m_gutterWidthField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("Physical_GutterWidth", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.CatchBasin, physicalId);
			SetUnits(m_gutterWidthField, ProjectData.Units.LengthUnit);
			m_ditchBottomWidthField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("Physical_DitchBottomWidth", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.CatchBasin, physicalId);
			SetUnits(m_ditchBottomWidthField, ProjectData.Units.LengthUnit);
			m_gutterMaxDepthField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("Physical_MaximumGutterDepth", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.CatchBasin, physicalId);
			SetUnits(m_gutterMaxDepthField, ProjectData.Units.LengthUnit);
			m_curbLengthField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("Physical_CurbOpeningLength", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.CatchBasin, physicalId);
			SetUnits(m_curbLengthField, ProjectData.Units.LengthUnit);
			m_slotLengthField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("Physical_SlotLength", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.CatchBasin, physicalId);
			SetUnits(m_slotLengthField, ProjectData.Units.LengthUnit);
			m_grateLengthField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("Physical_GrateLength", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.CatchBasin, physicalId);
			SetUnits(m_grateLengthField, ProjectData.Units.LengthUnit);
			// Gutter type is bound on the GutterLink element rather than CatchBasin, even though
			// it is read from the same physical alternative.
			m_gutterTypeField = DomainDataSet.FieldManager.AlternativeField("GutterLinkGutterType", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.GutterLink, physicalId);
			m_gutterShapeField = DomainDataSet.FieldManager.AlternativeField("GutterShape", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.CatchBasin, physicalId);
			// Left and right side slopes of the gutter shape get no unit here, unlike the cross
			// slopes above.
			m_gutterShapeTypeRightSideSlopeField = DomainDataSet.FieldManager.AlternativeField("GutterShapeType_RightSideSlope", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.CatchBasin, physicalId);
			m_gutterShapeTypeLeftSideSlopeField = DomainDataSet.FieldManager.AlternativeField("GutterShapeType_LeftSideSlope", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.CatchBasin, physicalId);
			m_inletTypeField = DomainDataSet.FieldManager.AlternativeField("InletType", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.CatchBasin, physicalId);
			m_inletLibraryField = DomainDataSet.FieldManager.AlternativeField("CatalogInletType_InletID", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.CatchBasin, physicalId);
			// Maximum inflow capacity is the one handle in this file given the discharge unit.
			m_maxCapacityField = DomainDataSet.FieldManager.AlternativeField("MaximumCapacityType_MaximumInflow", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.CatchBasin, physicalId);
			SetUnits(m_maxCapacityField, ProjectData.Units.DischargeUnit);
			// The InletLocation attribute is stored in m_profileTypeField, so derived code reads
			// it through ProfileTypeField.
			m_profileTypeField = DomainDataSet.FieldManager.AlternativeField("InletLocation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.CatchBasin, physicalId);

			// Specific fields for sump location
			int designId = GetAlternativeId(AlternativeType.DesignAlternative);
			// The local maximum spread and depth in sag are read from the design alternative on
			// CatchBasin, in the length unit, together with the flag that turns local inlet
			// constraints on.
			m_spreadInSagField = DomainDataSet.FieldManager.AlternativeField("Design_LocalMaximumSpreadInSag", (int)AlternativeType.DesignAlternative, (int)DomainElementTypeEnum.CatchBasin, designId);
			SetUnits(m_spreadInSagField, ProjectData.Units.LengthUnit);
			m_depthInSagField = DomainDataSet.FieldManager.AlternativeField("Design_LocalMaximumDepthInSag", (int)AlternativeType.DesignAlternative, (int)DomainElementTypeEnum.CatchBasin, designId);
			SetUnits(m_depthInSagField, ProjectData.Units.LengthUnit);
			m_specifyLocalInletConstraintsField = DomainDataSet.FieldManager.AlternativeField("Design_SpecifyLocalInletConstraints", (int)AlternativeType.DesignAlternative, (int)DomainElementTypeEnum.CatchBasin, designId);

			// This is a odd one. The gutter field is the only one where we need to pull up the id for analysis. We possibly need to modify this
			// to be a combination of analysis, etc...our overall story here has to be improved.
			int analysisId = GetAlternativeId(AlternativeType.HMIActiveTopologyAlternative);
			// Gutter handles use three further alternatives: active topology for the active state,
			// project base for the start and stop node ids, and geometry for the gutter shape.
			int scenarioId = GetAlternativeId(AlternativeType.ProjectBase);
			int alternativeId = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);

			// Active-topology state is bound on GutterLink, while the node ids, geometry and label
			// below are bound on the GutterSpread modeling type.
			m_gutterActiveTopologyField = DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementTypeEnum.GutterLink, analysisId);
			m_gutterDownstreamField = DomainDataSet.FieldManager.AlternativeField("HMITopologyStopNodeID", (int)AlternativeType.ProjectBase, (int)ModelingElementTypeEnum.GutterSpread, scenarioId);
			m_gutterUpstreamField = DomainDataSet.FieldManager.AlternativeField("HMITopologyStartNodeID", (int)AlternativeType.ProjectBase, (int)ModelingElementTypeEnum.GutterSpread, scenarioId);
			m_gutterGeometryField = DomainDataSet.FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)ModelingElementTypeEnum.GutterSpread, alternativeId);
			// Label is a modeling element field, so like FeatureDefinition it carries no
			// alternative id.
			m_gutterLabelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, (int)ModelingElementTypeEnum.GutterSpread);
			// Must follow the stop-node lookup on the line before, since the dictionary is read
			// from that handle; this is the only place GutterDownstreamNodeIds gets its value.
			m_downstreamGutterIDs = m_gutterDownstreamField.GetValues();
		}

		/// <summary>
		/// Resolves the tailwater and boundary condition handles for FreeOutfall elements, both
		/// from the boundary condition alternative.
		/// </summary>
		protected void InitializeOutfallFields()
		{
			// kind of an odd way to declare and instantiate when compared to the majority of the other declarations.
			// As the general rule, we try to obtain references to the data items right before we need them.
			// However, in this instace, we override the base class method, and need to declare our fields before
			// we make the callback. There might be other cases where we need to do something similar. Not ideal.
			int boundaryConditionId = GetAlternativeId(AlternativeType.BoundaryConditionAlternative);
			// User-defined tailwater for free outfalls, in the project length unit.
			m_tailwaterField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("UserDefinedTwType_UserDefinedTailwater", (int)AlternativeType.BoundaryConditionAlternative, (int)DomainElementTypeEnum.FreeOutfall, boundaryConditionId);
			SetUnits(m_tailwaterField, ProjectData.Units.LengthUnit);

			// Boundary condition type for free outfalls; no unit is set.
			m_boundaryConditionField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("BoundaryConditionType", (int)AlternativeType.BoundaryConditionAlternative, (int)DomainElementTypeEnum.FreeOutfall, boundaryConditionId);
		}

		/// <summary>
		/// Resolves headwall handles: a derived-result field, the boundary condition inputs, the
		/// physical elevations and the headwall's own geometry.
		/// </summary>
		protected void InitializeHeadwallFields()
		{
			// kind of an odd way to declare and instantiate when compared to the majority of the other declarations.
			// As the general rule, we try to obtain references to the data items right before we need them.
			// However, in this instace, we override the base class method, and need to declare our fields before
			// we make the callback. There might be other cases where we need to do something similar. Not ideal.

			var dataSetManager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementTypeEnum.Headwall);

			// Boundary type comes from the HeadwallNodeDerivedResults result set rather than from
			// an alternative, so it is read from computed results instead of stored input.
			m_headwallBoundaryTypeField = dataSetManager.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
			int boundaryConditionId = GetAlternativeId(AlternativeType.BoundaryConditionAlternative);
			// Tailwater and boundary condition type repeat the outfall lookups, but on the
			// Headwall element type, so headwalls and outfalls keep separate values.
			m_tailwaterHeadwallField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("UserDefinedTwType_UserDefinedTailwater", (int)AlternativeType.BoundaryConditionAlternative, (int)DomainElementTypeEnum.Headwall, boundaryConditionId);
			SetUnits(m_tailwaterHeadwallField, ProjectData.Units.LengthUnit);

			m_boundaryConditionHeadwallField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("BoundaryConditionType", (int)AlternativeType.BoundaryConditionAlternative, (int)DomainElementTypeEnum.Headwall, boundaryConditionId);

			// Add the invert field
			int physicalId = GetAlternativeId(AlternativeType.PhysicalAlternative);
			// Invert and ground elevation for headwalls, both in the length unit, from the
			// Physical alternative.
			m_invertHeadwallField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.Headwall, physicalId);
			SetUnits(m_invertHeadwallField, ProjectData.Units.LengthUnit);
			m_groundElevationHeadwallField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementTypeEnum.Headwall, physicalId);
			SetUnits(m_groundElevationHeadwallField, ProjectData.Units.LengthUnit);
			int existingId = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);

			// Add the point field
			m_headwallPointField = (ProjectData.DomainDataSet).FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementTypeEnum.Headwall, existingId);
			SetUnits(m_headwallPointField, ProjectData.Units.LengthUnit);
		}
		
		protected void InitializeManholeFields()
		{}

		protected void InitializeJunctionChamberFields()
		{}

		/// <summary>
		/// Binds the UDX handles on the Manhole element in the project's Telremex alternative type.
		/// Each field's name is found through ProjectData.Udx.FieldName using a per-attribute
		/// index, so the names come from the project's UDX definition.
		/// </summary>
		protected void InitializeUdxFields()
		{
			IFieldManager fieldManager;

			// The alternative type id is kept on the project as an int and cast to AlternativeType
			// so GetAlternativeId can resolve the current alternative of that type.
			int existingId = GetAlternativeId((AlternativeType)ProjectData.TelremexAlternativeTypeId);
			fieldManager = ProjectData.DomainDataSet.FieldManager;
			// NetworkField, LibraryField, the pay-item overrides and the MS element fields are
			// base-class members; this method assigns them as well as this class's own UDX
			// handles.
			NetworkField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.NetworkNameIndex), ProjectData.TelremexAlternativeTypeId, 
				(int)DomainElementTypeEnum.Manhole, existingId);
			LibraryField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.LibraryItemIndex), ProjectData.TelremexAlternativeTypeId, 
				(int)DomainElementTypeEnum.Manhole, existingId);
			LibraryDescriptionField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.LibraryItemDescriptionIndex), ProjectData.TelremexAlternativeTypeId, 
				(int)DomainElementTypeEnum.Manhole, existingId);
			OverridePayItemBooleanField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.OverridePayItemBooleanIndex), ProjectData.TelremexAlternativeTypeId, 
				(int)DomainElementTypeEnum.Manhole, existingId);
			OverridePayItemField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.OverridePayItemIndex), ProjectData.TelremexAlternativeTypeId, 
				(int)DomainElementTypeEnum.Manhole, existingId);
			IsMSElementField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.IsMSElementIndex), ProjectData.TelremexAlternativeTypeId, 
				(int)DomainElementTypeEnum.Manhole, existingId);
			MSElementField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.ElementRefIndex), ProjectData.TelremexAlternativeTypeId, 
				(int)DomainElementTypeEnum.Manhole, existingId);
			m_UseBottomNodeField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.UseBottomNodeIndex), ProjectData.TelremexAlternativeTypeId,
				(int)DomainElementTypeEnum.Manhole, existingId);
			m_BottomLibraryField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.BottomLibraryIndex), ProjectData.TelremexAlternativeTypeId,
				(int)DomainElementTypeEnum.Manhole, existingId);
			m_BottomLibraryDescriptionField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.BottomLibraryDescriptionIndex), ProjectData.TelremexAlternativeTypeId,
				(int)DomainElementTypeEnum.Manhole, existingId);
			m_ChainField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.ChainIndex), ProjectData.TelremexAlternativeTypeId,
				(int)DomainElementTypeEnum.Manhole, existingId);
			m_ReferenceSurfaceField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.ReferenceSurfaceIndex), ProjectData.TelremexAlternativeTypeId,
				(int)DomainElementTypeEnum.Manhole, existingId);
			m_StationField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.StationIndex), ProjectData.TelremexAlternativeTypeId,
				(int)DomainElementTypeEnum.Manhole, existingId);
			// Maximum bypass is given the length unit.
			m_MaxBypassField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.MaximumBypassIndex), ProjectData.TelremexAlternativeTypeId,
				(int)DomainElementTypeEnum.Manhole, existingId);
			SetUnits(m_MaxBypassField, ProjectData.Units.LengthUnit); 

			// The third spread slope is given CrossSlopeUnit only when its storage unit index
			// already equals that unit; otherwise it keeps whatever unit it was retrieved with.
			IField field;
			field = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.InletSpreadSlope3Index), ProjectData.TelremexAlternativeTypeId,
				(int)DomainElementTypeEnum.Manhole, existingId);
			m_InletSpreadSlope3Field = field;
			// The cast assumes the returned handle implements IUnitizedField. For example, when
			// the storage unit index equals CrossSlopeUnit, SetUnits runs; when it matches any
			// other unit, the field is left as retrieved.
			if (((IUnitizedField)field).StorageUnitIndex == ProjectData.Units.CrossSlopeUnit)
				SetUnits(m_InletSpreadSlope3Field, ProjectData.Units.CrossSlopeUnit);

			// Second and third spread widths always get the length unit, without the storage-unit
			// check used for the slope.
			m_InletSpreadWidth2Field = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.InletSpreadWidth2Index), ProjectData.TelremexAlternativeTypeId,
				(int)DomainElementTypeEnum.Manhole, existingId);
			SetUnits(m_InletSpreadWidth2Field, ProjectData.Units.LengthUnit);
			m_InletSpreadWidth3Field = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.InletSpreadWidth3Index), ProjectData.TelremexAlternativeTypeId,
				(int)DomainElementTypeEnum.Manhole, existingId);
			SetUnits(m_InletSpreadWidth3Field, ProjectData.Units.LengthUnit);
		}

		#endregion Protected Methods
		#endregion Methods

		#region Properties
		/// <summary>
		/// Node geometry handle; it is resolved in both branches of InitializeBaseNodeFields, so it
		/// is non-null after initialization in either mode.
		/// </summary>
		protected IField PointField
		{
			get { return m_pointField; }
			set { m_pointField = value; }
		}

		/// <summary>
		/// Headwall geometry; it is set only on the non-SUE path, by InitializeHeadwallFields.
		/// </summary>
		protected IField HeadwallPointField
		{
			get { return m_headwallPointField; }
			set { m_headwallPointField = value; }
		}

		/// <summary>
		/// Rim elevation for StormSewerStructure elements; outfalls use OutFallRimField instead.
		/// </summary>
		protected IField RimField
		{
			get { return m_rimField; }
			set { m_rimField = value; }
		}
		protected IField OutFallRimField
		{
			get { return m_outFallRimField; }
			set { m_outFallRimField = value; }
		}
		/// <summary>
		/// Set-rim-to-ground handle for structures; the outfall counterpart is
		/// SetOutfallRimToGroundField.
		/// </summary>
		protected IField SetRimToGroundField
		{
			get { return m_setRimToGroundField; }
			set { m_setRimToGroundField = value; }
		}
		protected IField SetOutfallRimToGroundField
		{
			get { return m_setOutfallRimToGroundField; }
			set { m_setOutfallRimToGroundField = value; }
		}
		/// <summary>
		/// Invert bound on OutletControlStructure; headwall inverts go through InvertHeadwallField.
		/// </summary>
		protected IField InvertField
		{
			get { return m_invertField; }
			set { m_invertField = value; }
		}
		protected IField GroundField
		{
			get { return m_groundField; }
			set { m_groundField = value; }
		}
		protected IField DepressedGutterField
		{
			get { return m_depressedGutterField; }
			set { m_depressedGutterField = value; }
		}
		protected IField GutterShapeField
		{
			get { return m_gutterShapeField; }
			set { m_gutterShapeField = value; }
		}
		protected IField GutterCrossSlopeField
		{
			get { return m_gutterCrossSlope; }
			set { m_gutterCrossSlope = value; }
		}
		protected IField RoadCrossSlopeField
		{
			get { return m_roadCrossSlope; }
			set { m_roadCrossSlope = value; }
		}
		protected IField GutterWidthField
		{
			get { return m_gutterWidthField; }
			set { m_gutterWidthField = value; }
		}
		protected IField DitchBottomWidthField
		{
			get { return m_ditchBottomWidthField; }
			set { m_ditchBottomWidthField = value; }
		}
		protected IField GutterMaxDepthField
		{
			get { return m_gutterMaxDepthField; }
			set { m_gutterMaxDepthField = value; }
		}
		/// <summary>
		/// Rotation is resolved in both SUE and non-SUE modes.
		/// </summary>
		protected IField RotationAngleField
		{
			get { return m_rotationAngleField; }
			set { m_rotationAngleField = value; }
		}
		protected IField FeatureDefinitionField
		{
			get { return m_featureDefinitionField; }
			set { m_featureDefinitionField = value; }
		}
		protected IField MinimumCoverField
		{
			get { return m_minimumCoverField; }
			set { m_minimumCoverField = value; }
		}
		protected IField InletLocationField
		{
			get { return m_inletLocationField; }
			set { m_inletLocationField = value; }
		}
		protected IField LongitudinalSlopeField
		{
			get { return m_longitudinalSlopeField; }
			set { m_longitudinalSlopeField = value; }
		}
		/// <summary>
		/// Elevation and top elevation are resolved only when the project is flagged IsSUE.
		/// </summary>
		protected IField ElevationField
		{
			get { return m_elevationField; }
			set { m_elevationField = value; }
		}
		protected IField TopElevationField
		{
			get { return m_topElevationField; }
			set { m_topElevationField = value; }
		}
		/// <summary>
		/// Outfall boundary condition type; headwalls use BoundaryConditionHeadwallField.
		/// </summary>
		protected IField BoundaryConditionField
		{
			get { return m_boundaryConditionField; }
			set { m_boundaryConditionField = value; }
		}
		protected IField BoundaryConditionHeadwallField
		{
			get { return m_boundaryConditionHeadwallField; }
			set { m_boundaryConditionHeadwallField = value; }
		}
		/// <summary>
		/// Holds the InletLocation attribute resolved in InitializeCatchBasinFields.
		/// </summary>
		protected IField ProfileTypeField
		{
			get { return m_profileTypeField; }
			set { m_profileTypeField = value; }
		}
		/// <summary>
		/// Result-field handle from the headwall derived results, not an input alternative field.
		/// </summary>
		protected IField HeadwallBoundaryTypeField
		{
			get { return m_headwallBoundaryTypeField; }
			set { m_headwallBoundaryTypeField = value; }
		}
		protected IField InletTypeField
		{
			get { return m_inletTypeField; }
			set { m_inletTypeField = value; }
		}
		/// <summary>
		/// Maximum inflow capacity in the project discharge unit.
		/// </summary>
		protected IField MaximumCapacityField
		{
			get { return m_maxCapacityField; }
			set { m_maxCapacityField = value; }
		}
		protected IField InletLibraryField
		{
			get { return m_inletLibraryField; }
			set { m_inletLibraryField = value; }
		}
		protected IField TailwaterField
		{
			get { return m_tailwaterField; }
			set { m_tailwaterField = value; }
		}
		protected IField TailwaterHeadwallField
		{
			get { return m_tailwaterHeadwallField; }
			set { m_tailwaterHeadwallField = value; }
		}
		protected IField InvertHeadwallField
		{
			get { return m_invertHeadwallField; }
			set { m_invertHeadwallField = value; }
		}
		protected IField GroundElevationHeadwallField
		{
			get { return m_groundElevationHeadwallField; }
			set { m_groundElevationHeadwallField = value; }
		}
		protected IField CurbLengthField
		{
			get { return m_curbLengthField; }
			set { m_curbLengthField = value; }
		}
		protected IField SlotLengthField
		{
			get { return m_slotLengthField; }
			set { m_slotLengthField = value; }
		}
		protected IField GrateLengthField
		{
			get { return m_grateLengthField; }
			set { m_grateLengthField = value; }
		}
		/// <summary>
		/// This and the following UDX-backed properties are set only when InitializeFields runs
		/// with useUdx true in a non-SUE project.
		/// </summary>
		protected IField UseBottomNodeField
		{
			get { return m_UseBottomNodeField; }
			set { m_UseBottomNodeField = value; }
		}
		protected IField BottomLibraryField
		{
			get { return m_BottomLibraryField; }
			set { m_BottomLibraryField = value; }
		}
		protected IField BottomLibraryDescriptionField
		{
			get { return m_BottomLibraryDescriptionField; }
			set { m_BottomLibraryDescriptionField = value; }
		}
		protected IField ChainField
		{
			get { return m_ChainField; }
			set { m_ChainField = value; }
		}
		protected IField ReferenceSurfaceField
		{
			get { return m_ReferenceSurfaceField; }
			set { m_ReferenceSurfaceField = value; }
		}
		protected IField StationField
		{
			get { return m_StationField; }
			set { m_StationField = value; }
		}
		protected IField MaxBypassField
		{
			get { return m_MaxBypassField; }
			set { m_MaxBypassField = value; }
		}
		/// <summary>
		/// Carries CrossSlopeUnit only if its storage unit already matched that unit at lookup
		/// time.
		/// </summary>
		protected IField InletSpreadSlope3Field
		{
			get { return m_InletSpreadSlope3Field; }
			set { m_InletSpreadSlope3Field = value; }
		}
		protected IField InletSpreadWidth2Field
		{
			get { return m_InletSpreadWidth2Field; }
			set { m_InletSpreadWidth2Field = value; }
		}
		protected IField InletSpreadWidth3Field
		{
			get { return m_InletSpreadWidth3Field; }
			set { m_InletSpreadWidth3Field = value; }
		}
		/// <summary>
		/// Design-alternative handle set only in the non-SUE branch of InitializeBaseNodeFields.
		/// </summary>
		protected IField LocalPipeMatchingField
		{
			get { return m_localPipeMatchingField; }
			set { m_localPipeMatchingField = value; }
		}
		protected IField SumpDepthField
		{
			get { return m_sumpDepthField; }
			set { m_sumpDepthField = value; }
		}
		protected IField DesignStructureElevationField
		{
			get { return m_designStructureElevationField; }
			set { m_designStructureElevationField = value; }
		}
		/// <summary>
		/// Sag depth and spread limits and the local-constraint switch come from the design
		/// alternative on CatchBasin.
		/// </summary>
		protected IField DepthInSagField
		{
			get { return m_depthInSagField; }
			set { m_depthInSagField = value; }
		}
		protected IField SpreadInSagField
		{
			get { return m_spreadInSagField; }
			set { m_spreadInSagField = value; }
		}
		protected IField SpecifyLocalInletConstraintsField
		{
			get { return m_specifyLocalInletConstraintsField; }
			set { m_specifyLocalInletConstraintsField = value; }
		}

		/// <summary>
		/// Headloss method and the coefficients below are bound to the AllAlternatives type on
		/// InletControlDevice.
		/// </summary>
		protected IField HeadlossType
		{
			get { return m_headlossType; }
			set { m_headlossType = value; }
		}
		protected IField GutterTypeField
		{
			get { return m_gutterTypeField; }
			set { m_gutterTypeField = value; }
		}
		protected IField GutterActiveTopologyField
		{
			get { return m_gutterActiveTopologyField; }
			set { m_gutterActiveTopologyField = value; }
		}
		/// <summary>
		/// The only headloss handle given a length unit.
		/// </summary>
		protected IField AbsoluteHeadloss
		{
			get { return m_absoluteHeadloss; }
			set { m_absoluteHeadloss = value; }
		}
		protected IField HeadlossDownstreamCoefficient
		{
			get { return m_headlossDownstream; }
			set { m_headlossDownstream = value; }
		}
		protected IField HeadlossUpstreamCoefficient
		{
			get { return m_headlossUpstream; }
			set { m_headlossUpstream = value; }
		}
		protected IField HeadlossCoefficient
		{
			get { return m_headlossCoefficient; }
			set { m_headlossCoefficient = value; }
		}
		protected IField OnGradeManningsN
		{
			get { return m_gradeManningsN; }
			set { m_gradeManningsN = value; }
		}

		/// <summary>
		/// Gutter topology properties have no setter, so only InitializeCatchBasinFields can change
		/// what they return.
		/// </summary>
		protected IField GutterDownstreamField
		{
			get { return m_gutterDownstreamField; }
		}

		protected IField GutterUpstreamField
		{
			get { return m_gutterUpstreamField; }
		}

		protected IField GutterGeometryField
		{
			get { return m_gutterGeometryField; }
		}

		// This may not be a field, but it contains the user-defined label of the gutter, so it seemed the best bet.
		protected IField GutterLabelField
		{
			get { return m_gutterLabelField; }
		}

		protected IField GutterShapeTypeRightSideSlopeField
		{
			get { return m_gutterShapeTypeRightSideSlopeField; }
		}

		protected IField GutterShapeTypeLeftSideSlopeField
		{
			get { return m_gutterShapeTypeLeftSideSlopeField; }
		}

		/// <summary>
		/// Returns the dictionary captured during InitializeCatchBasinFields rather than reading
		/// the stop-node field again, and is null before that method runs or in SUE mode.
		/// </summary>
		protected IDictionary GutterDownstreamNodeIds
		{
			get { return m_downstreamGutterIDs; }
		}

		#endregion Properties

	}
}
