/*
 * Docks a FlexTableManagerUserControl, taken from Syrofen.Framework.Windows.Forms, and runs its
 * DoLazyInitialization from PostInitialization.
 */
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Drawing.Control.Components
{
    public class FlexTableManagerUserControlProxy : SyrofenDockingUserControlProxy
    {
        public FlexTableManagerUserControlProxy(string name)
            : base(name)
        {
        }

        /// <summary>
        /// The as cast is only non-null while NewWrappedControl returns
        /// FlexTableManagerUserControl; if the two drift apart this line throws.
        /// </summary>
        override public void PostInitialization()
        {
            (WrappedControl as FlexTableManagerUserControl).DoLazyInitialization();
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new FlexTableManagerUserControl();
        }
    }
}
