/*
 * Supplies egg-shaped section geometry to the base slope-given-velocity solver, returning the flow
 * area and wetted perimeter at the base class's current trial depth for the stored rise.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
	public class EggSlopeGivenVelocityFunction : SlopeGivenVelocityFunctionBase
	{
		private double m_Rise;

		public EggSlopeGivenVelocityFunction(double rise, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double discharge, double velocity, double roughness, double kinematicViscosity)
			: base(frictionMethod, discharge, velocity, roughness, kinematicViscosity)
		{
			m_Rise = rise;
		}
	
		protected override double FlowArea
		{
			// EggSection is called through static methods, so this class keeps no section
			// instance.
			get { return EggSection.CalculateFlowArea(m_Rise, DepthNormalGivenSlopeTrial); }
		}

		protected override double WettedPerimeter
		{
			get { return EggSection.CalculateWettedPerimeter(m_Rise, DepthNormalGivenSlopeTrial); }
		}
	}
}
