/*
 * Holds an Image together with an optional file path. Dispose releases the image and, when the
 * object was made with deleteFileOnDispose set and a path given, also deletes that file.
 */
using System;

using System.Drawing;
using System.IO;


namespace Syrofen.Drawing
{
    public class NetworkImage : IDisposable
    {
        #region Fields

            private Image m_image;
            private string m_path;
            private bool m_deleteFileOnDispose;

        
        #endregion


        #region Constructors


            /// <summary>
            /// Wraps an image with no path, so disposing it never deletes a file.
            /// </summary>
            public NetworkImage(Image image)
                : this(image, null, false)
            {
            }


            public NetworkImage(Image image, string path, bool deleteFileOnDispose)
            {
                m_image = image;
                m_path = path;
                m_deleteFileOnDispose = deleteFileOnDispose;
            }


        #endregion

        
        #region Properties


        public Image Image
        {
            get
            {
                return m_image;
            }
        }


        public string Path
        {
            get
            {
                return m_path;
            }
        }


        public bool DeleteFileOnDispose
        {
            get
            {
                return m_deleteFileOnDispose;
            }
        }


        #endregion


        #region IDisposable Members


        /// <summary>
        /// The image is disposed once and set to null, so a second call skips it; the path is
        /// cleared after the optional delete, so the file is deleted at most once.
        /// </summary>
        public void Dispose()
        {
            if (Image != null)
            {
                Image.Dispose();
                m_image = null;
            }
            if (DeleteFileOnDispose && Path != null)
            {
                File.Delete(Path);
            }
            m_path = null;
        }


        #endregion
    }
}
