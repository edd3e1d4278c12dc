/*
 * Docks a ComputeCenterControl under the given name; unlike the proxies that start lazy setup, its
 * PostInitialization only forwards to the base class.
 */
using Syrofen.Framework.Windows.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class ComputeCenterUserControlProxy : SyrofenDockingUserControlProxy
    {
        public ComputeCenterUserControlProxy(string name)
            : base(name)
        {
        }

        override public void PostInitialization()
        {
            base.PostInitialization();
        }

        /// <summary>
        /// Returns a new ComputeCenterControl with no further configuration.
        /// </summary>
        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new ComputeCenterControl();
        }
    }
}
