/*
 * Gives a root finder the mismatch between required and actual flow area for a trapezoid whose two
 * side slopes are equal, with depth, bottom width, slope, roughness, viscosity and friction method
 * fixed in the constructor. FGivenX takes the shared side slope as the unknown, builds area and
 * wetted perimeter, asks the friction method for velocity at that hydraulic radius, and returns
 * Q/V − A, which is zero when the section carries exactly the discharge.
 */
using System;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{
	/// <summary>
	/// Summary description for EqualSideSlopesFunction.
	/// </summary>
	public class EqualSideSlopesFunction: IOneDimensionalFunction
	{
		private double m_Discharge;
		private double m_Depth;
		private double m_BottomWidth;
		private double m_Slope;
		private double m_Roughness;
		private double m_KinematicViscosity;
		private IFrictionMethod m_FrictionMethod;

		public EqualSideSlopesFunction(double discharge, double depth, double bottomWidth, double slope, double roughness, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			m_Discharge = discharge;
			m_Depth = depth;
			m_BottomWidth = bottomWidth;
			m_Slope = slope;
			m_Roughness = roughness;
			m_KinematicViscosity = kinematicViscosity;
			m_FrictionMethod = frictionMethod;
		}

		public double FGivenX(double sideSlope)
		{
			// With both slopes equal to z, the sloped sides add 2·d·√(1+z²) and (z+z)/2 reduces to
			// z; for d = 2, b = 4, z = 1 this gives P ≈ 9.66, A = 12 and R ≈ 1.24.
			double wettedPerimeter =  (m_Depth * (Math.Sqrt(1 + Math.Pow(sideSlope, 2)) + Math.Sqrt(1 + Math.Pow(sideSlope, 2)))) + (m_BottomWidth);
			double area = (Math.Pow(m_Depth, 2)) * ((sideSlope + sideSlope) / 2) + (m_BottomWidth * m_Depth);

			double hydraulicRadius = area/wettedPerimeter;

			double velocity = m_FrictionMethod.SolveForVelocity(m_Slope, m_Roughness, hydraulicRadius, m_KinematicViscosity);
			double areaDivVelocity = m_Discharge/velocity;

			return areaDivVelocity - area;
		}
	}
}
