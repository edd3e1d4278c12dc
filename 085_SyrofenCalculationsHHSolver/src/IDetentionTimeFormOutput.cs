/*
 * Holds detention-time results comparing an inflow hydrograph with an outflow hydrograph. Three
 * store methods fill three groups of read-only values: centroid times, plug flow figures and peak
 * times.
 */
namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Interface for storing results on a Detention Time Form with Inflow and Outflow hydrographs. 
    /// </summary>
    public interface IDetentionTimeFormOutput
    {
        /// <summary>
        /// Takes the outflow and inflow centroid times and the time between them, which are read
        /// back as CentOutflow, CentInflow and CentToCent.
        /// </summary>
        void StoreCentroid(double tpOut, double tpIn, double detentionTime);

        /// <summary>
        /// Supplies the five plug flow values, which are exposed as IncrPlugFlow and the four
        /// LargePlug properties.
        /// </summary>
        void StoreIncrementalPlugFlow(double wtdAvgPlugTime, double maxPlugVolPlugTime, double maxInflowPlugVolume, double start, double end);

        void StorePeak(double tpOut, double tpIn, double detentionTime);

        double CentOutflow { get; }

        double CentInflow { get; }

        double CentToCent { get; }

        double IncrPlugFlow { get; }

        double LargePlugTime { get; }

        double LargePlugVol { get; }

        double LargePlugT1 { get; }

        double LargePlugT2 { get; }

        double PeakTimeOut { get; }

        double PeakTimeIn { get; }

        double PeakToPeak { get; }

    }    
}
