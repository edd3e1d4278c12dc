/*
 * A Telerik RadMenuItem holding an IRibbonUIElement reference in a settable property, null until
 * assigned, with no added behavior.
 */
namespace Syrofen.Framework.UI.Integration
{
  /// <summary></summary>
  public class QATCustomizationMenuItem : Telerik.Windows.Controls.RadMenuItem
  {
    /// <summary></summary>
    public QATCustomizationMenuItem()
    {
    }

    /// <summary></summary>
    public IRibbonUIElement RibbonUIElement
    {
      get;
      set;
    }
  }
}
