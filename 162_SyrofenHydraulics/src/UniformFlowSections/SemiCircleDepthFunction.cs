/*
 * Computes the normal-depth residual for a semicircle of given radius. FGivenX stores the trial
 * depth, and the static SemiCircleSection methods turn the radius and that depth into area and
 * wetted perimeter.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{

	/// <summary>
	/// SemiCircleDepthFunction.
	/// </summary>
	public class SemiCircleDepthFunction : NormalDepthFunction
	{
		private double m_Radius;

		public SemiCircleDepthFunction(double radius, IFrictionMethod frictionMethod,
            double discharge, double frictionSlope, double roughness, double kinematicViscosity)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
			m_Radius = radius;
		}

		
		override public  double FGivenX(double x)
		{
			// Any depth of zero or below counts as no flow, so the result is minus the discharge.
			if (x <= 0.0)
				return -1 * m_Discharge;

			m_Depth = x;
			return Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) * FlowArea) - m_Discharge;
		}
		override protected double FlowArea
		{
			get
			{
                return SemiCircleSection.CalculateFlowArea(m_Radius, m_Depth);
			}
		}
		override protected double WettedPerimeter
		{
			get
			{
				return SemiCircleSection.CalculateWettedPerimeter(m_Radius, m_Depth);
			}
		}
	}
}
