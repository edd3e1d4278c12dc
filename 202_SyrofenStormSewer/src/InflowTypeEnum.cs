/*
 * Inflow load kinds: fixed, hydrograph or inflow pattern.
 */
namespace Syrofen.StormSewer
{
    public enum InflowTypeEnum
    {
        FixedLoadType = 0,
        HydrographLoadType = 1,
        InflowPatternType = 2,
    }
}
