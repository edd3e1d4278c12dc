/*
 * Event data carrying the rectangle extents to zoom to for a background layer.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Drawing;

namespace Syrofen.Drawing
{
    public class ZoomToBackgroundLayerEventArgs : EventArgs
    {
        private GeometryRectangle m_extents;

        /// <summary>
        /// The extents are set once here and exposed read-only through Extents.
        /// </summary>
        public ZoomToBackgroundLayerEventArgs(GeometryRectangle extents)
        {
            m_extents = extents;
        }

        public GeometryRectangle Extents
        {
            get
            {
                return m_extents;
            }
        }

    } //class ZoomToBackgroundLayerEventArgs
}
