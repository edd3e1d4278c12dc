/*
 * Holds an iteration limit and minimum and maximum tolerances for tailwater, headwater and flow.
 * The constructor leaves every value at zero, so SetTolerances must run before the values are
 * used. It is the only way to set them, because the setters are private.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures
{
	public class TailwaterTolerances : IOutletTailwaterTolerances
	{
		// ************************************************************************
		#region autoproperties

		public int MaxIterations { get; private set; }

		public double MinTWTolerance { get; private set; }
		public double MaxTWTolerance { get; private set; }

		public double MinHWTolerance { get; private set; }
		public double MaxHWTolerance { get; private set; }

		public double MinQTol { get; private set; }
		public double MaxQTol { get; private set; }

		#endregion


		// ************************************************************************
		#region constructor

        public TailwaterTolerances()
		{
		}

		#endregion

		public void SetTolerances(int maxIterations, double minTw, double maxTw, double minHw, double maxHw, double minQ, double maxQ)
		{
			// The arguments come in min and max pairs, in the order tailwater, headwater, then
			// flow.
			MaxIterations = maxIterations;

			MinTWTolerance = minTw;
			MaxTWTolerance = maxTw;

			MinHWTolerance = minHw;
			MaxHWTolerance = maxHw;

			MinQTol = minQ;
			MaxQTol = maxQ;
		}
	}
}
