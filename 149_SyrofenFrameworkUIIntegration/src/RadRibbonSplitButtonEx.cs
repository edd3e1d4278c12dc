/*
 * Telerik ribbon split button that fulfils IRibbonLinkedUIElement by exposing its bound Command as
 * an IRibbonUICommand.
 */
using Telerik.Windows.Controls.RibbonView;

namespace Syrofen.Framework.UI.Integration
{
  /// <summary></summary>
  public class RadRibbonSplitButtonEx : Telerik.Windows.Controls.RadRibbonSplitButton, IRibbonLinkedUIElement
  {
    /// <summary></summary>
    public IRibbonUICommand LinkedRibbonUICommand
    {
      get
      {
        // Null when Command is unset or of another ICommand type.
        return Command as IRibbonUICommand;
      }
    }
  }
}
