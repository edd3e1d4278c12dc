/*
 * Efficiency is maintenanceFactor × (100 − k·Q/d) / 100; for example, k = 10, Q = 0.05 and d = 0.1
 * give 0.95 × maintenanceFactor. The maximum inflow, 99.9·d/k, is the flow at which the bracket
 * falls to 0.1.
 */
namespace Syrofen.Hydraulics.InletElements
{
	public class GratingInletOnGradient : GrateInletOnGrade
	{
		public GratingInletOnGradient()
		{
		}

		public double CalculateEfficiency(double gratingParameterFactor, double gutterFlow, double gutterDepth, double maintenanceFactor)
		{
			var qref = maintenanceFactor;
			var Eref = qref * (100 - gratingParameterFactor * (gutterFlow / gutterDepth)) / 100.0;
			return Eref;
		}

		public static double CalculateMaxInflowInCMS(double gratingParameterFactor, double gutterDepth)
		{
			return (99.9 * gutterDepth / gratingParameterFactor);
		}
	}
}
