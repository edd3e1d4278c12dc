/*
 * Docks a WorkspaceManagerUserControl under the caller's name, overriding only NewWrappedControl,
 * which builds a new control per call and adds no setup.
 */
using Syrofen.Framework.Windows.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class WorkspaceManagerProxy : SyrofenDockingUserControlProxy
    {
        public WorkspaceManagerProxy(string name)
            : base(name)
        {
        }

        protected override UserControl NewWrappedControl()
        {
            return new WorkspaceManagerUserControl();
        }
    }
}
