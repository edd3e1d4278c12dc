/*
 * Holds two geometry adapters for the base slope-given-velocity solver. Each reports the flow
 * area, wetted perimeter and top width at the base class's current trial depth. The modified
 * basket-handle adapter needs both rise and span. The semi-elliptical adapter needs only rise and
 * is marked obsolete with the error flag set, so any code that references it fails to compile. The
 * two section classes take their arguments in different orders: the modified basket-handle section
 * takes depth first, then rise and span, while the semi-elliptical section takes rise first, then
 * depth.
 */
using System;

namespace Syrofen.Hydraulics.UniformFlowSections
{
	public class ModifiedBasketHandleSectionSlopeGivenVelocityFunction : SlopeGivenVelocityFunctionBase
	{
		private double m_Rise;
		private double m_Span;
		/// <summary>
		/// Declared as the interface but cast to the concrete section type on every read. The cast
		/// holds because the constructor is the only place that assigns this field.
		/// </summary>
		private IUniformFlowSection m_UniformFlowSection;

		public ModifiedBasketHandleSectionSlopeGivenVelocityFunction(Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double discharge, double frictionSlope, double roughness, double kinematicViscosity, double rise, double span)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
			m_UniformFlowSection = new ModifiedBasketHandleSection();
			m_Rise = rise;
			m_Span = span;
		}

		protected override double FlowArea
		{
			get
			{
				// Depth comes first here, then rise and span, which is the reverse of the order
				// the other sections in these files use.
				return ((ModifiedBasketHandleSection)m_UniformFlowSection).CalculateFlowArea(DepthNormalGivenSlopeTrial, m_Rise, m_Span);
			}
		}

		protected override double WettedPerimeter
		{
			get
			{
				return ((ModifiedBasketHandleSection)m_UniformFlowSection).CalculateWettedPerimeter(DepthNormalGivenSlopeTrial, m_Rise, m_Span);
			}
		}

		/// <summary>
		/// Not an override of the base class. It is a separate protected value, evaluated at the
		/// same trial depth as the area and perimeter.
		/// </summary>
		protected double TopWidth
		{
			get
			{
				return ((ModifiedBasketHandleSection)m_UniformFlowSection).CalculateTopWidth(DepthNormalGivenSlopeTrial, m_Rise, m_Span);
			}
		}
	}
	
    /// <summary>
    /// The true flag turns any use of this class into a compile error rather than a warning.
    /// </summary>
    [Obsolete("Uses table-based class", true)]
	public class SemiEllipticalSectionSlopeGivenVelocityFunction_Obsolete : SlopeGivenVelocityFunctionBase
	{
		private double m_Rise;
		private IUniformFlowSection m_UniformFlowSection;

		public SemiEllipticalSectionSlopeGivenVelocityFunction_Obsolete(Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double discharge, double frictionSlope, double roughness, double kinematicViscosity, double rise)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
			m_UniformFlowSection = new SemiEllipticalSection();
			m_Rise = rise;
		}

		protected override double FlowArea
		{
			get
			{
				return ((SemiEllipticalSection)m_UniformFlowSection).CalculateFlowArea(m_Rise, DepthNormalGivenSlopeTrial);
			}
		}

		protected override double WettedPerimeter
		{
			get
			{
				return ((SemiEllipticalSection)m_UniformFlowSection).CalculateWettedPerimeter(m_Rise, DepthNormalGivenSlopeTrial);
			}
		}

		protected double TopWidth
		{
			get
			{
				// Takes rise before depth, unlike the modified basket-handle call above.
				return ((SemiEllipticalSection)m_UniformFlowSection).CalculateTopWidth(m_Rise, DepthNormalGivenSlopeTrial);
			}
		}
	}
}
