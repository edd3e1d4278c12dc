/*
 * Docks a QuickGraphViewerDockingControl under the caller's name; NewWrappedControl returns a new
 * one on each call and no post-initialization step is added.
 */
using Syrofen.Framework.Windows.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class QuickGraphViewerDockingControlProxy : SyrofenDockingUserControlProxy
    {
        public QuickGraphViewerDockingControlProxy(string name)
            : base(name)
        {
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new QuickGraphViewerDockingControl();
        }
    }
}
