/*
 * Title bar button that paints either a maximize icon or a restore-down icon, asking
 * IQueryIsMaximized on every paint which one to draw; the tooltip text is chosen the same way. The
 * icon is built from rectangles drawn through the base class's DrawOffsetRect: an outline in the
 * fore color, then a back-color fill placed relative to the rectangle that the outline call
 * returns. Restore-down draws two overlapping windows, plus an extra back-color patch in the
 * default style. The Windows 10 style switch selects a different set of factors, and callers
 * refresh the tooltip through RefreshToolTip.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Framework.UI.Integration
{
    internal class TitleBarMaximizeRestoreButton : TitleBarButton
    {
        //--------------------------------------------------------------------
        #region Construction

        public TitleBarMaximizeRestoreButton( 
            EventHandler clickEventHandler, 
            ITitleBarColorInformation titleBarColorInformation,
            ToolTip toolTip, 
            double sizeFactor,
            IQueryIsMaximized queryIsMaximized)
            : base(
                clickEventHandler, 
                titleBarColorInformation,
                toolTip, 
                sizeFactor)
        {
            // Kept for the button's lifetime and read on every paint and tooltip lookup, so it
            // must not be null.
            QueryIsMaximized = queryIsMaximized;
        }

        #endregion  // Construction

        //--------------------------------------------------------------------
        #region Event Handling

        public void RefreshToolTip()
        {
            // ToolTipText depends on the maximized state. This re-runs the base InitializeToolTip
            // so that a change of state can show up in the tooltip.
            InitializeToolTip();
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Base painting runs first, so the icon drawn afterward lands on top.
            base.OnPaint(pevent);
            
            // The maximized state picks the icon: true draws restore-down and false draws
            // maximize.
            DrawWindowIcon(pevent.Graphics, QueryIsMaximized.IsMaximized);
        }
        
        #endregion  // Event Handling

        //--------------------------------------------------------------------
        #region Implementation
        
        private void DrawWindowIcon(
            Graphics graphics,
            bool drawRestoreDownIcon)
        {
            // Brushes:
            using (Brush bgBrush = new SolidBrush(this.BackColor))
            {
                // Both brushes are created for each paint and disposed when their using blocks
                // end. The fore brush draws outlines, and the back brush draws fills and the
                // patch.
                using (Brush fgBrush = new SolidBrush(this.ForeColor))
                {
                    if (drawRestoreDownIcon)
                    {
                        // Restore-down factors for the default style. yOffset is added to both
                        // windows' vertical arguments and is zero here.
                        double outerRectXPosOffsetFactor = 0.3;
                        double outerRectYPosOffsetFactor = 0.1;
                        double innerRectSizeFactor = 0.2;
                        double innerRectXPosFactor = 0.15;
                        double innerRectYPosFactor = 0.05;
                        double yOffset = 0.0;
                        // Enables the back-color patch drawn between the two windows in the
                        // default style.
                        bool drawBgRectangle = true;

                        if (RibbonExternalConfiguration.Instance.Windows10StyleEnabled)
                        {
                            // Windows 10 style uses a thinner fill factor, no x shift for the
                            // fill, a 0.22 vertical offset for both windows, and no patch.
                            outerRectXPosOffsetFactor = 0.3;
                            outerRectYPosOffsetFactor = 0.05;
                            innerRectSizeFactor = 0.1;
                            innerRectXPosFactor = 0;
                            innerRectYPosFactor = 0.05;
                            yOffset = 0.22;
                            // With these values, the first outline call receives 0.3, 0.27, 0.17,
                            // -0.05, 0.05 and the second receives 0.3, 0.17, 0.27, 0.05, -0.05.
                            // The default style gives 0.3, 0.1, -0.1, -0.1, 0.1 and then 0.3,
                            // -0.1, 0.1, 0.1, -0.1. The second call passes the first's offsets
                            // with their signs swapped.
                            drawBgRectangle = false;
                        }

                        // Draw shapes.

                        // Draw window outline.
                        Rectangle outerRect = DrawOffsetRect(
                            DrawRectangle,
                            graphics,
                            fgBrush,
                            outerRectXPosOffsetFactor,
                            outerRectYPosOffsetFactor + yOffset,
                            -outerRectYPosOffsetFactor + yOffset,
                            -outerRectYPosOffsetFactor,
                            outerRectYPosOffsetFactor);

                        // Draw window fill.
                        Rectangle innerRect = DrawOffsetRect(
                            outerRect,
                            graphics,
                            bgBrush,
                            innerRectSizeFactor,
                            0.0,
                            0.0,
                            innerRectXPosFactor,
                            0.0);

                        // Draw hole.
                        if (drawBgRectangle)
                        { 
                            // With the default factors, the patch arguments come to 0.3, 0.25,
                            // 0.05, 0.05 and -0.15, measured against the whole drawing rectangle
                            // rather than the first window.
                            DrawOffsetRect(
                                DrawRectangle,
                                graphics,
                                bgBrush,
                                outerRectXPosOffsetFactor,
                                -outerRectYPosOffsetFactor + 0.2 - innerRectYPosFactor + 0.2,
                                outerRectYPosOffsetFactor - innerRectYPosFactor,
                                outerRectYPosOffsetFactor - innerRectYPosFactor,
                                -outerRectYPosOffsetFactor - innerRectYPosFactor);
                        }

                        // The second window is drawn after the patch, so its outline lies over it.
                        // outerRect is reassigned so that the following fill is placed from this
                        // window's rectangle.
                        outerRect = DrawOffsetRect(
                            DrawRectangle,
                            graphics,
                            fgBrush,
                            outerRectXPosOffsetFactor,
                            -outerRectYPosOffsetFactor + yOffset,
                            outerRectYPosOffsetFactor + yOffset,
                            outerRectYPosOffsetFactor,
                            -outerRectYPosOffsetFactor);

                        // Draw window fill.
                        innerRect = DrawOffsetRect(
                            outerRect,
                            graphics,
                            bgBrush,
                            innerRectSizeFactor,
                            0.0,
                            0.0,
                            innerRectXPosFactor,
                            0.0);
                    }
                    else
                    {
                        // Maximize icon factors for the default style: one fore-color outline,
                        // then one back-color fill inside the rectangle it returns.
                        double outerRectXPosOffsetFactor = 0.25;
                        double outerRectYPosOffsetFactor = 0.2;
                        double innerRectSizeFactor = 0.15;
                        double innerRectYPosFactor = 0.0;

                        if (RibbonExternalConfiguration.Instance.Windows10StyleEnabled)
                        {
                            // Windows 10 style uses a wider margin, a 0.2 vertical factor for the
                            // outline, and zero for the fill's fourth factor.
                            outerRectXPosOffsetFactor = 0.3;
                            outerRectYPosOffsetFactor = 0.1;
                            innerRectSizeFactor = 0.0;
                            innerRectYPosFactor = 0.2;
                        }

                        // In the default style, the outline gets 0.25, 0, 0, 0, 0 and the fill
                        // gets 0.2, 0, 0, 0.15, 0. In Windows 10 style, they get 0.3, 0.2, 0.2, 0,
                        // 0 and 0.1, 0, 0, 0, 0.
                        Rectangle outerRect = DrawOffsetRect(
                            DrawRectangle,
                            graphics,
                            fgBrush,
                            outerRectXPosOffsetFactor,
                            innerRectYPosFactor,
                            innerRectYPosFactor,
                            0.0,
                            0.0);

                        // Inner part.
                        DrawOffsetRect(
                            outerRect,
                            graphics,
                            bgBrush,
                            outerRectYPosOffsetFactor,
                            0.0,
                            0.0,
                            innerRectSizeFactor,
                            0.0);
                    }
                }
            }
        }

        protected override string ToolTipText
        {
            get 
            { 
                // Read on each access, so the text follows the current state; when maximized, the
                // restore-down text is shown.
                if (QueryIsMaximized.IsMaximized)
                {
                    return TextManager.Current["hfui_titleBarRestoreDownButtonToolTip"];
                }
                else
                {
                    return TextManager.Current["hfui_titleBarMaximizeButtonToolTip"]; 
                }
            }
        }

        /// <summary>
        /// Set only in the constructor.
        /// </summary>
        private IQueryIsMaximized QueryIsMaximized { get; set; }

        #endregion  // Implementation
    }
}
