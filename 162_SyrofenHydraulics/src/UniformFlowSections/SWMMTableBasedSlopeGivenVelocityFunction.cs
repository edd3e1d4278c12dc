/*
 * Adapts any table-based SWMM section passed in by the caller to the base slope-given-velocity
 * solver. It returns that section's flow area and wetted perimeter at the stored rise and the
 * current trial depth.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
	public class SWMMTableBasedSlopeGivenVelocityFunction : SlopeGivenVelocityFunctionBase
	{
		private double m_Rise;
		private SWMMTableBasedSectionBase m_Section;

		public SWMMTableBasedSlopeGivenVelocityFunction(SWMMTableBasedSectionBase section, double rise, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double discharge, double frictionSlope, double roughness, double kinematicViscosity)
			: base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
		{
			m_Rise = rise;
			// The section is not null-checked, so a null value fails only on the first property
			// read.
			m_Section = section;
		}
	
		protected override double FlowArea
		{
			get { return m_Section.CalculateFlowArea(m_Rise, DepthNormalGivenSlopeTrial); }
		}

		protected override double WettedPerimeter
		{
			get { return m_Section.CalculateWettedPerimeter(m_Rise, DepthNormalGivenSlopeTrial); }
		}
	}
}
