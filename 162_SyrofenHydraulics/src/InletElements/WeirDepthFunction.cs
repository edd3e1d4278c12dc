/*
 * Evaluates weir discharge over a grate as a function of depth. Through FGivenX, it gives a root
 * finder target discharge minus that discharge, so the root finder can solve for depth.
 */
using System;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.InletElements
{
    public class WeirDepthFunction : IOneDimensionalFunction
    {
        private static readonly double WEIR_COEFFICIENT = 3.00000;
        
        private double m_OpeningLength;
        private double m_OpeningWettedPerimeter;
        private double m_LocalDepression;
        private double m_HeightAcrossGrate;
        private double m_Discharge;

        public WeirDepthFunction(double discharge, double openingLength, double openingWettedPerimeter, double localDepression, double heightAcrossGrate)
        {
            m_Discharge = discharge;
            m_OpeningLength = openingLength;
            m_OpeningWettedPerimeter = openingWettedPerimeter;
            m_LocalDepression = localDepression;
            m_HeightAcrossGrate = heightAcrossGrate;
        }
        #region IOneDimensionalFunction Members

        public double FGivenX(double x)
        {
            return m_Discharge - this.CalculateWeirDischargeGivenDepth(x);
        }

        #endregion

        /// <summary>
        /// Splits the weir into two parts. The opening length works under head equal to depth plus
        /// depression minus the height across the grate. The remaining perimeter works under the
        /// average of that head and depth plus depression. E.g. depth 0.3, depression 0.1, height
        /// 0.2, length 2 and perimeter 6 give 3*2*0.2^1.5 + 3*4*0.3^1.5, about 2.51.
        /// </summary>
        public double CalculateWeirDischargeGivenDepth(double depth)
        {
            double nonPerpendicularLength;
            nonPerpendicularLength = m_OpeningWettedPerimeter - m_OpeningLength;

            double tempVariable1;
            double channelDepth = depth + m_LocalDepression;

            tempVariable1 = channelDepth - m_HeightAcrossGrate;
            tempVariable1 = Math.Max(tempVariable1, 0.0);

            double tempVariable2 = 0.5 * (tempVariable1 + channelDepth);
            double dischargeFromLength = WEIR_COEFFICIENT * m_OpeningLength * Math.Pow(tempVariable1, 1.5);
            double dischargeFromPerimeter = WEIR_COEFFICIENT * nonPerpendicularLength * Math.Pow(tempVariable2, 1.5);

            return dischargeFromLength + dischargeFromPerimeter;
        }

    }
}
