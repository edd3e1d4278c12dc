/*
 * Supplies pipe-arch geometry to the base slope-given-velocity solver and replaces its trial-depth
 * step. For each trial slope, the section solves for the normal depth directly. The two properties
 * then read the area and wetted perimeter at that depth from a single geometry call.
 */
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{
	public class PipeArchSlopeGivenVelocityFunction : SlopeGivenVelocityFunctionBase
	{
		private PipeArchSection m_PipeArchSection;

		public PipeArchSlopeGivenVelocityFunction(double riseInInches, double spanInInches, double flowAreaSqFeet, double bottomDistanceInFeet, double bottomRadiusInFeet, double cornerRadiusInFeet, double topRadiusInFeet, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double discharge, double velocity, double roughness, double kinematicViscosity)
			: base(frictionMethod, discharge, velocity, roughness, kinematicViscosity)
		{
			// The section constructor takes span before rise, which is the reverse of this
			// constructor's parameter order.
			m_PipeArchSection = new PipeArchSection(spanInInches, riseInInches, flowAreaSqFeet, bottomDistanceInFeet, bottomRadiusInFeet, cornerRadiusInFeet, topRadiusInFeet);
		// Roughness goes to the base class and is also copied onto the section.
		m_PipeArchSection.Roughness = roughness;
		}

		protected override double FlowArea
		{
			get
			{
				double sectionFactor;
				double flowArea;
				double wettedPerimeter;
				// This call computes perimeter, area and section factor together. Only the area is
				// kept, so reading both properties runs the same computation twice.
				m_PipeArchSection.CalculateAREAAndWPGivenDepth(DepthNormalGivenSlopeTrial, out wettedPerimeter, out flowArea, out sectionFactor);
				return flowArea;
			}
		}

		protected override double WettedPerimeter
		{
			get
			{
				double sectionFactor;
				double flowArea;
				double wettedPerimeter;
				m_PipeArchSection.CalculateAREAAndWPGivenDepth(DepthNormalGivenSlopeTrial, out wettedPerimeter, out flowArea, out sectionFactor);
				return wettedPerimeter;
			}
		}
	
		protected override void CalculateNormalDepthGivenSlopeTrial()
		{
			// Asks the section to solve for the depth from the trial slope, discharge, roughness,
			// viscosity and friction method. The result is stored in the field that FlowArea and
			// WettedPerimeter read as DepthNormalGivenSlopeTrial.
			m_DepthNormalGivenSlopeTrial = m_PipeArchSection.CalculateDepth(m_RoughnessCoefficient, SlopeTrial, m_Discharge, m_KinematicViscosity, m_FrictionMethod);
		}
	}
}
