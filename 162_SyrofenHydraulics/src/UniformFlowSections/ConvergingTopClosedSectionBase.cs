/*
 * Finds the second, upper normal depth of a closed section for discharges that lie between its
 * full-flow discharge and its maximum discharge. ComputeNormalDepthConjGivenDischarge accepts only
 * discharges inside that band, with a margin of 0.003 at each side, and passes the stored section
 * fields to CalculateConjugateDepth. That method runs Brent's root finder on a bracket reaching
 * from the depth of maximum discharge up to the rise. The normal-depth function comes from
 * InitiateNormalDepthFunction, which subclasses supply.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    public abstract class ConvergingTopClosedSectionBase : ClosedSection, IConvergingTopClosedSection
    {
        #region Static Functions
        #endregion

        #region Static Properties
        #endregion

        #region Member Functions
        public virtual double ComputeNormalDepthConjGivenDischarge()
        {
            double maxDischarge = ComputeMaxDischarge();
            double fullDischarge = ComputeFullDischarge();

            // With a maximum of 100 and a full discharge of 95, only discharges from 95.003 to
            // 99.997 pass. Zero, negative and out-of-band discharges return NaN instead of
            // throwing.
            if (m_FlowDischarge <= 0.0)
                return Double.NaN;
            if (m_FlowDischarge > maxDischarge - .003)
                return Double.NaN;
            if (m_FlowDischarge < fullDischarge + .003)
                return Double.NaN;

            return CalculateConjugateDepth(m_Roughness, m_ChannelSlope, m_Rise, m_FlowDischarge, m_KinematicViscosity, m_FrictionMethod);
        }
        
        
        public virtual double CalculateConjugateDepth(double roughness, double frictionSlope, double rise,  double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            if (rise <= 0)
            {
                throw new Exception("Rise must be greater than zero.");
            }
                // Brent's method with a depth tolerance of 0.001. It needs the bracket to span a
                // sign change of the normal-depth function.
                RootFindBrent rootFinder = RootFindBrent.Instance;
            return rootFinder.Solve(BracketConjugateDepth(roughness, frictionSlope, rise, discharge, kinematicViscosity, frictionMethod), 0.001);
        }

        public virtual double ComputeMaxDischargeDepthFactor()
        {
            double maxDischargeDepth = ComputeMaxDischargeDepth();
            // Without a depth of maximum discharge, the factor 0.9999 narrows the bracket to the
            // top sliver of the section: a rise of 5 gives 4.9995 to 5.
            if (Double.IsNaN(maxDischargeDepth))
                return 0.9999;

            return maxDischargeDepth / Rise;
        }

        protected ZeroBracket BracketConjugateDepth(double roughness, double frictionSlope, double rise, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            double xMin;
            double xMax;

            ZeroBracket bracket = new ZeroBracket(InitiateNormalDepthFunction(roughness, frictionSlope, rise, discharge, kinematicViscosity, frictionMethod));

            // The lower bound sits at the depth of maximum discharge, so the root found is the one
            // above that depth rather than the lower normal depth.
            xMin = rise * ComputeMaxDischargeDepthFactor();
            xMax = rise;

            bracket.AssignMinMax(xMin, xMax);
            return bracket;
        }

        protected virtual NormalDepthFunction InitiateNormalDepthFunction(double roughness, double frictionSlope, double rise, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            return null;
        }
        #endregion
    }
}
