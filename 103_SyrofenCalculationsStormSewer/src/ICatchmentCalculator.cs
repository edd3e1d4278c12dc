using System;
using Syrofen.Calculations.HHSolver;
using Syrofen.Framework;

namespace Syrofen.Calculations.StormSewer
{
    /// <summary>
    /// Interface serving as a contract for any catchment calculator 
    ///     that wishes to aggregate up catchment calculations.
    /// </summary>
    public interface ICatchmentCalculator : IStormSewerCalculator, IDisposable
    {
        /// <summary>
        /// Results of the catchment calculation, read back after the run.
        /// </summary>
        ICatchmentOutputReader CatchmentOutputReader { get; }
        bool HasHydrologyResults();
        /// <summary>
        /// Checks the hydrology for the given scenario.
        /// </summary>
        bool CheckHydrology(Int32 scenarioId);
        void ProcessLIDOutputResults(Int32 scenarioID);
    }
}
