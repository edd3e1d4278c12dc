/*
 * Read-only per-ID result: hydrograph volume, truncation type, and peak time and flow.
 */
using System.Xml.Serialization;



namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IExecutiveSummary
	{
		int ID { get; }
		double HydrographVolume { get; }
		TruncationType Truncation { get; }
		double PeakTime { get; }
		double PeakFlow { get; }
	}
}
