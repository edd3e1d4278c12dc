/*
 * Wraps a native bitmap record reached through a raw pointer and exposes its size, load status,
 * error code and pixel format through IBitmap. A managed load state, set by derived loaders
 * through LoadState, gates pixel access: TryLoadPixmap returns zero until a load has succeeded,
 * and RebuildCache depends on whether that load was lazy.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image
{
    internal abstract partial class BitmapBase : IBitmap
    {
        /// <summary>
        /// Most members dereference this without a null test, so the pointer handed to the
        /// constructor must stay valid for the object's lifetime.
        /// </summary>
        private unsafe CBitmapBase* m_bitmap;
        private EnumLoadState m_loadState;

        #region Constructor & Destructor

        internal unsafe BitmapBase(CBitmapBase* pBitmap)
        {
            this.m_bitmap = pBitmap;
            // Starts as NotLoaded so TryLoadPixmap returns zero until a derived loader records a
            // successful load.
            m_loadState = EnumLoadState.NotLoaded;
        }
        #endregion

        #region IBitmap Members

        public virtual System.Drawing.Bitmap GetBitmapTile32(int x, int y, int width, int height, byte alpha)
        {
            return GetBitmapTile32(x, y, width, height, alpha, false);
        }

        public virtual unsafe IntPtr TryLoadPixmap()
        {
            if (m_loadState == EnumLoadState.NotLoaded)
                return System.IntPtr.Zero;

            // Decodes again only when no buffer is cached; the flag, not the pointer alone, then
            // decides whether a pointer or zero is returned.
            if (m_bitmap->m_pixmapCached == 0 || m_bitmap->m_pixmap == null)
                CBitmapBase_TryLoadPixmap(m_bitmap);

            return m_bitmap->m_pixmapCached != 0 ? new IntPtr(m_bitmap->m_pixmap) : System.IntPtr.Zero;
        }

        public virtual unsafe void FreePixmap()
        {
            // Only a buffer marked cached is freed; both fields are reset either way, so a second
            // call frees nothing.
            if (m_bitmap->m_pixmapCached != 0)
                free(m_bitmap->m_pixmap);
            m_bitmap->m_pixmap = null;
            m_bitmap->m_pixmapCached = 0;
        }

        public virtual unsafe int Width
        {
            get
            {
                return m_bitmap->m_textureLoaded != 0 ? m_bitmap->m_originalTextureWidth : 0;
            }
        }

        public virtual unsafe int Height
        {
            get
            {
                return m_bitmap->m_textureLoaded != 0 ? m_bitmap->m_originalTextureHeight : 0;
            }
        }

        public virtual unsafe bool BitmapLoaded
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                return m_bitmap->m_textureLoaded != 0;
            }
        }

        public virtual bool RebuildCache
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                // Lazily loaded images report false so callers keep their cache; NotLoaded and
                // NormallyLoaded report true.
                switch (m_loadState)
                {
                    case EnumLoadState.LazyLoading:
                    case EnumLoadState.LazyLoaded:
                        return false;
                    default:
                        return true;
                }
            }
        }

        public virtual unsafe RasterFileErrorType LastError
        {
            get
            {
                // Native code 0 maps to NONE, 1 to OUT_OF_MEMORY, and any other value, for example
                // 2 or -1, to INVALID_FILE.
                return m_bitmap->m_lastError == 0 ? RasterFileErrorType.NONE
                     : m_bitmap->m_lastError == 1 ? RasterFileErrorType.OUT_OF_MEMORY
                     : RasterFileErrorType.INVALID_FILE;
            }
        }

        public virtual unsafe EnumColorFormat ColorFormat
        {
            get
            {
                // Only exactly 32 bits per pixel is RGBA; 24, 8 or any other depth reports RGB.
                return m_bitmap->m_bpp == 32 ? EnumColorFormat.RGBA : EnumColorFormat.RGB;
            }
        }
        #endregion

        #region Helper Methods

        protected unsafe CBitmapBase* GetBitmap()
        {
            return m_bitmap;
        }

        protected EnumLoadState LoadState
        {
            get { return m_loadState; }
            set { m_loadState = value; }
        }

        #endregion
    }
}
