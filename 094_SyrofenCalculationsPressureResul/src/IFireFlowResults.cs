/*
 * Fire flow results for one node, looked up by node ID string. Each getter returns one quantity:
 * flags and counts as int, junction IDs as string, and pressures and flows as double. The flags
 * come back as int, not bool, so callers compare them numerically.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
    public interface IFireFlowResults
    {
        int GetBalancedFlag(string nodeId);
        int GetNumberOfIterations(string nodeId);
        int GetSatisfiesConstraints(string nodeId);
        string GetMinimumSystemJunction(string nodeId);
        string GetMinimumZoneJunction(string nodeId);
        double GetAvailableFireFlow(string nodeId);
        double GetResidualPressure(string nodeId);
        double GetMinimumZonePressure(string nodeId);
        double GetMinimumSystemPressure(string nodeId);
        double GetTotalAvailableFlow(string nodeId);
        double GetTotalNeededFlow(string nodeId);
        double GetTotalFlowUpperLimit(string nodeId);
        /// <summary>
        /// Returns twelve values for one node in a single call through out parameters. The ints
        /// come first, then the two junction IDs, then the seven doubles.
        /// </summary>
        void GetAllFireFlowResults(string nodeId, out int balancedFlag, out int iterations, out int success, out string minimumSystemJunction, out string minimumZoneJunction, out double availableFireFlow, out double residualPressure, out double minimumZonePressure, out double minimumSystemPressure, out double totalAvailableFlow, out double totalNeededFlow, out double fireFlowUpperLimit);
    }
}
