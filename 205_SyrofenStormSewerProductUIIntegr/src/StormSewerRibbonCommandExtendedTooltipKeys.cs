/*
 * Lists string keys named for the extended tooltips of storm sewer ribbon commands. Most values
 * equal their constant names. The headloss report keys are the exception: each drops the repeated
 * Report from its name. Lookups see the values, not the C# names, and because the fields are
 * consts they are compiled into each referencing assembly.
 */
namespace Syrofen.StormSewerProduct.UI.Integration
{
	/// <summary>
	/// Contains only const members, so the struct carries no instance data and only groups the
	/// keys.
	/// </summary>
	public struct StormSewerRibbonCommandExtendedTooltipKeys
	{
		/// <summary>
		/// The one-off and the always-on hydrology commands each have their own key. The two are
		/// distinct strings, and neither is a prefix of the other.
		/// </summary>
		public const string Compute_ComputeHydrologyExtTooltip = "Compute_ComputeHydrologyExtTooltip";
		public const string Compute_AlwaysComputeHydrologyExtTooltip = "Compute_AlwaysComputeHydrologyExtTooltip";
		public const string Tools_InflowControlCenterExtTooltip = "Tools_InflowControlCenterExtTooltip";
		public const string Tools_ElementPropertyInferencingExtTooltip = "Tools_ElementPropertyInferencingExtTooltip";
		public const string Tools_SanitaryLoadControlCenterExtTooltip = "Tools_SanitaryLoadControlCenterExtTooltip";
		public const string Tools_AssignTapsToLinksExtTooltip = "Tools_AssignTapsToLinksExtTooltip";
		/// <summary>
		/// The 2D keys end in Tooltip rather than ExtTooltip, so a key built from a stem plus
		/// ExtTooltip would not produce them. Use the constants directly.
		/// </summary>
		public const string Tools_2DModelingTooltip = "Tools_2DModelingTooltip";
		public const string Tools_2DMeshOptionsTooltip = "Tools_2DMeshOptionsTooltip";
		public const string Tools_2DBreaklinesTooltip = "Tools_2DBreaklinesTooltip";
		public const string Tools_2DLink1D2DConnectionsTooltip = "Tools_2DLink1D2DConnectionsTooltip";
		public const string Tools_2DMeshRoughnessZonesTooltip = "Tools_2DMeshRoughnessZonesTooltip";
		public const string Tools_View2DMeshDepthResultsTooltip = "Tools_View2DMeshDepthResultsTooltip";
		public const string Tools_2DColorCodingOptionsTooltip = "Tools_2DColorCodingOptionsTooltip";
		/// <summary>
		/// SCADAConnectSewerExtTooltip has no area prefix, while the Tools_ keys above carry one.
		/// Names here do not follow a single pattern.
		/// </summary>
		public const string SCADAConnectSewerExtTooltip = "SCADAConnectSewerExtTooltip";
		public const string ToolsHydraulicReviewerExtTooltip = "ToolsHydraulicReviewerExtTooltip";
		public const string ToolsPondMakerExtTooltip = "ToolsPondMakerExtTooltip";
		public const string HomeLayoutExtTooltip = "HomeLayoutExtTooltip";
		public const string Components_DesignConstraintsExtTooltip = "Components_DesignConstraintsExtTooltip";
		public const string Components_StormDataExtTooltip = "Components_StormDataExtTooltip";
		public const string Components_GlobalStormDataExtTooltip = "Components_GlobalStormDataExtTooltip";
		public const string Components_RTKTablesExtTooltip = "Components_RTKTablesExtTooltip";
		public const string Components_ControlsExtTooltip = "Components_ControlsExtTooltip";
		public const string Componetns_DUHExtTooltip = "Componetns_DUHExtTooltip";
		public const string Components_PumpDefinitionsExtTooltip = "Components_PumpDefinitionsExtTooltip";
		public const string Components_ExtremeFlowSetupExtTooltip = "Components_ExtremeFlowSetupExtTooltip";
		public const string Components_COSExtTooltip = "Components_COSExtTooltip";
		public const string Components_ExtremeFlowsExtTooltip = "Components_ExtremeFlowsExtTooltip";
		public const string Components_ConduitControlStructuresExtTooltip = "Components_ConduitControlStructuresExtTooltip";
		public const string Components_FlowHeadlosCurvesExtTooltip = "Components_FlowHeadlosCurvesExtTooltip";
		public const string Components_UnitSanitaryLoadsExtTooltip = "Components_UnitSanitaryLoadsExtTooltip";
		public const string Components_PatternsExtTooltip = "Components_PatternsExtTooltip";
		public const string Components_PatternSetupExtTooltip = "Components_PatternSetupExtTooltip";
		public const string Components_ConduitCatalogExtTooltip = "Components_ConduitCatalogExtTooltip";
		public const string Components_InletCatalogExtTooltip = "Components_InletCatalogExtTooltip";
		public const string Components_GutterCatalogExtTooltip = "Components_GutterCatalogExtTooltip";
		public const string Components_CulvertCatalogExtTooltip = "Components_CulvertCatalogExtTooltip";
		public const string Components_SWMMRTKUnitHydrographsExtTooltip = "Components_SWMMRTKUnitHydrographsExtTooltip";
		public const string Components_LIDControlsExtTooltip = "Components_LIDControlsExtTooltip";
		public const string Components_SCADASignalsExtTooltip = "Components_SCADASignalsExtTooltip";
		public const string Components_MinorLossExtTooltip = "Components_MinorLossExtTooltip";
		public const string Components_WeirDepthExtTooltip = "Components_WeirDepthExtTooltip";
		public const string Components_WeirSubmergenceExtTooltip = "Components_WeirSubmergenceExtTooltip";
		public const string Components_VortextValvesExtTooltip = "Components_VortextValvesExtTooltip";
		/// <summary>
		/// These keys keep the SWMM_ prefix, but the matching button values in
		/// StormSewerRibbonButtonNames drop it; for example, Climatology pairs in name with
		/// SWMM_ClimatologyExtTooltip. Neither set of keys can be derived from the other.
		/// </summary>
		public const string SWMM_ClimatologyExtTooltip = "SWMM_ClimatologyExtTooltip";
		public const string SWMM_SnowpackExtTooltip = "SWMM_SnowpackExtTooltip";
		public const string SWMM_AquifersExtTooltip = "SWMM_AquifersExtTooltip";
		public const string SWMM_ControlsSetsExtTooltip = "SWMM_ControlsSetsExtTooltip";
		public const string SWMM_PollutantsExtTooltip = "SWMM_PollutantsExtTooltip";
		public const string SWMM_PollutographsExtTooltip = "SWMM_PollutographsExtTooltip";
		public const string SWMM_LandUsesExtTooltip = "SWMM_LandUsesExtTooltip";
		/// <summary>
		/// This key keeps the Manage_UpdateConduitDescriptions stem, although the button key of
		/// that name is looked up as ComponentsLibraryUpdater.
		/// </summary>
		public const string Manage_UpdateConduitDescriptionsExtTooltip = "Manage_UpdateConduitDescriptionsExtTooltip";
		public const string Layout_OtherStormExtTooltip = "Layout_OtherStormExtTooltip";
		public const string Layout_OtherPressureExtTooltip = "Layout_OtherPressureExtTooltip";
		public const string Select_SBEOtherStormExtTooltip = "Select_SBEOtherStormExtTooltip";
		public const string Select_SBAOtherStormExtTooltip = "Select_SBAOtherStormExtTooltip";
		public const string Select_SBEOtherPressureExtTooltip = "Select_SBEOtherPressureExtTooltip";
		public const string Select_SBAOtherPressureExtTooltip = "Select_SBAOtherPressureExtTooltip";
		public const string Report_DOTReportExtTooltip = "Report_DOTReportExtTooltip";
		public const string Report_CombinedPipeNodeTableExtTooltip = "Report_CombinedPipeNodeTableExtTooltip";
		public const string Report_NetworkElementsTableExtTooltip = "Report_NetworkElementsTableExtTooltip";
		public const string Report_Hec22TableAReportExtTooltip = "Report_Hec22TableAReportExtTooltip";
		public const string Report_Hec22ExtTooltip = "Report_Hec22ExtTooltip";
		public const string Report_AASHTOExtTooltip = "Report_AASHTOExtTooltip";
		/// <summary>
		/// From here to Report_ReportHeadlossAASHTOSummaryExtTooltip, each value drops the repeated
		/// Report. For example, Report_ReportHeadlossHec22DetailedExtTooltip is looked up as
		/// Report_HeadlossHec22DetailedExtTooltip.
		/// </summary>
		public const string Report_ReportHeadlossHec22DetailedExtTooltip = "Report_HeadlossHec22DetailedExtTooltip";
		public const string Report_ReportHeadlossHec22SummaryExtTooltip = "Report_HeadlossHec22SummaryExtTooltip";
		public const string Report_ReportHeadlossHec22ThirdEditionDetailedExtTooltip = "Report_HeadlossHec22ThirdEditionDetailedExtTooltip";
		public const string Report_ReportHeadlossHec22ThirdEditionSummaryExtTooltip = "Report_HeadlossHec22ThirdEditionSummaryExtTooltip";
		public const string Report_ReportHeadlossAASHTODetailedExtTooltip = "Report_HeadlossAASHTODetailedExtTooltip";
		public const string Report_ReportHeadlossAASHTOSummaryExtTooltip = "Report_HeadlossAASHTOSummaryExtTooltip";
		/// <summary>
		/// ComponentsStorageChambersExtTooltip has no underscore after its area word, unlike most
		/// Components_ keys, and its value matches that form exactly.
		/// </summary>
		public const string ComponentsStorageChambersExtTooltip = "ComponentsStorageChambersExtTooltip";
		public const string Analysis_LoadCenterExtTooltip = "Analysis_LoadCenterExtTooltip";
		public const string Tools_MoreExtTooltip = "Tools_MoreExtTooltip";
		public const string Tools_AlwaysValidateDesignStandardsExtTooltip = "Tools_AlwaysValidateDesignStandardsExtTooltip";
		public const string Analysis_CatalogsExtTooltip = "Analysis_CatalogsExtTooltip";
		public const string Analysis_EnergyCostExtTooltip = "Analysis_EnergyCostExtTooltip";
		public const string Analysis_RunoffExtTooltip = "Analysis_RunoffExtTooltip";
		public const string Analysis_OperationalExtTooltip = "Analysis_OperationalExtTooltip";
		public const string Components_OutletStructuresExtTooltip = "Components_OutletStructuresExtTooltip";
		public const string Analysis_StormwaterControlsExtTooltip = "Analysis_StormwaterControlsExtTooltip";
		public const string Analysis_SWMMExtensionsExtTooltip = "Analysis_SWMMExtensionsExtTooltip";
		/// <summary>
		/// AnalysisToolsExtTooltip, like the button key AnalysisTools, has no underscore, whereas
		/// the neighbouring Analysis_ keys use one.
		/// </summary>
		public const string AnalysisToolsExtTooltip = "AnalysisToolsExtTooltip";
		public const string Analysis_LoadingExtTooltip = "Analysis_LoadingExtTooltip";
		public const string Analysis_ExtremeFlowsExtTooltip = "Analysis_ExtremeFlowsExtTooltip";
		public const string Analysis_StormDataExtTooltip = "Analysis_StormDataExtTooltip";
		public const string Analysis_LossesExtTooltip = "Analysis_LossesExtTooltip";
		public const string SCADAFlexTableExtTooltip = "SCADAFlexTableExtTooltip";
		public const string File_ExportSWMM5ExtTooltip = "File_ExportSWMM5ExtTooltip";
		public const string File_ExportLandXMLExtTooltip = "File_ExportLandXMLExtTooltip";
		/// <summary>
		/// The value writes ToolTip with a capital T, unlike its neighbours, so an exact
		/// case-sensitive match needs that casing.
		/// </summary>
		public const string File_ExportInRoadsExtToolTip = "File_ExportInRoadsExtToolTip";
		public const string File_ExportFenleLixExtTooltip = "File_ExportFenleLixExtTooltip";
		/// <summary>
		/// These two keys join the stem to ExtTooltip with an underscore, unlike most keys here,
		/// and the values keep that underscore.
		/// </summary>
		public const string PaletteLayout_ExtTooltip = "PaletteLayout_ExtTooltip";
		public const string AnalysisCriticalStorm_ExtTooltip = "AnalysisCriticalStorm_ExtTooltip";
	}
}
