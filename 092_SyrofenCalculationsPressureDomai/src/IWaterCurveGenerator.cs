/*
 * Declares a curve that varies over time: a step count, a calculation flag, and X and Y value
 * arrays for each step.
 */
namespace Syrofen.Calculations.Pressure.Domain {
	#region IWaterCurveGenerator

	public interface IWaterCurveGenerator {

		int NumberOfCurveTimeSteps {
			get;
		}

		bool IsCurveCalculation {
			get;
		}

		double[] GetXValuesForTime(int timeStep);
		double[] GetYValuesForTime(int timeStep);
	}

	#endregion
}
