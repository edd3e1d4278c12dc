/*
 * Docks a ScenarioAnimationControl under the name given to the constructor, with no extra
 * initialization; NewWrappedControl builds a new control each time it runs.
 */
using Syrofen.Framework.Windows.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class ScenarioAnimationUserControlProxy : SyrofenDockingUserControlProxy
    {
        public ScenarioAnimationUserControlProxy(string name)
            : base(name)
        {
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new ScenarioAnimationControl();
        }
    }
}
