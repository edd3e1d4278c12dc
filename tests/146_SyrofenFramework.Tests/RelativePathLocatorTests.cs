/*
 * Checks that a file on a different drive from the reference file gets no relative form and keeps
 * its absolute path.
 */
using Syrofen.Framework.Support;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class RelativePathLocatorTests
    {
        [Fact]
        public void AFileOnAnotherDriveKeepsItsAbsolutePath()
        {
            Assert.Equal("D:/maps/town.shp", RelativePathLocator.RelativePath("D:/maps/town.shp", "C:/projects/town.swc"));
        }
    }
}
