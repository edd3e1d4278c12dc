/*
 * Holds one string constant per ribbon tab, each matched by its exact text.
 */
namespace Syrofen.Drawing.UI.Integration
{
    /// <summary>
    /// The names of the tabs on the ribbon.
    /// </summary>
    public struct RibbonTabNames
    {
        public const string HomeTab = "HomeTab";
        public const string AnalysisTab = "AnalysisTab";
        public const string ComponentsTab = "ComponentsTab";
        public const string ReviewTab = "ReviewTab";
        public const string ViewTab = "ViewTab";
        public const string ToolsTab = "ToolsTab";
        public const string LayoutTab = "LayoutTab";
        public const string SelectTab = "SelectTab";
        public const string ReportTab = "ReportTab";
        /// <summary>
        /// Unlike the others, this value adds a Tab suffix absent from its identifier, so the
        /// member name and its text differ.
        /// </summary>
        public const string BentleyCloudServices = "BentleyCloudServicesTab";
    }
}
