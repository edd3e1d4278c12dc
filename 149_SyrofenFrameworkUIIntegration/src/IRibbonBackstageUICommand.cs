/*
 * Ribbon command that also supplies a WPF UserControl for the backstage, along with the ribbon
 * commands that control uses.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

using Syrofen.Support.Support;

namespace Syrofen.Framework.UI.Integration
{
    public interface IRibbonBackstageUICommand 
        : IRibbonUICommand, ICommand, INamable, ILabeled
    {
        UserControl GetBackstageUserControl();
        IList<IRibbonUICommand> BackstageUserControlCommands { get; }
    }
}   // Syrofen.Framework.UI.Integration
