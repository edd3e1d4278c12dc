/*
 * Computes the grate flow ratio for a grate on grade, choosing between a uniform cross-slope
 * formula and a composite one built from inherited helpers.
 */
using System;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.InletElements
{
    public class GrateInletOnGrade : GrateInletOnGradeBase
    {
        public GrateInletOnGrade()
        {
        }
        
        public double CalculateGrateFlowRatio(double grateWidth, double gutterWidth, double depressionWidth, double gutterCrossSlope, double roadCrossSlope, double spread, double depth)
        {
            if(grateWidth <= 0)
            {
                return 0;
            }
            // The uniform formula applies when there is no distinct gutter section or the spread
            // stays within the gutter. Otherwise, the composite ratio at the wider of grate and
            // gutter is scaled by an area ratio.
            bool useUniformFlow = gutterWidth == 0 || gutterCrossSlope == roadCrossSlope || spread <= gutterWidth;
            double flowRatio = 0d;

            if (useUniformFlow)
            {
                flowRatio = CalculateUniformFlowRatio(grateWidth, spread);
            }
            else
            {
                double width = Math.Max(grateWidth, gutterWidth);
                flowRatio = CalculateFlowRatio(width, roadCrossSlope, spread, gutterCrossSlope > 0 ? gutterCrossSlope : roadCrossSlope);
                flowRatio *= CalculateAreaRatioBetweenWidths(grateWidth, gutterWidth, gutterCrossSlope, depth);
            }
            return flowRatio;
        }
    }
}
