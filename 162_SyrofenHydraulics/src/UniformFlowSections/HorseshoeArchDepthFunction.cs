/*
 * Computes the normal-depth residual for a horseshoe arch of a given rise. FGivenX stores the
 * trial depth in m_Depth before it reads the hydraulic radius and FlowArea. Those values are
 * therefore only current once FGivenX has run for that depth. Each geometric value is computed
 * again from the rise and depth by a HorseshoeArchSection.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{

	/// <summary>
	/// HorseshoeArchDepthFunction.
	/// </summary>
	public class HorseshoeArchDepthFunction : NormalDepthFunction
	{
		private double m_Rise;
        private HorseshoeArchSection m_HorseshoeArchSection;

		public HorseshoeArchDepthFunction(double rise, IFrictionMethod frictionMethod,
            double discharge, double frictionSlope, double roughness, double kinematicViscosity)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
			this.m_Rise = rise;
            m_HorseshoeArchSection = new HorseshoeArchSection();
		}

		
		override public  double FGivenX(double x)
		{
			if (x <= 0.0)
			{
				// A trial depth that is not positive counts as no flow, so the function returns
				// minus the target discharge.
				return -1 * m_Discharge;
			}

			m_Depth = x;
			// Math.Abs removes the sign of the velocity. For example, velocity -2 with area 3
			// counts as 6 before the discharge is subtracted.
			return Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) * FlowArea) - m_Discharge;
		}
		override protected double FlowArea
		{
			get
			{
			    return m_HorseshoeArchSection.CalculateFlowArea(m_Rise, m_Depth);
			}
		}

		override protected double WettedPerimeter
		{
			get
			{
			    return m_HorseshoeArchSection.CalculateWettedPerimeter(m_Rise, m_Depth);
			}
		}
	}
}
