/*
 * Draws a horizontal progress bar with the visual-styles renderer when it is supported, filling
 * chunks in proportion to Value; otherwise painting falls back to the stock ProgressBar.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Forms
{
    public class ProgressBarEx : ProgressBar
    {
        public ProgressBarEx()
        {
            if (ShouldRender)
            {
                InitializeControlStyle();
            }
        }

        private void InitializeControlStyle()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

        }
        private bool ShouldRender => ProgressBarRenderer.IsSupported;

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!ShouldRender)
            {
                base.OnPaint(e);
                return;
            }
            Rectangle baseRect = new Rectangle(0, 0, Width, Height);

            ProgressBarRenderer.DrawHorizontalBar(e.Graphics, baseRect);

            // Fraction of the range filled; for example, Value 30 with Minimum 0 and Maximum 100
            // gives 0.3.
            double scaleValue = (double) (Value - Minimum) / (Maximum - Minimum);

            int rectangleWidth = (int) ((Width - 2) * scaleValue);

            // Chunks are inset one pixel on each side of the bar frame, so with Width 102 and
            // fraction 0.3 they span 30 pixels.
            Rectangle r = new Rectangle(1, 1, rectangleWidth, Height - 2);

            ProgressBarRenderer.DrawHorizontalChunks(e.Graphics, r);
        }
    }
}
