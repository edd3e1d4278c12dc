/*
 * Docks a CalculationOptionsManagerListViewControl and runs that control's lazy initialization
 * from PostInitialization.
 */
using Syrofen.Framework.Windows.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class CalculationOptionsUserControlProxy : SyrofenDockingUserControlProxy
    {
        public CalculationOptionsUserControlProxy(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Only the wrapped list view's DoLazyInitialization runs here, and it needs
        /// NewWrappedControl to return that list view type, or the as cast gives null and the call
        /// throws.
        /// </summary>
        override public void PostInitialization()
        {
            (WrappedControl as CalculationOptionsManagerListViewControl).DoLazyInitialization();
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new CalculationOptionsManagerListViewControl();
        }
    }
}
