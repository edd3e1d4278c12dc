/*
 * Binds the domain fields that drainage-node processors read and write, covering geometry,
 * rotation, rim, invert, ground, inlet, gutter, headloss, flow, outfall, headwall and
 * junction-chamber data, and exposes them through properties. InitializeFields runs the per-kind
 * Initialize methods in a fixed order. Each method fetches its alternative ids with
 * GetAlternativeId and asks DomainDataSet.FieldManager for fields keyed by name, alternative type,
 * element type id and alternative id, attaching project units where a unit applies. The state is
 * the IField references held in private fields, plus one dictionary of downstream gutter node ids
 * captured during initialization. Derived processors call InitializeFields once ProjectData holds
 * a project, then work through the properties.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.MX.Base
{
   /// <summary>
   /// Abstract, so only derived processors are created. They inherit the field bindings and the
   /// Initialized flag that InitializeFields sets.
   /// </summary>
   public abstract class MXNodeProcessor : MXElementProcessor
   {
      /// <summary>
      /// Element type ids passed as the element-type argument of the field lookups below. One field
      /// name resolves to a different field for each id, which is why ground, invert, rim,
      /// tailwater and boundary condition are bound separately per node kind.
      /// </summary>
      private const int ManholeElementTypeId = 1;
      private const int CatchBasinElementTypeId = 2;
      private const int OutfallElementTypeId = 5;
      private const int JunctionChamberElementTypeId = 15;
      private const int DrainageNodeElementTypeId = 20;
      private const int GutterElementTypeId = 21;
      private const int StructureElementTypeId = 100;
      private const int HeadlossNodeElementTypeId = 203;
      private const int GravityNodeElementTypeId = 204;
      private const int HeadwallElementTypeId = 800;

      /// <summary>
      /// Each IField below is null until an Initialize method or its property setter assigns it.
      /// </summary>
      private IField m_pointField;
      private IField m_headwallPointField;
      private IField m_rimField;
      private IField m_outfallSetRimToGroundField;
      private IField m_outfallRimField;
      private IField m_setRimToGroundField;
      private IField m_setTopToGroundField;
      private IField m_invertField;
      private IField m_invertHeadwallField;
      private IField m_boundaryConditionHeadwallField;
      private IField m_headwallBoundaryTypeField;
      private IField m_groundField;
      private IField m_groundHeadwallField;
      private IField m_tailWaterHeadwallField;
      private IField m_topField;
      private IField m_depressedGutterField;
      private IField m_gutterCrossSlope;
      private IField m_roadCrossSlope;
      private IField m_gutterWidthField;
      private IField m_gutterMaxDepthField;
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
      /// <summary>
      /// Written twice during InitializeFields. InitializeBaseNodeFields first binds it with the
      /// gravity-node type id, then InitializeManholeFields rebinds it with the manhole type id, so
      /// the manhole binding is the one kept.
      /// </summary>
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
      /// Holds the values returned by GetValues on the gutter stop-node field when
      /// InitializeCatchBasinFields ran. Nothing else in this class assigns it, so it only changes
      /// when that method runs again.
      /// </summary>
      private IDictionary m_downstreamGutterIDs;

      /// <summary>
      /// No Initialize method in this class assigns these three bottom-node fields. They stay null
      /// unless set through their properties.
      /// </summary>
      private IField m_UseBottomNodeField;
      private IField m_BottomLibraryField;
      private IField m_BottomLibraryDescriptionField;

      /// <summary>
      /// The chain, reference-surface, station and inlet-spread fields are likewise only set
      /// through their properties. Node rotation is the one field in this group that
      /// InitializeBaseNodeFields binds.
      /// </summary>
      private IField m_ChainField;
      private IField m_ReferenceSurfaceField;
      private IField m_StationField;
      private IField m_InletSpreadSlope3Field;
      private IField m_InletSpreadWidth2Field;
      private IField m_InletSpreadWidth3Field;
      private IField m_NodeRotationField;
      /// <summary>
      /// Assigned only through GutterActiveTopologyField.
      /// </summary>
      private IField m_gutterActiveTopologyField;
      /// <summary>
      /// Protected, so derived processors may assign the transition fields directly. No method here
      /// binds them.
      /// </summary>
      protected IField m_TransitionTopElevationField;
      protected IField m_TransitionSetTopToGroundField;

      /// <summary>
      /// Leaves ProjectData as the base class sets it. The Initialize methods dereference
      /// ProjectData, so it has to hold a project before any of them run.
      /// </summary>
      public MXNodeProcessor()
      {
      }

      /// <summary>
      /// Stores the project whose units and domain data the later field lookups use.
      /// </summary>
      public MXNodeProcessor(MXProjectBase pProj)
      {
         ProjectData = pProj;
      }


      /// <summary>
      /// Binds every field group in order: the base fields first, then the node groups. The order
      /// matters because InitializeManholeFields overwrites the LocalPipeMatching binding made by
      /// InitializeBaseNodeFields. Initialized is set only after every step returns, so an
      /// exception from any lookup leaves the flag as it was.
      /// </summary>
      public override void InitializeFields(bool useUdx)
      {
         base.InitializeFields(useUdx);

         InitializeBaseNodeFields();
         InitializeManholeFields();
         InitializeJunctionChamberFields();
         InitializeCatchBasinFields();
         InitializeHeadwallFields();
         InitializeOutfallFields();
         // With useUdx false, NetworkField, LibraryField and LibraryDescriptionField are not
         // touched and keep whatever value they already held.
         if (useUdx)
         {
            InitializeUdxFields();
         }
         Initialized = true;
      }

      /// <summary>
      /// The headwall fields reuse names from the outfall and gravity-node lookups but pass the
      /// headwall type id, so they are separate IField objects. The boundary type is a result field
      /// taken from the headwall element manager, so it carries no alternative id and gets no
      /// units.
      /// </summary>
      public void InitializeHeadwallFields()
      {
         m_headwallBoundaryTypeField = ProjectData.DomainDataSet.DomainElementManager(HeadwallElementTypeId).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
         // The boundary-condition, physical and geometry alternative ids are fetched separately,
         // because each lookup must pass the alternative id that matches its alternative type.
         int rlAlt = GetAlternativeId(AlternativeType.BoundaryConditionAlternative);
         m_tailWaterHeadwallField = DomainDataSet.FieldManager.AlternativeField("UserDefinedTwType_UserDefinedTailwater", (int)AlternativeType.BoundaryConditionAlternative, HeadwallElementTypeId, rlAlt);
         SetUnits(m_tailWaterHeadwallField, ProjectData.Units.LengthUnit);
         m_boundaryConditionHeadwallField = DomainDataSet.FieldManager.AlternativeField("BoundaryConditionType", (int)AlternativeType.BoundaryConditionAlternative, HeadwallElementTypeId, rlAlt);
         int pAlt = GetAlternativeId(AlternativeType.PhysicalAlternative);
         m_invertHeadwallField = DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, HeadwallElementTypeId, pAlt);
         SetUnits(m_invertHeadwallField, ProjectData.Units.LengthUnit);
         m_groundHeadwallField = DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative, HeadwallElementTypeId, pAlt);
         SetUnits(m_groundHeadwallField, ProjectData.Units.LengthUnit);
         int geoAlt = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);
         m_headwallPointField = DomainDataSet.FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, HeadwallElementTypeId, geoAlt);
         SetUnits(m_headwallPointField, ProjectData.Units.LengthUnit);
      }


      /// <summary>
      /// Virtual so a derived processor can bind PointField to another element type or alternative.
      /// InitializeBaseNodeFields calls it before making its own lookups.
      /// </summary>
      protected virtual void InitializeBaseGeometryFields()
      {
         int geoAlt = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);
         m_pointField = DomainDataSet.FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, DrainageNodeElementTypeId, geoAlt);
         SetUnits(m_pointField, ProjectData.Units.LengthUnit);
      }

      /// <summary>
      /// Binds geometry, rotation, design, system-flow and feature-definition fields. Rotation is
      /// given the fixed degree unit rather than a project unit, so its units do not follow the
      /// project's length settings.
      /// </summary>
      public void InitializeBaseNodeFields()
      {
         InitializeBaseGeometryFields();

         int geoAlt = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);
         m_NodeRotationField = DomainDataSet.FieldManager.AlternativeField("HmiDataSetGeometry_NodeRotation", (int)AlternativeType.HmiDataSetGeometryAlternative, DrainageNodeElementTypeId, geoAlt);
         SetUnits(m_NodeRotationField, UnitConversionManager.UnitIndex.AngleDegrees);

         // These design fields use the gravity-node type id. LocalPipeMatching is rebound later by
         // InitializeManholeFields when the full InitializeFields sequence runs.
         int localMatchAlt = GetAlternativeId((AlternativeType.DesignAlternative));
         m_localPipeMatchingField = DomainDataSet.FieldManager.AlternativeField("LocalPipeMatching", (int)AlternativeType.DesignAlternative, GravityNodeElementTypeId, localMatchAlt);
         m_sumpDepthField = DomainDataSet.FieldManager.AlternativeField("Design_DesiredSumpDepth", (int)AlternativeType.DesignAlternative, GravityNodeElementTypeId, localMatchAlt);
         SetUnits(m_sumpDepthField, ProjectData.Units.LengthUnit);
         m_designStructureElevationField = DomainDataSet.FieldManager.AlternativeField("Design_DesignStructureElevation", (int)AlternativeType.DesignAlternative, GravityNodeElementTypeId, localMatchAlt);
         m_designLocalMatchlineOffset = DomainDataSet.FieldManager.AlternativeField("Design_LocalMatchlineOffset", (int)AlternativeType.DesignAlternative, GravityNodeElementTypeId, localMatchAlt);
         SetUnits(m_designLocalMatchlineOffset, ProjectData.Units.LengthUnit);

         // Only the C-area and known-flow fields get project units here. The additional-flow and
         // external Tc fields keep whatever units the field manager gives them.
         int knownFlowFieldAltId = GetAlternativeId(AlternativeType.SystemFlowsAlternative);
         m_additionFlow = DomainDataSet.FieldManager.AlternativeField("SystemFlows_AdditionalFlow", (int)AlternativeType.SystemFlowsAlternative, GravityNodeElementTypeId, knownFlowFieldAltId);
         m_externalTc = DomainDataSet.FieldManager.AlternativeField("SystemFlows_ExternalTc", (int)AlternativeType.SystemFlowsAlternative, GravityNodeElementTypeId, knownFlowFieldAltId);
         m_externalCArea = DomainDataSet.FieldManager.AlternativeField("SystemFlows_ExternalCArea", (int)AlternativeType.SystemFlowsAlternative, GravityNodeElementTypeId, knownFlowFieldAltId);
         SetUnits(m_externalCArea, ProjectData.Units.AreaUnit);
         m_knownFlow = DomainDataSet.FieldManager.AlternativeField("SystemFlows_KnownFlow", (int)AlternativeType.SystemFlowsAlternative, GravityNodeElementTypeId, knownFlowFieldAltId);
         SetUnits(m_knownFlow, ProjectData.Units.DischargeUnit);
         // Looked up with DomainElementField, without an alternative type or id, unlike every
         // other lookup in this method.
         m_featureDefinitionField = DomainDataSet.FieldManager.DomainElementField("FeatureDefinition", DrainageNodeElementTypeId);
      }


      /// <summary>
      /// Binds the catch-basin physical, headloss, gutter, inlet, design and gutter-topology
      /// fields. The lookups span several type ids: rim and set-rim-to-ground use the structure id,
      /// ground and invert use the gravity-node id, and the inlet and gutter-section fields use the
      /// catch-basin id.
      /// </summary>
      public void InitializeCatchBasinFields()
      {
         int pAlt = GetAlternativeId(AlternativeType.PhysicalAlternative);
         m_rimField = DomainDataSet.FieldManager.AlternativeField("Physical_RimElevation", (int)AlternativeType.PhysicalAlternative, StructureElementTypeId, pAlt);
         SetUnits(m_rimField, ProjectData.Units.LengthUnit);
         m_groundField = DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative, GravityNodeElementTypeId, pAlt);
         SetUnits(m_groundField, ProjectData.Units.LengthUnit);
         m_invertField = DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, GravityNodeElementTypeId, pAlt);
         SetUnits(m_invertField, ProjectData.Units.LengthUnit);
         m_setRimToGroundField = DomainDataSet.FieldManager.AlternativeField("Physical_SetRimToGroundElevation", (int)AlternativeType.PhysicalAlternative, StructureElementTypeId, pAlt);
         m_longitudinalSlopeField = DomainDataSet.FieldManager.AlternativeField("OnGradeType_LongitudinalSlope", (int)AlternativeType.PhysicalAlternative, CatchBasinElementTypeId, pAlt);
         SetUnits(m_longitudinalSlopeField, ProjectData.Units.SlopeUnit);
         m_gradeManningsN = DomainDataSet.FieldManager.AlternativeField("OnGradeType_ManningsN", (int)AlternativeType.PhysicalAlternative, CatchBasinElementTypeId, pAlt);

         // All headloss fields come from the headloss alternative and the headloss-node type id.
         // StandardHeadloss and HeadlossCoefficient are requested with identical arguments, so
         // both start out bound to the same name, type and alternative.
         int headlossAlt = GetAlternativeId(AlternativeType.HeadlossAlternative);
         m_headlossType = DomainDataSet.FieldManager.AlternativeField("HeadlossMethod", (int)AlternativeType.HeadlossAlternative, HeadlossNodeElementTypeId, headlossAlt);
         m_standardHeadloss = DomainDataSet.FieldManager.AlternativeField("StandardType_StandardHeadlossCoefficient", (int)AlternativeType.HeadlossAlternative, HeadlossNodeElementTypeId, headlossAlt);
         m_hec22BenchingMethod = DomainDataSet.FieldManager.AlternativeField("Hec22BenchingMethod", (int)AlternativeType.HeadlossAlternative, HeadlossNodeElementTypeId, headlossAlt);
         m_headlossDownstream = DomainDataSet.FieldManager.AlternativeField("GenericType_DownstreamHeadlossCoefficient", (int)AlternativeType.HeadlossAlternative, HeadlossNodeElementTypeId, headlossAlt);
         m_headlossUpstream = DomainDataSet.FieldManager.AlternativeField("GenericType_UpstreamHeadlossCoefficient", (int)AlternativeType.HeadlossAlternative, HeadlossNodeElementTypeId, headlossAlt);
         m_headlossCoefficient = DomainDataSet.FieldManager.AlternativeField("StandardType_StandardHeadlossCoefficient", (int)AlternativeType.HeadlossAlternative, HeadlossNodeElementTypeId, headlossAlt);

         // The gutter-section geometry fields get slope or length units as appropriate. The
         // depressed-gutter field gets none.
         m_depressedGutterField = DomainDataSet.FieldManager.AlternativeField("Physical_DepressedGutter", (int)AlternativeType.PhysicalAlternative, CatchBasinElementTypeId, pAlt);
         m_gutterCrossSlope = DomainDataSet.FieldManager.AlternativeField("Physical_GutterCrossSlope", (int)AlternativeType.PhysicalAlternative, CatchBasinElementTypeId, pAlt);
         SetUnits(m_gutterCrossSlope, ProjectData.Units.SlopeUnit);
         m_roadCrossSlope = DomainDataSet.FieldManager.AlternativeField("Physical_RoadCrossSlope", (int)AlternativeType.PhysicalAlternative, CatchBasinElementTypeId, pAlt);
         SetUnits(m_roadCrossSlope, ProjectData.Units.SlopeUnit);
         m_gutterWidthField = DomainDataSet.FieldManager.AlternativeField("Physical_GutterWidth", (int)AlternativeType.PhysicalAlternative, CatchBasinElementTypeId, pAlt);
         SetUnits(m_gutterWidthField, ProjectData.Units.LengthUnit);
         m_gutterMaxDepthField = DomainDataSet.FieldManager.AlternativeField("Physical_MaximumGutterDepth", (int)AlternativeType.PhysicalAlternative, CatchBasinElementTypeId, pAlt);
         SetUnits(m_gutterMaxDepthField, ProjectData.Units.LengthUnit);

         m_curbLengthField = DomainDataSet.FieldManager.AlternativeField("Physical_CurbOpeningLength", (int)AlternativeType.PhysicalAlternative, CatchBasinElementTypeId, pAlt);
         SetUnits(m_curbLengthField, ProjectData.Units.LengthUnit);
         m_slotLengthField = DomainDataSet.FieldManager.AlternativeField("Physical_SlotLength", (int)AlternativeType.PhysicalAlternative, CatchBasinElementTypeId, pAlt);
         SetUnits(m_slotLengthField, ProjectData.Units.LengthUnit);
         m_grateLengthField = DomainDataSet.FieldManager.AlternativeField("Physical_GrateLength", (int)AlternativeType.PhysicalAlternative, CatchBasinElementTypeId, pAlt);
         SetUnits(m_grateLengthField, ProjectData.Units.LengthUnit);

         // Every inlet field is bound here, whatever value the inlet type field holds for a given
         // element.
         m_inletTypeField = DomainDataSet.FieldManager.AlternativeField("InletType", (int)AlternativeType.PhysicalAlternative, CatchBasinElementTypeId, pAlt);
         m_inletLibraryField = DomainDataSet.FieldManager.AlternativeField("CatalogInletType_InletID", (int)AlternativeType.PhysicalAlternative, CatchBasinElementTypeId, pAlt);
         m_maxCapacityField = DomainDataSet.FieldManager.AlternativeField("MaximumCapacityType_MaximumInflow", (int)AlternativeType.PhysicalAlternative, CatchBasinElementTypeId, pAlt);
         SetUnits(m_maxCapacityField, ProjectData.Units.DischargeUnit);
         m_percentCaptureEfficiency = DomainDataSet.FieldManager.AlternativeField("PercentCaptureType_PercentCaptureEfficiency", (int)AlternativeType.PhysicalAlternative, CatchBasinElementTypeId, pAlt);
         // ProfileTypeField receives the InletLocation field name. InletLocationField itself is
         // not assigned by this method.
         m_profileTypeField = DomainDataSet.FieldManager.AlternativeField("InletLocation", (int)AlternativeType.PhysicalAlternative, CatchBasinElementTypeId, pAlt);

         int localAlt = GetAlternativeId(AlternativeType.DesignAlternative);
         // The local spread and depth limits in sag are length fields in the design alternative,
         // keyed to the catch-basin type id.
         m_spreadInSagField = DomainDataSet.FieldManager.AlternativeField("Design_LocalMaximumSpreadInSag", (int)AlternativeType.DesignAlternative, CatchBasinElementTypeId, localAlt);
         SetUnits(m_spreadInSagField, ProjectData.Units.LengthUnit);
         m_depthInSagField = DomainDataSet.FieldManager.AlternativeField("Design_LocalMaximumDepthInSag", (int)AlternativeType.DesignAlternative, CatchBasinElementTypeId, localAlt);
         SetUnits(m_depthInSagField, ProjectData.Units.LengthUnit);
         m_specifyLocalInletConstraintsField = DomainDataSet.FieldManager.AlternativeField("Design_SpecifyLocalInletConstraints", (int)AlternativeType.DesignAlternative, CatchBasinElementTypeId, localAlt);

         // The gutter fields use the gutter type id rather than the catch-basin id. The label
         // comes from ModelingElementField, which takes no alternative.
         int top1Alt = GetAlternativeId(AlternativeType.HMIDataSetTopologyAlternative);
         int geoAlt = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);
         m_gutterDownstreamField = DomainDataSet.FieldManager.AlternativeField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, GutterElementTypeId, top1Alt);
         m_gutterUpstreamField = DomainDataSet.FieldManager.AlternativeField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, GutterElementTypeId, top1Alt);
         m_gutterGeometryField = DomainDataSet.FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, GutterElementTypeId, geoAlt);
         m_gutterLabelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, GutterElementTypeId);
         // Needs the stop-node field bound just above, so it cannot move earlier. Because
         // GetValues is read once here, GutterDownstreamNodeIds reflects the values at this
         // moment.
         m_downstreamGutterIDs = m_gutterDownstreamField.GetValues();

         // The clogging-factor and inlet-design fields reuse the pAlt and localAlt ids fetched
         // earlier in this method.
         m_grateCloggingFactor = DomainDataSet.FieldManager.AlternativeField("Physical_GrateCloggingFactor", (int)AlternativeType.PhysicalAlternative, CatchBasinElementTypeId, pAlt);
         m_designInletDesignField = DomainDataSet.FieldManager.AlternativeField("Design_DesignInletDesign", (int)AlternativeType.DesignAlternative, CatchBasinElementTypeId, localAlt);
      }

      /// <summary>
      /// The outfall rim and set-rim-to-ground fields are distinct from RimField and
      /// SetRimToGroundField because they pass the outfall type id. Tailwater and boundary
      /// condition come from the boundary-condition alternative, and only tailwater gets length
      /// units.
      /// </summary>
      public void InitializeOutfallFields()
      {
         int pAlt = GetAlternativeId(AlternativeType.PhysicalAlternative);
         m_outfallRimField = DomainDataSet.FieldManager.AlternativeField("Physical_RimElevation", (int)AlternativeType.PhysicalAlternative, OutfallElementTypeId, pAlt);
         SetUnits(m_outfallRimField, ProjectData.Units.LengthUnit);
         m_outfallSetRimToGroundField = DomainDataSet.FieldManager.AlternativeField("Physical_SetRimToGroundElevation", (int)AlternativeType.PhysicalAlternative, OutfallElementTypeId, pAlt);

         int reAlt = GetAlternativeId(AlternativeType.BoundaryConditionAlternative);
         m_tailwaterField = DomainDataSet.FieldManager.AlternativeField("UserDefinedTwType_UserDefinedTailwater", (int)AlternativeType.BoundaryConditionAlternative, OutfallElementTypeId, reAlt);
         SetUnits(m_tailwaterField, ProjectData.Units.LengthUnit);
         m_boundaryConditionField = DomainDataSet.FieldManager.AlternativeField("BoundaryConditionType", (int)AlternativeType.BoundaryConditionAlternative, OutfallElementTypeId, reAlt);
      }

      /// <summary>
      /// Diameter, length and width are length-unit fields for the manhole type id. The
      /// structure-type field uses the structure type id and gets no units.
      /// </summary>
      public void InitializeManholeFields()
      {
         int pAlt = GetAlternativeId(AlternativeType.PhysicalAlternative);
         m_diameterField = DomainDataSet.FieldManager.AlternativeField("CircularStructureType_Diameter", (int)AlternativeType.PhysicalAlternative, ManholeElementTypeId, pAlt);
         SetUnits(m_diameterField, ProjectData.Units.LengthUnit);
         m_lengthField = DomainDataSet.FieldManager.AlternativeField("BoxStructureType_Length", (int)AlternativeType.PhysicalAlternative, ManholeElementTypeId, pAlt);
         SetUnits(m_lengthField, ProjectData.Units.LengthUnit);
         m_widthField = DomainDataSet.FieldManager.AlternativeField("BoxStructureType_Width", (int)AlternativeType.PhysicalAlternative, ManholeElementTypeId, pAlt);
         SetUnits(m_widthField, ProjectData.Units.LengthUnit);
         m_structureType = DomainDataSet.FieldManager.AlternativeField("GravityStructureType", (int)AlternativeType.PhysicalAlternative, StructureElementTypeId, pAlt);

         int localAlt = GetAlternativeId(AlternativeType.DesignAlternative);
         // Overwrites the LocalPipeMatching binding made in InitializeBaseNodeFields. Calling
         // InitializeBaseNodeFields again afterwards would put the gravity-node binding back.
         m_localPipeMatchingField = DomainDataSet.FieldManager.AlternativeField("LocalPipeMatching", (int)AlternativeType.DesignAlternative, ManholeElementTypeId, localAlt);
      }

      /// <summary>
      /// Only the top elevation gets length units. The set-top-to-ground field is kept exactly as
      /// the field manager returns it.
      /// </summary>
      public void InitializeJunctionChamberFields()
      {
         int pAlt = GetAlternativeId(AlternativeType.PhysicalAlternative);
         m_topField = DomainDataSet.FieldManager.AlternativeField("Physical_TopElevation", (int)AlternativeType.PhysicalAlternative, JunctionChamberElementTypeId, pAlt);
         SetUnits(m_topField, ProjectData.Units.LengthUnit);
         m_setTopToGroundField = DomainDataSet.FieldManager.AlternativeField("Physical_SetTopToGroundElevation", (int)AlternativeType.PhysicalAlternative, JunctionChamberElementTypeId, pAlt);
      }

      /// <summary>
      /// The alternative type comes from ProjectData.MXAlternativeTypeId at run time, cast to
      /// AlternativeType. The field names are read from the Udx table by index, so all three
      /// lookups follow the project's extension definition. Virtual so a derived processor can bind
      /// different extension fields.
      /// </summary>
      protected virtual void InitializeUdxFields()
      {
         int mxAlt = GetAlternativeId((AlternativeType)ProjectData.MXAlternativeTypeId);
         IFieldManager fieldManager = DomainDataSet.FieldManager;

         NetworkField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.NetworkNameIndex), ProjectData.MXAlternativeTypeId, DrainageNodeElementTypeId, mxAlt);
         LibraryField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.LibraryItemIndex), ProjectData.MXAlternativeTypeId, DrainageNodeElementTypeId, mxAlt);
         LibraryDescriptionField = fieldManager.AlternativeField(ProjectData.Udx.FieldName(ProjectData.Udx.LibraryItemDescriptionIndex), ProjectData.MXAlternativeTypeId, DrainageNodeElementTypeId, mxAlt);
      }

      /// <summary>
      /// The protected accessors give derived processors read and write access to the bindings.
      /// Setting one replaces the field this processor instance uses.
      /// </summary>
      protected IField DesignInletDesignField
      {
         get { return m_designInletDesignField; }
         set { m_designInletDesignField = value; }
      }

      protected IField NodeRotationField
      {
         get { return m_NodeRotationField; }
         set { m_NodeRotationField = value; }
      }

      protected IField GutterActiveTopologyField
      {
         get { return m_gutterActiveTopologyField; }
         set { m_gutterActiveTopologyField = value; }
      }

      /// <summary>
      /// Returns the drainage-node geometry field bound by InitializeBaseGeometryFields, or
      /// whatever an override or setter assigned.
      /// </summary>
      protected IField PointField
      {
         get { return m_pointField; }
         set { m_pointField = value; }
      }

      /// <summary>
      /// Kept apart from PointField because it is bound with the headwall type id.
      /// </summary>
      protected IField HeadwallPointField
      {
         get { return m_headwallPointField; }
         set { m_headwallPointField = value; }
      }

      /// <summary>
      /// Bound with the structure type id. Outfalls use OutfallRimField instead.
      /// </summary>
      protected IField RimField
      {
         get { return m_rimField; }
         set { m_rimField = value; }
      }

      protected IField SetRimToGroundField
      {
         get { return m_setRimToGroundField; }
         set { m_setRimToGroundField = value; }
      }

      protected IField OutfallRimField
      {
         get { return m_outfallRimField; }
         set { m_outfallRimField = value; }
      }

      protected IField OutfallSetRimToGroundField
      {
         get { return m_outfallSetRimToGroundField; }
         set { m_outfallSetRimToGroundField = value; }
      }

      protected IField SetTopToGroundField
      {
         get { return m_setTopToGroundField; }
         set { m_setTopToGroundField = value; }
      }

      protected IField InvertField
      {
         get { return m_invertField; }
         set { m_invertField = value; }
      }

      protected IField InvertHeadwallField
      {
         get { return m_invertHeadwallField; }
         set { m_invertHeadwallField = value; }
      }

      protected IField BoundaryConditionHeadwallField
      {
         get { return m_boundaryConditionHeadwallField; }
         set { m_boundaryConditionHeadwallField = value; }
      }

      protected IField HeadwallBoundaryTypeField
      {
         get { return m_headwallBoundaryTypeField; }
         set { m_headwallBoundaryTypeField = value; }
      }

      /// <summary>
      /// Bound with the gravity-node type id. Headwalls use GroundHeadwallField.
      /// </summary>
      protected IField GroundField
      {
         get { return m_groundField; }
         set { m_groundField = value; }
      }

      protected IField GroundHeadwallField
      {
         get { return m_groundHeadwallField; }
         set { m_groundHeadwallField = value; }
      }

      protected IField TailwaterHeadwallField
      {
         get { return m_tailWaterHeadwallField; }
         set { m_tailWaterHeadwallField = value; }
      }

      protected IField TopField
      {
         get { return m_topField; }
         set { m_topField = value; }
      }

      protected IField GrateCloggingFactorField
      {
         get { return m_grateCloggingFactor; }
         set { m_grateCloggingFactor = value; }
      }

      protected IField DepressedGutterField
      {
         get { return m_depressedGutterField; }
         set { m_depressedGutterField = value; }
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

      protected IField GutterMaxDepthField
      {
         get { return m_gutterMaxDepthField; }
         set { m_gutterMaxDepthField = value; }
      }

      /// <summary>
      /// No Initialize method here binds this, so it returns null until assigned.
      /// </summary>
      protected IField MinimumCoverField
      {
         get { return m_minimumCoverField; }
         set { m_minimumCoverField = value; }
      }

      /// <summary>
      /// Not assigned by any Initialize method here. The InletLocation field name is reached
      /// through ProfileTypeField.
      /// </summary>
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
      /// Returns null unless assigned through this setter, since no Initialize method here binds
      /// it.
      /// </summary>
      protected IField ElevationField
      {
         get { return m_elevationField; }
         set { m_elevationField = value; }
      }

      protected IField BoundaryConditionField
      {
         get { return m_boundaryConditionField; }
         set { m_boundaryConditionField = value; }
      }

      /// <summary>
      /// Returns the field bound to the InletLocation name in InitializeCatchBasinFields.
      /// </summary>
      protected IField ProfileTypeField
      {
         get { return m_profileTypeField; }
         set { m_profileTypeField = value; }
      }

      protected IField InletTypeField
      {
         get { return m_inletTypeField; }
         set { m_inletTypeField = value; }
      }

      protected IField MaximumCapacityField
      {
         get { return m_maxCapacityField; }
         set { m_maxCapacityField = value; }
      }

      protected IField PercentCaptureEfficiency
      {
         get { return m_percentCaptureEfficiency; }
         set { m_percentCaptureEfficiency = value; }
      }

      protected IField InletLibraryField
      {
         get { return m_inletLibraryField; }
         set { m_inletLibraryField = value; }
      }

      protected IField DiameterField
      {
         get { return m_diameterField; }
         set { m_diameterField = value; }
      }

      protected IField LengthField
      {
         get { return m_lengthField; }
         set { m_lengthField = value; }
      }

      protected IField WidthField
      {
         get { return m_widthField; }
         set { m_widthField = value; }
      }

      /// <summary>
      /// Outfall tailwater. Headwalls use TailwaterHeadwallField, which is bound with the headwall
      /// type id.
      /// </summary>
      protected IField TailwaterField
      {
         get { return m_tailwaterField; }
         set { m_tailwaterField = value; }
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
      /// Returns null unless a caller has set it, since no method here binds the bottom-node
      /// fields.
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

      /// <summary>
      /// Public from here on, so code outside the processor hierarchy can read or replace these
      /// bindings.
      /// </summary>
      public IField BottomLibraryDescriptionField
      {
         get { return m_BottomLibraryDescriptionField; }
         set { m_BottomLibraryDescriptionField = value; }
      }

      public IField ChainField
      {
         get { return m_ChainField; }
         set { m_ChainField = value; }
      }

      public IField ReferenceSurfaceField
      {
         get { return m_ReferenceSurfaceField; }
         set { m_ReferenceSurfaceField = value; }
      }

      public IField StationField
      {
         get { return m_StationField; }
         set { m_StationField = value; }
      }

      public IField InletSpreadSlope3Field
      {
         get { return m_InletSpreadSlope3Field; }
         set { m_InletSpreadSlope3Field = value; }
      }

      public IField InletSpreadWidth2Field
      {
         get { return m_InletSpreadWidth2Field; }
         set { m_InletSpreadWidth2Field = value; }
      }

      public IField InletSpreadWidth3Field
      {
         get { return m_InletSpreadWidth3Field; }
         set { m_InletSpreadWidth3Field = value; }
      }

      /// <summary>
      /// After InitializeFields this returns the manhole-type binding, because
      /// InitializeManholeFields runs after InitializeBaseNodeFields.
      /// </summary>
      public IField LocalPipeMatchingField
      {
         get
         {
            return m_localPipeMatchingField;
         }
         set { m_localPipeMatchingField = value; }
      }

      /// <summary>
      /// Bound with the gravity-node type id in the design alternative, using length units.
      /// </summary>
      public IField SumpDepthField
      {
         get
         {
            return m_sumpDepthField;
         }
         set { m_sumpDepthField = value; }
      }

      public IField DesignStructureElevationField
      {
         get
         {
            return m_designStructureElevationField;
         }
         set { m_designStructureElevationField = value; }
      }

      public IField DepthInSagField
      {
         get { return m_depthInSagField; }
         set { m_depthInSagField = value; }
      }

      public IField SpreadInSagField
      {
         get { return m_spreadInSagField; }
         set { m_spreadInSagField = value; }
      }

      public IField SpecifyLocalInletConstraintsField
      {
         get { return m_specifyLocalInletConstraintsField; }
         set { m_specifyLocalInletConstraintsField = value; }
      }

      /// <summary>
      /// Bound with the headloss-node type id in the headloss alternative, without units.
      /// </summary>
      public IField HeadlossType
      {
         get { return m_headlossType; }
         set { m_headlossType = value; }
      }

      public IField Hec22BenchMethod
      {
         get { return m_hec22BenchingMethod; }
         set { m_hec22BenchingMethod = value; }
      }

      /// <summary>
      /// StandardHeadloss and HeadlossCoefficient are separate backing fields even though they
      /// start with the same binding, so setting one leaves the other unchanged.
      /// </summary>
      public IField StandardHeadloss
      {
         get { return m_standardHeadloss; }
         set { m_standardHeadloss = value; }
      }

      public IField HeadlossDownstreamCoefficient
      {
         get { return m_headlossDownstream; }
         set { m_headlossDownstream = value; }
      }

      public IField HeadlossUpstreamCoefficient
      {
         get { return m_headlossUpstream; }
         set { m_headlossUpstream = value; }
      }

      public IField HeadlossCoefficient
      {
         get { return m_headlossCoefficient; }
         set { m_headlossCoefficient = value; }
      }

      public IField AdditionFlowField
      {
         get { return m_additionFlow; }
         set { m_additionFlow = value; }
      }

      /// <summary>
      /// Carries no SetUnits call, so its unit is whatever the field manager supplies.
      /// </summary>
      public IField ExternalTcField
      {
         get { return m_externalTc; }
         set { m_externalTc = value; }
      }

      public IField ExternalCAreaField
      {
         get { return m_externalCArea; }
         set { m_externalCArea = value; }
      }

      public IField KnownFlowField
      {
         get { return m_knownFlow; }
         set { m_knownFlow = value; }
      }

      /// <summary>
      /// Bound with the catch-basin type id in the physical alternative, without units.
      /// </summary>
      public IField OnGradeManningsN
      {
         get { return m_gradeManningsN; }
         set { m_gradeManningsN = value; }
      }

      /// <summary>
      /// The gutter properties have no setters. Only InitializeCatchBasinFields assigns their
      /// backing fields.
      /// </summary>
      public IField GutterDownstreamField
      {
         get { return m_gutterDownstreamField; }
      }

      public IField GutterUpstreamField
      {
         get { return m_gutterUpstreamField; }
      }

      public IField GutterGeometryField
      {
         get { return m_gutterGeometryField; }
      }

      public IField GutterLabelField
      {
         get { return m_gutterLabelField; }
      }

      /// <summary>
      /// Read-only. Bound in InitializeBaseNodeFields with the gravity-node type id and length
      /// units.
      /// </summary>
      public IField DesignLocalMatchlineOffsetField
      {
         get { return m_designLocalMatchlineOffset; }
      }

      /// <summary>
      /// Bound in InitializeManholeFields with the structure type id.
      /// </summary>
      public IField StructureType
      {
         get { return m_structureType; }
         set { m_structureType = value; }
      }

      /// <summary>
      /// Returns the dictionary captured in InitializeCatchBasinFields, or null before that method
      /// runs. With no setter, rerunning that method is the only way to replace it.
      /// </summary>
      public IDictionary GutterDownstreamNodeIds
      {
         get { return m_downstreamGutterIDs; }
      }
   }
}
