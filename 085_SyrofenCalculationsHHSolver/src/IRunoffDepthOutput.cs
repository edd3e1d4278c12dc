using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Exposes rainfall and runoff depth arrays over a time grid given by start time, increment and
    /// end time. It keeps cumulative and incremental runoff series for pervious and connected
    /// impervious areas, plus one weighted incremental series. Trim takes a point count npts.
    /// </summary>
    public interface IRunoffDepthOutput:IHHOutputElement
    {
        double RainfallStartTime { get; }
        double RainfallIncrement { get; }
        double RainfallEndTime { get; }
        double[] RainfallDepth { get; }
        double[] RainfallDepthIncremental { get; }
        double[] RainfallDepthAccumulative { get; }
        double[] PerviousAccumulativeRunoffDepth { get; }
        double[] PerviousIncrementalRunoffDepth { get; }
        double[] ImperviousConnectedAccumulativeRunoffDepth { get; }
        double[] ImperviousConnectedIncrementalRunoffDepth { get; }
        double[] WeightedIncrementalRunoffDepth { get; }
        void Trim(int npts); 
    }
}
