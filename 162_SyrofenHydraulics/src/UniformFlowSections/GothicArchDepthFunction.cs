/*
 * Computes the normal-depth residual for a gothic arch of a given rise. FGivenX records the trial
 * depth, then returns the absolute value of velocity times flow area minus the target discharge.
 * Area and wetted perimeter come from a GothicArchSection, which receives the rise and that stored
 * depth on every call.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{

	/// <summary>
	/// GothicArchDepthFunction.
	/// </summary>
	public class GothicArchDepthFunction : NormalDepthFunction
	{
		private double m_Rise;
        private GothicArchSection m_GothicArchSection;

		public GothicArchDepthFunction(double rise, IFrictionMethod frictionMethod,
            double discharge, double frictionSlope, double roughness, double kinematicViscosity)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
			this.m_Rise = rise;
		    m_GothicArchSection = new GothicArchSection();
		}

    	override public double FGivenX(double x)
		{
			if (x <= 0.0)
				return -1 * m_Discharge;

			m_Depth = x;
			// With velocity 2 and area 3 against a discharge of 10, the result is 6 - 10 = -4, so
			// the trial depth is too shallow. The root is the depth where the result reaches zero.
			return Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) * FlowArea) - m_Discharge;
		}
		override protected double FlowArea
		{
			get
			{
				return m_GothicArchSection.CalculateFlowArea( m_Rise, m_Depth );
			}
		}
		override protected double WettedPerimeter
		{
			get
			{
				return m_GothicArchSection.CalculateWettedPerimeter( m_Rise, m_Depth );
			}
		}
	}
}
