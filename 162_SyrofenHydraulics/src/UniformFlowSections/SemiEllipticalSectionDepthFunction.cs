/*
 * Computes the normal-depth residual for a semi-elliptical section of given rise. FGivenX stores
 * the trial depth and returns the absolute velocity times area minus the target discharge. The
 * area, wetted perimeter and top width properties read that depth and pass it with the rise to a
 * SemiEllipticalSection.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{

	/// <summary>
	/// SemiEllipticalSectionDepthFunction.
	/// </summary>
	public class SemiEllipticalSectionDepthFunction : NormalDepthFunction
	{
		private double m_Rise;

        /// <summary>
        /// Typed as the interface, but the constructor always assigns a SemiEllipticalSection, so
        /// the casts below succeed.
        /// </summary>
        private IUniformFlowSection m_UniformFlowSection;

		public SemiEllipticalSectionDepthFunction(IFrictionMethod frictionMethod, double discharge, double frictionSlope, double roughness, double kinematicViscosity, double rise)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
            m_UniformFlowSection = new SemiEllipticalSection();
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
				return ((SemiEllipticalSection)m_UniformFlowSection).CalculateFlowArea( m_Rise, m_Depth );
			}
		}
		override protected double WettedPerimeter
		{
			get
			{
				return ((SemiEllipticalSection)m_UniformFlowSection).CalculateWettedPerimeter( m_Rise, m_Depth );
			}
		}
		/// <summary>
		/// This property is not used by FGivenX. It gives the top width for the depth stored by the
		/// last FGivenX call.
		/// </summary>
		protected double TopWidth
		{
			get
			{
				return ((SemiEllipticalSection)m_UniformFlowSection).CalculateTopWidth( m_Rise, m_Depth );
			}
		}
	}
}
