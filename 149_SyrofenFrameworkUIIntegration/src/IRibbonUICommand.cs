/*
 * Ribbon command carrying a label, tooltip title and description, small and large graphic keys and
 * a hot key, plus Clean variants of its texts.
 */
using Syrofen.Support.Support;

using System.Windows;
using System.Windows.Input;

using Telerik.Windows.Controls;

namespace Syrofen.Framework.UI.Integration
{
    public interface IRibbonUICommand : ICommand, INamable, ILabeled
    {
        string ToolTipTitle { get; }
        string ToolTipDescription { get; }
        string GraphicResourceKey { get; }
        string LargeGraphicResourceKey { get; }

        RibbonHotKey HotKey { get; }

        string GetCleanLabel();
        string GetCleanToolTipTitle();
        string GetCleanToolTipDescription();
        bool UseHotKeyInToolTip { get; set; }
    }
}   // Syrofen.Framework.UI.Integration
