/*
 * Reads volume results tables for an element id from a results file section, with separate
 * adjusted and pipe variants.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IVolumeFileSectionReader : IFileSectionReader
	{
		IVolumeResultsTable ReadVolumeResultsTable(int id);
		IVolumeResultsTable ReadAdjustedVolumeResultsTable(int id);
		IPipeVolumeResultsTable ReadPipeVolumeResultsTable(int id);
	}
}
