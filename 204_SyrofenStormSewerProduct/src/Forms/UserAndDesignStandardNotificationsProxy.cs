/*
 * A docking proxy that wraps the storm sewer user and design standard notification control. The
 * constructor passes its name on to the base proxy.
 */
using System.Windows.Forms;
using Syrofen.Drawing.Control.Components;
using Syrofen.StormSewerProduct.UserControls;

namespace Syrofen.StormSewerProduct.Forms
{
    public class UserAndDesignStandardNotificationsProxy : UserNotificationUserControlProxy
    {
        public UserAndDesignStandardNotificationsProxy(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Each call builds a new control instance; nothing is cached here.
        /// </summary>
        protected override UserControl NewWrappedControl()
        {
            return new StormSewerProductUserAndDesignStandardNotificationUserControl();
        }
    }
}
