/*
 * Each Maximum member takes an even value from 0 to 6, and the TimeAt member after it takes the
 * next odd value.
 */
namespace Syrofen.Calculations.GVFResultReader
{
    public enum StormStatisticsFields
    {
        MaximumNodeElevation,
        TimeAtMaxNodeElevation,

        MaximumNodeHeadLoss,
        TimeAtMaxNodeHeadLoss,

        MaximumConduitAverageVelocity,
        TimeAtMaxAverageVelocity,

        MaximumConduitFlow,
        TimeAtMaxConduitFlow
    }
}
