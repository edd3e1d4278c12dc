/*
 * Holds a bitmap together with two GeometryPoint arrays, one in image space and one in world
 * space, and releases the bitmap when disposed. The constructor stores the references it is given
 * without checking or copying them. The properties return those same references.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using Syrofen.GraphicsFileLibrary.VectorFileLibrary;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary;

using Syrofen.Support.Support;

using Syrofen.GraphicsLibrary.GDI.Support;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
    internal class GDIBitmapDrawingData : IDisposable
    {
        private Bitmap m_bitmap;
        private GeometryPoint[] m_imageSpacePoints;
        private GeometryPoint[] m_worldSpacePoints;

        public GDIBitmapDrawingData(Bitmap bitmap, GeometryPoint[] imageSpacePoints, GeometryPoint[] worldSpacePoints)
        {
            m_bitmap = bitmap;
            m_imageSpacePoints = imageSpacePoints;
            m_worldSpacePoints = worldSpacePoints;
        }

        #region IDisposable Members

        /// <summary>
        /// Dispose can run more than once because the bitmap is disposed only while it is still
        /// non-null. Afterward Bitmap and both point properties return null.
        /// </summary>
        public void Dispose()
        {
            if (m_bitmap != null)
            {
                m_bitmap.Dispose();
                m_bitmap = null;
            }
            m_imageSpacePoints = null;
            m_worldSpacePoints = null;
        }

        #endregion

        #region Properties

        public Bitmap Bitmap
        {
            get { return m_bitmap; }
        }

        public GeometryPoint[] ImageSpacePoints
        {
            get { return m_imageSpacePoints; }
        }

        public GeometryPoint[] WorldSpacePoints
        {
            get { return m_worldSpacePoints; }
        }

        #endregion
    }
}
