/*
 * Records one axis-aligned ellipse, filled or outlined, for replay onto a GraphicsWrapper. The
 * Draw methods turn a center and two radii into a bounding rectangle plus a solid flag.
 * PlayRecording fills that rectangle's ellipse with the brush or outlines it with the pen. Only
 * the most recent Draw call is kept, and before any call the rectangle is empty.
 */
using System.Drawing;
using System.Drawing.Imaging;

using Syrofen.GraphicsFileLibrary.VectorFileLibrary;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary;

using Syrofen.Support.Support;

using Syrofen.GraphicsLibrary.GDI.Support;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
    internal class EllipseRecorder : IPlayableRecording
    {
        private RectangleF m_rectangle;
        private bool m_isSolid;

        public EllipseRecorder()
        {
            m_rectangle = RectangleF.Empty;
            m_isSolid = false;
        }

        #region IPlayableRecording Members

        public void PlayRecording(GraphicsWrapper graphicsWrapper, Pen pen, Brush brush)
        {
            if (m_isSolid)
            {
                graphicsWrapper.FillEllipse(brush, m_rectangle);
            }
            else
            {
                graphicsWrapper.DrawEllipse(pen, m_rectangle);
            }
        }

        public bool IsInView(GraphicsWrapper graphicsWrapper)
        {
            // Always in view when the wrapper's visible clip is empty; otherwise the bounding
            // rectangle decides.
            return (graphicsWrapper.IsVisibleClipEmpty || graphicsWrapper.IsVisible(m_rectangle));
        }

        #endregion

        public void DrawSolidEllipse(double centerX, double centerY, double horizontalRadius, double verticalRadius)
        {
            // The horizontal and vertical radii set width and height separately: center (10, 10)
            // with radii 4 and 2 gives (6, 8, 8, 4).
            m_rectangle = new RectangleF(
                        (float)(centerX - horizontalRadius),
                        (float)(centerY - verticalRadius),
                        (float)(2 * horizontalRadius),
                        (float)(2 * verticalRadius));

            m_isSolid = true;
        }

        public void DrawOutlineEllipse(double centerX, double centerY, double horizontalRadius, double verticalRadius)
        {
            m_rectangle = new RectangleF(
                        (float)(centerX - horizontalRadius),
                        (float)(centerY - verticalRadius),
                        (float)(2 * horizontalRadius),
                        (float)(2 * verticalRadius));

            m_isSolid = false;
        }
    }
}
