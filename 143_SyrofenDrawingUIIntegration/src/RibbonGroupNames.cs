/*
 * Defines string constants naming ribbon groups, and each value is identical to its identifier.
 * Many group names exist both bare and with a prefix such as Home_, Analysis_, Select_, Layout_,
 * Tools_ or View_. Every one of these is a distinct string, so the bare and prefixed forms never
 * collide. The struct has only const members, and the compiler copies their text into each
 * consumer.
 */
namespace Syrofen.Drawing.UI.Integration
{
    public struct RibbonGroupNames
    {
        /// <summary>
        /// The bare names from here to CommonToolsGroup have Home_ and Analysis_ counterparts
        /// below; for example, ComputeGroup, Home_ComputeGroup and Analysis_ComputeGroup are three
        /// separate values.
        /// </summary>
        public const string LayoutGroup = "LayoutGroup";
        public const string ComputeGroup = "ComputeGroup";
        public const string AnalysisGroup = "AnalysisGroup";
        public const string SelectGroup = "SelectGroup";
        public const string ZoomGroup = "ZoomGroup";
        public const string TablesGroup = "TablesGroup";
        public const string ViewGroup = "ViewGroup";
        public const string CommonViewGroup = "CommonViewGroup";
        public const string ReportsGroup = "ReportsGroup";
        public const string ToolsGroup = "ToolsGroup";
        /// <summary>
        /// Tools_ToolsGroup differs from ToolsGroup, Home_ToolsGroup and Analysis_ToolsGroup, so
        /// choosing the wrong one targets a different group name.
        /// </summary>
        public const string Tools_ToolsGroup = "Tools_ToolsGroup";
        public const string CommonToolsGroup = "CommonToolsGroup";
        public const string SCADAGroup = "SCADAGroup";
        public const string ResultsGroup = "ResultsGroup";
        public const string TimeSeriesGroup = "TimeSeriesGroup";
        public const string ComponentsGroup = "ComponentsGroup";
        public const string ComponentToolsGroup = "ComponentToolsGroup";
        public const string AnalysisToolsGroup = "AnalysisToolsGroup";
        public const string PropertiesGroup = "PropertiesGroup";
        /// <summary>
        /// Select_SelectGroup and SelectGroup are distinct. The selection groups also appear twice:
        /// SelectionGroup, SelectByElementGroup and SelectByAttributeGroup here, and
        /// Select_-prefixed copies further down.
        /// </summary>
        public const string Select_SelectGroup = "Select_SelectGroup";
        public const string SelectionGroup = "SelectionGroup";
        public const string SelectByElementGroup = "SelectByElementGroup";
        public const string SelectByAttributeGroup = "SelectByAttributeGroup";
        public const string BCS_ProjectsGroup = "BCS_ProjectsGroup";
        public const string BCS_PortalGroup = "BCS_PortalGroup";
        public const string Home_LayoutGroup = "Home_LayoutGroup";
        public const string Home_ComputeGroup = "Home_ComputeGroup";
        public const string Home_SelectGroup = "Home_SelectGroup";
        public const string Home_ZoomGroup = "Home_ZoomGroup";
        public const string Home_TablesGroup = "Home_TablesGroup";
        public const string Home_ViewGroup = "Home_ViewGroup";
        public const string Home_ReportsGroup = "Home_ReportsGroup";
        public const string Home_ToolsGroup = "Home_ToolsGroup";
        public const string Home_CommonToolsGroup = "Home_CommonToolsGroup";
        public const string Analysis_AnalysisGroup = "Analysis_AnalysisGroup";
        public const string Analysis_ComputeGroup = "Analysis_ComputeGroup";
        public const string Analysis_SelectGroup = "Analysis_SelectGroup";
        public const string Analysis_ComponentsGroup = "Analysis_ComponentsGroup";
        /// <summary>
        /// Analysis_SCADA lacks the Group suffix used by its neighbours, in its value as in its
        /// name.
        /// </summary>
        public const string Analysis_SCADA = "Analysis_SCADA";
        public const string Analysis_ResultsGroup = "Analysis_ResultsGroup";
        public const string Analysis_TimeSeriesGroup = "Analysis_TimeSeriesGroup";
        public const string Analysis_AnalysisToolsGroup = "Analysis_AnalysisToolsGroup";
        public const string Analysis_ComponentsToolsGroup = "Analysis_ComponentsToolsGroup";
        public const string Analysis_ToolsGroup = "Analysis_ToolsGroup";

        /// <summary>
        /// The Layout_ names from here to Layout_Drawing carry no Group suffix;
        /// Layout_PropertiesGroup does, and it is distinct from the bare PropertiesGroup above.
        /// </summary>
        public const string Layout_Select = "Layout_Select";
        public const string Layout_Links = "Layout_Links";
        public const string Layout_Nodes = "Layout_Nodes";
        public const string Layout_Pumps = "Layout_Pumps";
        public const string Layout_SCADA = "Layout_SCADA";
        public const string Layout_Other = "Layout_Other";
        public const string Layout_Drawing = "Layout_Drawing";
        public const string Layout_PropertiesGroup = "Layout_PropertiesGroup";

        public const string Select_SelectionGroup = "Select_SelectionGroup";
        public const string Select_SelectByElementGroup = "Select_SelectByElementGroup";
        public const string Select_SelectByAttributeGroup = "Select_SelectByAttributeGroup";
        public const string ElementTablesGroup = "ElementTablesGroup";
        public const string GravityTablesGroup = "GravityTablesGroup";

        public const string CommonComponentsGroup = "CommonComponentsGroup";
        /// <summary>
        /// The value repeats the identifier's spelling letter for letter, so matches must use it
        /// exactly as written.
        /// </summary>
        public const string Report_CustomRemportGroup = "Report_CustomRemportGroup";

        public const string View_ComputeCenterGroup = "View_ComputeCenterGroup";
        public const string View_ResetWorkspaceGroup = "View_ResetWorkspaceGroup";
        public const string View_ElementViewsGroup = "View_ElementViewsGroup";
        public const string View_SelectionQueryGroup = "View_SelectionQueryGroup";
        public const string View_SurfaceGroup = "View_SurfaceGroup";
        public const string View_ResultsGroup = "View_ResultsGroup";
        public const string View_DrawingViewsGroup = "View_DrawingViewsGroup";

        public const string Tools_TopologyGroup = "Tools_TopologyGroup";
        public const string Tools_ModelCreationGroup = "Tools_ModelCreationGroup";
        public const string Tools_OtherGroup = "Tools_OtherGroup";

        /// <summary>
        /// Analysis_ViewsGroup is the only Analysis_ name outside the earlier Analysis_ block; its
        /// placement does not affect its value.
        /// </summary>
        public const string Analysis_ViewsGroup = "Analysis_ViewsGroup";

        //Review Tab
        public const string ReviewTab_ReviewGroup = "ReviewTab_ReviewGroup";
    }
}
