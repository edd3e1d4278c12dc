/*
 * Loads a bitmap from a byte array already in memory; in BitmapFromMemory the one-argument
 * overload passes false for hasAlphaValue.
 */
using System.Runtime.InteropServices;

namespace Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image
{
    public interface IBitmapFromMemory : IBitmap
    {
        /** Load byte stream */
        [return: MarshalAs(UnmanagedType.I1)]
        bool LoadBitmapFromMemory(byte[] byteStream, [MarshalAs(UnmanagedType.I1)] bool hasAlphaValue);

        [return: MarshalAs(UnmanagedType.I1)]
        bool LoadBitmapFromMemory(byte[] byteStream);
    }
}
