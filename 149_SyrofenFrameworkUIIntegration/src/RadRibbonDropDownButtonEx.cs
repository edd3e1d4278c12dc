/*
 * Telerik ribbon drop-down button that fulfils IRibbonLinkedUIElement by exposing its bound
 * Command as an IRibbonUICommand.
 */
using Telerik.Windows.Controls.RibbonView;

namespace Syrofen.Framework.UI.Integration
{
  /// <summary></summary>
  public class RadRibbonDropDownButtonEx : Telerik.Windows.Controls.RadRibbonDropDownButton, IRibbonLinkedUIElement
  {
    /// <summary></summary>
    public RadRibbonDropDownButtonEx()
    {
    }

    /// <summary></summary>
    public IRibbonUICommand LinkedRibbonUICommand
    {
      get
      {
        // Returns null rather than throwing when Command is unset or not an IRibbonUICommand.
        return Command as IRibbonUICommand;
      }
    }
  }
}
