using System.Runtime.InteropServices;

namespace Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image
{
    /// <summary>
    /// The native record behind BitmapFromMemory: the CBitmapBase fields, then a copy of the
    /// encoded file bytes (owned by the record) that the pixmap is decoded from again after it
    /// has been freed, and whether the image's own alpha is kept.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct CBitmapFromMemory
    {
        public void* m_pixmap;
        public int m_pixmapCached;
        public int m_textureLoaded;
        public int m_originalTextureWidth;
        public int m_originalTextureHeight;
        public int m_bpp;
        public int m_lastError;
        public byte* m_pData;
        public int m_dataLength;
        public int m_hasAlphaValue;
    }
}
