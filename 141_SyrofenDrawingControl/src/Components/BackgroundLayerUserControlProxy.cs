/*
 * Docks a BackgroundLayerTreeControl and runs its lazy initialization from PostInitialization.
 */
using Syrofen.Framework.Windows.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class BackgroundLayerUserControlProxy : SyrofenDockingUserControlProxy
    {
        public BackgroundLayerUserControlProxy(string name)
            : base(name)
        {
        }

        /// <summary>
        /// If NewWrappedControl returned another type, the as cast would yield null and this call
        /// would throw, so the two overrides must agree.
        /// </summary>
        override public void PostInitialization()
        {
            (WrappedControl as BackgroundLayerTreeControl).DoLazyInitialization();
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new BackgroundLayerTreeControl();
        }
    }
}
