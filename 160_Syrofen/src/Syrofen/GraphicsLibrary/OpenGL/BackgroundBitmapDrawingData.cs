/*
 * Carries what is needed to draw a bitmap background: two unmanaged coordinate buffers, how many
 * coordinates they hold, whether Z is included, and a fragment color. The object owns both
 * buffers. Dispose frees each non-zero pointer with Module1.free and then zeroes it, so a second
 * Dispose frees nothing. DestroyBitmapDrawingData does not free the buffers; only Dispose does.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.OpenGL
{
    /// <summary>
    /// Используется GLBackgroundLayer как контейнер для данных о рисовании растрового фона.
    /// </summary>
    internal class BackgroundBitmapDrawingData : IDisposable
    {
        private IntPtr m_vertexCoordinates;
        private IntPtr m_textureCoordinates;
        private int m_coordinateCount;
        private bool m_includesZ;
        private DrawingColor m_fragmentColor;

        /// <summary>
        /// Takes ownership of both pointers: Dispose will pass them to Module1.free, so they must
        /// be blocks that call can release, or IntPtr.Zero.
        /// </summary>
        public BackgroundBitmapDrawingData(IntPtr vertexCoordinates,
                                            IntPtr textureCoordinates,
                                            int coordinateCount,
                                            bool includesZ,
                                            DrawingColor fragmentColor)
        {
            m_vertexCoordinates = vertexCoordinates;
            m_textureCoordinates = textureCoordinates;
            m_coordinateCount = coordinateCount;
            m_includesZ = includesZ;
            m_fragmentColor = fragmentColor;
        }

        /// <summary>
        /// Zero pointers and a count of 0 mean there is nothing to free or draw; all four color
        /// channels start at 255.
        /// </summary>
        public BackgroundBitmapDrawingData() 
        {
            m_vertexCoordinates = System.IntPtr.Zero;
            m_textureCoordinates = System.IntPtr.Zero;
            m_coordinateCount = 0;
            m_includesZ = false;
            DrawingColor tmpColor = new DrawingColor(255, 255, 255, 255);
            m_fragmentColor = tmpColor;
        }    

        #region «Конструктор» и «Деструктор»
        #region IDisposible Members

        /// <summary>
        /// Frees the buffers first and then stops finalization, so the order keeps the release from
        /// being skipped.
        /// </summary>
        public virtual void Dispose()
        {
            ReleaseResources();
            GC.SuppressFinalize(this);
        }
        #endregion
        #endregion

        #region Public Properties
        /// <summary>
        /// The setter replaces the pointer without freeing the old one; whatever pointer is held
        /// when Dispose runs is the one that gets freed.
        /// </summary>
        public IntPtr VertexCoordinates
        {
            get { return m_vertexCoordinates; }
            set { m_vertexCoordinates = value; }
        }

        public IntPtr TextureCoordinates
        {
            get { return m_textureCoordinates; }
            set { m_textureCoordinates = value; }
        }

        /// <summary>
        /// Nothing here checks this count against the buffer sizes.
        /// </summary>
        public int CoordinateCount
        {
            get { return m_coordinateCount; }
            set { m_coordinateCount = value; }
        }

        public bool IncludesZ
        {
            get { return m_includesZ; }
            set { m_includesZ = value; }
        }

        public DrawingColor FragmentColor
        {
            get { return m_fragmentColor; }
            set { m_fragmentColor = value; }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Each pointer is zeroed right after it is freed, so a repeated call skips it instead of
        /// freeing the same block again.
        /// </summary>
        private unsafe void ReleaseResources()
        {
            if (m_vertexCoordinates != System.IntPtr.Zero)
            {
                Module1.free(m_vertexCoordinates.ToPointer());
                m_vertexCoordinates = System.IntPtr.Zero;
            }

            if (m_textureCoordinates != System.IntPtr.Zero)
            {
                Module1.free(m_textureCoordinates.ToPointer());
                m_textureCoordinates = System.IntPtr.Zero;
            }
        }
        #endregion

        /// <summary>
        /// Only suppresses finalization; unlike Dispose, it leaves both buffers allocated.
        /// </summary>
        public void DestroyBitmapDrawingData()
        {
            GC.SuppressFinalize(this);
        }
    }
}
