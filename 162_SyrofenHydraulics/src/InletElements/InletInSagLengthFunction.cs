/*
 * Turns the sag grate model into a function of trial grate length, so
 * GrateInletInSag.CalculateLength can solve for the length giving a target spread. Each evaluation
 * derives open area and active perimeter from the trial length, clogging and grate type. It gets
 * the depth from the base-class CalculateDepth and converts it to a spread with
 * ConventionalGutterSection. The result is target minus computed spread.
 */
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Hydraulics.InletElements
{
    public class InletInSagLengthFunction : IOneDimensionalFunction
    {
        private double m_Spread;
        private double m_Discharge;
        private double m_LocalDepression;
        private double m_LocalDepressionWidth;
        private double m_GutterWidth;
        private double m_RoadCrossSlope;
        private double m_GutterCrossSlope;
        private double m_Clogging;
        private double m_GrateWidth;
        private double m_HeightAcrossGrate;
        private int m_GrateType;
        private GrateInletInSag m_GrateInletInSagCalculator;

        public InletInSagLengthFunction(double spread, double discharge, double localDepression, double localDepressionWidth, double gutterWidth, double roadCrossSlope, double gutterCrossSlope, double clogging, double grateWidth, int grateType)
        {
            m_Spread = spread;
            m_Discharge = discharge;
            m_LocalDepression = localDepression;
            m_LocalDepressionWidth = localDepressionWidth;
            m_GutterWidth = gutterWidth;
            m_RoadCrossSlope = roadCrossSlope;
            m_GutterCrossSlope = gutterCrossSlope;
            m_GrateWidth = grateWidth;
            m_Clogging = clogging;
            m_GrateType = grateType;

            // A separate GrateInletInSag does the calculations; creating it also sets the static
            // on-curb flag shared by all sag grate instances.
            m_GrateInletInSagCalculator = new GrateInletInSag();

            // Computed once, since it depends only on geometry that stays fixed across trial
            // lengths.
            m_HeightAcrossGrate = m_GrateInletInSagCalculator.CalculateHeightAcrossGrate(m_GrateWidth, m_RoadCrossSlope, m_GutterCrossSlope, m_GutterWidth, m_LocalDepression, m_LocalDepressionWidth);
        }

        #region IOneDimensionalFunction Members

        /// <summary>
        /// With a positive grate width, the bracket's lower end of 0 gives zero open area, which
        /// takes the very large depth branch instead of CalculateDepth.
        /// </summary>
        public double FGivenX(double length)
        {
            double depth;


            double openGrateArea = m_GrateInletInSagCalculator.CalculateOpenGrateArea(length, m_GrateWidth, m_Clogging, m_GrateType);
            double activeGratePerimeter = m_GrateInletInSagCalculator.CalculateActiveGratePerimeter(m_Clogging, length, m_GrateWidth);

            if (openGrateArea == 0)
            {
                depth = 9.999999999e+09;
            }
            else
            {
                depth = m_GrateInletInSagCalculator.CalculateDepth(m_Discharge, openGrateArea, m_LocalDepression, m_GrateWidth, m_HeightAcrossGrate, activeGratePerimeter, length);

                
            }
            ConventionalGutterSection gutterCalc = new ConventionalGutterSection();
            double spread = gutterCalc.CalculateSpreadUsingDepth(depth, m_LocalDepression, m_LocalDepressionWidth, m_GutterCrossSlope, m_RoadCrossSlope, m_GutterWidth);

            return m_Spread - spread;
        }

        #endregion
    }
}
