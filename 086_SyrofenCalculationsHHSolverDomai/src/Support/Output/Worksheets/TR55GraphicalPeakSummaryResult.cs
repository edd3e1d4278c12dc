/*
 * Holds one storm's TR55 graphical peak summary: two sets of values whose names end in 1 and 2,
 * and a Qu value, all settable and zero until assigned.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets
{
	public class TR55GraphicalPeakSummaryResult
	{
		#region Constructor

		public TR55GraphicalPeakSummaryResult() {}

		#endregion

		#region Properties

		public int StormNumber { get; set; }
		public double Iap1 { get; set; }
		public double C01 { get; set; }
		public double C11 { get; set; }
		public double C21 { get; set; }
		public double Qu1 { get; set; }
		public double Iap2 { get; set; }
		public double C02 { get; set; }
		public double C12 { get; set; }
		public double C22 { get; set; }
		public double Qu2 { get; set; }
		public double Qu { get; set; }

		#endregion
	}
}
