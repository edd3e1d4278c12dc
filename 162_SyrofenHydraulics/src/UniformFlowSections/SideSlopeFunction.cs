/*
 * Lets a root finder solve for one side slope of a trapezoid while the other side slope, depth,
 * bottom width, slope, roughness, viscosity and friction method stay fixed. FGivenX builds area
 * and wetted perimeter from the trial slope and the given one, gets velocity from the friction
 * method at the hydraulic radius, and returns Q/V − A, which is zero when the section carries the
 * discharge exactly.
 */
using System;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{
	/// <summary>
	/// Summary description for SideSlopeFunction.
	/// </summary>
	public class SideSlopeFunction : IOneDimensionalFunction
	{
		private double m_Discharge;
		private double m_Depth;
		private double m_BottomWidth;
		private double m_GivenSideSlope;
		private double m_Slope;
		private double m_Roughness;
		private double m_KinematicViscosity;
		private IFrictionMethod m_FrictionMethod;

		public SideSlopeFunction(double discharge, double depth, double bottomWidth, double givenSideSlope, double slope, double roughness, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			m_Discharge = discharge;
			m_Depth = depth;
			m_BottomWidth = bottomWidth;
			m_GivenSideSlope = givenSideSlope;
			m_Slope = slope;
			m_Roughness = roughness;
			m_KinematicViscosity = kinematicViscosity;
			m_FrictionMethod = frictionMethod;
		}

		public double FGivenX(double sideSlope)
		{
            // For d = 1, b = 2, a given slope of 1 and a trial of 3, this gives P = √10 + √2 + 2 ≈
            // 6.58 and A = 1·4/2 + 2 = 4.
            double wettedPerimeter =  (m_Depth * (Math.Sqrt(1 + Math.Pow(sideSlope, 2)) + Math.Sqrt(1 + Math.Pow(m_GivenSideSlope, 2)))) + (m_BottomWidth);
            double area = (Math.Pow(m_Depth, 2)) * ((sideSlope + m_GivenSideSlope) / 2) + (m_BottomWidth * m_Depth);

            double hydraulicRadius = area/wettedPerimeter;

            double velocity = m_FrictionMethod.SolveForVelocity(m_Slope, m_Roughness, hydraulicRadius, m_KinematicViscosity);
            double areaDivVelocity = m_Discharge/velocity;

            return areaDivVelocity - area;
		}
	}
}
