/*
 * Holds the native buffers for a batch of background CAD polylines (coordinates, colours,
 * per-polyline lengths and bounding boxes) plus a polyline count and a line width multiplier, and
 * owns the buffers from construction on. The getters expose the raw pointers without copying, so
 * callers read through them but must not free them. ReleaseResources, the ReferenceCountedBase
 * override, frees every non-zero buffer with the C runtime free and resets the scalar fields.
 */
namespace Syrofen.GraphicsLibrary.Support
{
    #region Using Directives

    using System;
    using Syrofen.GraphicsFileLibrary.VectorFileLibrary;
    using Syrofen.GraphicsFileLibrary.RasterFileLibrary;

    #endregion

    public class BackgroundCADPolylineDrawingData : ReferenceCountedBase
    {
        #region Constructors

        /// <summary>
        /// Stores the pointers as given, with no copy or validation. Each must be zero or allocated
        /// by the C runtime, since it is later freed with free. polylineCount is not checked
        /// against the buffers.
        /// </summary>
        public BackgroundCADPolylineDrawingData(IntPtr coordinates, IntPtr colors, IntPtr lengths, IntPtr boundingBoxes, int polylineCount, float lineWidthMultiplier)
        {
            m_coordinates = coordinates;
            m_colors = colors;
            m_lengths = lengths;
            m_boundingBoxes = boundingBoxes;
            m_polylineCount = polylineCount;
            m_lineWidthMultiplier = lineWidthMultiplier;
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

        public int PolylineCount
        {
            get { return m_polylineCount; }
        }

        public float LineWidthMultiplier
        {
            get { return m_lineWidthMultiplier; }
        }
        #endregion

        #region Fields

        private IntPtr m_coordinates;
        private IntPtr m_colors;
        private IntPtr m_lengths;
        private IntPtr m_boundingBoxes;
        private int m_polylineCount;
        private float m_lineWidthMultiplier;

        #endregion

        #region Methods
        /// <summary>
        /// Each pointer is zeroed after its free, so a repeated call skips it. The multiplier goes
        /// back to 1.0f rather than 0, leaving a neutral factor instead of one that would collapse
        /// widths.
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
            m_polylineCount = 0;
            m_lineWidthMultiplier = 1.0f;
        }

        #endregion
    }
}
