/*
 * Computes the normal-depth residual for a rectangle with rounded corners, given span and corner
 * radius. No section object is held. Area and wetted perimeter come from static methods on
 * RoundCorneredRectangleSection, which receive the depth stored by FGivenX.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{

	/// <summary>
	/// RoundCorneredRectangleDepthFunction.
	/// </summary>

	public class RoundCorneredRectangleDepthFunction : NormalDepthFunction
	{
		private double m_CornerRadius;
		private double m_Span;

		public RoundCorneredRectangleDepthFunction(double span, double cornerRadius,
            IFrictionMethod frictionMethod, double discharge, double frictionSlope, double roughness, double kinematicViscosity)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
			m_CornerRadius = cornerRadius;
			m_Span = span;
		}

		override public  double FGivenX(double x)
		{
			// A trial depth that is not positive returns minus the target discharge, just as if it
			// carried no flow.
			if (x <= 0.0)
				return -1 * m_Discharge;

			m_Depth = x;
			return Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) * FlowArea) - m_Discharge;
		}
		override protected double FlowArea
		{
			get
			{
			    return RoundCorneredRectangleSection.CalculateFlowArea(m_Depth, m_Span, m_CornerRadius);
			}
		}
		override protected double WettedPerimeter
		{
			get
			{
			    return RoundCorneredRectangleSection.CalculateWettedPerimeter(m_Depth, m_Span, m_CornerRadius);
			}
		}
	}
}
