/*
 * Extends IBitmap with file-based loading: full loads, loads for 32-bit tiling, a lazy load that
 * defers decoding, a validity check and the stored file name.
 */
using System.Runtime.InteropServices;

namespace Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image
{
    public interface IBitmapFromFile : IBitmap
    {
        /** Creates a texture from a file */
        [return: MarshalAs(UnmanagedType.I1)]
        bool LoadFromFile(string fileName, int width, int height);

        [return: MarshalAs(UnmanagedType.I1)]
        bool LoadFromFile(string fileName);

        [return: MarshalAs(UnmanagedType.I1)]
        bool LoadFromFileForTiling32(string fileName, int width, int height);

        [return: MarshalAs(UnmanagedType.I1)]
        bool LoadFromFileForTiling32(string fileName);

        /// <summary>
        /// In BitmapFromFile this returns false for an invalid file or when the fallback full load
        /// fails.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool LazyLoadFromFile(string fileName, int width, int height);

        [return: MarshalAs(UnmanagedType.I1)]
        bool IsImageFileValid(string filename);

        string FileName
        {
            get;
        }
    }
}
