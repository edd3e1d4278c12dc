/*
 * Reads a bitmap from encoded file bytes held in memory: LoadBitmapFromMemory copies the bytes
 * into unmanaged memory owned by the record, then decodes them through DecodeSource, which wraps
 * that copy in a stream. Unload frees the copy, and KeepsImageAlpha reports whether the caller
 * asked to keep the image's alpha.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image
{
    /// <summary>
    /// The native half of BitmapFromMemory: the record keeps a copy of the encoded bytes, which
    /// are decoded through GDI+.
    /// </summary>
    internal partial class BitmapFromMemory
    {
        public unsafe BitmapFromMemory()
            : base(NewRecord(sizeof(CBitmapFromMemory)))
        {
        }

        /// <summary>
        /// Without hasAlphaValue the image is made opaque.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual unsafe bool LoadBitmapFromMemory(byte[] byteStream, [MarshalAs(UnmanagedType.I1)] bool hasAlphaValue)
        {
            // Unloading first frees any earlier copy, so a call that fails below also leaves no
            // previous image behind.
            Unload();

            CBitmapFromMemory* bitmap = GetBitmapFromMemory();
            if (byteStream == null || byteStream.Length == 0)
            {
                bitmap->m_lastError = 2;
                return false;
            }
            // The bytes are copied into the record so DecodeSource can read them from there,
            // independent of the caller's array.
            bitmap->m_pData = (byte*)Marshal.AllocHGlobal(byteStream.Length).ToPointer();
            Marshal.Copy(byteStream, 0, new IntPtr(bitmap->m_pData), byteStream.Length);
            bitmap->m_dataLength = byteStream.Length;
            bitmap->m_hasAlphaValue = hasAlphaValue ? 1 : 0;

            bool hasAlpha;
            using (Bitmap image = DecodeSource(out hasAlpha))
            {
                if (image == null)
                {
                    bitmap->m_lastError = 2;
                    return false;
                }
                // The stored pixmap has alpha only when the image has it and the caller asked for
                // it; the copied bytes stay in the record even if storing fails, until the next
                // Unload.
                if (!StorePixmap((CBitmapBase*)bitmap, image, hasAlpha && hasAlphaValue, 0, 0))
                    return false;
            }
            LoadState = EnumLoadState.NormallyLoaded;
            return true;
        }

        public override unsafe void Unload()
        {
            CBitmapFromMemory* bitmap = GetBitmapFromMemory();
            if (bitmap->m_pData != null)
            {
                free(bitmap->m_pData);
                bitmap->m_pData = null;
                bitmap->m_dataLength = 0;
            }
            base.Unload();
        }

        protected override unsafe Bitmap DecodeSource(out bool hasAlpha)
        {
            CBitmapFromMemory* bitmap = GetBitmapFromMemory();
            hasAlpha = false;
            if (bitmap->m_pData == null)
                return null;
            using (UnmanagedMemoryStream stream = new UnmanagedMemoryStream(bitmap->m_pData, bitmap->m_dataLength))
                return DecodeImage(stream, out hasAlpha);
        }

        protected override unsafe bool KeepsImageAlpha
        {
            get { return GetBitmapFromMemory()->m_hasAlphaValue != 0; }
        }
    }
}
