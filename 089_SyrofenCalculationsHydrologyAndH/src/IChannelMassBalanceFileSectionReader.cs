/*
 * Declares a section reader that returns, per element id, channel mass-balance volumes: initial,
 * HYG in and out, infiltration, retained, unrouted, and percent of inflow.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	public interface IChannelMassBalanceFileSectionReader : IFileSectionReader
	{
		double GetInitialVolume(int id);
		double GetHYGVolumeIn(int id);
		double GetInfiltration(int id);
		double GetHYGVolumeOut(int id);
		double GetRetainedVolume(int id);
		double GetUnroutedVolume(int id);
		double GetPercentOfInflowVolume(int id);
	}
}
