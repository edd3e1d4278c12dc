using System;
using System.Collections;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.GraduallyVariedFlowElements;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.OrificeElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Hydraulics.WeirElements;
using Syrofen.Support.NumericalMethods;
using Xunit;

namespace Syrofen.Hydraulics.Tests
{
    public class HydraulicsTests
    {
        // Manning in US units: V = (1.485919 / n) R^(2/3) S^(1/2).
        private static double ManningVelocity(double n, double r, double s)
        {
            return 1.485919 / n * Math.Pow(r, 2.0 / 3.0) * Math.Sqrt(s);
        }

        private static CircularSection Circular(double diameter, double n, double slope, IFrictionMethod method)
        {
            var section = new CircularSection(diameter);
            section.Roughness = n;
            section.ChannelSlope = slope;
            section.FrictionMethod = method;
            return section;
        }

        [Fact]
        public void CircularPipeCapacityAndNormalDepthByManning()
        {
            // D = 2 ft, n = 0.013, S = 0.01. Full: A = π, R = D/4 = 0.5, R^(2/3) = 0.629961,
            // V = 114.3015·0.629961·0.1 = 7.20054 ft/s, Q = 22.6211 cfs. Half full has the same R
            // and so the same V with half the area: Q/2 flows at depth D/2 = 1 ft.
            CircularSection pipe = Circular(2.0, 0.013, 0.01, Mannings.Instance);
            double fullFlow = ManningVelocity(0.013, 0.5, 0.01) * Math.PI;
            Assert.Equal(22.6211, fullFlow, 3);
            Assert.Equal(fullFlow, pipe.ComputeFullDischarge(), 6);

            pipe.FlowDischarge = fullFlow / 2.0;
            Assert.Equal(1.0, pipe.ComputeNormalDepthGivenDischarge(), 3);
        }

        [Fact]
        public void CircularPipeCapacityAndNormalDepthByHazenWilliams()
        {
            // Hazen-Williams V = 1.318 C R^0.63 S^0.54 with C = 120, R = 0.5, S = 0.01:
            // 0.5^0.63 = 0.646176, 0.01^0.54 = 0.083176, V = 8.50056 ft/s, Q = V·π = 26.7053 cfs.
            // As with Manning, half of that runs half full.
            CircularSection pipe = Circular(2.0, 120.0, 0.01, HazenWilliams.Instance);
            double fullFlow = 1.318 * 120.0 * Math.Pow(0.5, 0.63) * Math.Pow(0.01, 0.54) * Math.PI;
            Assert.Equal(26.7053, fullFlow, 4);
            Assert.Equal(fullFlow, pipe.ComputeFullDischarge(), 6);

            pipe.FlowDischarge = fullFlow / 2.0;
            Assert.Equal(1.0, pipe.ComputeNormalDepthGivenDischarge(), 3);
        }

        [Fact]
        public void TrapezoidalChannelDischargeAndNormalDepthByManning()
        {
            // b = 4 ft, side slopes 2:1, y = 2 ft: A = (4 + 2·2)·2 = 16 ft², P = 4 + 2·2·√5
            // = 12.9443 ft, R = 1.23607 ft. With n = 0.015 and S = 0.001:
            // V = 99.0613·1.151759·0.0316228 = 3.60799 ft/s, Q = 57.7279 cfs.
            var channel = new TrapezoidalSection(4.0, 2.0, 2.0);
            channel.Roughness = 0.015;
            channel.ChannelSlope = 0.001;
            channel.FrictionMethod = Mannings.Instance;
            double discharge = ManningVelocity(0.015, 16.0 / (4.0 + 4.0 * Math.Sqrt(5.0)), 0.001) * 16.0;
            Assert.Equal(57.7279, discharge, 4);

            channel.FlowDepth = 2.0;
            Assert.Equal(discharge, channel.ComputeNormalDischargeGivenDepth(), 6);
            channel.FlowDischarge = discharge;
            Assert.Equal(2.0, channel.ComputeNormalDepthGivenDischarge(), 3);
        }

        [Fact]
        public void CriticalDepthOfARectangularAndATrapezoidalChannel()
        {
            // Rectangular, b = 10 ft, Q = 100 cfs: yc = (q²/g)^(1/3) = (10²/32.174)^(1/3) = 1.45937 ft
            // (the solver stops within 0.001).
            var rectangle = new RectangularSection();
            Assert.Equal(1.45937, rectangle.CalculateCriticalDepth(1.0, 100.0, 10.0), 0.001);

            // Trapezoid b = 4, z = 2, Q = 57.7279 (the channel above): Q²T/(gA³) = 1 at the
            // critical depth. At y = 1.2: A = 7.68, T = 8.8, Q²T/(gA³) = 2.01 > 1; at y = 1.4:
            // A = 9.52, T = 9.6, ratio 1.15; at y = 1.5: A = 10.5, T = 10, ratio 0.895, so yc lies
            // between 1.4 and 1.5, where the ratio is 1.
            var channel = new TrapezoidalSection(4.0, 2.0, 2.0);
            channel.Roughness = 0.015;
            channel.ChannelSlope = 0.001;
            channel.FlowDischarge = 57.7279;
            double yc = channel.ComputeCriticalDepth();
            double area = (4.0 + 2.0 * yc) * yc;
            double topWidth = 4.0 + 4.0 * yc;
            Assert.InRange(yc, 1.4, 1.5);
            Assert.Equal(1.0, 57.7279 * 57.7279 * topWidth / (32.174 * Math.Pow(area, 3)), 2);
        }

