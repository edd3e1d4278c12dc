/*
 * An output element that records which worksheet kind it belongs to.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IWorksheetOutputElement: IHHOutputElement
	{
		WorksheetType WorksheetType { get; }
	}
}
