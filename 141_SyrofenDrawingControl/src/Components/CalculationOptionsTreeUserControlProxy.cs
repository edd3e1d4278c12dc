/*
 * Docks a CalculationOptionsManagerTreeViewControl, which NewWrappedControl creates, and starts
 * its lazy initialization in PostInitialization.
 */
using Syrofen.Framework.Windows.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class CalculationOptionsTreeUserControlProxy : SyrofenDockingUserControlProxy
    {
        public CalculationOptionsTreeUserControlProxy(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Relies on the wrapped control being the tree view type; otherwise the as cast yields
        /// null and the call throws a NullReferenceException.
        /// </summary>
        override public void PostInitialization()
        {
            (WrappedControl as CalculationOptionsManagerTreeViewControl).DoLazyInitialization();
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new CalculationOptionsManagerTreeViewControl();
        }
    }
}
