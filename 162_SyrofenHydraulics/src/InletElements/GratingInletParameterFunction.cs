/*
 * Wraps the sag grating model as a function of a trial grating parameter value for
 * GratingInletInSag.CalculateGratingParameterValue. Each evaluation computes the open grating area
 * and active perimeter and turns discharge into a depth with the base-class CalculateDepth. It
 * converts that depth to a spread with ConventionalGutterSection and returns target spread minus
 * computed spread.
 */
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Hydraulics.InletElements
{
    public class GratingInletParameterFunction : IOneDimensionalFunction
    {
        private double m_Spread;
        private double m_Discharge;
        private double m_LocalDepression;
        private double m_LocalDepressionWidth;
        private double m_GutterWidth;
        private double m_RoadCrossSlope;
        private double m_GutterCrossSlope;
        private double m_MaintenanceFactor;
        private double m_GratingOpeningPercentage;
        private double m_GrateWidth;
        private double m_GrateLength;
        private double m_HeightAcrossGrate;
        private GratingInletInSag m_GratingInletInSagCalculator;

        public GratingInletParameterFunction(double spread, double discharge, double localDepression, double localDepressionWidth, double gutterWidth, double roadCrossSlope, double gutterCrossSlope, double maintenanceFactor, double gratingOpeningPercentage, double grateWidth, double grateLength)
        {
            m_Spread = spread;
            m_Discharge = discharge;
            m_LocalDepression = localDepression;
            m_LocalDepressionWidth = localDepressionWidth;
            m_GutterWidth = gutterWidth;
            m_RoadCrossSlope = roadCrossSlope;
            m_GutterCrossSlope = gutterCrossSlope;
            m_GrateWidth = grateWidth;
            m_GrateLength = grateLength;
            m_MaintenanceFactor = maintenanceFactor;
            m_GratingOpeningPercentage = gratingOpeningPercentage;

            m_GratingInletInSagCalculator = new GratingInletInSag();

            // Height across the grate depends only on geometry fixed at construction, so it is
            // computed once here rather than on every trial.
            m_HeightAcrossGrate = m_GratingInletInSagCalculator.CalculateHeightAcrossGrate(m_GrateWidth, m_RoadCrossSlope, m_GutterCrossSlope, m_GutterWidth, m_LocalDepression, m_LocalDepressionWidth);
        }

        #region IOneDimensionalFunction Members

        public double FGivenX(double gratingParameterTrialValue)
        {
            double depth;


            double openGrateArea = m_GratingInletInSagCalculator.CalculateOpenGratingArea(m_GrateLength, m_GrateWidth, m_MaintenanceFactor, gratingParameterTrialValue, m_GratingOpeningPercentage);
            double activeGratePerimeter = m_GratingInletInSagCalculator.CalculateActiveGratingPerimeter(m_MaintenanceFactor, gratingParameterTrialValue, m_GrateLength, m_GrateWidth, m_GratingOpeningPercentage);

            // A zero open area skips CalculateDepth and assigns a very large depth instead.
            if (openGrateArea == 0)
            {
                depth = 9.999999999e+09;
            }
            else
            {
                // CalculateDepth throws when discharge is not positive, so a zero discharge fails
                // the solve rather than producing a spread.
                depth = m_GratingInletInSagCalculator.CalculateDepth(m_Discharge, openGrateArea, m_LocalDepression, m_GrateWidth, m_HeightAcrossGrate, activeGratePerimeter, m_GrateLength);
            }
            ConventionalGutterSection gutterCalc = new ConventionalGutterSection();
            double spread = gutterCalc.CalculateSpreadUsingDepth(depth, m_LocalDepression, m_LocalDepressionWidth, m_GutterCrossSlope, m_RoadCrossSlope, m_GutterWidth);

            // Zero when the trial value reproduces the target spread; the sign tells Brent's
            // method which side of the root it is on.
            return m_Spread - spread;
        }

        #endregion
    }
}
