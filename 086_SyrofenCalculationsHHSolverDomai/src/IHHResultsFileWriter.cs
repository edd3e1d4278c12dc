/*
 * Collects output elements, retrieves them by section and header, then writes results, hydrographs
 * and graphs.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IHHResultsFileWriter
	{
		void AddResults(IHHOutputElement output);
		IHHOutputElement GetOutput(OutputSectionType section, IDataHeader header);
		bool WriteResults();
		void StoreHydrographs();
		void StoreGraphs();
	}
}
