// The numbers of the core's commands that the plug-in's report, table and tool commands hand the
// application manager (namespace Syrofen.ArcGIS.ArcGISCommands), with only the names they use. Each
// name is pointed at the core's command (146's CommandType) that does the same, as
// ParentCommandBase.ExecuteCommand(int) reads the number (the Ixtavan element table commands hand the
// core 10, CommandType.ElementTable, with the table's element type).
using Syrofen.Domain;
using Syrofen.Framework.Application;

namespace Syrofen.ArcGIS.ArcGISCommands
{
	public static class ArcDoubleClickMenu
	{
		/// <summary>Opens the element table of the element type handed on as the data.</summary>
		public const int ShowDataGrid = (int)CommandType.ElementTable;
	}

	/// <summary>The element types whose tables ShowDataGrid opens, as 122's DomainElementType numbers them.</summary>
	public static class CompoundType
	{
		public const int SpotElevation = (int)DomainElementType.IdahoSpotElevationElementManager;
		public const int SurgeTank = (int)DomainElementType.SurgeTank;
		public const int SurgeValve = (int)DomainElementType.SavSrvElementManager;
		public const int Tank = (int)DomainElementType.IdahoTankElementManager;
		public const int Tap = (int)DomainElementType.TapNodeElementManager;
		public const int ThrottleControlValve = (int)DomainElementType.TCVElementManager;
		public const int Turbine = (int)DomainElementType.TurbineElementManager;
		public const int ValveWithLinearAreaChange = (int)DomainElementType.ValveWithLinearAreaChange;
	}

	public static class ArcReportMenu
	{
		public const int PageLayout = (int)CommandType.PageSetup;
		public const int ReportOptions = (int)CommandType.ReportOptions;
		public const int ReportPressurePipeSummary = (int)CommandType.PressurePipeInventory;
		public const int ReportProjectSummary = (int)CommandType.ProjectInventory;
		public const int ReportScenarioSummary = (int)CommandType.ScenarioSummary;
		public const int ReportReconcileTapsToLinks = (int)CommandType.AssignTapsToLinksTool;
	}

	public static class ArcSubCommand
	{
		public const int PresentationComparison = (int)CommandType.ScenarioComparison;
		public const int TopologyInvestigateTool = (int)CommandType.ActiveTopologySelection;
	}
}
