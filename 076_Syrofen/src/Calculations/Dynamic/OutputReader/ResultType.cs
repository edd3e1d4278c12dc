/*
 * Numbers result kinds from 0: three profiling results, three time series results, then two
 * manhole water elevation results.
 */
namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public enum ResultType //corresponding to .fld result type
    {
        ProfilingFlow = 0,
        ProfilingWaterElevation,
        ProfilingVelocity,
        TimeSeriesFlow,
        TimeSeriesWaterDepth,
        TimeSeriesVelocity,
        ManholeWaterElevation,
        ManholeTimeSeriesWaterElevation
    }
}
