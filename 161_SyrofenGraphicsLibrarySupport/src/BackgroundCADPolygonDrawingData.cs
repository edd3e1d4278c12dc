/*
 * Wraps the native buffers that describe a batch of background CAD polygons (coordinates, colours,
 * per-polygon lengths and bounding boxes) together with their count, and owns those buffers once
 * constructed. The properties hand out the raw pointers without copying, so callers read through
 * them but must not free them. ReleaseResources, the ReferenceCountedBase override, frees every
 * non-zero buffer with the C runtime free and zeroes its pointer.
 */
namespace Syrofen.GraphicsLibrary.Support
{
    #region Using Directives

    using System;
    using Syrofen.GraphicsFileLibrary.VectorFileLibrary;
    using Syrofen.GraphicsFileLibrary.RasterFileLibrary;

    #endregion

    public class BackgroundCADPolygonDrawingData : ReferenceCountedBase
    {
        #region Constructors

        /// <summary>
        /// Takes ownership of the four buffers without copying or checking them. Each must be zero
        /// or come from the C runtime allocator, because it is later passed to free. polygonCount
        /// is stored as given and is not checked against the buffer sizes.
        /// </summary>
        public BackgroundCADPolygonDrawingData(IntPtr coordinates, IntPtr colors, IntPtr lengths, IntPtr boundingBoxes,
                                               int polygonCount)
        {
            m_coordinates = coordinates;
            m_colors = colors;
            m_lengths = lengths;
            m_boundingBoxes = boundingBoxes;
            m_polygonCount = polygonCount;
        }

        #endregion

        #region Properties

        public IntPtr Coordinates
        {
            get { return m_coordinates; }
        }

        public IntPtr Colors
        {
            get { return m_colors; }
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

        #endregion

        #region Fields

        private IntPtr m_coordinates;
        private IntPtr m_colors;
        private IntPtr m_lengths;
        private IntPtr m_boundingBoxes;
        private int m_polygonCount;

        #endregion

        #region Methods

        /// <summary>
        /// Each buffer is freed only when non-zero, and its pointer is zeroed afterwards, so a
        /// second call frees nothing twice. Afterwards every pointer property returns IntPtr.Zero
        /// and PolygonCount reads 0.
        /// </summary>
        protected unsafe override void ReleaseResources()
        {
            if (m_coordinates != IntPtr.Zero)
            {
                NativeMethods.free(m_coordinates.ToPointer());
                m_coordinates = IntPtr.Zero;
            }
            if (m_colors != IntPtr.Zero)
            {
                NativeMethods.free(m_colors.ToPointer());
                m_colors = IntPtr.Zero;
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
        }

        #endregion
    }
}
