/*
 * Reads the first flush volume from a worksheet's results section.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IWorksheetFirstFlushFileSection : IFileSectionReader
	{
		double GetFirstFlushVolume();
	}
}
