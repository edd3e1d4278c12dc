// The menu-item ids that the plug-in's analysis commands hand to the core through
// ParentCommandBase.ExecuteCommand(int). The core reads the number as its CommandType value (as
// the commands that pass a bare number show: 114 is PostCalculationProcessor, 101 ClearHighlight),
// so each id is the value of the core's command.
using Syrofen.Framework.Application;

namespace Syrofen.ArcGIS.UI
{
	public enum ElementMenuItemGUIDs
	{
		ANALYSIS_CALCULATIONSUMMARY = CommandType.CalculationSummary,
		ANALYSIS_COMPUTE = CommandType.ComputeCurrentScenario,
		ANALYSIS_CRITICALITY = CommandType.Criticality,
		ANALYSIS_DARWINCALIBRATOR = CommandType.DarwinCalibrator,
		ANALYSIS_DARWINDESIGNER = CommandType.DarwinDesigner,
		ANALYSIS_DARWINSCHEDULER = CommandType.DarwinScheduler,
		ANALYSIS_DMA = CommandType.DistrictMeteredAreas,
		ANALYSIS_ENERGYAGGREGATION = CommandType.EnergyAggregation,
		ANALYSIS_ENERGYCOST = CommandType.EnergyCost,
		ANALYSIS_FFRESULTSTABLE = CommandType.FireFlowResultsTable,
		ANALYSIS_FLUSHINGMANAGER = CommandType.FlushingManager,
		ANALYSIS_PIPEASSETPLANNER = CommandType.PipeAssetPlanner,
		ANALYSIS_PIPEBREAK = CommandType.PipeBreakAnalysis,
		ANALYSIS_POSTCALCULATIONPROCESSOR = CommandType.PostCalculationProcessor,
		ANALYSIS_PRESSUREZONEMANAGER = CommandType.PressureZoneManager,
		ANALYSIS_VALIDATE = CommandType.Validate,
		ANALYSIS_WATERQUALITYBATCHRUN = CommandType.WaterQualityBatchRun,
		/// <summary>
		/// The analysis menu's own id, which it hands ParentMenuBase.InitializeFields as its item count:
		/// its 29 items (the components menu's id, 17, is its item count too).
		/// </summary>
		ANALYSIS_MENU = 29,
	}
}
