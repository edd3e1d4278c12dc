/*
 * Extends the sag grate model to gratings described by a maintenance factor and an opening
 * percentage. CalculateGratingParameterValue brackets GratingInletParameterFunction between 1 and
 * 150. It solves with Brent's method to a tolerance of 0.1 for the parameter value whose computed
 * spread matches the target. Each trial uses the open area and active perimeter methods here in
 * place of the grate-type formulas of the base class.
 */
using System;

using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.InletElements
{
    public class GratingInletInSag : GrateInletInSag
    {
        public GratingInletInSag() : base()
        {
        }

        public double CalculateGratingParameterValue(double spread, double discharge, double localDepression, double localDepressionWidth, double gutterWidth, double roadCrossSlope, double gutterCrossSlope, double maintenanceFactor, double gratingOpeningPercentage, double grateWidth, double grateLength)
        {
            if (spread <= 0)
            {
                throw new Exception("Spread must be greater than zero.");
            }

            GratingInletParameterFunction gratingCalculator = new GratingInletParameterFunction(spread, discharge, localDepression, localDepressionWidth, gutterWidth, roadCrossSlope, gutterCrossSlope, maintenanceFactor, gratingOpeningPercentage, grateWidth, grateLength);
            ZeroBracket bracket = new ZeroBracket(gratingCalculator);
            try
            {
                bracket.AssignMinMax(1, 150);
            }
            catch (BracketingOutOfRangeException)
            {
                throw new Exception("Model not converging, check input variables.");
            }
            RootFindBrent rootFinder = RootFindBrent.Instance;
            return rootFinder.Solve(bracket, 0.1);
        }

        /// <summary>
        /// Validates every input before computing the area; e.g. length 2, width 1, maintenance
        /// factor 0.5 and 60 percent open give 2 * 1 * 0.5 * 0.6 = 0.6.
        /// </summary>
        public double CalculateOpenGratingArea(double grateLength, double grateWidth, double maintenanceFactor, double gratingParameterValue, double gratingOpeningPercentage)
        {
            if (grateWidth <= 0.0)
            {
                throw new Exception("Grating Width must be greater than zero.");
            }
            if (grateLength <= 0.0)
            {
                throw new Exception("Grating length must be greater than zero.");
            }
            if (maintenanceFactor <= 0.0)
            {
                throw new Exception("Maintenance factor must be greater than zero.");
            }
            if (gratingParameterValue <= 0.0)
            {
                throw new Exception("Grating Parameter value must be greater than zero.");
            }
            // Percentages must lie in (0, 100]; 100 means the whole gross area is open.
            if (gratingOpeningPercentage <= 0.0 || gratingOpeningPercentage > 100.0)
            {
                throw new Exception("Grating Opening Percentage value must be between 0 and 100 percent.");
            }

            int gratingType = GetGratingTypeForGratingParameter(gratingParameterValue);
            //Area open to flow = Amp * Wf * Lf * po
            return grateLength * grateWidth * maintenanceFactor * (gratingOpeningPercentage / 100.0);
        }

        /// <summary>
        /// Maps the parameter to one of five bands: up to 30 gives 0, up to 45 gives 1, up to 60
        /// gives 2, up to 80 gives 3, and anything larger gives 4; e.g. 50 gives 2.
        /// </summary>
        protected int GetGratingTypeForGratingParameter(double gratingParameterValue)
        {
            if (gratingParameterValue <= 30.0)
            {
                return 0;
            }
            if (gratingParameterValue <= 45.0)
            {
                return 1;
            }
            if (gratingParameterValue <= 60.0)
            {
                return 2;
            }
            if (gratingParameterValue <= 80.0)
            {
                return 3;
            }
            return 4;
        }

        public double CalculateActiveGratingPerimeter(double maintenanceFactor, double gratingParamValue, double grateLength, double grateWidth, double gratingOpeningPercentage)
        {
            if (grateWidth <= 0.0)
            {
                throw new Exception("Grate Width must be greater than zero.");
            }
            if (gratingOpeningPercentage <= 0.0 || gratingOpeningPercentage > 100.0)
            {
                throw new Exception("Grating Opening Percentage value must be between 0 and 100 percent.");
            }

            double activeFraction;
            double activeGratePerimeter;

            int gratingType = GetGratingTypeForGratingParameter(gratingParamValue);
            // The active fraction reduces both width sides; length 2, width 1, factor 0.5 and 60
            // percent give fraction 0.3 and perimeter 2 + 0.6 + 2 = 4.6.
            activeFraction = maintenanceFactor * (gratingOpeningPercentage / 100.0);
            activeGratePerimeter = grateLength + grateWidth * activeFraction * 2.0;

            // Both length sides always count here, unlike the base perimeter, which adds the
            // second only when IsOnCurb is false.
            activeGratePerimeter += grateLength;
            return activeGratePerimeter;
        }

    }
}
