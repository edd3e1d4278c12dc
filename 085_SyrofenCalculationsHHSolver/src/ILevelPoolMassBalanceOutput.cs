/*
 * Combines pond, hydrograph and infiltration output with read-only mass-balance and peak values.
 * This interface declares no store method for them. Their names match the parameters of
 * StoreLevelPoolMassBalance and StoreInflowOutflowHydrographSummary in the level pool routing
 * output.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Interface for Level Pool Mass Balance output.
    /// </summary>
    public interface ILevelPoolMassBalanceOutput : IPondOutput, IHydrographOutput, IInfiltrationOutput
    {
        /// <summary>
        /// Volume accounting for a routing run, in the same order as the mass-balance parameters.
        /// </summary>
        double InitialVolume { get; }
        double HYGVolumeIn { get; }
        double InfiltrationVolume { get; }
        double HydrographVolumeOut { get; }
        double RetainedVolume { get; }
        double UnroutedVolume { get; }
        double PercentOfInflowVolume { get; }

        /// <summary>
        /// Peak values, each paired with its time, plus the peak elevation and storage.
        /// </summary>
        double PeakInflow { get; }
        double PeakInflowTime { get; }
        double PeakOutflow { get; }
        double PeakOutflowTime { get; }
        double PeakInfiltration { get; }
        double PeakInfiltrationTime { get; }
        double PeakElevation { get; }
        double PeakStorage { get; }
    }
}
