/*
 * Gathers the string identifiers of actions in one place, as const members of a struct that never
 * needs an instance. Every value is spelled exactly like its member name, and no two members share
 * a value. Consts are compiled into every assembly that uses them, so changing a value takes
 * effect elsewhere only after those assemblies are rebuilt.
 */
namespace Syrofen.StormSewerProduct.Support.Actions
{
	public struct StandardActionName
	{
		/// <summary>
		/// The string is the identifier, not the member name: renaming a member keeps lookups
		/// working, but editing its text gives a different action name.
		/// </summary>
		public const string OpenRTKTablesEditorAction = "OpenRTKTablesEditorAction";
		public const string DWContinuitySummaryAction = "DWContinuitySummaryAction";
		/// <summary>
		/// The compute identifiers are spread through the list: DW, SWMM, GVF pressure, active
		/// scenario, GVF, and gutter non-prismatic compute.
		/// </summary>
		public const string DWComputeAction = "DWComputeAction";
		public const string SWMMComputeAction = "SWMMComputeAction";
		public const string OpenRTKUnitHydrographAction = "OpenRTKUnitHydrographAction";
		public const string OpenClimatologyAlternativeAction = "OpenClimatologyAlternativeAction";
		public const string GVFPressureUpdateActiveTimeStepAction = "GVFPressureUpdateActiveTimeStepAction";
		public const string GVFPressureComputeAction = "GVFPressureComputeAction";
		/// <summary>
		/// These three end in EQT rather than Action, so code that matches on an Action suffix
		/// would not find them.
		/// </summary>
		public const string CulvertEQT = "CulvertEQT";
		public const string OvertoppingWeirEQT = "OvertoppingWeirEQT";
		public const string OutletStructureEQT = "OutletStructureEQT";
		public const string DownstreamFromNodeAction = "DownstreamFromNodeAction";
		public const string UpstreamFromNodeAction = "UpstreamFromNodeAction";
		/// <summary>
		/// Like the EQT names above, this one and the next two have no Action suffix.
		/// </summary>
		public const string OpenConvexCalculationSummary = "OpenConvexCalculationSummary";
		public const string LoadUserNotifications = "LoadUserNotifications";
		public const string OpenConduitPressurePipeInventory = "OpenConduitPressurePipeInventory";
		public const string OpenAquiferAction = "OpenAquiferAction";
		public const string OpenControlSetsAction = "OpenControlSetsAction";
		public const string OpenLandUseAction = "OpenLandUseAction";
		public const string OpenSnowPackAction = "OpenSnowPackAction";
		public const string ComputeActiveScenarioAction = "ComputeActiveScenarioAction";
		public const string OpenActiveEngineCalculationSummaryAction = "OpenActiveEngineCalculationSummaryAction";
		public const string OpenLoadBuilderAction = "OpenLoadBuilderAction";
		public const string OpenSWMMCalculationSummaryAction = "OpenSWMMCalculationSummaryAction";
		/// <summary>
		/// Import and export identifiers appear in pairs here and at the InRoads entries, while the
		/// other import identifiers further down have no export counterpart.
		/// </summary>
		public const string ImportSwmm5Action = "ImportSwmm5Action";
		public const string ExportSwmm5Action = "ExportSwmm5Action";
		public const string OpenStormSewerProjectInventoryReportAction = "OpenStormSewerProjectInventoryReportAction";
		public const string OpenHydraulicReviewerAction = "OpenHydraulicReviewerAction";
		public const string ValidateAction = "ValidateAction";
		public const string ImportInRoadsAction = "ImportInRoadsAction";
		public const string ExportInRoadsAction = "ExportInRoadsAction";
		public const string OpenThiessenPolygonAction = "OpenThiessenPolygonAction";
		public const string OpenElementResultsReportAction = "OpenElementResultsReportAction";
		public const string ImportSwrAction = "ImportSwrAction";
		public const string ImportBentleyWasteWaterAction = "ImportBentleyWasteWaterAction";
		public const string OpenCompositeOutletStructureAction = "OpenCompositeOutletStructureAction";
		public const string GVFComputeAction = "GVFComputeAction";
		public const string GuttersNonPrismaticComputeAction = "GuttersNonPrismaticComputeAction";
		/// <summary>
		/// The last entry also has no Action suffix; add new identifiers with a value that no other
		/// member already uses.
		/// </summary>
		public const string OpenStormSewerEPSResultTable = "OpenStormSewerEPSResultTable";
	}
}
