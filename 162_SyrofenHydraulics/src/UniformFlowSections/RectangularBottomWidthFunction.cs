/*
 * Supplies the residual that a root solver drives to zero to find the bottom width of a
 * rectangular channel carrying a set discharge at a set depth, slope and roughness, with velocity
 * taken from the chosen friction method.
 */
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics.FrictionMethods;


namespace Syrofen.Hydraulics.UniformFlowSections
{
	/// <summary>
	/// One dimensional function interface implementation to be solved with the Numerical Methods
	/// root solver
	/// </summary>
	public class RectangularBottomWidthFunction : IOneDimensionalFunction
	{
		private double m_Discharge;
		private double m_Depth;
		private double m_Slope;
		private double m_Roughness;
		private double m_KinematicViscosity;
		private IFrictionMethod m_FrictionMethod;

		public RectangularBottomWidthFunction(double discharge, double depth, double slope, double roughness, double kinematicViscosity, IFrictionMethod frictionMethod  )
		{
			m_Discharge = discharge;
			m_Depth = depth;
			m_Slope = slope;
			m_Roughness = roughness;
			m_KinematicViscosity = kinematicViscosity;
			m_FrictionMethod = frictionMethod;
		}

		public virtual double FGivenX(double bottomWidth)
		{
			// Despite its name, this holds b·y/(b+2y), the rectangle's area over its wetted
			// perimeter, and it fills the argument slot that SolveForVelocity takes as hydraulic
			// radius in the base section's helpers.
			double flowArea = bottomWidth * m_Depth / (bottomWidth + 2 * m_Depth);		
			double calculatedVelocity = m_FrictionMethod.SolveForVelocity(m_Slope, m_Roughness, flowArea, m_KinematicViscosity);
			// The residual is zero when the trial width equals Q/(V·y); for example, Q 20, y 2 and
			// V 2.5 give an implied width of 4.
			return m_Discharge /  calculatedVelocity / m_Depth - bottomWidth;
		}
	}
}
