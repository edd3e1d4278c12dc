/*
 * Computes one peak flow from the catchment arguments with a closed-form expression and logs the
 * inputs and the result. Call Compute before reading RTKMethodPeak, which stays 0 until then.
 */
using Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.RTK;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.RTK
{
	/// <summary>
	/// Calculates the peak flow per the RTK method, which is pretty straightforward.
	/// </summary>
	public class RTKMethodPeakCalculator
	{

		public RTKMethodPeakCalculator()
		{
		}

		public void Compute(RTKCatchmentArguments args)
		{
			RTKCatchmentArguments hydData = args;
			// Peak = 2.017·P·R·A / (T·(1+K)). For example, P=1, R=0.5, A=10, T=2 and K=1 give
			// 10.085/4 = 2.52125.
			this.RTKMethodPeak = 2.017 * hydData.Precipitation * hydData.R* hydData.Area / (hydData.T * (1.0F + hydData.K));

			HHSolver.Library.CalculationDebugLibrary.WriteRTKPeakFlowComputation(
				hydData.Precipitation, hydData.R, hydData.Area, hydData.T, hydData.K,
				this.RTKMethodPeak);
		}

		public double RTKMethodPeak { get; private set; }
	}
}
