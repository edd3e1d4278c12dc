/*
 * Extends the water curve generator with a hydrant curve request for one node.
 */
namespace Syrofen.Calculations.Pressure.Domain {
	#region IHydrantCurveGenerator

	public interface IHydrantCurveGenerator : IWaterCurveGenerator {
		
		void CalculateHydrantCurve(int nodeId, double nominalFlow, int numberOfIntervals, int[] timeSteps);
	}

	#endregion
}
