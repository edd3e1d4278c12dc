using System.Linq;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Framework.Windows.Forms.Steema.Tests
{
    /// <summary>
    /// The drawing data of a profile as the profile builder fills it: each line kept in the
    /// storage unit, converted from the unit of its axis.
    /// </summary>
    public class ProfileDrawingDataTests
    {
        [Fact]
        public void ALineKeepsTheCoordinatesOfAnAxisThatHasNoUnit()
        {
            ScaledProfileDrawingData data = new ScaledProfileDrawingData(true);
            data.StorageUnit = Unit.Meters;
            data.OriginalHorizontalAxisUnit = null;
            data.OriginalVerticalAxisUnit = Unit.Meters;

            data.AddPolyline(new[] { new GeometryPoint(10, 101.5), new GeometryPoint(50, 100.9) }, new DrawingColor(0, 0, 255, 255), 2, 1);

            GeometryPoint[] geometry;
            DrawingColor[] colors;
            int[] lengths, widths;
            Assert.Equal(1, data.GetPolylineData(out geometry, out colors, out lengths, out widths));
            Assert.Equal(new double[] { 10, 50 }, geometry.Select(p => p.X));
            Assert.Equal(new double[] { 101.5, 100.9 }, geometry.Select(p => p.Y));
            Assert.Equal(10, data.Extents.Left);
            Assert.Equal(50, data.Extents.Right);
        }
    }
}
