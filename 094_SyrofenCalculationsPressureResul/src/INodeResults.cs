/*
 * Results for each node at each time step: target demand, demand, pressure, hydraulic grade, water
 * quality and calculation flags. Every quantity comes three ways: one value by node ID and time
 * step, an array across all nodes at one time step, or an array across all time steps for one
 * node. Two combined getters return a whole set of values at once.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
public interface INodeResults
{
    double GetTargetDemand(string nodeId, int timeStep);
    double[] GetTargetDemandsForAllNodes(int timeStep);
    double[] GetTargetDemandsForAllTimeSteps(string nodeId);

    double GetDemand(string nodeId, int timeStep);
    double[] GetDemandsForAllNodes(int timeStep);
    double[] GetDemandsForAllTimeSteps(string nodeId);

    double GetPressure(string nodeId, int timeStep);
    double[] GetPressuresForAllNodes(int timeStep);
    double[] GetPressuresForAllTimeSteps(string nodeId);

    double GetHydraulicGrade(string nodeId, int timeStep);
    double[] GetHydraulicGradesForAllNodes(int timeStep);
    double[] GetHydraulicGradesForAllTimeSteps(string nodeId);

    double GetWaterQuality(string nodeId, int timeStep);
    double[] GetWaterQualitiesForAllNodes(int timeStep);
    double[] GetWaterQualitiesForAllTimeSteps(string nodeId);

    /// <summary>
    /// The flags are CalculationFlags bit sets, read through that enum's error, warning and info
    /// masks.
    /// </summary>
    CalculationFlags GetCalculationFlagForNode(string nodeId, int timeStep);
    CalculationFlags[] GetCalculationFlagsForAllNodes(int timeStep);
    CalculationFlags[] GetCalculationFlagsForNodeForAllTimeSteps(string nodeId);

    /// <summary>
    /// The out order is demand, hydraulic grade, pressure, water quality, then flags, which differs
    /// from the order of the single getters.
    /// </summary>
    void GetAllNodeResults(string nodeId, int timeStep, out double demand, out double hydraulicGrade, out double pressure, out double waterQuality, out CalculationFlags calculationFlags);
    /// <summary>
    /// Same as GetAllNodeResults, but with targetDemand inserted first, so every later out
    /// parameter moves one place.
    /// </summary>
    void GetAllNodeResults2(string nodeId, int timeStep, out double targetDemand, out double demand, out double hydraulicGrade, out double pressure, out double waterQuality, out CalculationFlags calculationFlags);
}
}
