using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Globalization;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;


namespace Syrofen.GraphicsFileLibrary.RasterFileLibrary.Library
{
    /**
     * @namespace Syrofen.GraphicsFileLibrary.RasterFileLibrary.Library
     * 
     * @brief Read raster bitmap files and memory streams and convert them to 32 bit bitmaps for texture use.
     * 
     */

    public class RasterFileLibrary
    {
        private RasterFileLibrary()
        { }

        /**
         * @brief  Loads bitmap from memory.
         * 
         * @param byteStream bitmap file in memory.
         * @param hasAlphaValue if image has transparency
         * 
         * @returns IBitmap
         * 
        **/
        public static IBitmap LoadBitmapFromMemory(Byte[] byteStream, 
                                                   [MarshalAs(UnmanagedType.I1)] bool hasAlphaValue)
        {
            IBitmap img = null;
            // Each call uses a new instance; on failure it is disposed and null is returned.
            IBitmapFromMemory imgFromMemory = new BitmapFromMemory();
            
            if (imgFromMemory.LoadBitmapFromMemory(byteStream, hasAlphaValue))
            {
                // The static error is overwritten on success too, normally with NONE, so
                // GetLastError reflects only the most recent call.
                m_PreviousError = imgFromMemory.LastError;

                img = imgFromMemory;
            }
            else
            {
                /* Get the failure error */
                m_PreviousError = imgFromMemory.LastError;
                imgFromMemory.Dispose();
                img = null;
            }
            
            return img;
        }

        /**
         * @brief Loads bitmap from memory.
         * 
         * @param byteStream bitmap file in memory.
         * 
         * @returns IBitmap
         * 
        **/
        public static IBitmap LoadBitmapFromMemory(Byte[] byteStream)
        {
            return LoadBitmapFromMemory(byteStream, false);
        }

        /**
         * @brief  Loads bitmap from file.
         * 
         * @param fileName Bitmap file on disk.
         * @param width Width of bitmap
         * @param height Height of bitmap
         * 
         * @returns IBitmap
         * 
        **/
        public static IBitmap LoadBitmapFromFile(string fileName, int width, int height)
        {
            IBitmap img = null;
            IBitmapFromFile bitmap = new BitmapFromFile();

            // Files that fail validation return null without updating the previous error, so
            // GetLastError may still report an earlier call.
            if (bitmap.IsImageFileValid(fileName))
            {
                if (bitmap.LoadFromFile(fileName, width, height))
                {
                    m_PreviousError = bitmap.LastError;
                    img = bitmap;
                }
                else
                {
                    /* Get the failure error */
                    m_PreviousError = bitmap.LastError;
                    bitmap.Dispose();
                    return null;
                }
            }
            else
            {
                bitmap.Dispose();
                img = null;
            }

            return img;
        }

        /**
         * @brief  Loads bitmap from file.
         * 
         * @param fileName Bitmap file on disk.
         * 
         * @returns IBitmap
         * 
        **/
        public static IBitmap LoadBitmapFromFile(string fileName)
        {
            IBitmap img = null;
            IBitmapFromFile bitmap = new BitmapFromFile();

            if (bitmap.IsImageFileValid(fileName))
            {
                if (bitmap.LoadFromFile(fileName))
                {
                    m_PreviousError = bitmap.LastError;
                    img = bitmap;
                }
                else
                {
                    /* Get the failure error */
                    m_PreviousError = bitmap.LastError;
                    bitmap.Dispose();

                    return null;
                }
            }
            else
            {
                bitmap.Dispose();
                img = null;
            }

            return img;
        }

        /**
         * @brief  Loads bitmap in a lazy way (only when drawing).
         * 
         * @param fileName Bitmap file on disk.
         * @param width Width of bitmap
         * @param height Height of bitmap
         * 
         * @returns IBitmap
         * 
        **/
        public static IBitmap LazyLoadBitmapFromFile(string fileName, int width, int height)
        {
            IBitmap img = null;
            IBitmapFromFile bitmap = new BitmapFromFile();

            // Lazy loading skips the separate validity check here because LazyLoadFromFile
            // performs it itself.
            if (bitmap.LazyLoadFromFile(fileName, width, height))
            {
                m_PreviousError = bitmap.LastError;
                img = bitmap;
            }
            else
            {
                /* Get the failure error */
                m_PreviousError = bitmap.LastError;
                bitmap.Dispose();

                return null;
            }

            return img;
        }

