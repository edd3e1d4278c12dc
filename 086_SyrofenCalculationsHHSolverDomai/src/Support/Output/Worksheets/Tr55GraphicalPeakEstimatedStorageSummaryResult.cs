/*
 * Holds four settable values C0 to C3 and a VsVr ratio for a TR55 graphical peak storage summary.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets
{
	public class Tr55GraphicalPeakEstimatedStorageSummaryResult
	{
		#region Constructor

		public Tr55GraphicalPeakEstimatedStorageSummaryResult() {}

		#endregion

		#region Properties

		public double C0 { get; set; }
		public double C1 { get; set; }
		public double C2 { get; set; }
		public double C3 { get; set; }
		public double VsVrRatio { get; set; }

		#endregion
	}
}
