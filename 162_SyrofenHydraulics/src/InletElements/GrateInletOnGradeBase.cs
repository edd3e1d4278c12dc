/*
 * Implements the on-grade grate efficiency chain. Clogging shortens the active length, and a
 * polynomial per grate type gives the splash-over velocity. Velocity against splash-over gives the
 * frontal flow ratio, and slope and length give the side flow ratio. CalculateEfficiency weights
 * both ratios by the grate flow ratio. CalculateLength inverts the chain with Brent's method over
 * lengths 0 to 100 via GrateInletOnGradeLengthFunction, which builds its own instance of this
 * class and repeats the chain for each trial length.
 */
using System;

using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.InletElements
{
    public class GrateInletOnGradeBase : InletOnGradeBase
    {
        public GrateInletOnGradeBase()
        {
        }

        public double CalculateEfficiency(double frontalFlowRatio, double sideFlowRatio, double grateFlowRatio, GrateFlowOption grateFlowOption)
        {

            double frontalFlowUpstreamOfGrateFractionOfTotalFlow = 0;
            double grateSideFlowFractionOfTotalFlow = 0;

            // ExcludeFront drops the frontal term and ExcludeSide drops the side term. Any other
            // option leaves both flags zero, so the efficiency comes out zero.
            switch (grateFlowOption)
            {
                case GrateFlowOption.ExcludeNone:
                    // all of the frontal flow is able to be intercepted by this grate, all of the flow that's downstream of the grate is available
                    frontalFlowUpstreamOfGrateFractionOfTotalFlow = 1;
                    grateSideFlowFractionOfTotalFlow = 1;
                    break;
                case GrateFlowOption.ExcludeFront:
                    grateSideFlowFractionOfTotalFlow = 1;
                    break;
                case GrateFlowOption.ExcludeSide:
                    frontalFlowUpstreamOfGrateFractionOfTotalFlow = 1;
                    break;
            }

            // The frontal ratio applies to the share over the grate and the side ratio to the
            // rest; e.g. frontal 1, side 0.2 and grate flow ratio 0.7 with ExcludeNone give 0.7 +
            // 0.2 * 0.3 = 0.76.
            double efficiency = frontalFlowRatio * grateFlowRatio * frontalFlowUpstreamOfGrateFractionOfTotalFlow
                + sideFlowRatio * (1.0 - grateFlowRatio) * grateSideFlowFractionOfTotalFlow;
            return efficiency;
        }

        public double CalculateFrontalFlowRatio(double velocity, double splashOverVelocity)
        {
            double frontalFlowRatio;

            // Below splash-over, all frontal flow is caught; the non-positive check runs only once
            // velocity is at least the splash-over velocity.
            if (splashOverVelocity > velocity)
            {
                return 1;
            }
            if (splashOverVelocity <= 0)
            {
                return 0;
            }
            // Each unit of velocity above splash-over loses 9 percent, e.g. 6 against 4 gives
            // 0.82. The floor keeps the ratio just above zero.
            frontalFlowRatio = 1.0 - 0.09 * (velocity - splashOverVelocity);

            return Math.Max(frontalFlowRatio, 0.0000001);
        }

        /// <summary>
        /// At zero active length or zero cross slope the denominator term is zero, so for positive
        /// velocity the ratio falls to 0.
        /// </summary>
        public double CalculateSideFlowRatio(double velocity, double roadCrossSlope, double activeGrateLength)
        {
            // this formula is per hec-22 (4th ed, pg 217) based on chezy.
            return 1 / (1 + (0.15 * Math.Pow(velocity, 1.8)) / (roadCrossSlope * Math.Pow(activeGrateLength, 2.3)));
        }

        public double CalculateParabolicSideFlowRatio(double velocity, double parabolicHeight, double parabolicWidth, double activeGrateLength, double grateWidth)
        {

            double y = parabolicHeight;
            double w = parabolicWidth;
            double k1;
            double k2;

            // k1 and k2 describe the profile k1*x - k2*x^2 across the parabolic width. Its slope
            // k1 - 2*k2*x, taken at a point derived from the grate width, replaces the road cross
            // slope in the side flow formula.
            k1 = 2.0 * y / w;
            k2 = y / (w * w);

            double v1 = k1 * grateWidth - k2 * grateWidth * grateWidth;
            double v2 = Math.Tanh(v1 / grateWidth);

            double x = Math.Cos(v2) * grateWidth;

            double parabolicCrossSlope = k1 - 2 * k2 * x;

            double result = 1 / (1 + (0.15 * Math.Pow(velocity, 1.8)) / (parabolicCrossSlope * Math.Pow(activeGrateLength, 2.3)));
            return result;
        }

        public double CalculateSideFlowRatio(bool neglectGutterCrossSlopeForSideFlow, double velocity, double roadCrossSlope, double gutterCrossSlope, double activeGrateLength, double grateWidth, double gutterWidth)
        {
            double crossSlope = 0.0;

            // The gutter cross slope is used only when the grate is narrower than the gutter and
            // the caller has not asked to neglect it.
            if (grateWidth < gutterWidth && !neglectGutterCrossSlopeForSideFlow)
            {
                crossSlope = gutterCrossSlope;
            }
            else
            {
                crossSlope = roadCrossSlope;
            }
            return CalculateSideFlowRatio( velocity, crossSlope, activeGrateLength);

        }

        public double CalculateActiveGrateLength(double length, double clogging)
        {
            // E.g. length 2 with clogging 0.5 leaves an active length of 1.
            return length * (1.0 - clogging);
        }

        /// <summary>
        /// Evaluates the grate type's polynomial at the active length; unlisted types fall back to
        /// the P50_MM coefficients.
        /// </summary>
        public double CalculateSplashOverVelocity(GrateType grateType, double activeGrateLength)
        {
            Polynomial poly;

            switch(grateType)
            {
                case GrateType.P50_MM:
                    poly = new Polynomial(new double[] { 0.0556, -0.6493, 4.0314, 2.2186 });
                    break;
                case GrateType.P30_MM:
                    poly = new Polynomial(new double[] { 0.0333, -0.4506, 3.1172, 1.7607 });
                    break;
                case GrateType.CURVED_VANE:
                    poly = new Polynomial(new double[] { 0.1522, -1.3132, 4.8506, 0.3026 });
                    break;
                case GrateType.FORTYFIVE_DEGREE_TILT_BAR:
                    poly = new Polynomial(new double[] { 0.0289, -0.3589, 2.6245, 0.9883 });
                    break;
                case GrateType.THIRTY_DEGREE_TILT_BAR:
                    poly = new Polynomial(new double[] { 0.0144, -0.2, 2.344, 0.505 });
                    break;
                case GrateType.P50_MM_X_100_MM:
                    poly = new Polynomial(new double[] { 0.0178, -0.2649, 2.4366, 0.735 });
                    break;
                case GrateType.RETICULINE:
                    poly = new Polynomial(new double[] { 0.0100, -0.1789, 2.2776, 0.2814 });
                    break;
                default:
                    poly = new Polynomial(new double[] { 0.0556, -0.6493, 4.0314, 2.2186 });
                    break;
            }
            if (activeGrateLength < 0.5)
            {
                //We still need to set a value that makes sense for lengths lt. 0.5,  even though the research does not suggest 
                //a method for calculating splashover velocity for active grate lengths that short.
                //So, we are linear extrapolating from length 0 to 0.5.  Based on the research and the idea of what makes sense,
                //this calculation should suffice.
                return activeGrateLength * 2.0 * poly.FGivenX(0.5);
            }
            // E.g. an active length of 0.25 gets half the polynomial's value at 0.5.
            return poly.FGivenX(activeGrateLength);
        }


        public double CalculateLength(bool neglectGutterCrossSlopeForSideFlow, double efficiency, double clogging, double grateFlowRatio, double roadCrossSlope, double velocity, GrateType grateType, GrateFlowOption grateFlowOption)
        {
            RootFindBrent rootFinder = RootFindBrent.Instance;
            // This overload passes zero gutter slope and widths, so the side flow ratio always
            // uses the road cross slope.
            return rootFinder.Solve(BracketLength(neglectGutterCrossSlopeForSideFlow, efficiency, clogging, grateFlowRatio, roadCrossSlope, 0.0, velocity, grateType, grateFlowOption, 0.0, 0.0), .001);
        }

        public double CalculateLength(bool neglectGutterCrossSlopeForSideFlow, double efficiency, double clogging, double grateFlowRatio, double roadCrossSlope, double gutterCrossSlope, double velocity, GrateType grateType, GrateFlowOption grateFlowOption, double grateWidth, double gutterWidth)
        {
            RootFindBrent rootFinder = RootFindBrent.Instance;
            return rootFinder.Solve(BracketLength(neglectGutterCrossSlopeForSideFlow, efficiency, clogging, grateFlowRatio, roadCrossSlope, gutterCrossSlope, velocity, grateType, grateFlowOption, grateWidth, gutterWidth), .001);
        }

        private ZeroBracket BracketLength(bool neglectGutterCrossSlopeForSideFlow, double efficiency, double clogging, double grateFlowRatio, double roadCrossSlope, double gutterCrossSlope, double velocity, GrateType grateType, GrateFlowOption grateFlowOption, double grateWidth, double gutterWidth)
        {
            GrateInletOnGradeLengthFunction lengthCalculator = new GrateInletOnGradeLengthFunction(neglectGutterCrossSlopeForSideFlow, efficiency, clogging, grateFlowRatio, roadCrossSlope, gutterCrossSlope, velocity, grateType, grateFlowOption, grateWidth, gutterWidth);
            ZeroBracket bracket = new ZeroBracket(lengthCalculator);
            double high;
            double low;
            low = 0.0;
            high = 100;
            // Both CalculateLength overloads search lengths from 0 to 100 and solve to a tolerance
            // of 0.001.
            bracket.AssignMinMax(low, high);
            return bracket;
        }
    }
}