        /// <summary>
        /// Only paths ending in ".sid", compared case-insensitively, are queried; any other file
        /// yields null with count set to zero.
        /// </summary>
        public static unsafe uint[] GetResolutionsFromFile(string fileName, out int count)
        {
            if (fileName.ToLower(CultureInfo.CurrentCulture).EndsWith(".sid"))
                return BitmapFromFile.GetResolutions(fileName, out count);

            count = 0;
            return null;
        }

        /// <summary>
        /// Swaps two byte channels in place in every pixel, for example 0 and 2 to turn BGR into
        /// RGB. Indices must be below bpp / 8, and bpp must be a multiple of 8.
        /// </summary>
        public static unsafe void SwapComponents(int componentIndex1, int componentIndex2,
                                                 int width, int height, int bpp,
                                                 ref System.IntPtr pixelData)
        {
            byte* pixel = (byte*)pixelData.ToPointer();

            byte temp;
            int numComponents = bpp / 8;

            // Rows are assumed to have no padding; a 3-by-2 image at 24 bpp covers 18 bytes.
            for (int i = 0; i < width * height; ++i)
            {
                // XOR swap; if both indices are equal, that channel becomes zero instead of
                // staying unchanged.
                temp = (byte)(pixel[componentIndex1] ^ pixel[componentIndex2]);
                pixel[componentIndex1] = temp;
                pixel[componentIndex2] = (byte)(pixel[componentIndex2] ^ temp);
                pixel[componentIndex1] = (byte)(pixel[componentIndex1] ^ pixel[componentIndex2]);

                pixel = pixel + numComponents;
            }
        }

        /// <summary>
        /// Turns the rows of raw pixel data upside down in place (rows without padding).
        /// </summary>
        public static unsafe void FlipPixelDataY(int width, int height, int bpp, ref System.IntPtr pixelData)
        {
            int stride = width * (bpp / 8);
            byte[] row = new byte[stride];
            byte* pixel = (byte*)pixelData.ToPointer();
            for (int top = 0, bottom = height - 1; top < bottom; ++top, --bottom)
            {
                System.Runtime.InteropServices.Marshal.Copy((System.IntPtr)(pixel + top * stride), row, 0, stride);
                System.Buffer.MemoryCopy(pixel + bottom * stride, pixel + top * stride, stride, stride);
                System.Runtime.InteropServices.Marshal.Copy(row, 0, (System.IntPtr)(pixel + bottom * stride), stride);
            }
        }

        /// <summary>
        /// A bitmap of the given size and format holding a copy of the raw pixel data (rows without
        /// padding, top row first).
        /// </summary>
        public static unsafe System.Drawing.Bitmap CreateBitmapFromRawData(int width, int height, System.Drawing.Imaging.PixelFormat format, int bpp, System.IntPtr pixelData)
        {
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height, format);
            System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, format);
            int stride = width * (bpp / 8);
            byte* source = (byte*)pixelData.ToPointer();
            for (int y = 0; y < height; ++y)
                System.Buffer.MemoryCopy(source + y * stride, (byte*)data.Scan0.ToPointer() + y * data.Stride, stride, stride);
            bitmap.UnlockBits(data);
            return bitmap;
        }

        /**
         * @brief  Gets last error.
         * 
         * @returns RasterFileErrorType
         * 
        **/
        public static RasterFileErrorType GetLastError()
        {
            return m_PreviousError;
        }

        #region member

        /// <summary>
        /// Shared across all calls and threads without locking.
        /// </summary>
        static RasterFileErrorType m_PreviousError = RasterFileErrorType.NONE;
        
        #endregion
    }
}
