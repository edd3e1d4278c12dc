/*
 * Docks a QueryTreeViewControl; the constructor forwards its one string argument to the base proxy
 * as the name, and no post-initialization step is added.
 */
using Syrofen.Framework.Windows.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class QueryControlProxy : SyrofenDockingUserControlProxy
    {
        public QueryControlProxy(string astringName)
            : base(astringName)
        {
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new QueryTreeViewControl();
        }
    }
}
