using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
{
	/// <summary>
	/// This class is used to create the dependent function passed with children of the BracketSecant class for Full Circular in a UniformFlowSection.
	/// </summary>
	public class FullCircularSectionDiameterFunction : IOneDimensionalFunction
	{

		/// <summary>
		/// A private helper instance reused only for geometry; it holds no state that the
		/// evaluation reads.
		/// </summary>
		FullCircularSection m_FullCircularSection = new FullCircularSection();

		double m_Discharge;
		double m_Slope;
		double m_Length;
		double m_Roughness;
		double m_KinematicViscosity;
		IFrictionMethod m_FrictionMethod;
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="discharge">The discharge in CFS.</param>
		/// <param name="slope">The represenrative slope on the pipe being solved.</param>
		/// <param name="length">The effective length on the pipe being solved.</param>
		/// <param name="roughness">The roughness parameter.</param>
		/// <param name="kinematicViscosity">The effective viscosity.</param>
		/// <param name="frictionMethod">Represent the type of friction method to be used</param>
		public FullCircularSectionDiameterFunction(double discharge, double slope, double length, double roughness, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			m_Discharge = discharge;
			m_Slope = slope;
			m_Length = length;
			m_Roughness = roughness;
			m_FrictionMethod = frictionMethod;
			m_KinematicViscosity = kinematicViscosity;
		}

		#region IOneDimensionalFunction Members
		/// <summary>
		/// This method gets the dependent process function F(x) with an independent
		/// variable value x=aDiameter by setting diameter and evaluating the
		/// discharge.
		/// </summary>
		/// <param name="aDiameter">The diameter x value.</param>
		/// <returns>A double representing the resulting function, negative of miss or positive is off.</returns>
		public double FGivenX(double aDiameter)
		{
            // For a full pipe the area and perimeter come from the diameter alone; the depth plays
            // no part.
            double flowArea = m_FullCircularSection.CalculateFlowArea(aDiameter);
			double wettedPerimeter = m_FullCircularSection.CalculateWettedPerimeter(aDiameter);
			double hydraulicRadius = m_FullCircularSection.CalculateHydraulicRadiusGivenFlowArea(flowArea,wettedPerimeter);

			// Length and roughness are not used in the residual; only slope, roughness, radius and
			// viscosity reach the friction method.
			double calcVelocity = m_FrictionMethod.SolveForVelocity(m_Slope, m_Roughness, hydraulicRadius, m_KinematicViscosity);

			// will not return positive discharge so worried about abs.
			return(Math.Abs(calcVelocity)*flowArea-m_Discharge);
		}
		#endregion
	}
}
