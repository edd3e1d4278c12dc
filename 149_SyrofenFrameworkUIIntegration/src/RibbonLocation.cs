/*
 * Places in the ribbon UI where a command's element can appear, each with a localized label key.
 * The search interface reports one of these for each linked element. Values run upward from zero
 * and are not bit flags.
 */
using System.Windows;
using System.Windows.Controls;

using Syrofen.Support.Support;

using Telerik.Windows.Controls;

namespace Syrofen.Framework.UI.Integration
{
    public enum RibbonLocation
    {
        [LabelString("hfui_RibbonLocation_RibbonTab")]
        RibbonTab,

        [LabelString("hfui_RibbonLocation_Backstage")]
        Backstage,

        [LabelString("hfui_RibbonLocation_QuickAccessToolbar")]
        QuickAccessToolbar,

        [LabelString("hfui_RibbonLocation_DialogLauncher")]
        DialogLauncher,

        [LabelString("hfui_RibbonLocation_TopTabStrip")]
        TopTabStrip
    }
}   // Syrofen.Framework.UI.Integration
