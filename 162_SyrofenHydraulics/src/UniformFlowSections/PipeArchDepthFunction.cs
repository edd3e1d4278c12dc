/*
 * Computes the normal-depth residual for a pipe arch described by rise, span, full flow area and
 * bottom, corner and top radii. FGivenX stores the trial depth, then uses the base HydraulicRadius
 * and FlowArea to form the absolute velocity times area minus the target discharge. Both geometric
 * properties get their values from a single combined area and perimeter calculation on the
 * section.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{

	/// <summary>
	/// PipeArchDepthFunction.
	/// </summary>
	public class PipeArchDepthFunction :NormalDepthFunction
	{
		private PipeArchSection m_PipeArchSection;

		public PipeArchDepthFunction(double riseInInches, double  spanInInches, double flowAreaSqFeet, double bottomDistanceInFeet, double bottomRadiusInFeet,
										double cornerRadiusInFeet, double topRadiusInFeet, IFrictionMethod frictionMethod, double discharge, double frictionSlope, double roughness, double kinematicViscosity)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
            // The section constructor receives span before rise, the reverse of this constructor's
            // own parameter order. Roughness is also copied onto the section.
            m_PipeArchSection = new PipeArchSection(spanInInches, riseInInches, flowAreaSqFeet, bottomDistanceInFeet, bottomRadiusInFeet, cornerRadiusInFeet, topRadiusInFeet);
            m_PipeArchSection.Roughness = roughness;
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
				double  wp, flowArea, topW;				
				// One call yields wetted perimeter, flow area and top width. This property keeps
				// only the area, so reading both properties repeats the calculation for the same
				// depth.
				m_PipeArchSection.CalculateAREAAndWPGivenDepth( m_Depth, out wp, out flowArea, out topW);
				return flowArea;
			}
		}

		override protected double WettedPerimeter
		{
			get
			{
				double  flowArea, wp, topW;				
				m_PipeArchSection.CalculateAREAAndWPGivenDepth( m_Depth, out wp, out flowArea, out topW);
				return wp;
			}
		}
	
	}
}
