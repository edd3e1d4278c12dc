using Syrofen.Framework.Windows.Forms.Components;
using System.Windows.Forms;
using Syrofen.Water.Forms.UserControls.Components.Curves;

namespace Syrofen.Water.Forms.UserControls.Components
{
    /// <summary>
    /// Docking content display for totalizing flow meter element lump type.
    /// </summary>
    public class TotalizingFlowMeterProxy : SyrofenDockingUserControlProxy
    {
        public TotalizingFlowMeterProxy(string name) : base(name)
        {
        }

        /// <summary>
        /// Each call builds a new totalizing flow meter list control for the docking panel to host.
        /// </summary>
        protected override UserControl NewWrappedControl()
        {
            return new TotalizingFlowMeterListViewDockingControl();
        }
    }
}
