/*
 * A file section that hands out the section reader for a given worksheet kind.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IWorksheetFileSection: IFileSectionReader
	{
		IFileSectionReader GetWorksheetFileSection(WorksheetType worksheetType);
	}
}
