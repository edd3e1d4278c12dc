/*
 * Shared base for sag grate models. It holds the orifice constants and the open-area,
 * active-perimeter and depression-slope helpers. CalculateDepth evaluates the subclass's orifice
 * and weir depths and returns the larger. Subclasses supply the orifice depth, weir depth and weir
 * discharge. The on-curb flag is kept in a static field, so one value is shared by every instance
 * of every subclass.
 */
using System;

using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Hydraulics.InletElements
{
    public abstract class GrateInletInSagBase : InletInSagBase
    {

        public static readonly double ORIFICE_COEFFICIENT = 0.67;

        public static readonly double ORIFICE_CONSTANT =  0.015540499;

        public abstract double CalculateOrificeDepth(double discharge, double openGrateArea, double localDepression, double heightAcrossGrate);

        public abstract double CalculateWeirDepth(double discharge, double localDepression, double wettedPerimeter, double grateLength, double heightAcrossGrate);

        public abstract double CalculateWeirDischarge(double depth, double grateLength, double openingWettedPerimeter, double localDepression, double heightAcrossGrate);

        /// <summary>
        /// Static, so whichever instance sets IsOnCurb last determines it for all.
        /// </summary>
        private static bool m_IsOnCurb;

        public GrateInletInSagBase()
        {
        }

        /// <summary>
        /// Slope at the curb plus the depression's rise over its width; depressions below 1e-6 add
        /// nothing.
        /// </summary>
        protected double CalculateDepressionSlope(double localDepression, double localDepressionWidth, double gutterWidth, double gutterCrossSlope, double roadCrossSlope)
        {
            if (localDepression < .000001)
            {
                return CalculateSlopeAtCurb(gutterWidth, gutterCrossSlope, roadCrossSlope);
            }

            return localDepression / localDepressionWidth + CalculateSlopeAtCurb(gutterWidth, gutterCrossSlope, roadCrossSlope);
        }

        protected double CalculateSlopeAtCurb(double gutterWidth, double gutterCrossSlope, double roadCrossSlope)
        {
            if (gutterWidth > 0.0)
            {
                return gutterCrossSlope;
            }
            return roadCrossSlope;
        }

        public virtual double CalculateActiveGratePerimeter(double cloggingFactor, double grateLength, double grateWidth)
        {
            if (grateWidth <= 0.0)
            {
                throw new Exception("Grate Width must be greater than zero.");
            }

            double activeFraction = 1.0 - cloggingFactor;
            // The length side counts once and both width sides are reduced by clogging. Length 3,
            // width 2 and clogging 0.5 give 3 + 2 = 5, or 8 when off the curb, where a second
            // length side is added.
            double activeGratePerimeter = grateLength + grateWidth * activeFraction * 2.0;

            if (!IsOnCurb)
            {
                activeGratePerimeter += grateLength;
            }

            return activeGratePerimeter;
        }

        public virtual double CalculateOpenGrateArea(double grateLength, double grateWidth, double clogging, int grateType)
        {
            if (grateWidth <= 0.0)
            {
                throw new Exception("Grate Width must be greater than zero.");
            }
            // Gross area reduced by clogging and scaled by the opening ratio for the grate type.
            return grateLength * grateWidth * (1 - clogging) * OpeningRatioForGrateType(grateType);
        }

        public double CalculateDepth(double discharge, double openGrateArea, double localDepression, double grateWidth, double heightAcrossGrate, double activeGratePerimeter, double grateLength)
        {


            if (discharge <= 0.0)
            {
                throw new Exception("Discharge must be greater than zero.");
            }
            if (grateWidth <= 0.0)
            {
                throw new Exception("Grate Width must be greater than zero.");
            }
            // Non-positive discharge has already thrown, so this returns zero only for tiny
            // positive discharges.
            if (discharge < .00001)
            {
                return 0.0;
            }
            double orificeDepth = CalculateOrificeDepth(discharge, openGrateArea, localDepression, heightAcrossGrate);
            double weirDepth = CalculateWeirDepth(discharge, localDepression, activeGratePerimeter, grateLength, heightAcrossGrate);
            // A NaN from either regime defers to the other; otherwise the larger of the two depths
            // is returned.
            if (Double.IsNaN(orificeDepth))
            {
                return weirDepth;
            }
            if (Double.IsNaN(weirDepth))
            {
                return orificeDepth;
            }
            return Math.Max(orificeDepth, weirDepth);
        }

        protected bool IsOnCurb
        {
            get { return m_IsOnCurb; }
            set { m_IsOnCurb = value; }
        }

    }
}
