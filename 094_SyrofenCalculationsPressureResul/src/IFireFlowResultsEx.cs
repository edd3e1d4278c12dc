/*
 * Extends the fire flow results with total-needed figures and the pipe with the highest fire
 * velocity. The combined getters are widened with these extra values. Each one-call variant fixes
 * its own out parameter order, so callers that pass arguments by position must follow the exact
 * signature they call.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface IFireFlowResultsEx : IFireFlowResults
	{
		string GetTotalNeededMinimumZoneJunction(string nodeId);

		double GetTotalNeededResidualPressure(string nodeId);
		double GetTotalNeededMinimumZonePressure(string nodeId);

		/// <summary>
		/// Has fifteen out parameters against the base method's twelve. Each total-needed value is
		/// placed right after its counterpart, so the order after minimumZoneJunction differs from
		/// GetAllFireFlowResults.
		/// </summary>
		void GetAllFireFlowResultsEx(string nodeId, out int balancedFlag, out int iterations, out int success, out string minimumSystemJunction, out string minimumZoneJunction, out string totalNeededMinimumZoneJunction, out double availableFireFlow, out double residualPressure, out double totalNeededResidualPressure, out double minimumZonePressure, out double totalNeededMinimumZonePressure, out double minimumSystemPressure, out double totalAvailableFlow, out double totalNeededFlow, out double fireFlowUpperLimit);

		string GetMaxFireVelocityPipeID(string nodeId);

		double GetMaxFireVelocityOfPipe(string nodeId);

		/// <summary>
		/// Uses the same fifteen out parameters as GetAllFireFlowResultsEx, in the same order, and
		/// adds the max velocity pipe ID and its velocity at the end.
		/// </summary>
		void GetAllFireFlowResultsEx2(string nodeId, out int balancedFlag, out int iterations, out int success, out string minimumSystemJunction, out string minimumZoneJunction, out string totalNeededMinimumZoneJunction, out double availableFireFlow, out double residualPressure, out double totalNeededResidualPressure, out double minimumZonePressure, out double totalNeededMinimumZonePressure, out double minimumSystemPressure, out double totalAvailableFlow, out double totalNeededFlow, out double fireFlowUpperLimit, out string maxVelocityPipe, out double maxPipeVelocity);
	}
}
