/*
 * Holds the native geometry of a batch of background shape-file polylines (coordinates,
 * per-polyline lengths and bounding boxes) with a single colour, line width, overall extents and
 * point totals. Everything is set once in the constructor and exposed read-only; the buffers are
 * handed out as raw pointers that callers must not free. ReleaseResources, the
 * ReferenceCountedBase override, frees the three buffers with the C runtime free and clears the
 * counts and extents.
 */
namespace Syrofen.GraphicsLibrary.Support
{
    #region Using Directives

    using Syrofen.Support.Support;

    using System;
    

    #endregion

    public class BackgroundShapeFilePolylineDrawingData : ReferenceCountedBase
    {
        #region Constructors

        /// <summary>
        /// Takes ownership of the three buffers without copying; each must be zero or allocated by
        /// the C runtime, since it is passed to free on release. polylineCount, totalPointCount and
        /// extents are stored as given, not computed from the buffers.
        /// </summary>
        public BackgroundShapeFilePolylineDrawingData(IntPtr coordinates, DrawingColor color, IntPtr lengths, IntPtr boundingBoxes, int polylineCount, float lineWidth,
                                                      GeometryRectangle extents, int totalPointCount)
        {
            m_coordinates = coordinates;
            m_color = color;
            m_lengths = lengths;
            m_boundingBoxes = boundingBoxes;
            m_polylineCount = polylineCount;
            m_lineWidth = lineWidth;
            m_extents = extents;
            m_totalPointCount = totalPointCount;
        }

        #endregion

        #region Properties

        public IntPtr Coordinates
        {
            get { return m_coordinates; }
        }

        public DrawingColor Color
        {
            get { return m_color; }
        }

        public IntPtr Lengths
        {
            get { return m_lengths; }
        }

        public IntPtr BoundingBoxes
        {
            get { return m_boundingBoxes; }
        }

        public int PolylineCount
        {
            get { return m_polylineCount; }
        }

        public float LineWidth
        {
            get { return m_lineWidth; }
        }

        /// <summary>
        /// Becomes GeometryRectangle.Empty after ReleaseResources, together with zero counts.
        /// </summary>
        public GeometryRectangle Extents
        {
            get { return m_extents; }
        }

        public int TotalPointCount
        {
            get { return m_totalPointCount; }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Each non-zero buffer is freed once and then zeroed, so a repeated call is harmless. The
        /// colour and line width stay as they were because they own no native memory.
        /// </summary>
        protected unsafe override void ReleaseResources()
        {
            if (m_coordinates != IntPtr.Zero)
            {
                NativeMethods.free(m_coordinates.ToPointer());
                m_coordinates = IntPtr.Zero;
            }
            if (m_lengths != IntPtr.Zero)
            {
                NativeMethods.free(m_lengths.ToPointer());
                m_lengths = IntPtr.Zero;
            }
            if (m_boundingBoxes != IntPtr.Zero)
            {
                NativeMethods.free(m_boundingBoxes.ToPointer());
                m_boundingBoxes = IntPtr.Zero;
            }
            m_polylineCount = 0;
            m_totalPointCount = 0;
            m_extents = GeometryRectangle.Empty;
        }
        #endregion

        #region Fields

        private IntPtr m_coordinates;
        private DrawingColor m_color;
        private IntPtr m_lengths;
        private IntPtr m_boundingBoxes;
        private int m_polylineCount;
        private float m_lineWidth;
        private GeometryRectangle m_extents;
        private int m_totalPointCount;
        #endregion
    }
}
