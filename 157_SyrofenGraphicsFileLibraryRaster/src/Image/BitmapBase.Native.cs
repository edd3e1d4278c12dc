using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image
{
    /// <summary>
    /// The native half of BitmapBase: the record's life, the decoding of a source into the
    /// 32-bit pixmap and the cutting of tiles from it. Decoding hands on to GDI+
    /// (System.Drawing), which reads BMP, PNG, JPEG, GIF and TIFF files.
    /// </summary>
    internal abstract partial class BitmapBase
    {
        private const int ErrorNone = 0;
        private const int ErrorOutOfMemory = 1;
        private const int ErrorInvalidFile = 2;

        ~BitmapBase()
        {
            ReleaseBitmap();
        }

        public virtual void Dispose()
        {
            ReleaseBitmap();
            GC.SuppressFinalize(this);
        }

        public virtual unsafe void Unload()
        {
            FreePixmap();
            m_bitmap->m_textureLoaded = 0;
            m_bitmap->m_originalTextureWidth = 0;
            m_bitmap->m_originalTextureHeight = 0;
            m_bitmap->m_bpp = 0;
            m_loadState = EnumLoadState.NotLoaded;
        }

        /// <summary>
        /// Cuts a width-by-height tile whose lower-left pixel is (x, y), y counted from the bottom
        /// row, out of the loaded pixmap, clipped to the image; null when no pixmap is loaded or
        /// nothing is left. The tile's alpha is the given alpha, or with useImageAlpha the
        /// image's own alpha scaled by it.
        /// </summary>
        protected virtual unsafe Bitmap GetBitmapTile32(int x, int y, int width, int height, byte alpha, bool useImageAlpha)
        {
            if (m_bitmap->m_pixmap == null)
                return null;

            int imageWidth = m_bitmap->m_originalTextureWidth;
            int imageHeight = m_bitmap->m_originalTextureHeight;
            if (x < 0) { width += x; x = 0; }
            if (y < 0) { height += y; y = 0; }
            if (x + width > imageWidth) width = imageWidth - x;
            if (y + height > imageHeight) height = imageHeight - y;
            if (width <= 0 || height <= 0)
                return null;

            Bitmap tile = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData data = tile.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int row = 0; row < height; row++)
                {
                    // The tile's top row is the highest pixmap row of the region.
                    byte* source = (byte*)m_bitmap->m_pixmap + (((long)(y + height - 1 - row) * imageWidth) + x) * 4;
                    byte* target = (byte*)data.Scan0.ToPointer() + (long)row * data.Stride;
                    for (int column = 0; column < width; column++, source += 4, target += 4)
                    {
                        target[0] = source[0];
                        target[1] = source[1];
                        target[2] = source[2];
                        target[3] = useImageAlpha ? (byte)(source[3] * alpha / 255) : alpha;
                    }
                }
            }
            finally
            {
                tile.UnlockBits(data);
            }
            return tile;
        }

        /// <summary>
        /// Decodes the bitmap's source again, at the size recorded by its load.
        /// </summary>
        private unsafe void CBitmapBase_TryLoadPixmap(CBitmapBase* bitmap)
        {
            bool hasAlpha;
            using (Bitmap image = DecodeSource(out hasAlpha))
            {
                if (image == null)
                {
                    bitmap->m_lastError = ErrorInvalidFile;
                    return;
                }
                StorePixmap(bitmap, image, hasAlpha && KeepsImageAlpha, bitmap->m_originalTextureWidth, bitmap->m_originalTextureHeight);
            }
        }

        /// <summary>
        /// Opens the bitmap's source (file or bytes) as a 32-bit image; null when it can't be
        /// read. hasAlpha tells whether the source's pixels carry alpha.
        /// </summary>
        protected abstract Bitmap DecodeSource(out bool hasAlpha);

        /// <summary>
        /// Whether the pixmap keeps the alpha that the source's pixels carry.
        /// </summary>
        protected virtual bool KeepsImageAlpha
        {
            get { return true; }
        }

        /// <summary>
        /// Decodes a stream holding an image file; null when GDI+ can't read it.
        /// </summary>
        protected static Bitmap DecodeImage(Stream stream, out bool hasAlpha)
        {
            hasAlpha = false;
            try
            {
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
                {
                    hasAlpha = System.Drawing.Image.IsAlphaPixelFormat(image.PixelFormat);
                    return new Bitmap(image);
                }
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (ExternalException)
            {
                return null;
            }
            catch (OutOfMemoryException)
            {
                // GDI+ reports an unknown format as out of memory.
                return null;
            }
        }

        /// <summary>
        /// Fills the record's pixmap from the image, scaled to width by height when both are
        /// positive and differ from its size, and marks the texture loaded; false (out of memory)
        /// when the pixmap can't be allocated.
        /// </summary>
        protected static unsafe bool StorePixmap(CBitmapBase* bitmap, Bitmap image, bool keepAlpha, int width, int height)
        {
            if (width <= 0 || height <= 0)
            {
                width = image.Width;
                height = image.Height;
            }
            Bitmap scaled = (width == image.Width && height == image.Height) ? image : new Bitmap(image, width, height);
            try
            {
                void* pixmap;
                try
                {
                    pixmap = Marshal.AllocHGlobal(new IntPtr((long)width * height * 4)).ToPointer();
                }
                catch (OutOfMemoryException)
                {
                    bitmap->m_lastError = ErrorOutOfMemory;
                    return false;
                }

                BitmapData data = scaled.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                try
                {
                    for (int row = 0; row < height; row++)
                    {
                        byte* source = (byte*)data.Scan0.ToPointer() + (long)row * data.Stride;
                        byte* target = (byte*)pixmap + (long)(height - 1 - row) * width * 4;
                        Buffer.MemoryCopy(source, target, (long)width * 4, (long)width * 4);
                        if (!keepAlpha)
                        {
                            for (int column = 0; column < width; column++)
                                target[column * 4 + 3] = 255;
                        }
                    }
                }
                finally
                {
                    scaled.UnlockBits(data);
                }

                if (bitmap->m_pixmapCached != 0)
                    free(bitmap->m_pixmap);
                bitmap->m_pixmap = pixmap;
                bitmap->m_pixmapCached = 1;
                bitmap->m_textureLoaded = 1;
                bitmap->m_originalTextureWidth = width;
                bitmap->m_originalTextureHeight = height;
                bitmap->m_bpp = keepAlpha ? 32 : 24;
                bitmap->m_lastError = ErrorNone;
                return true;
            }
            finally
            {
                if (scaled != image)
                    scaled.Dispose();
            }
        }

        /// <summary>
        /// A zeroed native record of the given size.
        /// </summary>
        protected static unsafe CBitmapBase* NewRecord(int size)
        {
            byte* record = (byte*)Marshal.AllocHGlobal(size).ToPointer();
            for (int i = 0; i < size; i++)
                record[i] = 0;
            return (CBitmapBase*)record;
        }

        protected static unsafe void free(void* memory)
        {
            Marshal.FreeHGlobal(new IntPtr(memory));
        }

        private unsafe void ReleaseBitmap()
        {
            if (m_bitmap == null)
                return;
            Unload();
            free(m_bitmap);
            m_bitmap = null;
        }
    }
}
