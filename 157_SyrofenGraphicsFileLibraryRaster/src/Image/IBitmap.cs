using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image
{
    /**
     * @brief Bitmap.
     **/
    public interface IBitmap : IDisposable
    {
        /**
         * @brief  Unloads this object.
         * 
         * @returns void
         * 
         **/
        void Unload();

        /**
         * @brief  Gets the bitmap tile 32 bits.
         * 
         * @param x X coordinate.
         * @param y Y coordinate.
         * @param width Width of bitmap.
         * @param height Height of bitmap.
         * @param alpha Alpha value
         * 
         * @returns Bitmap
         * 
         **/
        Bitmap GetBitmapTile32(int x, int y, int width, int height, byte alpha);

        /**
         * @brief  Tries the load pixmap from cache (if the texture is created, it return the pixmap cached otherwise
         *         it try to decode the bitmap first.
         * 
         * @returns IntPtr
         * 
         **/
        IntPtr TryLoadPixmap();

        /**
         * @brief  Frees the pixmap
         * 
         * @returns void.
         * 
         **/
        void FreePixmap();

        /// <summary>
        /// Both dimensions are zero until a bitmap is loaded.
        /// </summary>
        int Width
        {
            get;
        }
        int Height
        {
            get;
        }

        /** Returns true if the bitmap has been loaded. */
        bool BitmapLoaded
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get;
        }

        /** It tells if the cache for the textures needs to be reconstructed */
        bool RebuildCache
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get;
        }

        /// <summary>
        /// Error from the most recent load on this instance.
        /// </summary>
        RasterFileErrorType LastError
        {
            get;
        }


        /** Returns the color format  for this image.*/
        EnumColorFormat ColorFormat
        {
            get;
        }
    }

}
