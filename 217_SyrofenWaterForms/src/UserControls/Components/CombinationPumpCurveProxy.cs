using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Water.Forms.UserControls.Components.Curves;

namespace Syrofen.Water.Forms.UserControls.Components
{
    /// <summary>
    /// Docking content display for combination pump curve element lump type.
    /// </summary>
    public class CombinationPumpCurveProxy : SyrofenDockingUserControlProxy
    {
        public CombinationPumpCurveProxy(string name) : base(name)
        {
        }

        /// <summary>
        /// Each call builds a new combination pump curve list control for the docking panel to
        /// host.
        /// </summary>
        protected override UserControl NewWrappedControl()
        {
            return new CombinationPumpCurvesListViewDockingControl();
        }
    }
}
