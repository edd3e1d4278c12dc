/*
 * Holds the native geometry of a batch of background shape-file polygons (coordinates, per-polygon
 * lengths and bounding boxes) with their line and fill colours, line width, overall extents and
 * point totals. All state is fixed at construction and exposed read-only; the buffers are handed
 * out as raw pointers that callers must not free. ReleaseResources, the ReferenceCountedBase
 * override, frees the three buffers with the C runtime free and clears the counts and extents.
 */
namespace Syrofen.GraphicsLibrary.Support
{
    #region Using Directives

    using Syrofen.Support.Support;

    using System;
    

    #endregion

    public class BackgroundShapeFilePolygonDrawingData : ReferenceCountedBase
    {
        #region Constructors

        /// <summary>
        /// Takes the three buffers without copying; each must be zero or come from the C runtime
        /// allocator. polygonCount, totalPointCount and extents are stored as given and are neither
        /// derived from nor checked against the buffers.
        /// </summary>
        public BackgroundShapeFilePolygonDrawingData(IntPtr coordinates, DrawingColor lineColor, DrawingColor fillColor, IntPtr lengths, IntPtr boundingBoxes, int polygonCount, float lineWidth,
                                                     GeometryRectangle extents, int totalPointCount)
        {
            m_coordinates = coordinates;
            m_lineColor = lineColor;
            m_fillColor = fillColor;
            m_lengths = lengths;
            m_boundingBoxes = boundingBoxes;
            m_polygonCount = polygonCount;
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

        public DrawingColor LineColor
        {
            get { return m_lineColor; }
        }

        public DrawingColor FillColor
        {
            get { return m_fillColor; }
        }

        public IntPtr Lengths
        {
            get { return m_lengths; }
        }

        public IntPtr BoundingBoxes
        {
            get { return m_boundingBoxes; }
        }

        public int PolygonCount
        {
            get { return m_polygonCount; }
        }

        public float LineWidth
        {
            get { return m_lineWidth; }
        }

        /// <summary>
        /// Reads GeometryRectangle.Empty after ReleaseResources, alongside zero counts.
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
        /// The zero checks, plus zeroing each pointer after its free, make repeated calls free
        /// nothing twice. The colours and line width are left unchanged because they hold no native
        /// memory.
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
            m_polygonCount = 0;
            m_totalPointCount = 0;
            m_extents = GeometryRectangle.Empty;
        }
        #endregion

        #region Fields

        private IntPtr m_coordinates;
        private DrawingColor m_lineColor;
        private DrawingColor m_fillColor;
        private IntPtr m_lengths;
        private IntPtr m_boundingBoxes;
        private int m_polygonCount;
        private float m_lineWidth;
        private GeometryRectangle m_extents;
        private int m_totalPointCount;
        #endregion
    }
}
