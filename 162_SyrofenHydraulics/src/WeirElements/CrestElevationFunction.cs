/*
 * Recasts the V-notch discharge equation as a function of crest elevation, so a root finder can
 * find the crest that passes a given discharge.
 * SharpCrestedVNotchWeirElement.CalculateCrestElevation wraps it in a ZeroBracket and solves it
 * with RootFindBrent when the direct estimate sits below tailwater.
 */
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.WeirElements
{
    public class CrestElevationFunction : IOneDimensionalFunction
    {
        SharpCrestedVNotchWeirElement m_WeirElement;

        double m_Discharge;
        double m_vnotchWeirCoefficient;
        double m_HeadwaterElevation;
        double m_TailwaterElevation;
        double m_NotchAngle;

        public CrestElevationFunction( double discharge, double vnotchWeirCoefficient, double headwaterElevation,
                                          double tailwaterElevation, double notchAngle )
        {
            m_WeirElement = new SharpCrestedVNotchWeirElement();

            m_Discharge = discharge;
            m_vnotchWeirCoefficient = vnotchWeirCoefficient;
            m_HeadwaterElevation = headwaterElevation;
            m_TailwaterElevation = tailwaterElevation;
            m_NotchAngle = notchAngle;
        }

        /// <summary>
        /// Zero exactly when the trial crest passes m_Discharge. CalculateDischarge throws once the
        /// trial crest reaches m_HeadwaterElevation, so any bracket must stay below headwater.
        /// </summary>
        public double FGivenX( double crestElevation )
        {
            return ( m_WeirElement.CalculateDischarge( m_vnotchWeirCoefficient, m_HeadwaterElevation, crestElevation,
                                                       m_TailwaterElevation, m_NotchAngle ) - m_Discharge );
        }
    }
}
