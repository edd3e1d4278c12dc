/*
 * Holds one storm's TR55 graphical peak storage estimate: frequency, rainfall depth, inflow
 * runoff, inflow and outflow, the QoQi and VsVr ratios, and inflow and storage volumes, all
 * settable.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets
{
	public class Tr55GraphicalPeakEstimatedStorageResult
	{
		#region Constructor

		public Tr55GraphicalPeakEstimatedStorageResult() {}
		#endregion

		#region Properties

		public int StormNumber { get; set; }
		public double Frequency { get; set; }
		public double RainfallDepth { get; set; }
		public double InflowRunoff { get; set; }
		public double Inflow { get; set; }
		public double Outflow { get; set; }
		public double QoQiRatio { get; set; }
		public double VsVrRatio { get; set; }
		public double InflowVolume { get; set; }
		public double StorageVolume { get; set; }

		#endregion
	}
}
