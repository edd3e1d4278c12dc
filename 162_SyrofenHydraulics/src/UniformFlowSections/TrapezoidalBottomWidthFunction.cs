/*
 * Supplies the residual that a root solver drives to zero to find a trapezoidal channel's bottom
 * width for a set discharge and depth. Each trial width goes through the shared TrapezoidalSection
 * helper for area, wetted perimeter and hydraulic radius. The friction method then turns the
 * hydraulic radius into a velocity, and velocity times area is compared with the target discharge.
 */
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics.FrictionMethods;



namespace Syrofen.Hydraulics.UniformFlowSections
{
	/// <summary>
	/// One dimensional function interface implementation to be solved with the Numerical Methods
	/// root solver
	/// </summary>
	public class TrapezoidalBottomWidthFunction : IOneDimensionalFunction
	{
		private double m_Discharge;
		private double m_Depth;
		private double m_Slope;
		private double m_LeftSideSlope;
		private double m_RightSideSlope;
		private double m_Roughness;
		private double m_KinematicViscosity;
		private IFrictionMethod m_FrictionMethod;
		/// <summary>
		/// One helper is created per instance and used only for its geometry formulas, so repeated
		/// FGivenX calls from the solver reuse it.
		/// </summary>
		private TrapezoidalSection m_TrapezoidalCalculator = new TrapezoidalSection();


		public TrapezoidalBottomWidthFunction(double discharge, double depth, double slope, double leftSideSlope, double rightSideSlope, double roughness, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			m_Discharge = discharge;
			m_Depth = depth;
			m_Slope = slope;
			m_LeftSideSlope = leftSideSlope;
			m_RightSideSlope = rightSideSlope;
			m_Roughness = roughness;
			m_KinematicViscosity = kinematicViscosity;
			m_FrictionMethod = frictionMethod;
		}

		public virtual double FGivenX(double bottomWidth)
		{			
			double flowArea = m_TrapezoidalCalculator.CalculateFlowArea(m_Depth, bottomWidth, m_LeftSideSlope, m_RightSideSlope);
			double wettedPerimeter = m_TrapezoidalCalculator.CalculateWettedPerimeter(m_Depth, bottomWidth, m_LeftSideSlope, m_RightSideSlope);
			double hydraulicRadius = m_TrapezoidalCalculator.CalculateHydraulicRadiusGivenFlowArea(flowArea,wettedPerimeter);
					
			double calculatedVelocity = m_FrictionMethod.SolveForVelocity(m_Slope, m_Roughness, hydraulicRadius, m_KinematicViscosity);
			// The residual is positive when the trial width carries more than the target discharge
			// and negative when it carries less.
			return calculatedVelocity * flowArea - m_Discharge;
		}
	}
}
