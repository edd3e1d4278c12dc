/*
 * Docks a TooltipCustomizationTreeViewControl from Syrofen.Mapping.Forms.Components under the
 * caller's name; only the control factory is overridden, so all other behavior comes from
 * SyrofenDockingUserControlProxy.
 */
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class TooltipsCustomizationManagerProxy : SyrofenDockingUserControlProxy
    {
        public TooltipsCustomizationManagerProxy(string name)
            : base(name)
        {
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new TooltipCustomizationTreeViewControl();
        }
    }
}
