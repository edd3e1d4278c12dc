/*
 * Base class for closed sections whose discharge peaks at a depth below the crown. For a given
 * discharge, it finds either the normal depth below that peak or the conjugate depth above it.
 * Both searches build a bracket around the max-discharge depth and solve it by bisection. The
 * function being solved comes from InitiateNormalDepthFunction, which subclasses must override.
 * Roughness, slope, rise, discharge, viscosity and friction method are kept in shared fields.
 * CalculateDepthAtMaxDischarge fills these fields before it calls the parameterless
 * ComputeMaxDischargeDepth.
 */
using Syrofen.Support.NumericalMethods.RootFinding;
using System;

namespace Syrofen.Hydraulics.UniformFlowSections
{
	public abstract class SWMMConvergingTopClosedSection : SWMMSection, IConvergingTopClosedSection
	{
		public SWMMConvergingTopClosedSection()
		{

		}

		public virtual double ComputeMaxDischargeDepthFactor()
		{
			double maxDischargeDepth = ComputeMaxDischargeDepth();
			if (Double.IsNaN(maxDischargeDepth))
			{
				// If the max-discharge depth cannot be computed (NaN), the depth is treated as
				// just below the crown. Otherwise the factor is a fraction of the rise: a depth of
				// 0.94 with a rise of 2.0 gives 0.47.
				return 0.9999;
			}
			else
			{
				return (maxDischargeDepth / Rise);
			}
		}

		public virtual double CalculateDepthAtMaxDischarge(double roughness, double kinematicViscosity, double frictionSlope, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double rise)
		{
			// A zero or negative slope returns 0 immediately and leaves the stored fields
			// unchanged.
			if (frictionSlope <= 0)
			{
				return 0;
			}

			m_Roughness = roughness;
			m_KinematicViscosity = kinematicViscosity;
			m_FrictionSlope = frictionSlope;
			m_FrictionMethod = frictionMethod;
			m_Rise = rise;

			return ComputeMaxDischargeDepth();
		}

		public virtual double ComputeNormalDepthConjGivenDischarge()
		{
			double maxDischarge = ComputeMaxDischarge();
			double fullDischarge = ComputeFullDischarge();

			// The discharge must lie strictly inside the range from full discharge to max
			// discharge, with a margin of 0.003 at each end. For example, full 10.0 and max 10.8
			// accept only discharges above 10.003 and at or below 10.797. Anything else returns
			// NaN without searching.
			if (m_FlowDischarge <= 0 || m_FlowDischarge > (maxDischarge - 0.003) || m_FlowDischarge < (fullDischarge + 0.003))
			{
				return Double.NaN;
			}

			return CalculateConjugateDepth(m_Roughness, m_ChannelSlope, m_Rise, m_FlowDischarge, m_KinematicViscosity,
				m_FrictionMethod);
		}

		public double CalculateConjugateDepth(double roughness, double frictionSlope, double rise, 
			double discharge, double kinematicViscosity, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod)
		{
			if (rise <= 0.0)
			{
				throw (new Exception("Rise must be greater than zero."));
			}

			RootFindBisect rootFind = new RootFindBisect();

			// Bisection runs over the bracket to a tolerance of 0.001.
			return rootFind.Solve(
				BracketConjugateDepth(
				rise, frictionSlope, discharge, roughness, frictionMethod, kinematicViscosity), 0.001);
		}

		protected virtual ZeroBracket BracketConjugateDepth(double rise, double frictionSlope, double discharge, 
			double roughness, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double kinematicViscosity)
		{
			double endpoint0;
			double endpoint1 = rise;

			NormalDepthFunction normalDepthFun = InitiateNormalDepthFunction(roughness, frictionSlope, rise, 
				discharge, kinematicViscosity, frictionMethod);
			ZeroBracket bracket = new ZeroBracket(normalDepthFun);

			// The lower end sits just above the max-discharge depth and the upper end at the
			// crown. With rise 2.0 and factor 0.94, the bracket is 1.88188 to 2.0.
			endpoint0 = 1.001 * ComputeMaxDischargeDepthFactor() * rise;
			bracket.AssignMinMax(endpoint0, endpoint1);
			return bracket;
		}

		protected virtual ZeroBracket BracketDepth(double roughness, double frictionSlope, double rise, 
			double discharge, double kinematicViscosity, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod)
		{
			double endpoint0;
			double endpoint1;

			NormalDepthFunction normalDepthFun = InitiateNormalDepthFunction(roughness, frictionSlope, rise, 
				discharge, kinematicViscosity, frictionMethod);
			ZeroBracket bracket = new ZeroBracket(normalDepthFun);

			endpoint0 = 1E-3;

			// The normal-depth bracket stops just below the max-discharge depth. With rise 2.0 and
			// factor 0.94, it runs from 0.001 to 1.87812, so it never overlaps the conjugate
			// bracket.
			endpoint1 = 0.999 * ComputeMaxDischargeDepthFactor() * rise;
			bracket.AssignMinMax(endpoint0, endpoint1);
			return bracket;
		}

		protected virtual NormalDepthFunction InitiateNormalDepthFunction(double roughness, double frictionSlope, double rise, 
			double discharge, double kinematicViscosity, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod)
		{
			// If a subclass does not override this method, both bracket methods throw.
			throw new NotImplementedException("must override InitiateNormalDepthFunction()");
		}

	}
}
