/*
 * Holds level pool routing results on top of pond, hydrograph and infiltration output. It stores
 * the starting conditions and the elevation–volume–outflow table and exposes them. It also accepts
 * the mass-balance and hydrograph-summary values, which this interface does not expose for
 * reading.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Interface for Level Pool Routing output.
    /// </summary>
    public interface ILevelPoolRoutingOutput : IPondOutput, IHydrographOutput, IInfiltrationOutput
    {
        /// <summary>
        /// Supplies the six values exposed by the Starting properties and TimeIncrement.
        /// </summary>
        void StoreLevelPoolRoutingIniitalConditions(double startinWSElevation, double startingVolume, double startingOutflow, double startingInfiltration, double startingTotalQOut, double timeIncrement);
        /// <summary>
        /// This call and the next one have no getters in this interface. The mass-balance output
        /// interface exposes matching names.
        /// </summary>
        void StoreLevelPoolMassBalance(double initialVolume, double hygVolIn, double infiltrationVol, double hygVolOut, double retainedVol, double unroutedVol, double percentOfInflow);
        void StoreInflowOutflowHydrographSummary(double peakInflow, double peakTimeInflow, double peakOutflow, double peakTimeOutflow, double peakInfiltration, double peakTimeInfiltration, double peakElevation, double peakVolume);
        /// <summary>
        /// The row count is passed separately from the LevelPool array and is exposed as
        /// nElevations. The array itself is exposed as EVQTable.
        /// </summary>
        void StoreEVQTable(int nElev, Syrofen.Calculations.HHSolver.Support.LevelPoolType[] LevelPool);

        double StartingWSElevation { get; }
        double StartingVolume { get; }
        double StartingOutflow  { get; }
        double StartingInfiltration  { get; }
        double StartingTotalQOut { get; }
        double TimeIncrement { get; }
        int nElevations { get; }

        Syrofen.Calculations.HHSolver.Support.LevelPoolType[] EVQTable { get; }
    }
}
