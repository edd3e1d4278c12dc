/*
 * Declares a Modified Puls section reader giving, per element id, channel and section lengths,
 * travel time, section count, overflow elevation and weighted flow.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	public interface IModifiedPulsFileSectionReader : IFileSectionReader
	{
		double GetChannelLength(int id);
		double GetTravelTime(int id);
		int GetSectionCount(int id);
		double GetOverflowElevation(int id);
		double GetSectionLength(int id);
		double GetWeightedFlow(int id);
	}
}
