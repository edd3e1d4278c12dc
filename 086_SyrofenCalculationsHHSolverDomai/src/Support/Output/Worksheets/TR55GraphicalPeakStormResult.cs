/*
 * Holds one storm's row of TR55 graphical peak results, from storm number, frequency and rainfall
 * depth to peak discharge; every property is settable and starts at zero.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets
{
	public class TR55GraphicalPeakStormResult
	{
		#region Constructor

		public TR55GraphicalPeakStormResult() {}

		#endregion

		#region Properties

		public int StormNumber { get; set; }
		public double Frequency { get; set; }
		public double RainfallDepth { get; set; }
		public double InitialAbstraction { get; set; }
		public double IapRatio { get; set; }
		public double UnitDischarge { get; set; }
		public double RunoffQ { get; set; }
		public double PondSwampAdjustmentFactor { get; set; }
		public double PeakDischarge { get; set; }

		#endregion
	}
}
