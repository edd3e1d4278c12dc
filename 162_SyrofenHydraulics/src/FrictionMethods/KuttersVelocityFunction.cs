/*
 * Wraps a fixed roughness, radius and velocity as a function of friction slope alone, so the
 * Kutters Brent search can find the slope at which velocity from the resistance factor matches the
 * given velocity.
 */
using System;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.FrictionMethods
{
	public class KuttersVelocityFunction : IOneDimensionalFunction
	{
        double m_RoughnessCoefficient;
		double m_HydraulicRadius;
        double m_Velocity;

		public KuttersVelocityFunction(double roughnessCoefficient,
									   double hydraulicRadius,
									   double velocity)
		{
            m_RoughnessCoefficient = roughnessCoefficient;
            m_HydraulicRadius = hydraulicRadius;
            m_Velocity = velocity;
		}


		public double FGivenX(double aFrictionSlope)
		{
			double dblFrictionSlope = Math.Abs(aFrictionSlope);

			double dblKC = Kutters.SolveForResistanceFactor(m_RoughnessCoefficient, 
															m_HydraulicRadius, 
															aFrictionSlope);

			// Zero when slope equals V² / (factor² · R). The signed slope is used, and a zero
			// slope gives NaN because the factor is NaN there.
			return Math.Pow(m_Velocity / dblKC, 2) / m_HydraulicRadius - aFrictionSlope;
		}
	}
}
