/*
 * Gives V-notch discharge at a trial headwater elevation minus the target discharge.
 * SharpCrestedVNotchWeirElement.CalculateHeadwaterElevation solves it with RootFindBrent when
 * tailwater stands above the crest. There the tailwater factor lowers discharge, so the free-flow
 * headwater alone is too low.
 */
using Syrofen.Support.NumericalMethods.RootFinding;


namespace Syrofen.Hydraulics.WeirElements
{
    public class VNotchHeadwaterElevationFunction : IOneDimensionalFunction
    {
        SharpCrestedVNotchWeirElement m_WeirElement;

        double m_Discharge;
        double m_vnotchWeirCoefficient;
        double m_CrestElevation;
        double m_TailwaterElevation;
        double m_NotchAngle;

        public VNotchHeadwaterElevationFunction( double discharge, double vnotchWeirCoefficient, double crestElevation,
                                          double tailwaterElevation, double notchAngle )
        {
            m_WeirElement = new SharpCrestedVNotchWeirElement();
            m_Discharge = discharge;
            m_vnotchWeirCoefficient = vnotchWeirCoefficient;
            m_CrestElevation = crestElevation;
            m_TailwaterElevation = tailwaterElevation;
            m_NotchAngle = notchAngle;
        }

        /// <summary>
        /// CalculateDischarge throws unless the trial headwater is above both the crest and the
        /// tailwater.
        /// </summary>
        public double FGivenX( double headwaterElevation )
        {
            return (m_WeirElement.CalculateDischarge( m_vnotchWeirCoefficient, headwaterElevation, m_CrestElevation, 
                                                      m_TailwaterElevation, m_NotchAngle ) - m_Discharge);
        }
    }
}
