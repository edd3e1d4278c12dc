/*
 * Gives the status, iteration count and relative flow change of each time step. Each is available
 * as a whole array over all time steps or as one value looked up by time step.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface IBasicTimeStepInformation
	{
		CalculationFlags[] StatusesForAllTimeSteps { get; }
		int[] NumberOfIterationsForAllTimeSteps { get; }
		double[] RelativeFlowChangesForAllTimeSteps { get; }

		CalculationFlags GetStatusForTimeStep(int timeStep);
		int GetNumberOfIterationsForTimeStep(int timeStep);
		double GetRelativeFlowChangeForTimeStep(int timeStep);
	}
}
