/*
 * Computes the normal-depth residual for a section shaped by a power function with a rise, a span
 * and an exponent n. FGivenX stores the trial depth, and the area, perimeter and top width
 * properties read it. They take their geometry from a PowerFunctionSection, which receives all
 * three shape values on every call.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{

	/// <summary>
	/// PowerFunctionDepthFunction.
	/// </summary>
	public class PowerFunctionDepthFunction : NormalDepthFunction
	{
		private double m_n;
		private double m_Rise;
		private double m_Span;

	    /// <summary>
	    /// Typed as the interface, but the constructor always assigns a PowerFunctionSection, so
	    /// the casts in the properties succeed.
	    /// </summary>
	    private IUniformFlowSection m_UniformFlowSection;

		public PowerFunctionDepthFunction(IFrictionMethod frictionMethod, double discharge, double frictionSlope, double roughness, double kinematicViscosity, double rise, double span, double n)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
            m_UniformFlowSection = new PowerFunctionSection(rise, span, n);
			m_Rise = rise;
			m_Span = span;
			// Rise, span and n are kept here as well as in the section because its calculation
			// methods take them as arguments rather than reading them back.
			m_n = n;
		}
		
		override public  double FGivenX(double x)
		{
			if (x <= 0.0)
				return -1 * m_Discharge;

			m_Depth = x;
			return Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) * FlowArea) - m_Discharge;
		}
		override protected double FlowArea
		{
			get
			{
                return ((PowerFunctionSection)m_UniformFlowSection).CalculateFlowArea(m_Depth, m_Rise, m_Span, m_n);
			}
		}
		override protected double WettedPerimeter
		{
			get
			{
                return ((PowerFunctionSection)m_UniformFlowSection).CalculateWettedPerimeter(m_Depth, m_Rise, m_Span, m_n);
			}
		}
		protected double TopWidth
		{
			get
			{
                return ((PowerFunctionSection)m_UniformFlowSection).CalculateTopWidth(m_Depth, m_Rise, m_Span, m_n);
			}
		}
	}
}
