using System;
using System.Collections;
using Syrofen.Support.CurveFiltering;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.Contouring;
using Syrofen.Support.NumericalMethods.DataModeling;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.NumericalMethods.StatisticalMethods;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Support.NumericalMethods.Tests
{
    public class NumericalMethodsTests
    {
        /// <summary>f(x) = x² − 2 as the solvers see it.</summary>
        private class SquareMinusTwo : IOneDimensionalFunction
        {
            public double FGivenX(double x) { return x * x - 2.0; }
        }

        /// <summary>f(x) = x² + 1 has no real root.</summary>
        private class SquarePlusOne : IOneDimensionalFunction
        {
            public double FGivenX(double x) { return x * x + 1.0; }
        }

        [Fact]
        public void BrentFindsTheRootInsideAnAssignedBracket()
        {
            // x² − 2 = 0 between 1 (f = −1) and 2 (f = 2): the root is √2 = 1.41421356...
            var bracket = new ZeroBracket(new SquareMinusTwo());
            Assert.True(bracket.AssignMinMax(1.0, 2.0));
            Assert.True(bracket.IsWithin(Math.Sqrt(2.0)));

            double root = RootFindBrent.Instance.Solve(bracket, 1e-10);

            Assert.Equal(Math.Sqrt(2.0), root, 9);
        }

        [Fact]
        public void BracketWidensOutwardUntilTheSignChanges()
        {
            // Start 2 to 3 (f = 2 and 7, same sign): the end nearer zero (2) steps out by 1.6
            // times the width, to 2 + 1.6·(2 − 3) = 0.4 (f = −1.84), which brackets √2.
            var bracket = new ZeroBracket(new SquareMinusTwo());
            Assert.True(bracket.AssignMinMax(2.0, 3.0));
            Assert.True(bracket.Minimum >= 0.4 && bracket.Maximum <= 2.0);
            Assert.True(bracket.IsWithin(Math.Sqrt(2.0)));
        }

        [Fact]
        public void BracketOfAFunctionWithoutRootThrows()
        {
            // x² + 1 ≥ 1 everywhere, so no interval ever has a sign change: after the expansion
            // gives up, the subdivision finds no bracket and throws.
            var bracket = new ZeroBracket(new SquarePlusOne());
            Assert.Throws<BracketingOutOfRangeException>(() => bracket.AssignMinMax(1.0, 2.0));
        }

        [Fact]
        public void BisectionAgreesWithBrent()
        {
            var bracket = new ZeroBracket(new SquareMinusTwo());
            bracket.AssignMinMax(1.0, 2.0);
            Assert.Equal(Math.Sqrt(2.0), RootFindBisect.Instance.Solve(bracket, 1e-9), 7);
        }

        [Fact]
        public void QuadraticLeastSquaresFitOfFivePoints()
        {
            // Points (−2,4), (−1,1), (0,1), (1,1), (2,4). By symmetry the x coefficient is 0; the
            // normal equations for a + c·x² are 5a + 10c = 11 and 10a + 34c = 34, so
            // c = 12/14 = 6/7 and a = (11 − 60/7)/5 = 17/35.
            // Residuals a + c·x² − y: x = ±2: 17/35 + 24/7 − 4 = −3/35; x = ±1: 17/35 + 30/35 − 1
            // = 12/35; x = 0: 17/35 − 1 = −18/35. χ² = 2·9 + 2·144 + 324 = 630 over 35² = 18/35.
            var fit = new PolynomialCurveFit(2, new double[] { -2, -1, 0, 1, 2 }, new double[] { 4, 1, 1, 1, 4 });
            double[] coefficients = fit.getCoefficients();

            Assert.Equal(17.0 / 35.0, coefficients[0], 9);
            Assert.Equal(0.0, coefficients[1], 9);
            Assert.Equal(6.0 / 7.0, coefficients[2], 9);
            Assert.Equal(18.0 / 35.0, fit.getChiSquare(), 9);
            Assert.Equal(Math.Sqrt(18.0 / 35.0 / 5.0), fit.getStandardErrorOfEstimate(), 9);
            Assert.Equal(17.0 / 35.0 + 6.0 / 7.0 * 9.0, fit.calculate(3.0), 9);
        }

        [Fact]
        public void StraightLineFitThroughExactPoints()
        {
            // y = 3 − 2x through three points: coefficients {3, −2} and no residual.
            var fit = new PolynomialCurveFit(1, new double[] { 0, 1, 2 }, new double[] { 3, 1, -1 });
            Assert.Equal(3.0, fit.getCoefficients()[0], 9);
            Assert.Equal(-2.0, fit.getCoefficients()[1], 9);
            Assert.Equal(0.0, fit.getChiSquare(), 12);
        }

        [Fact]
        public void ContourOfAPlaneOnOneGridBox()
        {
            // z = 2x + 2y on the box x, y ∈ {0, 1}: corners 0, 2, 4, 2 and centre value 2. The
            // level 1 crosses the edge from (0,0) to (1,0) at x = 0.5, the edge from (0,0) to
            // (0,1) at y = 0.5, and the line from (0,0) to the centre at (0.25, 0.25): two
            // segments on x + y = 0.5. Level 5 lies above the grid and gives no line.
            double[,] z = { { 0, 2 }, { 2, 4 } };
            IList[] lines = ContouringConrecRoutine.GenerateContour(z, new double[] { 0, 1 }, new double[] { 0, 1 }, new double[] { 1, 5 });

            Assert.Equal(4, lines[0].Count);
            foreach (Point point in lines[0])
                Assert.Equal(0.5, point.X + point.Y, 12);
            Assert.Contains(new Point(0.5, 0.0), lines[0].Cast());
            Assert.Contains(new Point(0.0, 0.5), lines[0].Cast());
            Assert.Contains(new Point(0.25, 0.25), lines[0].Cast());
            Assert.Null(lines[1]);
        }

        [Fact]
        public void RdpKeepsOnlyThePointBeyondTheThreshold()
        {
            // (0,0), (1,0.1), (2,2), (3,0.1), (4,0): the chord is y = 0 and (2,2) lies 2 ≥ 1 from it,
            // so the curve splits there. In the halves the chords are y = x and y = 4 − x, and
            // (1,0.1) and (3,0.1) lie 0.9/√2 ≈ 0.64 < 1 from them, so both are dropped.
            var points = new[] { new GeometryPoint(0, 0), new GeometryPoint(1, 0.1), new GeometryPoint(2, 2), new GeometryPoint(3, 0.1), new GeometryPoint(4, 0) };
            GeometryPoint[] kept = CurveSimplification.RDPMethod(points, 1.0);
            Assert.Equal(new[] { 0.0, 2.0, 4.0 }, Array.ConvertAll(kept, p => p.x));
        }

        [Fact]
        public void RdpMeasuresFromAVerticalChord()
        {
            // (0,0), (1,1), (0,2): the chord is the line x = 0 and (1,1) lies 1 ≥ 0.5 from it, so
            // all three points are kept.
            var points = new[] { new GeometryPoint(0, 0), new GeometryPoint(1, 1), new GeometryPoint(0, 2) };
            GeometryPoint[] kept = CurveSimplification.RDPMethod(points, 0.5);
            Assert.Equal(new[] { 0.0, 1.0, 2.0 }, Array.ConvertAll(kept, p => p.y));
        }

        [Fact]
        public void VwFillsTheCountWithPointsTiedAtTheCutoff()
        {
            // Zigzag (0,0), (1,1), (2,0), (3,1), (4,0): the interior points are removed with areas
            // 1, 1 and 2, so four points keep the ends, (3,1) and the first of the two tied at 1.
            var points = new[] { new GeometryPoint(0, 0), new GeometryPoint(1, 1), new GeometryPoint(2, 0), new GeometryPoint(3, 1), new GeometryPoint(4, 0) };
            GeometryPoint[] kept = CurveSimplification.VWCurveSimplificationFromNumber(points, 4);
            Assert.Equal(new[] { 0.0, 1.0, 3.0, 4.0 }, Array.ConvertAll(kept, p => p.x));
        }

        [Fact]
        public void SampleStatistics()
        {
            // {2, 4, 4, 4, 5, 5, 7, 9}: mean 5, squared deviations sum 32, sample variance 32/7.
            double[] values = { 2, 4, 4, 4, 5, 5, 7, 9 };
            Assert.Equal(5.0, Statistics.ArithmeticMean(values), 12);
            Assert.Equal(32.0 / 7.0, Statistics.Variance(values), 12);
            Assert.Equal(7, Statistics.IndexOfMax(values));
            // Nash–Sutcliffe of a model off by 1 everywhere: 1 − 8/32 = 0.75.
            double[] model = Array.ConvertAll(values, v => v + 1);
            Assert.Equal(0.75, HydrologicStatistics.Nash_SutcliffeModelEfficiencyCoefficient(values, model), 12);
        }
    }

    internal static class ListExtensions
    {
        public static System.Collections.Generic.IEnumerable<Point> Cast(this IList list)
        {
            foreach (Point point in list)
                yield return point;
        }
    }
}
