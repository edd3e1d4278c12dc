/*
 * Collects the string keys that identify storm sewer ribbon commands, arranged in regions by
 * ribbon area such as reports, tools, SWMM extensions and the backstage. The import backstage
 * model passes the backstage import keys to RibbonUICommandFactory.GetUICommand, so a value here
 * must equal the name under which the factory holds the command. Many values differ from their
 * constant names, and any lookup compares the value, not the C# name. As const fields, the values
 * are compiled into referencing assemblies, so changing one means rebuilding them.
 */
namespace Syrofen.StormSewerProduct.UI.Integration
{
	/// <summary>
	/// Contains only const members, so the struct holds no instance state and works only as a
	/// container for the keys.
	/// </summary>
	public struct StormSewerRibbonButtonNames
	{
		#region Application Ribbon Buttons
		public const string AnalysisStatistics = "AnalysisStatistics";
		public const string AnalysisAlwaysComputeHydrology = "AnalysisAlwaysComputeHydrology";
		public const string AnalysisAlwaysValidateDesignStandards = "AnalysisAlwaysValidateDesignStandards";
		public const string ToolsSanitaryInflowControlCenter = "ToolsSanitaryInflowControlCenter";
		public const string ToolsInterpolation = "ToolsInterpolation";
		public const string ToolsSanitaryLoadControlCenter = "ToolsSanitaryLoadControlCenter";
		public const string ToolsAssignTapsToLinks = "ToolsAssignTapsToLinks";
		public const string SCADAConnectSewer = "SCADAConnectSewer";
		public const string ToolsHydraulicReviewer = "ToolsHydraulicReviewer";
		public const string ToolsPondMaker = "ToolsPondMaker";
		public const string Analysis_Compute = "Analysis_Compute";
		public const string DefaultDesignConstraints = "DefaultDesignConstraints";
		public const string AnalysisCumulativeRainfallCurves = "AnalysisCumulativeRainfallCurves";
		public const string AnalysisHydrologySystemRainfall = "AnalysisHydrologySystemRainfall";
		public const string AnalysisRTKTables = "AnalysisRTKTables";
		public const string ComponentsLogicalControls = "ComponentsLogicalControls";
		public const string AnalysisUnitHydrograph = "AnalysisUnitHydrograph";
		public const string ComponentsPumpDefinitions = "ComponentsPumpDefinitions";
		public const string ExtremeFlowSetups = "ExtremeFlowSetups";
		/// <summary>
		/// Its lookup string is CompositeOutletStructureEditorFormModel, not the constant's name. A
		/// search by the name ComponentsCompositeOutletStructures would not find it.
		/// </summary>
		public const string ComponentsCompositeOutletStructures = "CompositeOutletStructureEditorFormModel";
		public const string ComponentsExtremeFlowFactor = "ComponentsExtremeFlowFactor";
		public const string ComponentsConduitControlStructures = "ComponentsConduitControlStructures";
		public const string FlowHeadlossCurves = "FlowHeadlossCurves";
		/// <summary>
		/// These two values are all lower case, unlike their neighbours, so an exact match must use
		/// that casing.
		/// </summary>
		public const string AnalysisUnitSanitaryLoad = "analysisunitsanitaryload";
		public const string AnalysisUnitSanitaryLoad_Short = "analysisunitsanitaryload_short";
		public const string AnalysisPatterns = "AnalysisPatterns";
		public const string ComponentsPatternSetups = "ComponentsPatternSetups";

		/// <summary>
		/// Each plain key and its Short partner are separate strings. Passing one where the other
		/// is expected resolves a different entry.
		/// </summary>
		public const string AnalysisPipeCatalog = "AnalysisPipeCatalog";
		public const string AnalysisPipeCatalogShort = "AnalysisPipeCatalogShort";
		
		public const string ComponentsInlets = "ComponentsInlets";
		public const string ComponentsInletsShort = "ComponentsInletsShort";
		
		public const string ComponentsGutterCatalog = "ComponentsGutterCatalog";
		public const string ComponentsGutterCatalogShort = "ComponentsGutterCatalogShort";

		/// <summary>
		/// This key has no plain partner of the same stem. The full culvert key is
		/// ComponentsCulvertInletCoefficients, whose value is Catalog_CulvertCatalog.
		/// </summary>
		public const string ComponentsCulvertCatalogShort = "ComponentsCulvertCatalogShort";

		public const string ComponentsCulvertInletCoefficients = "Catalog_CulvertCatalog";
		public const string AnalysisSWMMRTKUnitHydrograph = "AnalysisSWMMRTKUnitHydrograph";
		public const string ComponentsStorageChambers = "ComponentsStorageChambers";
		public const string LIDControls = "LIDControls";
		public const string ComponentsSCADASignal = "ComponentsSCADASignal";
		public const string ComponentsMinorLoss = "ComponentsMinorLoss";
		public const string ComponentsWeirDepthCoefficient = "ComponentsWeirDepthCoefficient";
		public const string ComponentsWeirSubmergence = "ComponentsWeirSubmergence";
		public const string ComponentsVortexValves = "ComponentsVortexValves";
		#endregion
		
