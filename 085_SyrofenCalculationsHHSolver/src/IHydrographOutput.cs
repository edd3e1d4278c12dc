/*
 * Adds hydrograph totals to an output element. One store call sets peak flow, time to peak and
 * volume, and three read-only properties expose them.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Interface for Hydrograph output.
    /// </summary>
    public interface IHydrographOutput : IHHOutputElement
    {
        void StoreHydrographProperties(double totalPeakFlow, double totalTimeToPeak, double totalVolume);

        double TotalPeakFlow { get; }
        double TotalTimeToPeak { get; }
        double TotalVolume { get; }
    }
}
