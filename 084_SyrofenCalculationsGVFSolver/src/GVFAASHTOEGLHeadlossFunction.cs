using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.GVFSolver
{
    /// <summary>
    /// Headloss residual on the energy grade line: the root finder searches for the upstream EGL at
    /// which this returns zero.
    /// </summary>
    public class GVFAASHTOEGLHeadlossFunction : GVFAASHTOHGLHeadlossFunction
    {
        /// <summary>
        /// Velocity heads from the previous call, seeded with small values so the first trial has a
        /// nonzero guess before any pipe has been evaluated.
        /// </summary>
        private double m_ExpansionLossPipeVelocityHead = 0.002;
        private double m_BendLossPipeVelocityHead = 0.001;
        public GVFAASHTOEGLHeadlossFunction(GVFManhole manhole,
                GVFConduit downstreamConduit, 
                GVFConduit[] upstreamConduits, 
                double[] bendAngles, 
                double[] bendCoefficients,
                double Ke, 
                double contractionLoss, 
                double adjustedHeadlossCoef)
            : base(manhole, downstreamConduit, upstreamConduits, 
                   bendAngles, bendCoefficients, Ke, contractionLoss, adjustedHeadlossCoef)
        {
        }

        /// <summary>
        /// The upstream velocity head depends on the RENDATIA, which depends on the EGL being solved
        /// for, so the larger head from the previous evaluation is used to turn the trial EGL into
        /// an RENDATIA.
        /// </summary>
        public override double FGivenX(double upstreamEGLTrial)
        {
            // determine the velocity head upstream ---- use the max one
            double upVelocityHead = m_ExpansionLossPipeVelocityHead;
            if (m_BendLossPipeVelocityHead > m_ExpansionLossPipeVelocityHead)
            {
                upVelocityHead = m_BendLossPipeVelocityHead;
            }
            double upRendatia = upstreamEGLTrial - upVelocityHead;

            // determine the control pipe for bend loss and expansion loss
            FindBendControlingPipe(upRendatia);
            FindExpControlingPipe(upRendatia, m_ExpLossCoefficientKe);
            // Keep this trial's heads for the next evaluation, so the lag shrinks as the root
            // finder converges.
            m_ExpansionLossPipeVelocityHead = m_Manhole.ExpansionLossPipeVelocityHead;
            m_BendLossPipeVelocityHead = m_Manhole.BendLossPipeVelocityHead;

            double tempSum = m_ContractionLoss + m_Manhole.ExpansionLoss + m_Manhole.BendLoss;
            double headloss = m_AdjustedHeadlossCoef * tempSum;

            // Residual = trial EGL minus (velocity head + downstream depth + downstream start
            // invert + headloss); for example 105.0 - (0.5 + 2.0 + 100.0 + 1.5) = 1.0.
            return (upstreamEGLTrial - (upVelocityHead + m_DownstreamConduit.ConduitSection.FlowDepth + m_DownstreamConduit.StartInvertElevation + headloss));
        }
    }
}
