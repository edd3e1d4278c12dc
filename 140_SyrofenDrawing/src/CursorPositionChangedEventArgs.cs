using System;

namespace Syrofen.Drawing
{
    /// <summary>
    /// Event data for a move of the cursor over the drawing: its position in world coordinates.
    /// </summary>
    public class CursorPositionChangedEventArgs : System.EventArgs
    {
        double m_x;
        double m_y;

        public CursorPositionChangedEventArgs( double x, double y )
        {
            m_x = x;
            m_y = y;
        }

        public double X
        {
            get { return m_x; }
        }

        public double Y
        {
            get { return m_y; }
        }
    }
}
