/*
 * Docks a UserNotificationDockingListViewControl under the caller's name, overriding only
 * NewWrappedControl, which returns a new list view control on each call.
 */
using Syrofen.Framework.Windows.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class UserNotificationUserControlProxy : SyrofenDockingUserControlProxy
    {
        public UserNotificationUserControlProxy(string name)
            : base(name)
        {
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new UserNotificationDockingListViewControl();
        }
    }
}
