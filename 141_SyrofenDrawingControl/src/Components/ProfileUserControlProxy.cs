/*
 * Docks a ProfileAttributeUserControl under the caller's name and runs its DoLazyInitialization
 * from PostInitialization.
 */
using Syrofen.Framework.Windows.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class ProfileUserControlProxy : SyrofenDockingUserControlProxy
    {
        public ProfileUserControlProxy(string name)
            : base(name)
        {
        }

        /// <summary>
        /// The wrapped control must stay a ProfileAttributeUserControl, or the as cast yields null
        /// and this call throws.
        /// </summary>
        override public void PostInitialization()
        {
            (WrappedControl as ProfileAttributeUserControl).DoLazyInitialization();
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new ProfileAttributeUserControl();
        }
    }
}
