using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Hydraulics.WeirElements;
using Xunit;

namespace Syrofen.Hydraulics.Tests
{
    public class SectionShapeAndWeirTests
    {
        // Manning in US units: V = (1.485919 / n) R^(2/3) S^(1/2).
        private static double ManningDischarge(double n, double area, double perimeter, double s)
        {
            return 1.485919 / n * Math.Pow(area / perimeter, 2.0 / 3.0) * Math.Sqrt(s) * area;
        }

        [Fact]
        public void PartFullAreasOfRoundBottomAndSemiEllipticalSections()
        {
            // Round bottom R = 5, span 8, walls 2 high: the arc is 5 − 3 = 2 deep with half angle
            // θ = atan(4/3) = 0.927295. Segment = θR² − (R − 2)·4 = 23.18238 − 12 = 11.18238;
            // at depth 3 add 1·8 = 19.18238, full (depth 4) adds 2·8 = 27.18238.
            var roundBottom = new RectangularRoundBottomSection(2.0, 8.0, 5.0);
            Assert.Equal(11.18238, roundBottom.CalculateFlowArea(2.0, 8.0, 5.0, 2.0), 4);
            Assert.Equal(19.18238, roundBottom.CalculateFlowArea(2.0, 8.0, 5.0, 3.0), 4);
            Assert.Equal(27.18238, roundBottom.ComputeFullArea(), 4);

            // Semi-ellipse of rise 4 (half width 2): width at height y is √(16 − y²), so up to
            // y = 2 the area is [y/2·√(16 − y²) + 8·asin(y/4)] = √12 + 8π/6 = 7.65289.
            var semiEllipse = new SemiEllipticalSection(4.0);
            Assert.Equal(7.65289, semiEllipse.CalculateFlowArea(4.0, 2.0), 3);
        }

        [Fact]
        public void NormalAndFullDischargeOfParabolicAndTriangularChannels()
        {
            // Parabola rise 2, span 4 (y = 0.5x²), n = 0.013, S = 0.01, depth 1: T = 2√2,
            // A = 2/3·T·y = 1.885618, with x = 4y/T = √2 the perimeter is
            // T/2·(√(1 + x²) + ln(x + √(1 + x²))/x) = 3.595706.
            var parabola = new ParabolicSection(2.0, 4.0);
            parabola.Roughness = 0.013;
            parabola.ChannelSlope = 0.01;
            parabola.FrictionMethod = Mannings.Instance;
            parabola.FlowDepth = 1.0;
            Assert.Equal(ManningDischarge(0.013, 1.885618, 3.595706, 0.01), parabola.ComputeNormalDischargeGivenDepth(), 4);

            // Triangle rise 2, top width 8: side slopes 4/2 = 2 (H:V), A = 2·2² = 8,
            // P = 2·2·√5 = 8.944272; Q = 84.8865 cfs.
            var triangle = new TriangularSection();
            triangle.Rise = 2.0;
            triangle.Span = 8.0;
            triangle.Roughness = 0.013;
            triangle.ChannelSlope = 0.01;
            triangle.FrictionMethod = Mannings.Instance;
            Assert.Equal(84.8865, ManningDischarge(0.013, 8.0, 4.0 * Math.Sqrt(5.0), 0.01), 4);
            Assert.Equal(84.8865, triangle.ComputeFullDischarge(), 4);
        }

        [Fact]
        public void SubmergedRectangularWeirWithContractionsSolvedBackForCrestLength()
        {
            // The weir of RectangularWeirDischargeFreeAndSubmerged: C = 3.33, L = 10 ft, two
            // contractions, crest 100, headwater 101.5, tailwater 100.75: Le = 9.7 ft and
            // Q = 50.1659 cfs (factor 0.845388). Back from Q the crest length is
            // 2·1.5/10 + 50.1659 / (3.33·1.837117·0.845388) = 0.3 + 9.7 = 10 ft; the contraction
            // allowance is not scaled by the submergence factor.
            var weir = new SharpCrestedRectangularWeirElement();
            Assert.Equal(10.0, weir.CalculateCrestLength(50.1659, 3.33, 101.5, 100.0, 100.75, 2), 3);
        }
    }
}
