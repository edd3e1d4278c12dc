namespace Syrofen.Drawing.UI.Integration
{
    /// <summary>
    /// The collection names of the WrapPanels contained in the Ribbon
    /// </summary>
    public struct RibbonWrapPanelNames
    {
        public const string Home_ScenariosWrapPanel = "Home_ScenariosWrapPanel";
        /// <summary>
        /// The value is not identical to the member name and differs in casing. Use the constant
        /// rather than retyping it.
        /// </summary>
        public const string AnalysisScenariosWrapPanel = "AnalysisScenarioswwrapPanel";
        /// <summary>
        /// This is a separate panel name from AnalysisScenariosWrapPanel. The two are not
        /// alternatives for the same panel.
        /// </summary>
        public const string AnalysisScenariosWrapPanel2 = "AnalysisScenariosWrapPanel2";
        public const string Analysis_AnalysisScenariosWrapPanel = "Analysis_AnalysisScenariosWrapPanel";
    }
}
