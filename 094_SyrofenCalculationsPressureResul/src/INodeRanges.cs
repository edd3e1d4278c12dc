/*
 * Extreme values for each node, with the time each occurred, over target demand, demand, head,
 * pressure and water quality. Each quantity is stored as parallel arrays covering all nodes: a
 * min, a max and two int time arrays. Getters keyed by node ID string serve demand, head, pressure
 * and water quality.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface INodeRanges
	{
		double[] MinTargetDemandsForAllNodes { get; }
		double[] MaxTargetDemandsForAllNodes { get; }
		int[] TimesOfMinTargetDemandForAllNodes { get; }
		/// <summary>
		/// Each time array pairs with the value array of the same quantity and the same min or max,
		/// for example TimesOfMaxTargetDemandForAllNodes with MaxTargetDemandsForAllNodes.
		/// </summary>
		int[] TimesOfMaxTargetDemandForAllNodes { get; }

		double[] MinDemandsForAllNodes { get; }
		double[] MaxDemandsForAllNodes { get; }
		int[] TimesOfMinDemandForAllNodes { get; }
		int[] TimesOfMaxDemandForAllNodes { get; }

		double[] MinHeadsForAllNodes { get; }
		double[] MaxHeadsForAllNodes { get; }
		int[] TimesOfMinHeadForAllNodes { get; }
		int[] TimesOfMaxHeadForAllNodes { get; }

		double[] MinPressuresForAllNodes { get; }
		double[] MaxPressuresForAllNodes { get; }
		int[] TimesOfMinPressureForAllNodes { get; }
		int[] TimesOfMaxPressureForAllNodes { get; }

		double[] MinWaterQualitiesForAllNodes { get; }
		double[] MaxWaterQualitiesForAllNodes { get; }
		int[] TimesOfMinWaterQualityForAllNodes { get; }
		int[] TimesOfMaxWaterQualityForAllNodes { get; }

		/// <summary>
		/// These are the per-node versions of the arrays above, keyed by node ID string rather than
		/// by array position.
		/// </summary>
		double GetMinDemand(string nodeId);
		double GetMaxDemand(string nodeId);
		int GetTimeOfMinDemand(string nodeId);
		int GetTimeOfMaxDemand(string nodeId);

		double GetMinHead(string nodeId);
		double GetMaxHead(string nodeId);
		int GetTimeOfMinHead(string nodeId);
		int GetTimeOfMaxHead(string nodeId);

		double GetMinPressure(string nodeId);
		double GetMaxPressure(string nodeId);
		int GetTimeOfMinPressure(string nodeId);
		int GetTimeOfMaxPressure(string nodeId);

		double GetMinWaterQuality(string nodeId);
		double GetMaxWaterQuality(string nodeId);
		int GetTimeOfMinWaterQuality(string nodeId);
		int GetTimeOfMaxWaterQuality(string nodeId);
	}
}
