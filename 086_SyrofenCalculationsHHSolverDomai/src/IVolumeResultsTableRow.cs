/*
 * One read-only row of volume results: an elevation with its planimeter, area, incremental area,
 * volume and running volume sum.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IVolumeResultsTableRow
	{
		double Elevation { get; }
		double Planimeter { get; }
		double Area { get; }
		double IncrementalArea { get; }
		double Volume { get; }
		double VolumeSum { get; }
	}
}
