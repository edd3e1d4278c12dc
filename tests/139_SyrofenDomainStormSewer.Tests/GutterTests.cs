using System.Collections.Generic;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Domain.StormSewer.Tests
{
    /// <summary>
    /// Gutter sections of made cross-sections (station, elevation in metres) through the gutter
    /// library.
    /// </summary>
    public class GutterTests
    {
        [Fact]
        public void DepressedGutterBesideACurbIsFittedAsAConventionalSection()
        {
            // A 150 mm curb, a 0.6 m gutter at 8 % and the road at 2 %.
            GeometryPoint[] points =
            {
                new GeometryPoint(0.0, 0.15), new GeometryPoint(0.001, 0.0), new GeometryPoint(0.2, 0.016), new GeometryPoint(0.4, 0.032),
                new GeometryPoint(0.6, 0.048), new GeometryPoint(1.6, 0.068), new GeometryPoint(2.6, 0.088), new GeometryPoint(3.6, 0.108),
                new GeometryPoint(4.6, 0.128),
            };

            GutterData.ConventionalGutter gutter = Assert.IsType<GutterData.ConventionalGutter>(GutterDimensionsCalculator.ComputeBestFitGutterSection(points));
            Assert.True(gutter.IsDepressed);
            Assert.Equal(0.08, gutter.GutterCrossSlope, 3);
            Assert.Equal(0.02, gutter.RoadCrossSlope, 3);
            Assert.Equal(0.6, gutter.GutterWidth, 2);
        }

        [Fact]
        public void IrregularGutterIsBoundedWhereItsTopWidthIsTheSpread()
        {
            GutterData.IrregularGutter gutter = new GutterData.IrregularGutter(100.0, 0.0, new GeometryPoint(0, 0), 0.0, new[]
            {
                new GeometryPoint(0.0, 100.3), new GeometryPoint(1.0, 100.0), new GeometryPoint(5.0, 100.2),
            });

            Assert.Equal(0.3, gutter.GutterDepth, 6);
            // A 2.5 m spread: at a depth d the sides (slopes 0.3 and 0.05) are d / 0.3 + d / 0.05
            // apart, so d = 0.75 / 7 and the surface meets them at stations 1 - d / 0.3 and
            // 1 + d / 0.05.
            double depth = 0.75 / 7.0;
            IList<GeometryPoint> spread = gutter.CalculateBoundingSpreadPoints(2.5);
            Assert.Equal(2, spread.Count);
            Assert.Equal(1.0 - depth / 0.3, spread[0].X, 3);
            Assert.Equal(1.0 + depth / 0.05, spread[1].X, 3);
            Assert.Equal(depth, spread[0].Y, 3);
        }

        [Fact]
        public void CurveSimplificationFillsTheCountWithPointsTiedAtTheCutoff()
        {
            // Zigzag (0,0), (1,1), (2,0), (3,1), (4,0): the interior points are removed with areas
            // 1, 1 and 2, so four points keep the ends, (3,1) and the first of the two tied at 1
            // instead of leaving the last slot at (0,0).
            GeometryPoint[] points = { new GeometryPoint(0, 0), new GeometryPoint(1, 1), new GeometryPoint(2, 0), new GeometryPoint(3, 1), new GeometryPoint(4, 0) };
            GeometryPoint[] kept = GutterMathLibrary.VWCurveSimplificationFromNumber(points, 4);
            Assert.Equal(new[] { 0.0, 1.0, 3.0, 4.0 }, System.Array.ConvertAll(kept, p => p.x));
        }

        [Fact]
        public void TrivialCompositeFitOfThreePointsBreaksAtTheMiddleOne()
        {
            GeometryPoint[] points = { new GeometryPoint(0.0, 0.0), new GeometryPoint(1.0, 0.08), new GeometryPoint(2.0, 0.1) };

            CompositeGutterFitResult fit = GutterMathLibrary.CalcCompositeOfBestFitTrivial(points);

            Assert.Equal(0.08, fit.LeftLine.Slope, 6);
            Assert.Equal(0.02, fit.RightLine.Slope, 6);
        }
    }
}
