/*
 * Read-write magnification and minification filter choices for a texture, implemented by
 * BitmapFromMemory alongside IBitmapFromMemory.
 */
namespace Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image
{
    /**
     * @brief Interface extension for more texture options.
     * 
     **/
    public interface IBitmapTextureOptions
    {
        EnumTextureMagFilter TextureMagFilter
        {
            get;
            set;
        }
        EnumTextureMinFilter TextureMinFilter
        {
            get;
            set;
        }
    }
}
