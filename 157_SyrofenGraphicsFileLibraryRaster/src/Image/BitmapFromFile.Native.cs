/*
 * Reads a bitmap from a file on disk: the file is decoded through GDI+ into a pixmap, and a
 * NUL-terminated ANSI copy of its path is kept in the record so DecodeSource or the lazy load can
 * decode it again. The eager loads decode first and record the path only after the pixmap has been
 * stored. The lazy load records the path at once and leaves decoding to
 * CBitmapFromFile_TryLazyLoadFromFile. Unload frees the path copy before the base unloads the
 * rest.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image
{
    /// <summary>
    /// The native half of BitmapFromFile: the record keeps a copy of the path, and the file is
    /// decoded through GDI+.
    /// </summary>
    internal partial class BitmapFromFile
    {
        /// <summary>
        /// The base gets NewRecord's result for the byte size of CBitmapFromFile, whose layout
        /// repeats the CBitmapBase fields and adds the path pointer after them.
        /// </summary>
        public unsafe BitmapFromFile()
            : base(NewRecord(sizeof(CBitmapFromFile)))
        {
        }

        public override unsafe void Unload()
        {
            CBitmapFromFile* bitmap = GetBitmapFromFile();
            // The pointer is cleared after freeing so a second Unload does not free the same block
            // again, and a later DecodeSource finds no path.
            if (bitmap->m_psFileName != null)
            {
                free(bitmap->m_psFileName);
                bitmap->m_psFileName = null;
            }
            base.Unload();
        }

        /// <summary>
        /// True when the file exists and GDI+ reads its header as an image.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual bool IsImageFileValid(string filename)
        {
            int width = 0;
            int height = 0;
            return GetImageDimension(filename, ref width, ref height);
        }

        /// <summary>
        /// MrSID files carry several resolutions, read by the MrSID decoder; that decoder is not
        /// part of this machine, so no resolutions are known.
        /// </summary>
        internal static uint[] GetResolutions(string fileName, out int count)
        {
            count = 0;
            return null;
        }

        protected override unsafe Bitmap DecodeSource(out bool hasAlpha)
        {
            return DecodeFile(GetBitmapFromFile()->m_psFileName, out hasAlpha);
        }

        /// <summary>
        /// Reads the image's size from its header without decoding the pixels.
        /// </summary>
        private static bool GetImageDimension(string fileName, ref int width, ref int height)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return false;
            // GDI+ reports an unreadable image as ArgumentException, ExternalException or
            // OutOfMemoryException, and each becomes false below; other exceptions, such as an
            // IOException when the file cannot be opened, reach the caller.
            try
            {
                // validateImageData is false, so GDI+ parses enough of the header for the size
                // without checking the pixel data.
                using (FileStream stream = File.OpenRead(fileName))
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream, false, false))
                {
                    width = image.Width;
                    height = image.Height;
                    return true;
                }
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (ExternalException)
            {
                return false;
            }
            catch (OutOfMemoryException)
            {
                return false;
            }
        }

        private static unsafe Bitmap DecodeFile(sbyte* fileName, out bool hasAlpha)
        {
            hasAlpha = false;
            // The record holds ANSI bytes, so they are read back as ANSI; a null pointer yields a
            // null string, which the next test turns into a null result.
            string path = Marshal.PtrToStringAnsi(new IntPtr(fileName));
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            using (FileStream stream = File.OpenRead(path))
                return DecodeImage(stream, out hasAlpha);
        }

        private static unsafe sbyte* CopyFileName(sbyte* fileName)
        {
            int length = 0;
            // Counts bytes up to the terminating zero: for "a.png" the length is 5, and 6 bytes
            // are allocated and copied so the copy keeps its terminator.
            while (fileName[length] != 0)
                length++;
            sbyte* copy = (sbyte*)Marshal.AllocHGlobal(length + 1).ToPointer();
            Buffer.MemoryCopy(fileName, copy, length + 1, length + 1);
            return copy;
        }

        private static unsafe bool CBitmapFromFile_LoadFromFile(CBitmapFromFile* bitmap, sbyte* fileName, int width, int height)
        {
            bool hasAlpha;
            using (Bitmap image = DecodeFile(fileName, out hasAlpha))
            {
                if (image == null)
                {
                    // Error code 2 is left when the name is empty, the file is missing or it
                    // decodes to nothing, and no path is recorded.
                    bitmap->m_lastError = 2;
                    return false;
                }
                if (!StorePixmap((CBitmapBase*)bitmap, image, hasAlpha, width, height))
                    return false;
            }
            // The path is copied only after the pixmap was stored, so a failed load records no new
            // path; the caller's string is copied, not kept.
            bitmap->m_psFileName = CopyFileName(fileName);
            return true;
        }

        private static unsafe bool CBitmapFromFile_LoadFromFile(CBitmapFromFile* bitmap, sbyte* fileName)
        {
            return CBitmapFromFile_LoadFromFile(bitmap, fileName, 0, 0);
        }

        /// <summary>
        /// The pixmap is always 32 bits a pixel, so loading for tiling is a plain load.
        /// </summary>
        private static unsafe bool CBitmapFromFile_LoadFromFileForTiling32(CBitmapFromFile* bitmap, sbyte* fileName, int width, int height)
        {
            return CBitmapFromFile_LoadFromFile(bitmap, fileName, width, height);
        }

        private static unsafe bool CBitmapFromFile_LoadFromFileForTiling32(CBitmapFromFile* bitmap, sbyte* fileName)
        {
            return CBitmapFromFile_LoadFromFile(bitmap, fileName, 0, 0);
        }

        /// <summary>
        /// Records only the path; the pixels are decoded by CBitmapFromFile_TryLazyLoadFromFile.
        /// </summary>
        private static unsafe void CBitmapFromFile_LazyLoadFromFile(CBitmapFromFile* bitmap, sbyte* fileName)
        {
            // Nothing is opened here, so a bad path only shows when
            // CBitmapFromFile_TryLazyLoadFromFile runs; the error code is reset to 0 to clear an
            // earlier failure.
            bitmap->m_psFileName = CopyFileName(fileName);
            bitmap->m_lastError = 0;
        }

        private static unsafe bool CBitmapFromFile_TryLazyLoadFromFile(CBitmapFromFile* bitmap)
        {
            bool hasAlpha;
            using (Bitmap image = DecodeFile(bitmap->m_psFileName, out hasAlpha))
            {
                if (image == null)
                {
                    bitmap->m_lastError = 2;
                    return false;
                }
                // The size passed is the record's m_originalTextureWidth and
                // m_originalTextureHeight as they stand at this point.
                return StorePixmap((CBitmapBase*)bitmap, image, hasAlpha, bitmap->m_originalTextureWidth, bitmap->m_originalTextureHeight);
            }
        }
    }
}