		#region SWMM Extensions
		/// <summary>
		/// SWMMExtensionsGroup1 is named like a group but sits among the button keys. The other
		/// values in this region drop the SWMM_ prefix; for example, SWMM_Snopack is looked up as
		/// buttonTextSnowPack and SWMM_LandUses as AnalysisLandUse.
		/// </summary>
		public const string SWMMExtensionsGroup1 = "SWMMExtensionsGroup1";
		public const string SWMM_Climatology = "Climatology";
		public const string SWMM_Snopack = "buttonTextSnowPack";
		public const string SWMM_Aquifers = "AnalysisAquifers";
		public const string SWMM_ControlSets = "AnalysisControlSets";
		public const string SWMM_Pollutants = "AnalysisPollutants";
		public const string SWMM_Pollutographs = "AnalysisPollutographs";
		public const string SWMM_LandUses = "AnalysisLandUse";
		#endregion

		public const string Report_ViewFlexTables = "Report_ViewFlexTables";

		#region Manage Tab
		/// <summary>
		/// Looked up as ComponentsLibraryUpdater. The related Manage_UpdateConduitDescriptionsShort
		/// further down uses its own name as its value.
		/// </summary>
		public const string Manage_UpdateConduitDescriptions = "ComponentsLibraryUpdater";
		#endregion

		#region Other Storm Sewer
		/// <summary>
		/// The Layout_ keys for the other storm and other pressure elements are separate from the
		/// Home_Layout_ keys of the Home contextual region, even where the element kinds match.
		/// </summary>
		public const string Layout_OtherStorm = "Layout_OtherStorm";
		public const string Layout_OtherStormLinks = "Layout_OtherStormLinks";
		public const string Layout_OtherStormNodes = "Layout_OtherStormNodes";
		public const string Layout_OtherStormRunoffPond = "Layout_OtherStormRunoffPond";
		public const string Layout_OtherPressureLinks = "Layout_OtherPressureLinks";
		public const string Analysis_FlexTables_OtherPressure = "Analysis_FlexTables_OtherPressure";
		public const string Home_FlexTables_OtherStorm = "Home_FlexTables_OtherStorm";
		public const string Home_FlexTables_OtherPressure = "Home_FlexTables_OtherPressure";
		public const string Layout_OtherPressure = "Layout_OtherPressure";

		public const string Select_SBEOtherPressure = "Select_SBEOtherPressure";
		public const string Select_SBAOtherPressure = "Select_SBAOtherPressure";

		public const string Select_SBEOtherStorm = "Select_SBEOtherStorm";
		public const string Select_SBAOtherStorm = "Select_SBAOtherStorm";


		#endregion

		#region Report
		/// <summary>
		/// In this region most values drop the Report_ prefix; for example, Report_DOTReport is
		/// looked up as DOTReport. Report_Hec22 and Report_AASHTO keep it. The table keys declared
		/// later, such as Report_ConduitTable, also keep the prefix.
		/// </summary>
		public const string Report_DOTReport = "DOTReport";
		public const string Report_CombinedPipeNodeTable = "CombinedPipeNodeTable";
		public const string Report_NetworkElementsTable = "NetworkElementsTable";
		public const string Report_Hec22TableAReport = "Hec22TableAReport";
		public const string Report_Hec22 = "Report_Hec22";
		public const string Report_AASHTO = "Report_AASHTO";
		public const string Report_ReportHeadlossHec22Detailed = "ReportHeadlossHec22Detailed";
		public const string Report_ReportHeadlossHec22Summary = "ReportHeadlossHec22Summary";
		public const string Report_ReportHeadlossHec22ThirdEditionDetailed = "ReportHeadlossHec22ThirdEditionDetailed";
		public const string Report_ReportHeadlossHec22ThirdEditionSummary = "ReportHeadlossHec22ThirdEditionSummary";
		public const string Report_ReportHeadlossAASHTODetailed = "ReportHeadlossAASHTODetailed";
		public const string Report_ReportHeadlossAASHTOSummary = "ReportHeadlossAASHTOSummary";

		#endregion

		#region Layout Contextual Commands
		/// <summary>
		/// These three distinct keys share the PalettePondOutletStructureShort stem. The SBA and
		/// SBE prefixes make them unequal strings.
		/// </summary>
		public const string PalettePondOutletStructureShort = "PalettePondOutletStructureShort";

		public const string SBAPalettePondOutletStructureShort = "SBAPalettePondOutletStructureShort";

		public const string SBEPalettePondOutletStructureShort = "SBEPalettePondOutletStructureShort";
		#endregion

		#region Calc
		public const string Analysis_LoadCenter = "Analysis_LoadCenter";
		#endregion