        [Fact]
        public void BackwaterProfileOfOneStepReachesNormalDepthThenStaysUniform()
        {
            // Rectangular b = 10 ft, n = 0.013, S0 = 0.001, normal depth 2 ft: A = 20, R = 20/14,
            // V = 114.3015·1.268434·0.0316228 = 4.58479 ft/s, Q = 91.6959 cfs; yc = (9.16959²/32.174)^(1/3)
            // = 1.3774 ft < yn, a mild slope. Tailwater 3 ft > yn gives an M1 curve.
            // One step from y1 = 3 to yn = 2:
            //   E1 = 3 + (91.6959/30)²/64.348 = 3.145185, E2 = 2 + 4.58479²/64.348 = 2.326666,
            //   Sf1 = (3.05653·0.013 / (1.485919·(30/16)^(2/3)))² = (0.0397349/2.259415)² = 0.00030928,
            //   Sf2 = S0 = 0.001, Δx = (E1 − E2) / (S0 − (Sf1 + Sf2)/2) = 0.818519 / 0.00034536 = 2370.04 ft.
            // The 5000 ft reach then stays at normal depth up to its upstream end.
            double discharge = ManningVelocity(0.013, 20.0 / 14.0, 0.001) * 20.0;
            double yc = Math.Pow(Math.Pow(discharge / 10.0, 2) / 32.174, 1.0 / 3.0);
            var reach = new RectangularGraduallyVariedFlowSubreach(5000.0, 0.001, 0.004, yc, 2.0, 10.0, 0.0, 0.0, 0.0,
                discharge, 0.013, 0.0, Mannings.Instance, 1.217E-05);
            reach.Station1.Depth = 3.0;
            var calculator = new DirectStepProfileCalculator();

            string messages;
            ArrayList points = calculator.CalculateOnePipePointsGivenDownstream(reach, 1, out messages);

            Assert.Equal(3, points.Count);
            Assert.Equal(new Point(0.0, 3.0), (Point)points[0]);
            Assert.Equal(2370.04, ((Point)points[1]).X, 2);
            Assert.Equal(2.0, ((Point)points[1]).Y, 9);
            Assert.Equal(new Point(5000.0, 2.0), (Point)points[2]);
            Assert.Equal(GraduallyVariedFlowProfileType.M1_TYPE1, calculator.ProfileDescription);
            // Hydraulic grade fall: 0.001·5000 + 2 − 3 = 4 ft.
            Assert.Equal(4.0, calculator.CalculateHeadloss(reach), 9);
        }

        [Fact]
        public void BackwaterProfileShorterThanTheCurveEndsAtTheReachLength()
        {
            // Same M1 as above in a 1000 ft reach with 10 steps: the curve would need 2371 ft to
            // reach normal depth, so the upstream depth is solved exactly at 1000 ft, between the
            // last two stepped depths, and it lies between yn and the tailwater.
            double discharge = ManningVelocity(0.013, 20.0 / 14.0, 0.001) * 20.0;
            var reach = new RectangularGraduallyVariedFlowSubreach(1000.0, 0.001, 0.004, 1.3767, 2.0, 10.0, 0.0, 0.0, 0.0,
                discharge, 0.013, 0.0, Mannings.Instance, 1.217E-05);
            reach.Station1.Depth = 3.0;
            var calculator = new DirectStepProfileCalculator();

            string messages;
            ArrayList points = calculator.CalculateOnePipePointsGivenDownstream(reach, 10, out messages);

            Point last = (Point)points[points.Count - 1];
            Assert.Equal(1000.0, last.X, 9);
            Assert.InRange(last.Y, 2.0, 3.0);
            for (int i = 1; i < points.Count; i++)
            {
                Assert.True(((Point)points[i]).X > ((Point)points[i - 1]).X);
                Assert.True(((Point)points[i]).Y < ((Point)points[i - 1]).Y);
            }
        }

