/*
 * Reads convergence data for each iteration of a time step, either one value at a time or as an
 * array. The property reports whether that section exists.
 */
using System.Runtime.InteropServices;

namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface IAdditionalTimeStepConvergenceInformation
	{
		bool IsAdditionalTimeStepConvergenceInformationSectionPresent
		{
			// The bool is marshalled as a one-byte value for native callers.
			[return: MarshalAs(UnmanagedType.U1)] get;		
		}

		int GetNumberOfIterationsForTimeStep(int timeStep);
		double GetRelativeFlowChangeForIteration(int timeStep, int iteration);
		double[] GetRelativeFlowChangesForAllIterations(int timeStep);
	}
}
