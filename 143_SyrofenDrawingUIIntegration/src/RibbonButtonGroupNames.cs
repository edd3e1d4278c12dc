#if RIBBON
namespace Syrofen.Drawing.UI.Integration
{
	/// <summary>
	/// Ribbon button group names struct for referencing ribbon button group name. These are key names into 
	/// the confiuration XML file . Each group is composed of one or more ribbon buttons.
	/// </summary>
	public struct RibbonButtonGroupNames
	{
		public const string Home_Layout_ButtonGroup1 = "Home_Layout_ButtonGroup1";
		public const string Home_Layout_ButtonGroup2 = "Home_Layout_ButtonGroup2";
		public const string Home_Analysis_Scenario_Group1 = "Home_Analysis_Scenario_Group1";
		public const string Home_Analysis_Group1 = "Home_Analysis_Group1";
		public const string Home_Analysis_Group2 = "Home_Analysis_Group2";
		public const string Home_Analysis_Group3 = "Home_Analysis_Group3";
		public const string Home_Zoom_Group1 = "Home_Zoom_Group1";
		public const string Home_Zoom_Group2 = "Home_Zoom_Group2";
		public const string Home_View_Group1 = "Home_View_Group1";
		public const string Home_View_Group2 = "Home_View_Group2";
		public const string Home_View_Group3 = "Home_View_Group3";
		public const string Home_View_Group4 = "Home_View_Group4";
		public const string Home_Reports_Group2 = "Home_Reports_Group2";
		public const string Home_Tools_Group1 = "Home_Tools_Group1";
		public const string Analysis_TimeSeriesGroup_Group1 = "Analysis_TimeSeriesGroup_Group1";
		public const string Layout_Select_Group1 = "Layout_Select_Group1";
		public const string Layout_Select_Group2 = "Layout_Select_Group2";
		public const string Layout_Drawing_Group1 = "Layout_Drawing_Group1";
		public const string Layout_Properties_Group1 = "Layout_Properties_Group1";
		public const string Report_ElementTables_FlexTablesGroup = "Report_ElementTables_FlexTablesGroup";
		public const string Reports_Group2 = "Reports_Group2";
		public const string Reports_Group3 = "Reports_Group3";
		public const string BCS_ProjectButtonGroup = "BCS_ProjectButtonGroup";
		public const string BCS_PortalButtonGroup = "BCS_PortalButtonGroup";
		public const string Home_SelectGroup1 = "Home_SelectGroup1";
		public const string Home_SelectGroup2 = "Home_SelectGroup2";
		public const string Home_SelectByElementGroup = "Home_SelectByElementGroup";
		public const string Home_Tables_Group1 = "Home_Tables_Group1";
		public const string Home_Tables_Group2 = "Home_Tables_Group2";
		public const string Home_AnalysisGroup_Group3 = "Home_AnalysisGroup_Group3";
		public const string Home_AnalysisGroup_Group4 = "Home_AnalysisGroup_Group4";
		public const string Home_AnalysisGroup_Group9 = "Home_AnalysisGroup_Group9";
		public const string Analysis_AnalysisGroup1_Group06 = "Analysis_AnalysisGroup1_Group06";
		public const string Analysis_ToolsGroup1 = "Analysis_ToolsGroup1";
		public const string Analysis_ToolsGroup2 = "Analysis_ToolsGroup2";
		public const string Analysis_TimeSeriesGroup = "Analysis_TimeSeriesGroup";
		public const string Home_ComputeGroup_ScenarioSplitter = "Home_ComputeGroup_ScenarioSplitter";
		public const string Analysis_ComputeGroup_ScenarioSplitter = "Analysis_ComputeGroup_ScenarioSplitter";
		public const string Analysis_AnalysisGroup_Group2 = "Analysis_AnalysisGroup_Group2";
		public const string Select_SelectGroup1 = "Select_SelectGroup1";
		public const string Select_SelectGroup3 = "SElect_SelectGroup3";
		public const string Analysis_AnalysisGroup1_Group10 = "Analysis_AnalysisGroup1_Group10";
		public const string Analysis_AnalysisGroup1_Group11 = "Analysis_AnalysisGroup1_Group11";
		public const string Report_CustomReportGroup_Group1 = "Report_CustomReportGroup_Group1";
		public const string Report_ElementTables_FlexTablesGroup2 = "Report_ElementTables_FlexTablesGroup2";
		public const string View_ComputeCenter_Group1 = "View_ComputeCenter_Group1";
		public const string View_ResetWorkspace_Group1 = "View_ResetWorkspace_Group1";
		public const string View_ElementViews_Group1 = "View_ElementViews_Group1";
		public const string View_SelectionQuery_Group1 = "View_SelectionQuery_Group1";
		public const string View_Surface_Group1 = "View_Surface_Group1";
		public const string View_Results_Group1 = "View_Results_Group1";
		public const string View_Drawing_Group1 = "View_Drawing_Group1";
		public const string Analysis_Scenarios_Group1 = "Analysis_Scenarios_Group1";
		public const string Review_ReviewGroup_ButtonGroup1 = "Review_ReviewGroup_ButtonGroup1";
	}
}
#endif
