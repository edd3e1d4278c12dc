/*
 * Shared base for executive summaries such as the node and link ones: an ID, hydrograph volume,
 * truncation type, peak time and peak flow, set once through this constructor by each subclass.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Network
{
	public abstract class ExecutiveSummaryBase
	{
		#region Constructor

		/// <summary>
		/// Vh is stored as HydrographVolume.
		/// </summary>
		public ExecutiveSummaryBase(int id, double Vh, TruncationType truncate, double peakTime, double peakFlow)
		{
			ID = id;
			Truncation = truncate;
			HydrographVolume = Vh;
			PeakTime = peakTime;
			PeakFlow = peakFlow;
		}

		#endregion

		#region Properties

		public int ID { get; private set; }
		public double HydrographVolume { get; private set; }
		public TruncationType Truncation { get; private set; }
		public double PeakTime { get; private set; }
		public double PeakFlow { get; private set; }

		#endregion
	}
}
