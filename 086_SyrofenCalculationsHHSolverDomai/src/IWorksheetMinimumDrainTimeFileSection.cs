/*
 * Reads the pond id recorded in a minimum drain time results section.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IWorksheetMinimumDrainTimeFileSection : IFileSectionReader
	{
		int GetPondID();
	}
}
