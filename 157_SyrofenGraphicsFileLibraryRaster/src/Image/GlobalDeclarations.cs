/*
 * Enumerations shared by the bitmap classes; EnumLoadState stays internal and drives RebuildCache
 * and lazy decoding in TryLoadPixmap.
 */
namespace Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image
{
    public enum EnumColorFormat { RGB, RGBA };
    public enum RasterFileErrorType { NONE, OUT_OF_MEMORY, INVALID_FILE };
    public enum EnumTextureMagFilter { Nearest, Linear }
    public enum EnumTextureMinFilter { NearestMipmapNearest, LinearMipmapLinear }

    internal enum EnumLoadState { NotLoaded, NormallyLoaded, LazyLoading, LazyLoaded };
}
