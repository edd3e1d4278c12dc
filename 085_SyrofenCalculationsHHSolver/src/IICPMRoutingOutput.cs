/*
 * Holds routing results from the ICPM method on top of the infiltration output. Five store methods
 * cover infiltration peaks, initial conditions, mass balance, maximum storage and combined routing
 * peaks, and every value is exposed through a read-only double property. Forward and reverse
 * values are kept apart throughout. Every parameter is a double, so passing arguments in the wrong
 * position still compiles and fails without warning.
 */
namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Interface for ICPM Routing output.
    /// </summary>
    public interface IICPMRoutingOutput : IInfiltrationOutput
    {
        /// <summary>
        /// The same four infiltration peak values are also parameters of StoreICPMRoutingPeaks.
        /// Either call can supply the properties backed by them.
        /// </summary>
        void StoreICPMInfiltrationpeaks(double timeToForwardInfiltrationPeak, double forwardInfiltrationPeak, double timeToReverseInfiltrationPeak, double reverseInfiltrationPeak);
        /// <summary>
        /// Supplies the four starting values exposed by the ICPM_Starting properties. The elevation
        /// parameter appears as ICPM_StartingWaterSurfaceElevation.
        /// </summary>
        void StoreICPMInitialConditions(double startingWSElevation, double startingVolume, double startingOutflow, double startingInfiltration);
        /// <summary>
        /// The seven values map to the ICPM_ mass balance properties by name. percentOfInflowVolume
        /// is read back as ICPM_PercentOfVolume.
        /// </summary>
        void StoreICPMMassBalanceResults(double initialVolume, double totalVolumeIn, double totalVolumeOut, double endingPondVolume, double difference, double endingPondElevation, double percentOfInflowVolume);
        void StoreICPMMaximumStorageResults(double timeToMaximumStorage, double maximumElevation, double maximumVolume);
        /// <summary>
        /// Takes eighteen values: the forward and reverse peaks for inflow, outflow and
        /// infiltration, then six volumes. The volume parameters follow a different order from the
        /// volume properties below; for example forwardInfTotalVolumeIn is the third volume
        /// parameter but the second volume property. Match arguments by name, not by position.
        /// </summary>
        void StoreICPMRoutingPeaks(double timeToForwardInflowPeak, double forwardInflowPeak, double timetoReverseInflowPeak, double reverseInflowPeak, double timeToForwardOutflowPeak, double forwardOutflowPeak, double timeToReverseOutflowPeak, double reverseOutflowPeak, double timeToForwardInfiltrationPeak, double forwardInfiltrationPeak, double timeToReverseInfiltrationPeak, double reverseInfiltrationPeak, double forwardTotalVolumeIn, double forwardTotalVolumeOut, double forwardInfTotalVolumeIn, double reverseInfTotalVolumeOut, double reverseTotalVolumeIn, double reverseTotalVolumeOut);


        /// <summary>
        /// These four are filled by StoreICPMInfiltrationpeaks or StoreICPMRoutingPeaks.
        /// </summary>
        double TimeToForwardInfiltrationPeak { get; }
        double ForwardInfiltrationPeak { get; }
        double TimeToReverseInfiltrationPeak { get; }
        double ReverseInfiltrationPeak { get; }

        /// <summary>
        /// Filled by StoreICPMInitialConditions.
        /// </summary>
        double ICPM_StartingWaterSurfaceElevation { get; }
        double ICPM_StartingVolume { get; }
        double ICPM_StartingOutflow { get; }
        double ICPM_StartingInfiltration { get; }

        double ICPM_InitialVolume { get; }
        double ICPM_TotalVolumeIn { get; }
        double ICPM_TotalVolumeOut { get; }
        double ICPM_EndingPondVolume { get; }
        double ICPM_Difference { get; }
        double ICPM_EndingPondElevation { get; }
        double ICPM_PercentOfVolume { get; }

        double TimeToMaximumStorage { get; }
        double MaximumElevation { get; }
        double MaximumVolume { get; }

        /// <summary>
        /// Filled by StoreICPMRoutingPeaks, in pairs of time and rate.
        /// </summary>
        double TimeToForwardInflowPeak { get; }
        double ForwardInflowPeak { get; }
        double TimeToReverseInflowPeak { get; }
        double ReverseInflowPeak { get; }
        double TimeToForwardOutflowPeak { get; }
        double ForwardOutflowPeak { get; }
        double TimeToReverseOutflowPeak { get; }
        double ReverseOutflowPeak { get; }

        /// <summary>
        /// The six volume totals, also filled by StoreICPMRoutingPeaks.
        /// </summary>
        double ForwardTotalVolumeIn { get; }
        double ForwardInfTotalVolumeIn { get; }
        double ForwardTotalVolumeOut { get; }
        double ReverseTotalVolumeIn { get; }
        double ReverseInfTotalVolumeOut { get; }
        double ReverseTotalVolumeOut { get; }
    }
}
