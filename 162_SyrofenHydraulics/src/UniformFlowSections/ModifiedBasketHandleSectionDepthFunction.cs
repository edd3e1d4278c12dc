/*
 * Computes the normal-depth residual for a modified basket-handle section defined by rise and
 * span. FGivenX sets m_Depth, and the area, wetted perimeter and top width properties read it.
 * Those properties must therefore follow a call to FGivenX for the depth in question. The residual
 * is the absolute velocity times area minus the target discharge.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{

	/// <summary>
	/// ModifiedBasketHandleSectionDepthFunction.
	/// </summary>
	public class ModifiedBasketHandleSectionDepthFunction :NormalDepthFunction
	{
		private double m_Rise;
		private double m_Span;
        /// <summary>
        /// This field is typed as the interface, but the constructor always assigns a
        /// ModifiedBasketHandleSection, so the casts below hold.
        /// </summary>
        private IUniformFlowSection m_UniformFlowSection;

        public ModifiedBasketHandleSectionDepthFunction(IFrictionMethod frictionMethod, double discharge, double frictionSlope, double roughness, double kinematicViscosity, double rise, double span)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
		    m_UniformFlowSection = new ModifiedBasketHandleSection();
			m_Rise = rise;
			m_Span = span;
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
				return ((ModifiedBasketHandleSection)(m_UniformFlowSection)).CalculateFlowArea( m_Depth, m_Rise, m_Span );
			}
		}
		override protected double WettedPerimeter
		{
			get
			{
				return ((ModifiedBasketHandleSection)(m_UniformFlowSection)).CalculateWettedPerimeter( m_Depth, m_Rise, m_Span );
			}
		}
		/// <summary>
		/// This property is not an override and does not feed the residual. It gives the top width
		/// at the depth stored by the last FGivenX call.
		/// </summary>
		protected double TopWidth
		{
			get
			{
				return ((ModifiedBasketHandleSection)(m_UniformFlowSection)).CalculateTopWidth( m_Depth, m_Rise, m_Span );
			}
		}
	}
}
