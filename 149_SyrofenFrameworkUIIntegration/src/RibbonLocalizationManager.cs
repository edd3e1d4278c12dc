/*
 * Supplies Telerik ribbon texts from the application's own string table. GetStringOverride maps a
 * fixed set of ribbon localization keys to entries read through TextManager.Current. Any other key
 * goes to the base LocalizationManager.
 */
using Syrofen.Support.Support;

using Telerik.Windows.Controls;

using TextManager = Syrofen.Support.Support.TextManager;

namespace Syrofen.Framework.UI.Integration
{
    public class RibbonLocalizationManager : LocalizationManager
    {
        /// <summary>
        /// Key names the Telerik ribbon asks for; they are const strings so they can serve as case
        /// labels in the switch below.
        /// </summary>
        private struct TelerikRibbonLocalizationKeys
        {
            public const string RibbonViewMinimizeRibbon = "RibbonViewMinimizeRibbon";
            public const string RibbonViewExpandRibbon = "RibbonViewExpandRibbon";
            public const string RibbonViewHelp = "RibbonViewHelp";
            public const string RibbonViewQATShowAbove = "RibbonViewQATShowAbove";
            public const string RibbonViewQATShowBelow = "RibbonViewQATShowBelow";
            public const string RibbonViewQATMinimize = "RibbonViewQATMinimize";
            public const string RibbonViewQATRestore = "RibbonViewQATRestore";
            public const string RibbonViewQATCustomize = "RibbonViewQATCustomize";
        }

        public override string GetStringOverride(string key)
        {
            switch (key)
            {
                // Each lookup reads TextManager.Current when the ribbon asks, so the text comes
                // from whichever text manager is current at that moment.
                case TelerikRibbonLocalizationKeys.RibbonViewMinimizeRibbon: return TextManager.Current[UiStringTableIds_.hfui_MinimizeTheRibbon];
                case TelerikRibbonLocalizationKeys.RibbonViewExpandRibbon: return TextManager.Current[UiStringTableIds_.hfui_RestoreTheRibbon];
                case TelerikRibbonLocalizationKeys.RibbonViewHelp: return TextManager.Current[UiStringTableIds_.hfui_RibbonHelp];
                case TelerikRibbonLocalizationKeys.RibbonViewQATShowBelow: return TextManager.Current[UiStringTableIds_.hfui_ShowBelowTheRibbon];
                case TelerikRibbonLocalizationKeys.RibbonViewQATShowAbove: return TextManager.Current[UiStringTableIds_.hfui_ShowAboveTheRibbon];
                // Toolbar minimize reuses the ribbon-minimize entry, and toolbar restore below
                // reuses the ribbon-expand entry, so each pair shows identical text.
                case TelerikRibbonLocalizationKeys.RibbonViewQATMinimize: return TextManager.Current[UiStringTableIds_.hfui_MinimizeTheRibbon];
                case TelerikRibbonLocalizationKeys.RibbonViewQATRestore: return TextManager.Current[UiStringTableIds_.hfui_RestoreTheRibbon];
                case TelerikRibbonLocalizationKeys.RibbonViewQATCustomize: return TextManager.Current[UiStringTableIds_.hfui_CustomizeQuickAccessToolbar];
                // Keys not listed here fall back to the base manager's own lookup.
                default: 
                    return base.GetStringOverride(key);
            }
        }
    }
}
