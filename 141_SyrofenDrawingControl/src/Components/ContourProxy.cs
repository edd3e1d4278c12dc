/*
 * Docks a ContourUserControl and hides the base WrappedControl with a property typed as
 * ContourUserControl, so callers holding a ContourProxy reach it without casting.
 */
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class ContourProxy : SyrofenDockingUserControlProxy
    {
        public ContourProxy(string name)
            : base(name)
        {
        }

        /// <summary>The wrapped ContourUserControl, made on first use.</summary>
        public new ContourUserControl WrappedControl
        {
            // The direct cast throws InvalidCastException if NewWrappedControl ever returns
            // another type.
            get { return (ContourUserControl)base.WrappedControl; }
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new ContourUserControl();
        }
    }
}
