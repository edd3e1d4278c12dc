/*
 * Title bar minimize button that paints one fore-color bar through the base DrawOffsetRect after
 * the base painting, using factors that depend on the Windows 10 style switch. Its tooltip text
 * comes from the current text manager.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Framework.UI.Integration
{
    internal class TitleBarMinimizeButton : TitleBarButton
    {
        //--------------------------------------------------------------------
        #region Construction

        public TitleBarMinimizeButton( 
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
        }

        #endregion  // Construction

        //--------------------------------------------------------------------
        #region Event Handling

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Base painting runs first, so the bar lands on top.
            base.OnPaint(pevent);

            // In call order, the default arguments are 0.2, 0.05, 0.05, 0.45, 0.05; the vertical
            // factor is passed twice.
            double xOffsetFactor = 0.20;
            double innerWidthFactor = 0.45;
            double yPosOffsetFactor = 0.05;
            double innerHeightFactor = 0.05;

            if (RibbonExternalConfiguration.Instance.Windows10StyleEnabled)
            {
                // In call order, the Windows 10 arguments are 0.1, 0.4, 0.4, 0.4, 0.25.
                xOffsetFactor = 0.1;
                innerWidthFactor = 0.4;
                yPosOffsetFactor = 0.4;
                innerHeightFactor = 0.25;
            }

            // The brush is disposed after the single draw call.
            using (Brush fgBrush = new SolidBrush(this.ForeColor))
            {
                DrawOffsetRect(
                    DrawRectangle,
                    pevent.Graphics,
                    fgBrush,
                    xOffsetFactor,
                    yPosOffsetFactor,
                    yPosOffsetFactor,
                    innerWidthFactor,
                    innerHeightFactor);
            }
        }

        #endregion  // Event Handling

        //--------------------------------------------------------------------
        #region Implementation

        protected override string ToolTipText
        {
            // The text is looked up by key each time it is read.
            get { return TextManager.Current["hfui_titleBarMinimizeButtonToolTip"]; }
        }

        #endregion  // Implementation
    }
}
