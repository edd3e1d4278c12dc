namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// Keys of the string table (Resources/SyrofenStrings.resx) that the code names through
    /// constants.
    /// </summary>
    internal static class UiStringTableIds_
    {
        internal const string hfui_MinimizeTheRibbon = "hfui_MinimizeTheRibbon";
        internal const string hfui_RestoreTheRibbon = "hfui_RestoreTheRibbon";
        internal const string hfui_RibbonHelp = "hfui_RibbonHelp";
        internal const string hfui_ShowBelowTheRibbon = "hfui_ShowBelowTheRibbon";
        internal const string hfui_ShowAboveTheRibbon = "hfui_ShowAboveTheRibbon";
        internal const string hfui_CustomizeQuickAccessToolbar = "hfui_CustomizeQuickAccessToolbar";
    }
}
