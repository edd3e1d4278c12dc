using System.Runtime.InteropServices;

namespace Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image
{
    /// <summary>
    /// The native bitmap record behind BitmapBase (the C++ half of this library), kept in
    /// unmanaged memory. The pixmap is 32 bits a pixel (bytes B, G, R, A), rows without padding,
    /// the bottom row first as OpenGL takes it. CBitmapFromFile and CBitmapFromMemory begin with
    /// the same fields, so a pointer to either may be read as a pointer to this one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct CBitmapBase
    {
        public void* m_pixmap;
        public int m_pixmapCached;
        public int m_textureLoaded;
        public int m_originalTextureWidth;
        public int m_originalTextureHeight;
        public int m_bpp;
        public int m_lastError;
    }
}
