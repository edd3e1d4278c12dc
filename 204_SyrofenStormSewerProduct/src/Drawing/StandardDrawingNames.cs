/*
 * Three groups of string constants: field names of the storm-sewer schema, record names that those
 * fields belong to, and drawing tool keys. Being const, each value is fixed at compile time and
 * can serve as a switch case label. Field and record identifiers only loosely follow their values,
 * so a lookup must use the value exactly as written. The same identifier, InternalGeometry,
 * appears with different values in two classes, so always qualify it with its class.
 */
namespace Syrofen.StormSewerProduct.Drawing
{
    // The field names and alternative (record) names of 139's storm-sewer schema that the layout
    // controller, their only caller, reads, and the keys of the drawing tools (141's tool names,
    // which the parent form switches on).

    /// <summary>
    /// Field names of the storm-sewer schema.
    /// </summary>
    internal static class StandardFieldName
    {
        /// <summary>
        /// Result fields are spelled as the record name, an underscore, then the quantity. This one
        /// pairs with StandardDomainRecordName.BoundingDepthResults, and the velocity field below
        /// pairs with StorageNodeResults.
        /// </summary>
        public const string BoundingDepthResultsDepthOut = "BoundingDepthResults_DepthOut";
        public const string CatchmentHydrologicOutflowNode = "Hydrologic_OutflowNode";
        /// <summary>
        /// The value names the catalog pipe type's catalog pipe ID, not a conduit field, so
        /// searching the schema for the identifier's wording will not find it.
        /// </summary>
        public const string ConduitPhysicalCatalogID = "CatalogPipeType_CatalogPipeID";
        public const string ConduitPhysicalConduitShape = "ConduitShape";
        public const string ConduitPhysicalConduitShapeLabel = "Physical_ConduitShapeLabel";
        public const string ConduitPhysicalConduitType = "ConduitType";
        public const string ConduitPhysicalHasConduitShapeLabelChanged = "Physical_HasConduitShapeLabelChanged";
        public const string ConduitPhysicalUseLocalConduitShapeLabel = "Physical_UseLocalConduitShapeLabel";
        public const string ControlCategoryBasedControlAction = "IdahoControl_ControlAction";
        /// <summary>
        /// The value is the StandardDomainRecordName.GeometryHasActive record name with "IsActive"
        /// appended. The topology fields below use a different "HMITopology" prefix, not their
        /// record's name.
        /// </summary>
        public const string GeometryHasActiveGeometry = "HMIActiveTopologyIsActive";
        public const string GeometryTopologyDownstreamLinkID = "HMITopologyDownstreamLinkID";
        public const string GeometryTopologyReferenceNodeLinkID = "HMITopologyReferenceNodeLinkID";
        public const string GeometryTopologyStartNodeID = "HMITopologyStartNodeID";
        public const string GeometryTopologyStopNodeID = "HMITopologyStopNodeID";
        public const string GutterPhysicalCatalogID = "CatalogGutterType_CatalogGutterID";
        public const string GutterPhysicalGutterType = "GutterLinkGutterType";
        public const string GutterPhysicalHasGutterCatalogChanged = "Physical_HasGutterCatalogChanged";
        /// <summary>
        /// The value differs from StandardDomainRecordName.InternalGeometry ("HmiDataSetGeometry"),
        /// although both constants have the same identifier.
        /// </summary>
        public const string InternalGeometry = "HMIGeometry";
        public const string InternalIsLocal = "IsLocal";
        public const string LandaVioion = "LandaVioion";
        public const string LinkPumpStation = "Physical_PumpStation";
        /// <summary>
        /// The identifier says IDCSetID, but the value ends in "IdahoControlSetID". Match on the
        /// value.
        /// </summary>
        public const string OperationalSetSelectionInformationIDCSetID = "Operational_IdahoControlSetID";
        public const string OutfallBoundaryConditionRouteToCatchmentID = "BoundaryCondition_RouteToCatchmentID";
        /// <summary>
        /// This has no record prefix, unlike the route-to-catchment field after it, which is
        /// prefixed "BoundaryCondition_".
        /// </summary>
        public const string OutfallBoundaryConditionType = "BoundaryConditionType";
        public const string OutfallBoundaryElementTypeElementID = "BoundaryElementType_ElementID";
        public const string OutletConnectionPhysicalUpstreamPondID = "Physical_UpstreamPondID";
        public const string PhysicalHasStartControlStructure = "Physical_HasStartControlStructure";
        public const string PhysicalHasStopControlStructure = "Physical_HasStopControlStructure";
        public const string PhysicalLinkHasCheckValve = "Physical_HasCheckValve";
        public const string PhysicalLinkHasFlapGate = "Physical_HasFlapGate";
        public const string PhysicalLinkIsDiversionLink = "Physical_IsDivertedLink";
        public const string ScadaTargetElement = "Scada_TargetElement";
        public const string SimpleActionElement = "SimpleActionType_Element";
        public const string StorageNodeResultsVelocity2DMagnitudeMax = "StorageNodeResults_Velocity2DMagnitudeMax";
        public const string VariableSpeedPumpBatteryPhysicalControlNode = "Physical_VspbControlNode";
    }

