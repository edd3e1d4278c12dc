/*
 * Docks a SelectionSetManagerUserControl from the Mapping.Forms.Components namespace and runs its
 * DoLazyInitialization from PostInitialization.
 */
using Syrofen.Framework.Windows.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class SelectionSetManagerUserControlProxy : SyrofenDockingUserControlProxy
    {
        public SelectionSetManagerUserControlProxy(string name)
            : base(name)
        {
        }

        /// <summary>
        /// This cast and NewWrappedControl name the same partly qualified type; if they diverge the
        /// as cast yields null and the call throws.
        /// </summary>
        override public void PostInitialization()
        {
            (WrappedControl as Mapping.Forms.Components.SelectionSetManagerUserControl).DoLazyInitialization();
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new Mapping.Forms.Components.SelectionSetManagerUserControl();
        }
    }
}
