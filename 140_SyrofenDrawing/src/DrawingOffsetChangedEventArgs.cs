/*
 * Carries a drawing offset change as two points, the offset before and after the change. Both are
 * set once in the constructor and exposed read-only, so a handler can compare them or compute the
 * shift.
 */
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    /// <summary>
    /// Events fired by the drawing offset change event
    /// </summary>
    public class DrawingOffsetChangedEventArgs
    {
        private GeometryPoint m_oldDrawingOffset;
        private GeometryPoint m_newDrawingOffset;

        public DrawingOffsetChangedEventArgs(GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
        {
            m_oldDrawingOffset = oldDrawingOffset;
            m_newDrawingOffset = newDrawingOffset;
        }

        public GeometryPoint OldDrawingOffset
        {
            get { return m_oldDrawingOffset; }
        }

        public GeometryPoint NewDrawingOffset
        {
            get { return m_newDrawingOffset; }
        }
    }
}
