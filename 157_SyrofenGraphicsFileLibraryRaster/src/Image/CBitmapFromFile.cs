using System.Runtime.InteropServices;

namespace Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image
{
    /// <summary>
    /// The native record behind BitmapFromFile: the CBitmapBase fields, then the path (ANSI,
    /// owned by the record) that the pixmap is decoded from again after it has been freed.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct CBitmapFromFile
    {
        public void* m_pixmap;
        public int m_pixmapCached;
        public int m_textureLoaded;
        public int m_originalTextureWidth;
        public int m_originalTextureHeight;
        public int m_bpp;
        public int m_lastError;
        public sbyte* m_psFileName;
    }
}