        [Fact]
        public void GrateInletOnGradeCapture()
        {
            // HEC-22 grate on grade, P-50 grate 2 ft by 2 ft, uniform cross slope Sx = 0.025,
            // spread T = 8 ft, gutter velocity 3 ft/s, Q = 3 cfs.
            //   Eo = 1 − (1 − W/T)^2.67 = 1 − 0.75^2.67 = 1 − 0.463888 = 0.536112
            //   splash-over V0 = 2.2186 + 4.0314·2 − 0.6493·4 + 0.0556·8 = 8.129 ft/s > V, Rf = 1
            //   Rs = 1 / (1 + 0.15·3^1.8 / (0.025·2^2.3)) = 1 / (1 + 1.08370/0.123114) = 0.102016
            //   E = Rf·Eo + Rs·(1 − Eo) = 0.536112 + 0.047324 = 0.583436, intercepted 1.75031 cfs.
            var grate = new GrateInletOnGrade();
            double length = grate.CalculateActiveGrateLength(2.0, 0.0);
            double splashOver = grate.CalculateSplashOverVelocity(GrateType.P50_MM, length);
            double frontal = grate.CalculateFrontalFlowRatio(3.0, splashOver);
            double side = grate.CalculateSideFlowRatio(false, 3.0, 0.025, 0.025, length, 2.0, 0.0);
            double grateFlow = grate.CalculateGrateFlowRatio(2.0, 0.0, 0.0, 0.025, 0.025, 8.0, 0.2);
            double efficiency = grate.CalculateEfficiency(frontal, side, grateFlow, GrateFlowOption.ExcludeNone);

            Assert.Equal(8.129, splashOver, 3);
            Assert.Equal(1.0, frontal);
            Assert.Equal(0.536112, grateFlow, 6);
            Assert.Equal(0.102016, side, 6);
            Assert.Equal(0.583436, efficiency, 6);
            Assert.Equal(1.75031, grate.CalculateInterceptedFlow(efficiency, 3.0), 5);
            Assert.Equal(3.0 - 1.75031, grate.CalculateBypassFlow(3.0, 1.75031), 9);
        }

        [Fact]
        public void CurbInletInSagWeirAndOrificeFlow()
        {
            // HEC-22 curb opening in sag, L = 10 ft, opening height h = 0.5 ft, vertical throat,
            // no depression.
            // Weir (d = 0.3 ft ≤ h): Q = 3.0·L·d^1.5 = 30·0.164317 = 4.92950 cfs.
            // Orifice (d = 1.0 ft > 1.4h): head to the opening centre do = d − h/2 = 0.75 ft,
            // Q = 0.67·h·L·√(2g·do) = 3.35·√(64.348·0.75) = 3.35·6.947014 = 23.2725 cfs.
            var curb = new CurbInletInSag();
            Assert.Equal(4.92950, curb.CalculateDischarge(0.3, 0.5, 0.0, 10.0, 0.02, 0.02, 0.0, 0.0, 0.0, 90.0), 4);
            Assert.Equal(23.2725, curb.CalculateDischarge(1.0, 0.5, 0.0, 10.0, 0.02, 0.02, 0.0, 0.0, 0.0, 90.0), 3);
            // Back from the weir discharge to its depth.
            Assert.Equal(0.3, curb.CalculateDepth(0.0, 4.92950, 10.0, 0.5, 0.0, 0.0, 0.0, 90.0), 4);
        }

        [Fact]
        public void RectangularWeirDischargeFreeAndSubmerged()
        {
            // Sharp-crested, C = 3.33, L = 10 ft, two end contractions, crest 100, headwater 101.5:
            // H = 1.5, Le = 10 − 2·1.5/10 = 9.7 ft, Q = 3.33·9.7·1.5^1.5 = 32.301·1.837117 = 59.3407 cfs.
            // Tailwater 100.75: (0.75/1.5)^1.5 = 0.353553, factor (1 − 0.353553)^0.385 = 0.845388,
            // Q = 50.1659 cfs.
            var weir = new SharpCrestedRectangularWeirElement();
            Assert.Equal(59.3407, weir.CalculateDischarge(3.33, 10.0, 2, 99.0, 101.5, 100.0), 3);
            Assert.Equal(50.1659, weir.CalculateDischarge(3.33, 10.0, 2, 100.75, 101.5, 100.0), 3);
            Assert.Equal(0.0, weir.CalculateDischarge(3.33, 10.0, 2, 99.0, 99.5, 100.0));
        }

        [Fact]
        public void CircularOrificeDischargeFreeAndSubmerged()
        {
            // D = 1 ft, A = π/4 = 0.785398 ft², Cd = 0.6, headwater 105, centroid 100:
            // Q = 0.6·0.785398·√(64.348·5) = 0.471239·17.937112 = 8.45267 cfs.
            // Tailwater 103 above the centroid measures the head from it: √(64.348·2) = 11.344426,
            // Q = 5.34593 cfs.
            var orifice = new CircularOrificeElement();
            double area = orifice.CalculateFlowArea(1.0);
            Assert.Equal(8.45267, orifice.CalculateDischarge(0.6, area, 105.0, 95.0, 100.0), 4);
            Assert.Equal(5.34593, orifice.CalculateDischarge(0.6, area, 105.0, 103.0, 100.0), 4);
            Assert.Throws<Exception>(() => orifice.CalculateDischarge(0.6, area, 99.0, 95.0, 100.0));
        }
    }
}
