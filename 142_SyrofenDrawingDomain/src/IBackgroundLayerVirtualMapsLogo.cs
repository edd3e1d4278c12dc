/*
 * Exposes a logo bitmap with its image point mappings and loaded and generated flags. ImageID is
 * read-only here and changes only through SetImageID.
 */
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;

namespace Syrofen.Drawing.Domain
{
    public interface IBackgroundLayerVirtualMapsLogo
    {
        Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image.IBitmap Bitmap { get;}

        ImagePointMap[] ImagePointMap { get;}

        bool IsLoaded { get;}

        bool IsGeneratered { get;}

        uint ImageID { get;}

        void SetImageID( uint imageId );
    }
}
