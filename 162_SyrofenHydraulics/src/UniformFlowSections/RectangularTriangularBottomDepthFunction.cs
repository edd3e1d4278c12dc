/*
 * Computes the normal-depth residual for a rectangle with a triangular bottom, defined by rise,
 * span and triangle height. FGivenX stores the trial depth in m_Depth, and the base hydraulic
 * radius and FlowArea are read after that assignment. The returned difference is negative while
 * the depth carries too little flow.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{

	/// <summary>
	/// RectangularTriangularBottomDepthFunction.
	/// </summary>
public class RectangularTriangularBottomDepthFunction : NormalDepthFunction
	{
		private double m_TriangleHeight;
		private double m_Span;
		private double m_Rise;
        private RectangularTriangularBottomSection aRectangularTriangularBottomSection;
		public RectangularTriangularBottomDepthFunction(double rise, double span,
            double triangleHeight, IFrictionMethod frictionMethod,
            double discharge, double frictionSlope, double roughness, double kinematicViscosity)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
			m_TriangleHeight = triangleHeight;
			m_Span = span;
			m_Rise = rise;
            // The section receives rise, span and triangle height both here and on every call,
            // where the depth comes last.
            aRectangularTriangularBottomSection = new RectangularTriangularBottomSection(rise, span, triangleHeight);
		}

		override public  double FGivenX(double x)
		{
			if (x <= 0.0)
				return -1 * m_Discharge;

			m_Depth = x;
			// A discharge of 8 with velocity 4 and area 2.5 gives 10 - 8 = 2, so the trial depth
			// is too deep.
			return Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) * FlowArea) - m_Discharge;
		}
		override protected double FlowArea
		{
			get
			{
                return aRectangularTriangularBottomSection.CalculateFlowArea( m_Rise, m_Span, m_TriangleHeight, m_Depth );
			}
		}
		override protected double WettedPerimeter
		{
			get
			{
                return aRectangularTriangularBottomSection.CalculateWettedPerimeter( m_Rise, m_Span, m_TriangleHeight, m_Depth );
			}
		}
	}
}
