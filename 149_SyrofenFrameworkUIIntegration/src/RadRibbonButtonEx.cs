/*
 * Telerik ribbon button exposing its Command as an IRibbonUICommand to fulfil
 * IRibbonLinkedUIElement.
 */
using Telerik.Windows.Controls.RibbonView;

namespace Syrofen.Framework.UI.Integration
{
  /// <summary></summary>
  public class RadRibbonButtonEx : Telerik.Windows.Controls.RadRibbonButton, IRibbonLinkedUIElement
  {
    /// <summary></summary>
    public IRibbonUICommand LinkedRibbonUICommand
    {
      get
      {
        // The as cast yields null when Command is unset or another ICommand type.
        return Command as IRibbonUICommand;
      }
    }
  }
}
