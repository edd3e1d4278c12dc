/*
 * Docks an ElementSymbologyUserControl and, in PostInitialization, runs the control's
 * DoLazyInitialization without calling the base step.
 */
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class ElementSymbologyUserControlProxy : SyrofenDockingUserControlProxy
    {
        public ElementSymbologyUserControlProxy(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Depends on NewWrappedControl returning ElementSymbologyUserControl; any other type makes
        /// the as cast null and this call throw.
        /// </summary>
        override public void PostInitialization()
        {
            (WrappedControl as ElementSymbologyUserControl).DoLazyInitialization();
        }


        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new ElementSymbologyUserControl();
        }
    }
}
