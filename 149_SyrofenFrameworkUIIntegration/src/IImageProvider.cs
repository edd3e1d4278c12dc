/*
 * Contract for supplying a bitmap for a graphic resource key, in small or large size.
 */
using System.Windows.Media.Imaging;

namespace Syrofen.Framework.UI.Integration
{
    public interface IImageProvider
    {
        BitmapSource GetImage(bool largeImage, string standardGraphicResourceKey);
    }
}   // Syrofen.Framework.UI.Integration
