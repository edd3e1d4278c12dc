/*
 * Records a filled ring as a GraphicsPath of two concentric ellipses and replays it by filling
 * with the brush; the pen is not used. Visibility is tested against the path's bounds.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.GraphicsLibrary.GDI.Support;
using Syrofen.Support.User;
namespace Syrofen.GraphicsLibrary.GDI
{
    internal class RingRecorder : IPlayableRecording
    {
        GraphicsPath m_path;

        public RingRecorder()
        {
            m_path = null;
        }


        public virtual void PlayRecording(GraphicsWrapper graphicsWrapper, Pen pen, Brush brush)
        {
            graphicsWrapper.FillPath(brush, m_path);
        }//end PlayRecording


        public virtual bool IsInView(GraphicsWrapper graphicsWrapper)
        {
            if (graphicsWrapper.IsVisibleClipEmpty)
            {
                return true;
            }//end if
            else
            {
                // The bounds equal the larger ellipse's square, since the smaller one lies inside
                // it.
                RectangleF bounds = m_path.GetBounds();
                return graphicsWrapper.IsVisible(bounds);
            }//end else
        }//end IsInView




        public void DrawSolidRing(double centerX, double centerY, double outerRadius, double innerRadius)
        {
            // Alternate fill leaves the area inside both ellipses unfilled, so center (0,0), outer
            // 10 and inner 4 fill only the band between radius 4 and 10.
            m_path = new GraphicsPath(FillMode.Alternate);
            m_path.AddEllipse((float)(centerX - outerRadius), (float)(centerY - outerRadius), (float)(2 * outerRadius), (float)(2 * outerRadius));
            m_path.AddEllipse((float)(centerX - innerRadius), (float)(centerY - innerRadius), (float)(2 * innerRadius), (float)(2 * innerRadius));
        }

    }
}
