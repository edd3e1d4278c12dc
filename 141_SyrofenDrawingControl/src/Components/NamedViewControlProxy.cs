using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Drawing.Control.Components
{
    /// <summary>
    /// Docks the named view tree; the wrapped NamedViewControl is made on first use.
    /// </summary>
    public class NamedViewControlProxy : SyrofenDockingUserControlProxy
    {
        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new NamedViewControl();
        }
    }
}
