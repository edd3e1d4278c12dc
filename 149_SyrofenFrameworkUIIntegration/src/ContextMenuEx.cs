/*
 * A Telerik RadContextMenu that can carry a reference to an IRibbonButton through OwnerButton; it
 * adds no other behavior.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace Syrofen.Framework.UI.Integration
{
  /// <summary></summary>
  public class ContextMenuEx : Telerik.Windows.Controls.RadContextMenu
  {
    /// <summary></summary>
    public ContextMenuEx()
    {
    }

    /// <summary></summary>
    public IRibbonButton OwnerButton
    {
      get;
      set;
    }
  }
}