    /// <summary>
    /// Alternative (record) and result record names of the storm-sewer schema.
    /// </summary>
    internal static class StandardDomainRecordName
    {
        public const string BoundingDepthResults = "BoundingDepthResults";
        /// <summary>
        /// ConduitPhysical, GutterPhysical and LinkPhysical all hold "Physical". A map keyed by
        /// these values alone holds one entry for all three, so the string by itself does not say
        /// which element's physical record it is.
        /// </summary>
        public const string ConduitPhysical = "Physical";
        /// <summary>
        /// "HMI" is upper case here but "Hmi" in InternalGeometry below. C# string equality and
        /// switch compare ordinally, so each casing must be kept exactly as written.
        /// </summary>
        public const string GeometryHasActive = "HMIActiveTopology";
        public const string GeometryTopology = "HMIDataSetTopology";
        public const string GutterPhysical = "Physical";
        public const string InternalGeometry = "HmiDataSetGeometry";
        public const string LinkPhysical = "Physical";
        public const string StorageNodeResults = "StorageNodeResults";
    }

    /// <summary>
    /// Keys of the drawing tools: each is the tool's name.
    /// </summary>
    internal static class StandardDrawingToolCursorKey
    {
        /// <summary>
        /// Each key's value equals its identifier, so renaming a constant without changing its
        /// string leaves the two out of step. Keys starting with Palette are placing tools (plus
        /// PaletteSelect); keys starting with View come after them.
        /// </summary>
        public const string PaletteAirValve = "PaletteAirValve";
        public const string PaletteCatchBasin = "PaletteCatchBasin";
        public const string PaletteCatchment = "PaletteCatchment";
        public const string PaletteChannel = "PaletteChannel";
        public const string PaletteConduit = "PaletteConduit";
        public const string PaletteCrossSectionNode = "PaletteCrossSectionNode";
        public const string PaletteGutter = "PaletteGutter";
        public const string PaletteHeadwall = "PaletteHeadwall";
        public const string PaletteJunctionChamber = "PaletteJunctionChamber";
        public const string PaletteLID = "PaletteLID";
        public const string PaletteLateralLink = "PaletteLateralLink";
        public const string PaletteManhole = "PaletteManhole";
        /// <summary>
        /// These three NonDomainElements keys are for border, line and text tools, which name no
        /// network element, unlike the other palette keys.
        /// </summary>
        public const string PaletteNonDomainElementsBorder = "PaletteNonDomainElementsBorder";
        public const string PaletteNonDomainElementsLine = "PaletteNonDomainElementsLine";
        public const string PaletteNonDomainElementsText = "PaletteNonDomainElementsText";
        public const string PaletteOutfall = "PaletteOutfall";
        public const string PalettePond = "PalettePond";
        public const string PalettePondOutletStructure = "PalettePondOutletStructure";
        public const string PalettePressureJunction = "PalettePressureJunction";
        public const string PalettePressurePipe = "PalettePressurePipe";
        public const string PalettePropertyConnection = "PalettePropertyConnection";
        public const string PalettePump = "PalettePump";
        public const string PalettePumpStation = "PalettePumpStation";
        public const string PaletteScadaElement = "PaletteScadaElement";
        public const string PaletteSelect = "PaletteSelect";
        public const string PaletteTapNode = "PaletteTapNode";
        public const string PaletteVariableSpeedPumpBattery = "PaletteVariableSpeedPumpBattery";
        public const string PaletteWetWell = "PaletteWetWell";
        /// <summary>
        /// The View keys pan and zoom the drawing rather than place anything. They are kept last
        /// and grouped apart from the palette keys.
        /// </summary>
        public const string ViewPan = "ViewPan";
        public const string ViewZoomIn = "ViewZoomIn";
        public const string ViewZoomOut = "ViewZoomOut";
        public const string ViewZoomRealtime = "ViewZoomRealtime";
        public const string ViewZoomWindow = "ViewZoomWindow";
    }
}
