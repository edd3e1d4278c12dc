/*
 * Computes the normal-depth residual for a caller-supplied table-based section, taking the rise as
 * the last constructor argument. FGivenX sets m_Depth, and the area, wetted perimeter and top
 * width properties all read that depth. They pass it with the rise to the shared section.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{

	/// <summary>
	/// SWMMTableBasedNormalDepthFunction.
	/// </summary>
	public class SWMMTableBasedNormalDepthFunction:NormalDepthFunction
	{
	    private double m_Rise;
        SWMMTableBasedSectionBase m_Section;

        public SWMMTableBasedNormalDepthFunction(SWMMTableBasedSectionBase section, IFrictionMethod frictionMethod,
            double discharge, double frictionSlope, double roughness, double kinematicViscosity, double rise)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
			m_Section = section;
            m_Rise = rise;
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
				return m_Section.CalculateFlowArea( m_Rise, m_Depth );
			}
		}
		override protected double WettedPerimeter
		{
			get
			{
				return m_Section.CalculateWettedPerimeter( m_Rise, m_Depth );
			}
		}
		/// <summary>
		/// This property is not part of the residual. It reports the top width at the depth left by
		/// the last FGivenX call.
		/// </summary>
		protected double TopWidth
		{
			get
			{
                return m_Section.CalculateTopWidth(m_Rise, m_Depth);
			}
		}
	}
}
