using System;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.WeirElements
{

    /// <summary>
    /// The equation that, when summed to 0, can be used to verify that the input values
    /// are correct and the output of the appropriate calculation are accurate.
    /// </summary>
    public class CrestLengthFunction : IOneDimensionalFunction
    {
        /// <summary>
        /// Weir coefficient
        /// </summary>
        double m_WeirCoefficient;
        double m_Discharge;
        double m_HeadwaterHeightAboveCrest;

        public CrestLengthFunction(double weirCoefficient, double headWaterHeightAboveCrest, double discharge)
        {
            m_WeirCoefficient = weirCoefficient;
            m_HeadwaterHeightAboveCrest = headWaterHeightAboveCrest;
            m_Discharge = discharge;
        }

        /// <summary>
        /// This is the equation that, when summed to 0, can be used to verify that the input values
        /// are correct and the output of the appropriate calculation is accurate.
        /// </summary>
        public double FGivenX( double crestLength )
        {
            // Zero when the rectangular-weir discharge for the trial length equals the target. The
            // residual is linear in length, so a bracketed root is unique.
            return m_WeirCoefficient * crestLength * Math.Pow( m_HeadwaterHeightAboveCrest, 1.5 ) - m_Discharge;
        }
    }
}
