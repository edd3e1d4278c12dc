/*
 * Bit flags selecting which keyboard navigation features are supported. Each named member is a
 * distinct power of two with a localized label key, so values combine with bitwise OR.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// With [Flags], ToString lists the names in a combination; for example, 3 prints as "HotKeys,
    /// RibbonNavigation".
    /// </summary>
    [Flags]
    public enum KeyNavSupportFlags
    {
        // Naming.

        [LabelString("hfui_KeyNavSupportFlag_None")]
        None                     = 0,

        [LabelString("hfui_KeyNavSupportFlag_HotKeys")]
        HotKeys                  = 1,

        [LabelString("hfui_KeyNavSupportFlag_RibbonNavigation")]
        RibbonNavigation         = 2,

        [LabelString("hfui_KeyNavSupportFlag_TabsAndControls")]
        TabsAndControls          = 4,

        [LabelString("hfui_KeyNavSupportFlag_Menus")]
        Menus                    = 8,

        [LabelString("hfui_KeyNavSupportFlag_QuickAccessToolbar")]
        QuickAccessToolbar       = 16,

        [LabelString("hfui_KeyNavSupportFlag_DialogLaunchers")]
        DialogLaunchers          = 32,

        /// <summary>
        /// Backstage is the highest bit, so All equals 127, the sum 1+2+4+8+16+32+64.
        /// </summary>
        [LabelString("hfui_KeyNavSupportFlag_Backstage")]
        Backstage                = 64,

        // Shortcuts.

        All = HotKeys |
              RibbonNavigation |
              TabsAndControls |
              Menus |
              QuickAccessToolbar |
              DialogLaunchers |
              Backstage
    }
}   // Syrofen.Framework.UI.Integration
