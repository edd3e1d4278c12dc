/*
 * Computes the normal-depth residual for a rectangle with a rounded bottom, defined by rectangle
 * height, span and bottom radius. FGivenX stores the trial depth and returns the absolute velocity
 * times area minus the target discharge. Area and wetted perimeter are worked out by the section
 * from these dimensions and the stored depth.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{

	/// <summary>
	/// RectangularRoundBottomDepthFunction.
	/// </summary>
	public class RectangularRoundBottomDepthFunction : NormalDepthFunction
	{
		private double m_RectangleHeight;
        private double m_Span;
        private double m_BottomRadius;
	    private RectangularRoundBottomSection m_Section;

		public RectangularRoundBottomDepthFunction(double rectangleHeight, double span, double bottomRadius,
            IFrictionMethod frictionMethod, double discharge, double frictionSlope, double roughness, double kinematicViscosity)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
			m_RectangleHeight = rectangleHeight;
			m_Span = span;
			m_BottomRadius = bottomRadius;
		    // The section is built with the dimensions, yet each calculation passes them in again
		    // with the depth last.
		    m_Section = new RectangularRoundBottomSection(rectangleHeight,span,bottomRadius);
		}

		override public  double FGivenX(double x)
		{
			// Depths at or below zero are treated as carrying no flow, so the result is minus the
			// discharge.
			if (x <= 0.0)
				return -1 * m_Discharge;

			m_Depth = x;
			return Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) * FlowArea) - m_Discharge;
		}
		override protected double FlowArea
		{
			get
			{
			    return m_Section.CalculateFlowArea(m_RectangleHeight, m_Span, m_BottomRadius, m_Depth);
			}
		}
		override protected double WettedPerimeter
		{
			get
			{
			    return m_Section.CalculateWettedPerimeter(m_RectangleHeight, m_Span, m_BottomRadius, m_Depth);
			}
		}
	}
}
