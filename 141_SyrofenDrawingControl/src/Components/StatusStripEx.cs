/*
 * Provides a status strip with no sizing grip whose display area spans the control's full width,
 * less one pixel on each side.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syrofen.Drawing.Control.Components
{
    public class StatusStripEx : System.Windows.Forms.StatusStrip
    {
        public StatusStripEx()
        {
            SizingGrip = false;
        }

        public override System.Drawing.Rectangle DisplayRectangle
        {
            get
            {
                Rectangle _Rectangle = base.DisplayRectangle;
                int WidthDifference = Width - _Rectangle.Width;
                // Adding the difference makes the width equal Width minus 2: with Width 200 and a
                // base width of 180, the result is 198, starting at X 1.
                _Rectangle.Width += WidthDifference - 2;
                _Rectangle.X = 1;
                return _Rectangle;
            }
        }
    }
}
