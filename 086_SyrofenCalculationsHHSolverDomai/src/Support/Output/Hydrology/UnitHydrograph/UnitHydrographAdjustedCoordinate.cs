/*
 * Pairs a time with an original and an adjusted Q value, all set once by the constructor and
 * read-only afterward, so both values can be reported side by side.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology.UnitHydrograph
{
	public class UnitHydrographAdjustedCoordinate
	{
		#region Constructor

		public UnitHydrographAdjustedCoordinate(double time, double originalQ, double adjustedQ)
		{
			Time = time;
			OriginalQ = originalQ;
			AdjustedQ = adjustedQ;
		}

		#endregion

		#region Properties

		public double Time { get; private set; }
		public double OriginalQ { get; private set; }
		public double AdjustedQ { get; private set; }

		#endregion
	}
}
