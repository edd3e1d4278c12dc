/*
 * Hosts an AlternativesTreeViewControl in a docking panel, passing the given name to
 * SyrofenDockingUserControlProxy unchanged.
 */
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class AlternativeManagerUserControlProxy : SyrofenDockingUserControlProxy
    {
        public AlternativeManagerUserControlProxy(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Builds a fresh tree view control on every call, with no further setup.
        /// </summary>
        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new AlternativesTreeViewControl();
        }
    }
}
