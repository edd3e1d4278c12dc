using Syrofen.Support.NumericalMethods.RootFinding;
using System;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    /// <summary>
    /// A function that calculates the discharge through the section given a spread.
    /// This class is used to generate brackets when solving for a spread.
    /// </summary>
    public class GutterSectionSpreadFunction : IOneDimensionalFunction
    {
        private double m_GutterWidth;
        private double m_RoadCrossSlope;
        private double m_GutterCrossSlope;
        private double m_RoughnessCoefficient;
        private double m_Discharge;
        private double m_ChannelSlope;
        private double m_Conveyance;

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="gutterWidth">The gutter width.</param>
        /// <param name="roadCrossSlope">The road cross slope.</param>
        /// <param name="gutterCrossSlope">The gutter cross slope.</param>
        /// <param name="roughnessCoefficient">Mannings roughness coefficient.</param>
        /// <param name="discharge">The discharge.</param>
        /// <param name="channelSlope">The longitudinal slope of the gutter.</param>
        public GutterSectionSpreadFunction(
            double gutterWidth,
            double roadCrossSlope,
            double gutterCrossSlope,
            double roughnessCoefficient,
            double discharge,
            double channelSlope)
        {
            m_GutterWidth = gutterWidth;
            m_RoadCrossSlope = roadCrossSlope;
            m_GutterCrossSlope = gutterCrossSlope;
            m_RoughnessCoefficient = roughnessCoefficient;
            m_Discharge = discharge;
            m_ChannelSlope = channelSlope;
            if (m_ChannelSlope != 0)
            {
                // Stores target conveyance, Q / sqrt(|S|), so FGivenX is zero where section
                // conveyance equals it. A zero slope gives zero target.
                m_Conveyance = m_Discharge / Math.Sqrt(Math.Abs(m_ChannelSlope));
            }
            else
            {
                m_Conveyance = 0;
            }
        }


        /// <summary>
        /// Formula to calculate the spread.
        /// </summary>
        /// <param name="aSpread">The spread.</param>
        /// <returns></returns>
        public double FGivenX(double aSpread)
        {
            double c1 = 0;
            double c2 = 0;

            if (m_GutterWidth < aSpread)
            {
                double sRatio = aSpread / m_GutterWidth;
                double mRatio = m_GutterCrossSlope / m_RoadCrossSlope;
                // The exponents 2.67 and 1.67 are rounded forms of 8/3 and 5/3 used elsewhere, so
                // results differ slightly from CalculateGutterDischarge.
                double alpha = 1.0 / (1.0 + mRatio / (Math.Pow(1 + mRatio / (sRatio - 1), 2.67) - 1));

                c2 = 0.56 * Math.Pow(m_RoadCrossSlope, 1.67) * Math.Pow(
                    aSpread - m_GutterWidth, 2.67) / m_RoughnessCoefficient;
                c1 = alpha * c2 / (1 - alpha);
            }
            else
            {
                c1 = 0.56 * Math.Pow(m_GutterCrossSlope, 1.67) * Math.Pow(aSpread, 2.67)
                    / m_RoughnessCoefficient;
            }
            // The function decreases as spread grows, which gives the sign change the Brent solver
            // needs.
            return m_Conveyance - (c1 + c2);
        }
                
    }
}
