/*
 * Root function for the spread of a V-shaped gutter bounded by a curb slope, a gutter slope and a
 * road cross slope. FGivenX turns a trial spread into an equivalent width and subtracts the
 * triangular-gutter spread implied by the discharge and slopes, so a root is where the two agree.
 */
using Syrofen.Support.NumericalMethods.RootFinding;
using System;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    public class VShapedGutterSectionSpreadFunction : IOneDimensionalFunction
    {
        private double m_GutterWidth;
        private double m_RoadCrossSlope;
        private double m_CurbCrossSlope;
        private double m_GutterCrossSlope;
        private double m_RoughnessCoefficient;
        private double m_Discharge;
        private double m_ChannelSlope;

        /// <summary>
        /// Discharge over the square root of the absolute channel slope; FGivenX uses it only for a
        /// spread of zero or less.
        /// </summary>
        private double m_Conveyance;

        public VShapedGutterSectionSpreadFunction(
            double gutterWidth,
            double curbCrossSlope,
            double roadCrossSlope,
            double gutterCrossSlope,
            double roughnessCoefficient,
            double discharge,
            double channelSlope)
        {
            m_GutterWidth = gutterWidth;
            m_CurbCrossSlope = curbCrossSlope;
            m_RoadCrossSlope = roadCrossSlope;
            m_GutterCrossSlope = gutterCrossSlope;
            m_RoughnessCoefficient = roughnessCoefficient;
            m_Discharge = discharge;
            m_ChannelSlope = channelSlope;
            if (m_ChannelSlope != 0)
            {
                m_Conveyance = m_Discharge / Math.Sqrt(Math.Abs(m_ChannelSlope));
            }
            else
            {
                m_Conveyance = 0;
            }
        }

        /// <summary>
        /// Formula to calculate the spread
        /// </summary>
        /// <param name="aSpread"></param>
        /// <returns></returns>
        public double FGivenX(double aSpread)
        {
            if (aSpread <= 0)
            {
                // For nonpositive trial spreads, returns the positive conveyance instead of the
                // geometric comparison.
                return m_Conveyance;
            }
            else
            {
                // Combines the curb and gutter slopes as product over sum before scaling by the
                // trial spread.
                double slope1 = aSpread * m_CurbCrossSlope * m_GutterCrossSlope / 
                    (m_CurbCrossSlope + m_GutterCrossSlope);

                double slope2 = slope1 - m_GutterWidth * m_GutterCrossSlope;
                double slope3 = slope2 / m_RoadCrossSlope;
                double slope4 = slope3 + m_GutterWidth;
                
                // Averages the cross slope over width slope4: with width 2, gutter slope 0.08,
                // road slope 0.02 and slope4 = 10, it gives (0.16 + 0.16) / 10 = 0.032.
                double slope4up =  (m_RoadCrossSlope * (slope4 - m_GutterWidth) + 
                    m_GutterCrossSlope * m_GutterWidth) / slope4;
                
                double slope1up = m_CurbCrossSlope * slope4up / (m_CurbCrossSlope + slope4up);
                
                // Triangular-gutter spread from discharge, roughness and slopes; 1.67 and 0.375
                // stand in for 5/3 and 3/8.
                double t = Math.Pow(m_Discharge * m_RoughnessCoefficient / 
                                (0.56 * Math.Pow(slope1up, 1.67) * 
                                          Math.Pow(m_ChannelSlope, 0.5)), 0.375);

                return slope4 - t;
            }            
        }
    }
}
