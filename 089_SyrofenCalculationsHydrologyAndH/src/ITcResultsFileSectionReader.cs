/*
 * Declares a reader whose single member returns the time of concentration collection for an id.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	public interface ITcResultsFileSectionReader : IFileSectionReader
	{
		ITimeOfConcentrationCollection GetTcCollection(int id);
	}
}
