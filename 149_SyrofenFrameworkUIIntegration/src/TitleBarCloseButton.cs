/*
 * Title bar close button that paints its own cross on top of the base button's painting. Colors
 * come from the shared title bar color information, except when the Windows 10 style switch in the
 * external ribbon configuration is on; then hovering turns the background a fixed red and the
 * cross white. The cross's margins and bar width are fractions of the drawing rectangle's height,
 * with a separate set of fractions for the Windows 10 style.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Framework.UI.Integration
{
    internal class TitleBarCloseButton : TitleBarButton
    {
        //--------------------------------------------------------------------
        #region Construction

        public TitleBarCloseButton( 
            EventHandler clickEventHandler, 
            ITitleBarColorInformation titleBarColorInformation,
            ToolTip toolTip, 
            double sizeFactor)
            : base(
                clickEventHandler, 
                titleBarColorInformation,
                toolTip, 
                sizeFactor)
        {
            // Opaque red used as the hover background in Windows 10 style.
            Windows10Red = Color.FromArgb(255, 232, 21, 34);
        }

        #endregion  // Construction

        //--------------------------------------------------------------------
        #region Event Handling

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Base painting runs first, so the cross drawn afterward lands over whatever the base
            // paints.
            base.OnPaint(pevent);

            // Default fractions of the drawing height: the horizontal margin, the vertical margin,
            // and the horizontal width of each diagonal bar.
            double xMarginFactor = 0.275;
            double yMarginFactor = 0.325;
            double bodySpacingFactor = 0.12;

            if (RibbonExternalConfiguration.Instance.Windows10StyleEnabled)
            {
                // Windows 10 style uses a wider side margin and a tiny bar width. At a height of
                // 20, 0.01*20 = 0.2 rounds to 0, so each bar collapses to a line.
                xMarginFactor = 0.5;
                yMarginFactor = 0.325;
                bodySpacingFactor = 0.01;
            }

            // Taking the rect intended to draw within is somewhat
            // random... but based on trial and error, it's important
            // that only one dimension is used for consistency.
            int rectDim = DrawRectangle.Height;

            // Example with a 20-pixel-high rectangle and the default factors: 0.275*20 = 5.5
            // rounds away from zero to 6, 0.325*20 = 6.5 rounds to 7, and 0.12*20 = 2.4 rounds to
            // 2.
            int xMargin = Convert.ToInt32(
                Math.Round(xMarginFactor * rectDim, MidpointRounding.AwayFromZero));
            
            int yMargin = Convert.ToInt32(
                Math.Round(yMarginFactor * rectDim, MidpointRounding.AwayFromZero));

            int bodySpacing = Convert.ToInt32(
                Math.Round(bodySpacingFactor * rectDim, MidpointRounding.AwayFromZero));
            
            // Get the key left, top, bottom, and right coordinates.
            int left = DrawRectangle.Left + xMargin;
            // Margins are added at the near edges and subtracted at the far edges, so the cross
            // stays centered. For a 20 by 20 rectangle at 0,0, this gives left 6, top 7, bottom 13
            // and right 14.
            int top = DrawRectangle.Top + yMargin;
            int bottom = DrawRectangle.Bottom - yMargin;
            int right = DrawRectangle.Right - xMargin;

            // Get the four principal corners, as they fall
            // on the outer edge of the button fill.
            Point pLeftTop = new Point(left, top);
            // The outer corners mark the ends of the two diagonals.
            Point pRightBottom = new Point(right, bottom);
            Point pRightTop = new Point(right, top);
            Point pLeftBottom = new Point(left, bottom);

            // Get the four interior corners of the button fill.
            Point pLeftTopInner = new Point(left + bodySpacing, top);
            // Inner corners move bodySpacing toward the center horizontally only, so each bar is a
            // parallelogram bodySpacing wide at the top and bottom; in the example, the inner x
            // values are 8 and 12.
            Point pRightBottomInner = new Point(right - bodySpacing, bottom);
            Point pRightTopInner = new Point(right - bodySpacing, top);
            // Each array walks outer top, inner top, outer bottom, inner bottom; the first bar in
            // the example is (6,7),(8,7),(14,13),(12,13). Each bar is outlined with a half-pixel
            // pen before it is filled, so when bodySpacing rounds to zero and the polygon has no
            // area, the outline still draws the line.
            Point pLeftBottomInner = new Point(left + bodySpacing, bottom);

            // Brush:
            using (Brush brush = new SolidBrush(this.ForeColor))
            {
                // Pen:
                using(Pen pen = new Pen(brush, 0.5f))
                {
                    // Points array:
                    Point[] group1 =
                    {
                        pLeftTop,
                        pLeftTopInner,
                        pRightBottom,
                        pRightBottomInner
                    };
                    // Points array:
                    Point[] group2 =
                    {
                        pRightTop,
                        pRightTopInner,
                        pLeftBottom,
                        pLeftBottomInner
                    };

                    // Draw the first cross.
                    pevent.Graphics.DrawPolygon(pen, group1);

                    // Draw the second cross.
                    pevent.Graphics.DrawPolygon(pen, group2);

                    // Fill the first cross.
                    pevent.Graphics.FillPolygon(brush, group1);

                    // Fill the second cross.
                    pevent.Graphics.FillPolygon(brush, group2);
                }
            }
        }

        #endregion  // Event Handling

        //--------------------------------------------------------------------
        #region Public Properties

        public override Color BackColor
        {
            // Only the getter is overridden. In Windows 10 style, hovering returns the red and
            // otherwise the shared back color; outside that style, the base value applies.
            get
            {
                if (RibbonExternalConfiguration.Instance.Windows10StyleEnabled)
                {
                    // IsMouseOver comes from the base button and decides whether the hover color
                    // is used.
                    if (base.IsMouseOver)
                    {
                        return Windows10Red;
                    }

                    return TitleBarColorInformation.GetTitleBarButtonBackColor();
                }

                return base.BackColor;
            }
        }

        /// <summary>
        /// Unlike BackColor, the non-hover fore color comes from the shared color information in
        /// both styles, not from the base value.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                if (RibbonExternalConfiguration.Instance.Windows10StyleEnabled && 
                    IsMouseOver)
                {
                    // White is used only when hovering in Windows 10 style, so the cross stays
                    // readable on the red.
                    return Color.White;
                }
                
                return TitleBarColorInformation.GetTitleBarButtonForeColor();
            }
        }

        #endregion  // Public Properties

        //--------------------------------------------------------------------
        #region Implementation

        protected override string ToolTipText
        {
            // The text is looked up by key from the current text manager each time it is read.
            get { return TextManager.Current["hfui_titleBarCloseButtonToolTip"]; }
        }

        /// <summary>
        /// Set once, in the constructor.
        /// </summary>
        private Color Windows10Red { get; set; }

        #endregion  // Implementation
    }
}
