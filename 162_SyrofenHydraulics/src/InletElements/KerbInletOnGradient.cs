/*
 * Provides kerb-on-grade inlet helpers: a law-of-sines projection of an angled kerb opening onto
 * the gutter line, an efficiency computed from flow, depth and that length, and the inflow at
 * which the efficiency bracket falls to 0.1.
 */
using System;

namespace Syrofen.Hydraulics.InletElements
{
	public class KerbInletOnGradient : CurbInletOnGradeBase
	{
		public KerbInletOnGradient() : base() {}

		public static double CalculateLongitudinalKerbOpeningLength(double kerbOpeningLengthInMeters, double angleAlphaInRadians, double angleBetaInRadians)
		{
			if (angleAlphaInRadians == 0 && angleBetaInRadians == 0)
				return kerbOpeningLengthInMeters;

			// γ is the third angle of the triangle; for example, α = β = π/4 gives γ = π/2 and a
			// projection of L / sin(π/4) ≈ 1.414 L.
			double gamma = Math.PI - angleAlphaInRadians - angleBetaInRadians;
			return (kerbOpeningLengthInMeters * (Math.Sin(gamma) / Math.Sin(angleBetaInRadians)));
		}

		public double CalculateEfficiency(double maintenanceFactor, double gutterFlowInCMS, double gutterDepthInMeters, double longitudinalKerbOpeningLengthInMeters)
		{
			double E;
			double Qref = maintenanceFactor;

			E = Qref * (100.0 - 36.10 * gutterFlowInCMS / (longitudinalKerbOpeningLengthInMeters * Math.Pow(gutterDepthInMeters, 1.5))) / 100.0;
		
			return E;
		}

		public static double CalculateMaxInflowInCMS(double gutterDepthInMeters, double longitudinalKerbOpeningLengthInMeters)
		{
			// Solving 36.1·Q/(L·d^1.5) = 99.9 for Q gives this limit.
			double maxFlowValueOfExponentialFunction = 99.9;
			double weirAreaCoefficient = 36.1;

			return (maxFlowValueOfExponentialFunction * longitudinalKerbOpeningLengthInMeters * Math.Pow(gutterDepthInMeters, 1.5) / weirAreaCoefficient);
		}
	}
}
