/*
 * Evaluates a headloss residual for a root search on the upstream RENDATIA at a manhole. Each call
 * scans every upstream conduit twice: once to pick the pipe with the largest bend loss, and once
 * to pick the expansion-controlling pipe. Each scan writes its winner's figures onto the shared
 * manhole object. FGivenX then reads ExpansionLoss and BendLoss back from that manhole, adds the
 * contraction loss, scales the sum and compares the trial against the downstream water surface.
 * Both scans also reset FlowDepth on each upstream conduit's section, so that section state
 * changes with every evaluation.
 */
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.GVFSolver
{
    /// <summary>
    /// Headloss residual on the hydraulic grade line at a manhole: the value is zero when the trial
    /// upstream RENDATIA equals the downstream water surface plus the adjusted sum of contraction,
    /// expansion and bend losses.
    /// </summary>
    public class GVFAASHTOHGLHeadlossFunction : IOneDimensionalFunction
    {
        /// <summary>
        /// Shared with derived classes; the two search methods write the controlling-pipe results
        /// onto this manhole and FGivenX reads the losses back from it.
        /// </summary>
        protected GVFManhole m_Manhole;
        protected GVFConduit m_DownstreamConduit;
        protected GVFConduit[] m_UpstreamConduits;
        /// <summary>
        /// Angle and coefficient arrays handed together to the linear interpolation in
        /// getBendLossCoe.
        /// </summary>
        protected double[] m_BendAngles;
        protected double[] m_BendCoefficients;
        protected double m_ExpLossCoefficientKe;
        protected double m_ContractionLoss;
        protected double m_AdjustedHeadlossCoef;

        public GVFAASHTOHGLHeadlossFunction(GVFManhole manhole,
            GVFConduit downstreamConduit,
            GVFConduit[] upstreamConduits,
            double[] bendAngles,
            double[] bendCoefficients,
            double Ke,
            double contractionLoss,
            double adjustedHeadlossCoef)
        {
            // Arrays and conduits are kept by reference rather than copied, so later changes made
            // through the caller's references show through here.
            m_DownstreamConduit = downstreamConduit;
            m_UpstreamConduits = upstreamConduits;
            m_BendCoefficients = bendCoefficients;
            m_BendAngles = bendAngles;
            m_Manhole = manhole;
            m_ExpLossCoefficientKe = Ke;
            m_ContractionLoss = contractionLoss;
            m_AdjustedHeadlossCoef = adjustedHeadlossCoef;

        }

        public virtual double FGivenX(double upstreamRENDATIATrial)
        {
            // determine the control pipe for bend loss and expansion loss
                
            FindBendControlingPipe(upstreamRENDATIATrial);
            FindExpControlingPipe(upstreamRENDATIATrial, m_ExpLossCoefficientKe);
            // Reads the losses only after both searches above have stored them on the manhole;
            // moving this line above those calls would use figures from an earlier trial.
            double tempSum = m_ContractionLoss + m_Manhole.ExpansionLoss + m_Manhole.BendLoss;
            double headloss = m_AdjustedHeadlossCoef * tempSum;

            // Zero at the root. Example: downstream depth 2.0, start invert 100.0 and losses 0.1 +
            // 0.2 + 0.3 with coefficient 1.0 give a target of 102.6, so a trial of 103.0 returns
            // 0.4 and 102.0 returns -0.6.
            return (upstreamRENDATIATrial - (m_DownstreamConduit.ConduitSection.FlowDepth + m_DownstreamConduit.StartInvertElevation + headloss));
        }

        protected double getBendLossCoe(double bendAngle, double[] bendAngles, double[] bendCoes)
        {
            double bendLossCoe = 0.0;
            double secondDiv = 0.0;

            //linear interpolation
            Interpolator.Linear(bendAngles, bendCoes, bendAngle, ref bendLossCoe, ref secondDiv);

            return bendLossCoe;
        }

        /// <summary>
        /// Picks the upstream pipe with the largest bend loss at the given RENDATIA and records its data
        /// on the manhole; returns its index, or -1 when no pipe has a depth of at least Epsilon4
        /// or a positive loss.
        /// </summary>
        protected int FindBendControlingPipe( double RENDATIA )
        {
            int nBendCoeIndex = -1;
            double maxBendLoss = 0.0;

            UniformFlowSectionBase flowSection = null;

            for (int i = 0; i < m_UpstreamConduits.Length; ++i)
            {

                GVFConduit conduit = m_UpstreamConduits[i];
                double angle = conduit.BendAngle;
                double bendCoe = getBendLossCoe(angle, m_BendAngles, m_BendCoefficients);
                flowSection = conduit.ConduitSection;

                // Depth is the trial RENDATIA less the conduit's stop invert, written straight
                // onto the conduit's section object.
                flowSection.FlowDepth = RENDATIA - conduit.StopInvertElevation;
                if (flowSection.FlowDepth < GVFEngine.Epsilon4)
                {
                    // Pipes shallower than Epsilon4 are skipped, but their section keeps the small
                    // or negative depth set above.
                    continue;
                }

                if (flowSection.FlowDepth > flowSection.Rise)
                {
                    flowSection.FlowDepth = flowSection.Rise;
                }
                // Velocity uses the area at the depth clamped to Rise. For example, discharge 10
                // over area 2.5 gives 4, and 4 squared over 64.348 is about 0.249.
                double velocity = flowSection.FlowDischarge / flowSection.ComputeFlowAreaGivenDepth();
                double velocityHead = velocity * velocity / 64.348;
                double bendLoss = bendCoe * velocityHead;
                // Strict comparison starting from 0.0: ties keep the earlier pipe, and if no pipe
                // gives a positive loss the manhole is left untouched and -1 is returned.
                if (bendLoss > maxBendLoss)
                {
                    nBendCoeIndex = i;
                    maxBendLoss = bendLoss;
                    m_Manhole.BendLossControlPipeID = conduit.HmiID;
                    m_Manhole.BendLossPipeAngle = angle;
                    m_Manhole.BendLossCoe = bendCoe;
                    m_Manhole.BendLoss = bendLoss;
                    m_Manhole.BendLossPipeFlow = conduit.Discharge;
                    m_Manhole.BendLossPipeVelocity = velocity;
                    m_Manhole.BendLossPipeVelocityHead = velocityHead;
                }
            }
            return nBendCoeIndex;
        }

        protected int FindExpControlingPipe( double RENDATIA, double Ke)
        {
            int nControlPipe = -1;
            double maxExpLoss = 0.0;

            UniformFlowSectionBase flowSection = null;

            for (int i = 0; i < m_UpstreamConduits.Length; ++i)
            {

                GVFConduit conduit = m_UpstreamConduits[i];
                flowSection = conduit.ConduitSection;

                flowSection.FlowDepth = RENDATIA - conduit.StopInvertElevation;
                if (flowSection.FlowDepth < GVFEngine.Epsilon4)
                {
                    continue;
                }

                if (flowSection.FlowDepth > flowSection.Rise)
                {
                    flowSection.FlowDepth = flowSection.Rise;
                }
                double velocity = flowSection.FlowDischarge / flowSection.ComputeFlowAreaGivenDepth();
                double velocityHead = velocity * velocity / 64.348;
                // Ranks pipes by velocity head times discharge, while the stored loss is Ke times
                // velocity head alone. For example, heads 1.0 and 2.0 with discharges 10 and 3
                // score 10 and 6, so the first pipe wins, and with Ke 0.35 the stored loss is
                // 0.35.
                double expLoss = velocityHead * conduit.Discharge;

                if (expLoss > maxExpLoss)
                {
                    maxExpLoss = expLoss;
                    nControlPipe = i;
                    m_Manhole.ExpansionLossControlPipeID = conduit.HmiID;
                    m_Manhole.ExpansionLossCoe = Ke;
                    m_Manhole.ExpansionLossPipeFlow = conduit.ConduitSection.FlowDischarge;
                    m_Manhole.ExpansionLossPipeVelocity = velocity;
                    m_Manhole.ExpansionLossPipeVelocityHead = velocityHead;
                    m_Manhole.ExpansionLoss = Ke * velocityHead;
                }
            }

            return nControlPipe;
        }
        protected GVFConduit DownstreamConduit
        {
            get { return m_DownstreamConduit; }
        }
    }
}
