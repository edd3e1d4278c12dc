/*
 * Records one arc of an axis-aligned ellipse for replay onto a GraphicsWrapper.
 * DrawOutlineEllipticalArc and DrawSolidEllipticalArc store three things: a bounding rectangle
 * built from the center and two radii, start and sweep angles converted from radians to degrees,
 * and a solid flag. PlayRecording reads them to call DrawArc with the pen or FillPie with the
 * brush. Each Draw call overwrites every field, so only the last one is replayed.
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
    internal class EllipticalArcRecorder : IPlayableRecording
    {
        private RectangleF m_rectangle;
        private float m_startAngleInDegrees;
        private float m_sweepAngleInDegrees;
        private bool m_isSolid;

        public EllipticalArcRecorder()
        {
            m_rectangle = RectangleF.Empty;
            m_startAngleInDegrees = 0F;
            // The defaults describe a full sweep over an empty rectangle until a Draw method sets
            // real values.
            m_sweepAngleInDegrees = 360F;
            m_isSolid = false;
        }

        #region IPlayableRecording Members

        public void PlayRecording(GraphicsWrapper graphicsWrapper, Pen pen, Brush brush)
        {
            // Solid arcs go to FillPie with the brush and outlines to DrawArc with the pen; the
            // other drawing object is unused.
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
            // The whole bounding rectangle is tested, not only the swept portion, and an empty
            // visible clip counts as in view.
            return (graphicsWrapper.IsVisibleClipEmpty || graphicsWrapper.IsVisible(m_rectangle));
        }

        #endregion

        public void DrawOutlineEllipticalArc(
            double centerX,
            double centerY,
            double horizontalRadius,
            double verticalRadius,
            double startAngleInRadians,
            double sweepAngleInRadians)
        {
            m_rectangle = new RectangleF(
                    (float)(centerX - horizontalRadius),
                    (float)(centerY - verticalRadius),
                    (float)(2 * horizontalRadius),
                    (float)(2 * verticalRadius));

            // A start of π and a sweep of -π/2 radians become 180 and -90 degrees. The float
            // narrowing may lose precision.
            m_startAngleInDegrees = (float)(startAngleInRadians * 180 / Math.PI);
            m_sweepAngleInDegrees = (float)(sweepAngleInRadians * 180 / Math.PI);

            m_isSolid = false;
        }

        public void DrawSolidEllipticalArc(
            double centerX,
            double centerY,
            double horizontalRadius,
            double verticalRadius,
            double startAngleInRadians,
            double sweepAngleInRadians)
        {
            m_rectangle = new RectangleF(
                    (float)(centerX - horizontalRadius),
                    (float)(centerY - verticalRadius),
                    (float)(2 * horizontalRadius),
                    (float)(2 * verticalRadius));

            m_startAngleInDegrees = (float)(startAngleInRadians * 180 / Math.PI);
            m_sweepAngleInDegrees = (float)(sweepAngleInRadians * 180 / Math.PI);

            m_isSolid = true;
        }
    }
}
