using System;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.OpenGL
{
    /// <summary>
    /// Контейнер для информации о рисовании списка, который используется в GLBackgroundLayer
    /// для отображения графики на основе векторов.
    /// </summary>
    internal class BackgroundDisplayListDrawingData : IDisposable
    {
        /// <summary>
        /// Holds only the list ID; the GL display list itself is not deleted by this class.
        /// </summary>
        private uint m_listId;
        private GeometryPoint m_location;

        #region «Конструктор» и «Деструктор»
        #region IDisposible Members

        public virtual void Dispose()
        {
            ReleaseResources();
            GC.SuppressFinalize(this);
        }

        #endregion

        public BackgroundDisplayListDrawingData(uint listId, GeometryPoint location)
        {
            m_listId = listId;
            m_location = location;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Read-only, and zero after Dispose, so callers must treat zero as "no list".
        /// </summary>
        public uint ListID { get { return m_listId; } }

        public GeometryPoint Location
        {
            get { return m_location; }
            set { m_location = value; }
        }
        #endregion

        #region Private Methods
        private void ReleaseResources()
        {
            m_listId = 0; //protect against other methods using the ID after the list has been deleted.
            m_location = GeometryPoint.Empty;
        }
        #endregion

        public void DestroyDisplayListDrawingData()
        {
            GC.SuppressFinalize(this);
        }
    }
}
