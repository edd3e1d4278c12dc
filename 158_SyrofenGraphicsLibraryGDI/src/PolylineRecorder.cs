/*
 * Captures a line, an open polyline or a closed polyline as float points, replacing any earlier
 * capture, then redraws it with the pen through DrawLines. IsInView tests the points' bounding box
 * against the wrapper's visible area.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.GraphicsLibrary.GDI.Support;
using Syrofen.Support.User;
namespace Syrofen.GraphicsLibrary.GDI
{
    internal class PolylineRecorder : IPlayableRecording
    {

        PointF[] m_points;

        public PolylineRecorder()
        {
            m_points = null;
        }


        public virtual void PlayRecording(GraphicsWrapper graphicsWrapper, Pen pen, Brush brush)
        {
            // Nothing is drawn until one of the Draw methods has recorded points.
            if (m_points!=null)
            {
                graphicsWrapper.DrawLines(pen, m_points);
            }//end if
        }//end PlayRecording

        public virtual bool IsInView(GraphicsWrapper graphicsWrapper)
        {
            // Fewer than two points form no segment, so such a recording is reported out of view.
            if (m_points.Length < 2)
            {
                return false;
            }
            else if (graphicsWrapper.IsVisibleClipEmpty)
            {
                // An empty visible clip is treated as in view rather than hidden.
                return true;
            }

            float left = m_points[0].X;
            float right = m_points[0].X;
            float top = m_points[0].Y;
            float bottom = m_points[0].Y;

            for (int i = 1; i < m_points.Length; ++i)
            {
                left = Math.Min(left, m_points[i].X);
                right = Math.Max(right, m_points[i].X);
                top = Math.Min(top, m_points[i].Y);
                bottom = Math.Max(bottom, m_points[i].Y);
            }//end for

            //
            // Check if the bounds of the lines are large enough to view.
            //

            float height = (float)(bottom - top);
            float width = (float)(right - left);


            // Clamping keeps a horizontal or vertical run testable: points (2,5) and (2,9) give
            // width 0, which is raised to 1, so the test covers (2,5,1,4).
            height = height < 1.0 ? 1 : height;
            width = width < 1.0 ? 1 : width;

            return (graphicsWrapper.IsVisible(left, top, width, height));

        }//end IsInView


        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            m_points = new PointF[2];
            m_points[0] = new PointF((float)x1, (float)y1);
            m_points[1] = new PointF((float)x2, (float)y2);
        }

        public void DrawPolyline(double[] xValues, double[] yValues)
        {
            // Extra entries in the longer array are ignored; for example, 3 x values and 2 y
            // values yield 2 points.
            int minLength = Math.Min(xValues.Length, yValues.Length);
            m_points = new PointF[minLength];
            for (int i = 0; i < minLength; i++)
            {
                m_points[i] = new PointF((float)xValues[i], (float)yValues[i]);
            }
        }

        public void DrawPolylineLoop(double[] xValues, double[] yValues)
        {
            int minLength = Math.Min(xValues.Length, yValues.Length);
            m_points = new PointF[minLength + 1];
            for (int i = 0; i < minLength; i++)
            {
                m_points[i] = new PointF((float)xValues[i], (float)yValues[i]);
            }
            // The first point is repeated to close the loop; with empty arrays the single element
            // stays the default origin point.
            m_points[minLength] = m_points[0];
        }




    }
}
