/*
 * NPSH required and available for pumps, by pump ID at a time step, across all pumps, or across
 * all time steps.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface IPumpResults
	{
		double GetNPSHRequired(string pumpId, int timeStep);
		double[] GetNPSHRequiredForAllPumps(int timeStep);
		double[] GetNPSHRequiredForAllTimeSteps(string pumpId);

		double GetNPSHAvailable(string pumpId, int timeStep);
		double[] GetNPSHAvailableForAllPumps(int timeStep);
		double[] GetNPSHAvailableForAllTimeSteps(string pumpId);
	}
}
