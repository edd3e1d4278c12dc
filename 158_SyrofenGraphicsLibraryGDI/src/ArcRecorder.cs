/*
 * Records one circular arc for later replay onto a GraphicsWrapper. DrawOutlineArc or DrawSolidArc
 * turns a center and radius into a bounding square, converts the radian angles to degrees and
 * stores everything in fields. PlayRecording reads those fields and calls either DrawArc or
 * FillPie. Each Draw call overwrites every field, so only the latest one is replayed. Replaying
 * before any call uses the constructor defaults.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using Syrofen.GraphicsFileLibrary.VectorFileLibrary;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary;

using Syrofen.Support.Support;

using Syrofen.GraphicsLibrary.GDI.Support;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
    internal class ArcRecorder : IPlayableRecording
    {
        private RectangleF m_rectangle;
        private float m_startAngleInDegrees;
        private float m_sweepAngleInDegrees;
        private bool m_isSolid;

        public ArcRecorder()
        {
            m_rectangle = RectangleF.Empty;
            m_startAngleInDegrees = 0F;
            // A full turn by default, paired with the empty rectangle until a Draw method replaces
            // both.
            m_sweepAngleInDegrees = 360F;
            m_isSolid = false;
        }

        #region IPlayableRecording Members

        public void PlayRecording(GraphicsWrapper graphicsWrapper, Pen pen, Brush brush)
        {
            // Solid arcs go to FillPie with the brush and outlines go to DrawArc with the pen, so
            // each replay uses only one of the two.
            if (m_isSolid)
            {
                graphicsWrapper.FillPie(
                        brush,
                        m_rectangle.X,
                        m_rectangle.Y,
                        m_rectangle.Width,
                        m_rectangle.Height,
                        m_startAngleInDegrees,
                        m_sweepAngleInDegrees);
            }
            else
            {
                graphicsWrapper.DrawArc(pen, m_rectangle, m_startAngleInDegrees, m_sweepAngleInDegrees);
            }
        }

        public bool IsInView(GraphicsWrapper graphicsWrapper)
        {
            // An empty visible clip counts as in view. Otherwise the whole bounding square is
            // tested, not only the swept part.
            return (graphicsWrapper.IsVisibleClipEmpty || graphicsWrapper.IsVisible(m_rectangle));
        }

        #endregion

        #region Local Methods

        public void DrawOutlineArc(double centerX, double centerY, double radius,
            double startAngleInRadians, double sweepAngleInRadians)
        {
            // Center (10, 20) with radius 5 gives X 5, Y 15, width 10 and height 10.
            m_rectangle = new RectangleF(
                        (float)(centerX - radius),
                        (float)(centerY - radius),
                        (float)(2 * radius),
                        (float)(2 * radius));

            // Radians become degrees for the drawing calls, e.g. π/2 becomes 90. The narrowing to
            // float may lose precision.
            m_startAngleInDegrees = (float)(startAngleInRadians * 180 / Math.PI);
            m_sweepAngleInDegrees = (float)(sweepAngleInRadians * 180 / Math.PI);

            m_isSolid = false;
        }

        public void DrawSolidArc(double centerX, double centerY, double radius,
            double startAngleInRadians, double sweepAngleInRadians)
        {
            m_rectangle = new RectangleF(
                        (float)(centerX - radius),
                        (float)(centerY - radius),
                        (float)(2 * radius),
                        (float)(2 * radius));

            m_startAngleInDegrees = (float)(startAngleInRadians * 180 / Math.PI);
            m_sweepAngleInDegrees = (float)(sweepAngleInRadians * 180 / Math.PI);

            m_isSolid = true;
        }

        #endregion
    }
}
