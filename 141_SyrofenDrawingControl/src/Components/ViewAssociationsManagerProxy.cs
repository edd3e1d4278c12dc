/*
 * Docks a ViewAssociationsDockingUserControl from Syrofen.Mapping.Forms.Components; the
 * constructor forwards the name to the base proxy and only NewWrappedControl is overridden, with
 * no post-initialization.
 */
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class ViewAssociationsManagerProxy : SyrofenDockingUserControlProxy
    {
        public ViewAssociationsManagerProxy(string name)
            : base(name)
        {
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new ViewAssociationsDockingUserControl();
        }
    }
}
