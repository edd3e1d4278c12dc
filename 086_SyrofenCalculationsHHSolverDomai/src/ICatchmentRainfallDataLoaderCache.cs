/*
 * Adds per-ID local-rainfall flag and storm event ID lookups to the catchment cache.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICatchmentRainfallDataLoaderCache : ICatchmentDataLoaderCache
	{
		bool UseLocalRainfall(int id);
		string StormEventID(int id);
	}
}
