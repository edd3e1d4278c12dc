/*
 * Adapts the on-grade grate efficiency chain into a function of grate length, so a root finder can
 * solve for the length that reaches a target efficiency. Each evaluation runs active length, side
 * flow ratio, splash-over velocity, frontal flow ratio and efficiency on a private
 * GrateInletOnGradeBase. It returns the target minus the achieved efficiency.
 */
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.InletElements
{
    public class GrateInletOnGradeLengthFunction : IOneDimensionalFunction
    {
        private GrateInletOnGradeBase m_GrateInletOnGrade;
        private double m_Efficiency;
        private double m_Clogging;
        private double m_GrateFlowRatio;
        private double m_RoadCrossSlope;
        private double m_GutterCrossSlope;
        private double m_Velocity;
        private GrateType m_GrateType;
        private GrateFlowOption m_GrateFlowOption;
        private double m_GrateWidth;
        private double m_GutterWidth;
        private bool m_NeglectGutterCrossSlopeForSideFlow;

        public GrateInletOnGradeLengthFunction(bool neglectGutterCrossSlopeForSideFlow, double efficiency, double clogging, double grateFlowRatio, double roadCrossSlope, double gutterCrossSlope, double velocity, GrateType grateType, GrateFlowOption grateFlowOption, double grateWidth, double gutterWidth)
        {
            // Targets above 0.9999 are capped, so a requested efficiency of 1 is solved as 0.9999.
            if (efficiency > 0.9999)
            {
                m_Efficiency = 0.9999;
            }
            else
            {
                m_Efficiency = efficiency;
            }
            m_Clogging = clogging;
            m_GrateFlowRatio = grateFlowRatio;
            m_RoadCrossSlope = roadCrossSlope;
            m_GutterCrossSlope = gutterCrossSlope;
            m_Velocity = velocity;
            m_GrateType = grateType;
            m_GrateFlowOption = grateFlowOption;
            m_GrateWidth = grateWidth;
            m_GutterWidth = gutterWidth;
            m_NeglectGutterCrossSlopeForSideFlow = neglectGutterCrossSlopeForSideFlow;
            m_GrateInletOnGrade = new GrateInletOnGradeBase();
        }

        #region IOneDimensionalFunction Members

        /// <summary>
        /// x is the trial grate length before clogging. Splash-over velocity depends on the active
        /// length, so it must be computed before the frontal flow ratio.
        /// </summary>
        public double FGivenX(double x)
        {
            double activeGrateLength = m_GrateInletOnGrade.CalculateActiveGrateLength(x, m_Clogging);

            double sideFlowRatio = m_GrateInletOnGrade.CalculateSideFlowRatio(m_NeglectGutterCrossSlopeForSideFlow, m_Velocity, m_RoadCrossSlope, m_GutterCrossSlope, activeGrateLength, m_GrateWidth, m_GutterWidth);
            double splashOverVelocity = m_GrateInletOnGrade.CalculateSplashOverVelocity(m_GrateType, activeGrateLength);

            double frontalFlowRatio = m_GrateInletOnGrade.CalculateFrontalFlowRatio(m_Velocity, splashOverVelocity);
            double efficiency = m_GrateInletOnGrade.CalculateEfficiency(frontalFlowRatio, sideFlowRatio, m_GrateFlowRatio, m_GrateFlowOption);
            // Zero when the trial length achieves the capped target efficiency.
            return m_Efficiency - efficiency;
        }
        #endregion

    }
}
