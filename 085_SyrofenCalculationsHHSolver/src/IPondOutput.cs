/*
 * Adds pond-specific output to infiltration output: a flag for ICPM ponds and one call that
 * records total peak flow, total time to peak and total volume.
 */
namespace Syrofen.Calculations.HHSolver
{
    using Syrofen.Support.Support;
    using Syrofen.Calculations.HHSolver.Domain;

    public interface IPondOutput : IInfiltrationOutput
    {
        bool IsICPMPond { get; }

        void StoreHydrographProperties(double totalPeakFlow, double totalTimeToPeak, double totalVolume);
    }
}