		#region Tools
		public const string ToolsMore = "ToolsMore";
		/// <summary>
		/// Each 2D value equals its name. The tooltip keys with the same stem in
		/// StormSewerRibbonCommandExtendedTooltipKeys add a Tooltip suffix and are separate
		/// strings.
		/// </summary>
		public const string Tools_2DModeling = "Tools_2DModeling";
		public const string Tools_2DMeshOptions = "Tools_2DMeshOptions";
		public const string Tools_2DMeshRoughnessZones = "Tools_2DMeshRoughnessZones";
		public const string Tools_2DBreaklines = "Tools_2DBreaklines";
		public const string Tools_2DLink1D2DConnections = "Tools_2DLink1D2DConnections";
		public const string Tools_View2DMeshDepthResults = "Tools_View2DMeshDepthResults";
		public const string Tools_2DColorCodingOptions = "Tools_2DColorCodingOptions";
		#endregion

		public const string Analysis_Catalogs = "Analysis_Catalogs";
		public const string AnalysisEnergyCosts = "AnalysisEnergyCosts";
		public const string Manage_UpdateConduitDescriptionsShort = "Manage_UpdateConduitDescriptionsShort";
		public const string Analysis_Runoff = "Analysis_Runoff";
		public const string Analysis_Operational = "Analysis_Operational";
		public const string ComponentsCompositeOutletStructures_Catalog = "ComponentsCompositeOutletStructures_Catalog";
		public const string Analysis_StormwaterControls = "Analysis_StormwaterControls";
		public const string Analysis_SWMMExtensions = "Analysis_SWMMExtensions";
		public const string AnalysisTools = "AnalysisTools";
		public const string Analysis_Loading = "Analysis_Loading";
		public const string Analysis_ExtremeFlows = "Analysis_ExtremeFlows";
		public const string Analysis_StormData = "Analysis_StormData";
		public const string Analysis_Losses = "Analysis_Losses";
		#region Home Contextual Commands
		public const string Home_Layout_OtherPressureLinks = "Home_Layout_OtherPressureLinks";
		public const string Home_Layout_OtherPressureNodes = "Home_Layout_OtherPressureNodes";
		public const string Home_Layout_OtherPressurePolygons = "Home_Layout_OtherPressurePolygons";
		public const string Home_Layout_OtherStormLinks = "Home_Layout_OtherStormLinks";
		public const string Home_Layout_OtherStormNodes = "Home_Layout_OtherStormNodes";
		public const string Home_Layout_OtherStormPolygons = "Home_Layout_OtherStormPolygons";
		#endregion

		#region Backstage
		/// <summary>
		/// The two SWMM values differ by more than the Export or Import word: export is
		/// FileExportSwmm and import is FileImportSwmm5. Neither value can be built from the other.
		/// </summary>
		public const string FileExportSWMM5 = "FileExportSwmm";
		public const string FileExportLandXML = "FileExportLandXML";
		public const string FileExportInRoads = "FileExportInRoads";
		public const string FileExportFenleLix = "FileExportFenleLix";
		/// <summary>
		/// StormSewerImportRibbonBackstageUserControlModel resolves seven of these import keys;
		/// FileImportSewerGEMSDatabase is not among them.
		/// </summary>
		public const string FileImportInRoads = "FileImportInRoads";
		public const string FileImportBentleyWasteWater = "FileImportBentleyWasteWater";
		public const string FileImportDatabase = "FileImportDatabase";
		public const string FileImportSewerGEMSDatabase = "FileImportSewerGEMSDatabase";
		public const string FileImportFenleLix = "FileImportFenleLix";
		public const string FileImportMXDrainage = "FileImportMXDrainage";
		public const string FileImportLandXML = "FileImportLandXML";
		/// <summary>
		/// ImportSWMM5Command asks the factory for FileImportSwmm5, with lower-case wmm, so a
		/// command registered under a differently cased name would not match in an exact
		/// comparison.
		/// </summary>
		public const string FileImportSWMM5 = "FileImportSwmm5";
		#endregion

		public const string Home_CommonComponents_Loading = "Home_CommonComponents_Loading";
		/// <summary>
		/// DefaultDesignConstraintsShort is a distinct key from DefaultDesignConstraints, which is
		/// declared earlier among the application ribbon buttons.
		/// </summary>
		public const string DefaultDesignConstraintsShort = "DefaultDesignConstraintsShort";
		public const string Report_ConduitTable = "Report_ConduitTable";
		public const string Report_ManholeTable = "Report_ManholeTable";
		public const string Report_CatchmentTable = "Report_CatchmentTable";
		public const string Report_CatchBasinTable = "Report_CatchBasinTable";
		public const string Report_PressurePipeTable = "Report_PressurePipeTable";
		public const string Components_StormData = "Components_StormData";
		public const string AnalysisPatternsSplit = "AnalysisPatternsSplit";
		public const string ScadaElementTable = "ScadaElementTable";
		public const string LayoutGroup_Layout = "LayoutGroup_Layout";
		/// <summary>
		/// The value, Analysis_CriticalStorm, has an underscore that the constant name lacks.
		/// </summary>
		public const string AnalysisCriticalStorm = "Analysis_CriticalStorm";
	}
}
