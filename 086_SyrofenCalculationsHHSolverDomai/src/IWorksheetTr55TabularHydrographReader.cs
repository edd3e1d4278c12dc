/*
 * Reads the flow values stored for one indexed entry of a TR-55 tabular hydrograph.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
    public interface IWorksheetTr55TabularHydrographReader : IFileSectionReader
    {
        double[] GetFlowsFor(int index);
    }
}
