/*
 * A first flush worksheet, taking an area and a runoff depth.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IWorksheetFirstFlush : IWorksheet
	{
		double Area { get; }
		double RunoffDepth { get; }
	}
}
