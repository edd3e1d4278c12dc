/*
 * Docks a ScenarioManagerTreeView and runs its DoLazyInitialization from PostInitialization, not
 * when NewWrappedControl creates it.
 */
using Syrofen.Framework.Windows.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class ScenarioManagerUserControlProxy : SyrofenDockingUserControlProxy
    {
        public ScenarioManagerUserControlProxy(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Works only while NewWrappedControl returns ScenarioManagerTreeView; otherwise the as
        /// cast gives null and the call throws.
        /// </summary>
        override public void PostInitialization()
        {
            (WrappedControl as ScenarioManagerTreeView).DoLazyInitialization();
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new ScenarioManagerTreeView();
        }
    }
}
