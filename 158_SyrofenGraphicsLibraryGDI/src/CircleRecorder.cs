/*
 * Records one circle, filled or outlined, for later replay onto a GraphicsWrapper. DrawSolidCircle
 * or DrawOutlineCircle stores the circle's bounding square and a solid flag. PlayRecording then
 * fills with the brush or outlines with the pen, and each Draw call replaces the previous state.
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
    internal class CircleRecorder : IPlayableRecording
    {
        private RectangleF m_rectangle;
        private bool m_isSolid;

        public CircleRecorder()
        {
            m_rectangle = RectangleF.Empty;
            m_isSolid = false;
        }

        #region IPlayableRecording Members

        /// <summary>
        /// Only one of pen and brush is used per replay, chosen by the flag from the last Draw
        /// call.
        /// </summary>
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
            // An empty visible clip counts as in view; otherwise the bounding square is tested.
            return (graphicsWrapper.IsVisibleClipEmpty || graphicsWrapper.IsVisible(m_rectangle));
        }

        #endregion

        public void DrawSolidCircle(double centerX, double centerY, double radius)
        {
            // Center (0, 0) with radius 3 gives a square at (-3, -3) of size 6 by 6.
            m_rectangle = new RectangleF(
                        (float)(centerX - radius),
                        (float)(centerY - radius),
                        (float)(2 * radius),
                        (float)(2 * radius));

            m_isSolid = true;
        }

        public void DrawOutlineCircle(double centerX, double centerY, double radius)
        {
            m_rectangle = new RectangleF(
                        (float)(centerX - radius),
                        (float)(centerY - radius),
                        (float)(2 * radius),
                        (float)(2 * radius));

            m_isSolid = false;
        }
    }
}
