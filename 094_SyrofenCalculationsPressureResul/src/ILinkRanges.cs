/*
 * Extreme values for each link, with the time each occurred, over flow, velocity, headloss,
 * average water quality and setting. Each quantity is offered two ways: as arrays covering all
 * links, or through getters keyed by link ID. The extremes are doubles and their times are ints.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface ILinkRanges
	{
		double[] MinFlowsForAllLinks { get; }
		double[] MaxFlowsForAllLinks { get; }
		/// <summary>
		/// Each time array pairs with the value array of the same quantity and the same min or max,
		/// for example TimesOfMinFlowForAllLinks with MinFlowsForAllLinks.
		/// </summary>
		int[] TimesOfMinFlowForAllLinks { get; }
		int[] TimesOfMaxFlowForAllLinks { get; }

		double[] MinVelocitiesForAllLinks { get; }
		double[] MaxVelocitiesForAllLinks { get; }
		int[] TimesOfMinVelocityForAllLinks { get; }
		int[] TimesOfMaxVelocityForAllLinks { get; }

		double[] MinHeadlossesForAllLinks { get; }
		double[] MaxHeadlossesForAllLinks { get; }
		int[] TimesOfMinHeadlossForAllLinks { get; }
		int[] TimesOfMaxHeadlossForAllLinks { get; }

		double[] MinAverageWaterQualitiesForAllLinks { get; }
		double[] MaxAverageWaterQualitiesForAllLinks { get; }
		int[] TimesOfMinAverageWaterQualityForAllLinks { get; }
		int[] TimesOfMaxAverageWaterQualityForAllLinks { get; }

		double[] MinSettingsForAllLinks { get; }
		double[] MaxSettingsForAllLinks { get; }
		int[] TimesOfMinSettingForAllLinks { get; }
		int[] TimesOfMaxSettingForAllLinks { get; }

		/// <summary>
		/// These are the per-link versions of the arrays above, keyed by link ID string rather than
		/// by array position.
		/// </summary>
		double GetMinFlow(string linkId);
		double GetMaxFlow(string linkId);
		int GetTimeOfMinFlow(string linkId);
		int GetTimeOfMaxFlow(string linkId);

		double GetMinVelocity(string linkId);
		double GetMaxVelocity(string linkId);
		int GetTimeOfMinVelocity(string linkId);
		int GetTimeOfMaxVelocity(string linkId);

		double GetMinHeadloss(string linkId);
		double GetMaxHeadloss(string linkId);
		int GetTimeOfMinHeadloss(string linkId);
		int GetTimeOfMaxHeadloss(string linkId);

		double GetMinAverageWaterQuality(string linkId);
		double GetMaxAverageWaterQuality(string linkId);
		int GetTimeOfMinAverageWaterQuality(string linkId);
		int GetTimeOfMaxAverageWaterQuality(string linkId);

		double GetMinSetting(string linkId);
		double GetMaxSetting(string linkId);
		int GetTimeOfMinSetting(string linkId);
		int GetTimeOfMaxSetting(string linkId);
	}
}
