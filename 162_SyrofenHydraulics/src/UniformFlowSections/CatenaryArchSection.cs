/*
 * Describes a catenary arch conduit with closed-form geometry in rise and depth. The top width
 * narrows from 0.8·rise at the invert to zero at the crown, and the area and wetted perimeter are
 * built from that half-width. The static helpers feed ComputeMaxDischarge. Root-finding brackets
 * and the depth factor for maximum discharge come from the SWMMConvergingTopClosedSection base,
 * and the two factory overrides at the end supply its function objects.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    public class CatenaryArchSection : SWMMConvergingTopClosedSection
    {
        public CatenaryArchSection() { }

        #region Overrides of ClosedSection

        public override double ComputeTopWidthGivenDepth()
        {
            return CalculateTopWidth(Rise, FlowDepth);
        }

        #endregion

        /// <summary>
        /// A negative depth returns 0, and depths below 0.0001 are raised to 0.0001. The width is
        /// 2·sqrt((rise − depth)·rise / 6.25): rise 2.5 with depth near 0 gives about 2.0, and
        /// depth equal to the rise gives 0. Above the rise the radicand is negative and Math.Sqrt
        /// yields NaN.
        /// </summary>
        public static double CalculateTopWidth(double rise, double depth)
        {
            if (rise <= 0)
            {
                throw new Exception("Rise must be greater than zero.");
            }

            if (depth < 0)
            {
                return 0;
            }

            if (depth < 0.0001)
            {
                depth = 0.0001;
            }

            return 2 * Math.Sqrt((rise - depth) * rise / 6.25);
        }

        /// <summary>
        /// At the invert, halfWidth equals rise/2.5, so 12.5·halfWidth/rise is 5 and both
        /// parameters match; the result then reduces to 0.8·rise. At the crown halfWidth is 0 and
        /// the logarithm would be of 0, so maxFlowParameter2 is forced to 0.
        /// </summary>
        public static double CalculateWettedPerimeter(double rise, double depth)
        {
            if (rise <= 0)
            {
                throw new Exception("Rise must be greater than zero.");
            }

            if (depth <= 0)
            {
                return 0;
            }

            double halfWidth = 0.5 * CalculateTopWidth(rise, depth);
            double maxFlowParameter1 = 2.5 * Math.Sqrt(1.0 + Math.Pow(5.0, 2.0)) + 0.5 * Math.Log(5.0 + Math.Pow(5.0, 2.0));
            double maxFlowParameter2 = 6.25 * halfWidth / rise * Math.Sqrt(1 + Math.Pow(12.5 * halfWidth / rise, 2.0)) + 0.5 * Math.Log(12.5 * halfWidth / rise + Math.Pow(12.5 * halfWidth / rise, 2.0));
            if (halfWidth == 0)
            {
                maxFlowParameter2 = 0;
            }
            return 2.0 * (maxFlowParameter1 - maxFlowParameter2 + 0.4 * rise);
        }

        /// <summary>
        /// Near the invert halfWidth ≈ rise/2.5, so both terms vanish and the area tends to 0. The
        /// area grows as depth rises and halfWidth shrinks.
        /// </summary>
        public static double CalculateFlowArea(double rise, double depth)
        {
            if (rise <= 0)
            {
                throw new Exception("Rise must be greater than zero.");
            }

            if (depth <= 0)
            {
                return 0;
            }
            double halfWidth = 0.5 * CalculateTopWidth(rise, depth);
            double maxFlowParameter1 = rise / 2.5 * depth + (rise / 2.5 - halfWidth) * (rise - depth);
            double maxFlowParameter2 = 6.25 / (3.0 * rise) * Math.Pow(rise / 2.5, 3.0) - 6.25 / (3.0 * rise) * Math.Pow(halfWidth, 3.0);
            return 2.0 * (maxFlowParameter1 - maxFlowParameter2);
        }

        /// <summary>
        /// A non-positive slope returns 0 without solving; otherwise Brent runs to a tolerance of
        /// 0.001 over the inherited BracketDepth, and solver exceptions reach the caller.
        /// </summary>
        public double CalculateDepth(double roughness,
            double frictionSlope,
            double rise,
            double discharge,
            double kinematicViscosity,
            IFrictionMethod frictionMethod)
        {
            if (rise <= 0)
            {
                throw new Exception("Rise must be greater than zero.");
            }

            if (frictionSlope <= 0)
            {
                return 0;
            }

            RootFindBrent brentSolver = RootFindBrent.Instance;
            double depth = brentSolver.Solve(BracketDepth(roughness,
                                                          frictionSlope,
                                                          rise,
                                                          discharge,
                                                          kinematicViscosity,
                                                          frictionMethod), 0.001);

            return depth;
        }

        /// <summary>
        /// The depth of peak flow is ComputeMaxDischargeDepthFactor times the rise. The perimeter
        /// and area at that depth then go to CalculateMaxDischarge with the stored slope,
        /// roughness, viscosity and friction method.
        /// </summary>
        public override double ComputeMaxDischarge()
        {
            double maxFlowDepth = ComputeMaxDischargeDepthFactor() * m_Rise;
            double maxFlowPerimeter = CalculateWettedPerimeter(m_Rise, maxFlowDepth);
            double maxFlowFlowArea = CalculateFlowArea(m_Rise, maxFlowDepth);
            double maxFlowDischarge = CalculateMaxDischarge(maxFlowDepth, maxFlowFlowArea, maxFlowPerimeter, m_ChannelSlope, m_Roughness, m_KinematicViscosity, m_FrictionMethod);
            return maxFlowDischarge;
        }

        #region implementation for SWMM like conventions

        /// <summary>
        /// Built from the instance's stored roughness, viscosity, friction slope, friction method
        /// and rise, so those must be set before this is called.
        /// </summary>
        protected override MaxDischargeDepthFunction InitiateMaxDischargeDepthFunction()
        {
            var maxDepthFunction = new CatenaryArchMaxDischargeDepthFunction(m_Roughness, m_KinematicViscosity, m_FrictionSlope, m_FrictionMethod, m_Rise);
            return maxDepthFunction;
        }

        /// <summary>
        /// The argument order differs from this method's signature: rise first, then method,
        /// discharge, slope, roughness and viscosity.
        /// </summary>
        protected override NormalDepthFunction InitiateNormalDepthFunction(double roughness, double frictionSlope, double rise, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            return new CatenaryArchDepthFunction(rise,frictionMethod,  discharge, frictionSlope, roughness, kinematicViscosity);
        }

        #endregion
    }
}
