/*
 * Computes the normal-depth residual for a table-based section that the caller supplies together
 * with a rise. FGivenX stores the trial depth and returns the absolute velocity times area minus
 * the target discharge. Area and wetted perimeter are taken from that section using the rise and
 * the stored depth.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{

	/// <summary>
	/// SWMMTableBasedDepthFunction.
	/// </summary>
	public class SWMMTableBasedDepthFunction : NormalDepthFunction
	{
	    private double m_Rise;
        SWMMTableBasedSectionBase m_Section;

        public SWMMTableBasedDepthFunction(SWMMTableBasedSectionBase section, double rise, IFrictionMethod frictionMethod,
            double discharge, double frictionSlope, double roughness, double kinematicViscosity)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
            m_Rise = rise;
			// The caller's section object is stored as given, so it is shared with whatever else
			// holds it.
			m_Section = section;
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
				return m_Section.CalculateFlowArea(m_Rise, m_Depth);
			}
		}
        override protected double WettedPerimeter
        {
            get
            {
                return m_Section.CalculateWettedPerimeter(m_Rise, m_Depth);
            }
        }
	}
}
