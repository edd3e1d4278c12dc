/*
 * Extends the water curve generator with a pump's system head curve, with or without a list of
 * station pump IDs. Three flags report unbalanced points, unsolvable points and PDD with threshold
 * pressure.
 */
namespace Syrofen.Calculations.Pressure.Domain {
	#region ISystemHeadCurveGenerator

	public interface ISystemHeadCurveGenerator : IWaterCurveGenerator {

		void CalculateSystemHeadCurve(int pumpId, double maximumFlow, int numberOfIntervals, int[] timeSteps, int[] pumpStationPumpIds);

		void CalculateSystemHeadCurve(int pumpId, double maximumFlow, int numberOfIntervals, int[] timeSteps);

		bool HasUnbalancedCurvePoints {
			get;
		}

		bool HasNonSolvableCurvePoints {
			get;
		}

		bool HasPDDWithThresholdPressure {
			get;
		}
	}

	#endregion
}
