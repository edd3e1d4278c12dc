/*
 * Event data carrying the X and Y pan values of a view change, fixed at construction.
 */
using System;

namespace Syrofen.Drawing
{
    public class ViewChangedEventArgs : EventArgs
    {
        private double m_panX;
        private double m_panY;

        /// <summary>
        /// Both values are set only here and are read-only afterwards.
        /// </summary>
        public ViewChangedEventArgs(double panX, double panY)
        {
            m_panX = panX;
            m_panY = panY;
        }

        public double PanX
        {
            get
            {
                return m_panX;
            }
        }

        public double PanY
        {
            get
            {
                return m_panY;
            }
        }

    } //class ViewChangedEventArgs
}
