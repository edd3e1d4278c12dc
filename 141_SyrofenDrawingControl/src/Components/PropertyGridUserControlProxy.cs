/*
 * Docks a PropertyGridUserControl and sets a minimum width on it in PostInitialization.
 */
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Forms.Components;
using System.Drawing;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    public class PropertyGridUserControlProxy : SyrofenDockingUserControlProxy
    {
        public PropertyGridUserControlProxy(string name)
            : base(name)
        {
        }

        override public void PostInitialization()
        {
            // Width 200 pixels; a height of 0 sets no height limit, so the panel can still shrink
            // vertically.
            WrappedControl.MinimumSize = new Size(200, 0);
        }

        protected override System.Windows.Forms.UserControl NewWrappedControl()
        {
            return new PropertyGridUserControl();
        }
    }
}
