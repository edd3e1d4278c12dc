/*
 * Results for each link at each time step. Every quantity comes three ways: one value by link ID
 * and time step, an array across all links at one time step, or an array across all time steps for
 * one link.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface ILinkResults
	{
		double GetFlow(string linkId, int timeStep);
		double[] GetFlowsForAllLinks(int timeStep);
		double[] GetFlowsForAllTimeSteps(string linkId);

		double GetVelocity(string linkId, int timeStep);
		double[] GetVelocitiesForAllLinks(int timeStep);
		double[] GetVelocitiesForAllTimeSteps(string linkId);

		double GetHeadloss(string linkId, int timeStep);
		double[] GetHeadlossesForAllLinks(int timeStep);
		double[] GetHeadlossesForAllTimeSteps(string linkId);

		double GetAverageWaterQuality(string linkId, int timeStep);
		double[] GetAverageWaterQualitiesForAllLinks(int timeStep);
		double[] GetAverageWaterQualitiesForAllTimeSteps(string linkId);

		/// <summary>
		/// Status is returned as double, like the other quantities, and not as ElementStates.
		/// </summary>
		double GetStatus(string linkId, int timeStep);
		double[] GetStatusesForAllLinks(int timeStep);
		double[] GetStatusesForAllTimeSteps(string linkId);

		double GetSetting(string linkId, int timeStep);
		double[] GetSettingsForAllLinks(int timeStep);
		double[] GetSettingsForAllTimeSteps(string linkId);

		double GetReactionRate(string linkId, int timeStep);
		double[] GetReactionRatesForAllLinks(int timeStep);
		double[] GetReactionRatesForAllTimeSteps(string linkId);

		double GetFrictionFactor(string linkId, int timeStep);
		double[] GetFrictionFactorsForAllLinks(int timeStep);
		double[] GetFrictionFactorsForAllTimeSteps(string linkId);

		/// <summary>
		/// The flags are CalculationFlags bit sets, read through that enum's error, warning and
		/// info masks.
		/// </summary>
		CalculationFlags GetCalculationFlagForLink(string linkId, int timeStep);
		CalculationFlags[] GetCalculationFlagsForAllLinks(int timeStep);
		CalculationFlags[] GetCalculationFlagsForLinkForAllTimeSteps(string linkId);

		/// <summary>
		/// Returns all nine quantities for one link at one time step through out parameters, ending
		/// with the calculation flag.
		/// </summary>
		void GetAllLinkResults(string linkId, int timeStep, out double flow, out double velocity, out double headloss, out double waterQuality, out double status, out double setting, out double reactionRate, out double frictionFactor, out CalculationFlags calculationFlag);
	}
}
