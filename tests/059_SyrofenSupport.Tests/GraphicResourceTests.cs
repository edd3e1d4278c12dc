/*
 * A lookup of an image name that has no resource still returns an object: the icon test expects a
 * 16-pixel-wide icon, and the bitmap test expects a fully transparent pixel.
 */
using System.Drawing;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Support.Tests
{
    public class GraphicResourceTests
    {
        [Fact]
        public void MissingImagesAreBlankPlaceholders()
        {
            Icon icon = (Icon)GraphicResourceManager.Current["noSuchIcon"];
            Assert.Equal(16, icon.Width);

            Bitmap banner = (Bitmap)GraphicResourceManager.Current["nosuchwelcomebanner"];
            // An alpha of 0 at the corner means the placeholder bitmap is transparent rather than
            // a visible colour.
            Assert.Equal(0, banner.GetPixel(0, 0).A);
        }
    }
}
