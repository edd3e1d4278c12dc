/*
 * Supplies basket-handle geometry to the slope-given-velocity solver in the base class. The base
 * class sets a trial depth, and the two overridden properties return the flow area and wetted
 * perimeter at that depth for the stored rise.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
	public class BasketHandleSlopeGivenVelocityFunction : SlopeGivenVelocityFunctionBase
	{
		private BasketHandleSection m_BasketHandleSection;
		private double m_Rise;

		public BasketHandleSlopeGivenVelocityFunction(double rise, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double discharge, double velocity, double roughness, double kinematicViscosity)
			: base(frictionMethod, discharge, velocity, roughness, kinematicViscosity)
		{
			m_Rise = rise;
			m_BasketHandleSection = new BasketHandleSection();
		}
	
		protected override double FlowArea
		{
			// Recomputed on every read from the current trial depth, so the result always matches
			// the depth the base class most recently set.
			get { return m_BasketHandleSection.CalculateFlowArea(m_Rise, DepthNormalGivenSlopeTrial); }
		}

		protected override double WettedPerimeter
		{
			get { return m_BasketHandleSection.CalculateWettedPerimeter(m_Rise, DepthNormalGivenSlopeTrial); }
		}
	}
}
