/*
 * Gives the discharge that SharpCrestedRectangularWeirElement computes at a trial crest elevation,
 * minus the target discharge. Through IOneDimensionalFunction, a root finder can then search crest
 * elevation for the point where the two match, with all other weir inputs held fixed.
 */
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.WeirElements
{
    public class CrestElevationFunction2 : IOneDimensionalFunction
    {
        SharpCrestedRectangularWeirElement m_WeirElement;

        double m_Discharge;
        double m_WeirCoefficient;
        double m_HeadwaterElevation;
        double m_TailwaterElevation;
        int m_NumberOfContractions;
        double m_CrestLength;

        public CrestElevationFunction2( double discharge, double weirCoefficient, double headWaterElevation,
                                             double tailWaterElevation, double crestLength, int numberOfContractions )
        {
            m_WeirElement = new SharpCrestedRectangularWeirElement();

            m_Discharge = discharge;
            m_WeirCoefficient = weirCoefficient;
            m_HeadwaterElevation = headWaterElevation;
            m_TailwaterElevation = tailWaterElevation;
            m_NumberOfContractions = numberOfContractions;
            m_CrestLength = crestLength;
        }

        /// <summary>
        /// Arguments follow the discharge method's order, with tailwater before headwater and crest
        /// last, which differs from this constructor's order. Keep the two in step if either
        /// signature changes.
        /// </summary>
        public double FGivenX( double crestElevation )
        {
            return (m_WeirElement.CalculateDischarge( m_WeirCoefficient, m_CrestLength, m_NumberOfContractions, m_TailwaterElevation,
                                                      m_HeadwaterElevation, crestElevation ) - m_Discharge);
        }
    }
}
