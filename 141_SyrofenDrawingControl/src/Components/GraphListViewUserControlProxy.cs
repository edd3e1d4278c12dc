/*
 * Docks a GraphListViewUserControl, exposes it through a WrappedControl property typed to that
 * class, and uses that property in PostInitialization to run the control's lazy initialization.
 */
using Syrofen.Framework.Windows.Forms.Components;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class GraphListViewUserControlProxy : SyrofenDockingUserControlProxy
    {
        public GraphListViewUserControlProxy(string name)
            : base(name)
        {
        }

        override public void PostInitialization()
        {
            // Goes through the typed property below, so no as cast or null check is involved; a
            // mismatched type fails with InvalidCastException instead.
            WrappedControl.DoLazyInitialization();
        }

        /// <summary>The wrapped GraphListViewUserControl, made on first use.</summary>
        public new GraphListViewUserControl WrappedControl
        {
            get { return (GraphListViewUserControl)base.WrappedControl; }
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new GraphListViewUserControl();
        }
    }
}
