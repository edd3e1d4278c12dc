/*
 * Docks an RssReaderDockingControl under a fixed name.
 */
using Syrofen.Framework.Windows.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class RssReaderUserControlProxy : SyrofenDockingUserControlProxy
    {
        /// <summary>
        /// Takes no name, so every instance passes the same literal "RSSFeeds" to the base proxy.
        /// </summary>
        public RssReaderUserControlProxy()
            : base("RSSFeeds")
        {
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new RssReaderDockingControl();
        }
    }
}
