/*
 * Docks a DrawingNavigatorUserControl under the caller's name, adding no post-initialization step.
 */
using Syrofen.Framework.Windows.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class DrawingNavigatorUserControlProxy : SyrofenDockingUserControlProxy
    {
        public DrawingNavigatorUserControlProxy(string name)
            : base(name)
        {
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            // The partial namespace qualifier is needed because no using directive brings that
            // namespace in.
            return new Mapping.Forms.Components.DrawingNavigatorUserControl();
        }
    }
}
