/*
 * Supplies horseshoe-arch geometry to the base slope-given-velocity solver. The base class sets a
 * trial depth, and the two properties ask the section object created in the constructor for the
 * flow area and wetted perimeter at that depth and the stored rise.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
	public class HorseshoeArchSlopeGivenVelocityFunction : SlopeGivenVelocityFunctionBase
	{
		private double m_Rise;
		private HorseshoeArchSection m_HorseshoeArchSection;

		public HorseshoeArchSlopeGivenVelocityFunction(double rise, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double discharge, double frictionSlope, double roughness, double kinematicViscosity)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
			m_Rise = rise;
			// A single section instance is created here and reused for every property read.
			m_HorseshoeArchSection = new HorseshoeArchSection();
		}
	
		protected override double FlowArea
		{
			get { return m_HorseshoeArchSection.CalculateFlowArea(m_Rise, DepthNormalGivenSlopeTrial); }
		}

		protected override double WettedPerimeter
		{
			get { return m_HorseshoeArchSection.CalculateWettedPerimeter(m_Rise, DepthNormalGivenSlopeTrial); }
		}
	}
}
