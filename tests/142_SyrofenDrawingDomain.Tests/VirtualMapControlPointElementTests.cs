/*
 * Checks that a latitude–longitude string with S and W letters gives a control point element a
 * negative Latitude and a negative Longitude.
 */
using System.Globalization;
using Xunit;

namespace Syrofen.Drawing.Domain.Tests
{
    public class VirtualMapControlPointElementTests
    {
        [Fact]
        public void SouthAndWestLettersGiveNegativeLatitudeAndLongitude()
        {
            VirtualMapControlPointElement point = new VirtualMapControlPointElement();

            // The two parts are joined with the current culture's list separator, so the string is
            // built the same way under any culture the tests run in.
            point.LatitudeLongitude = "33.5S" + CultureInfo.CurrentCulture.TextInfo.ListSeparator + " 70.25W";

            Assert.Equal(-33.5, point.Latitude);
            Assert.Equal(-70.25, point.Longitude);
        }
    }
}
