/*
 * Buildup function choices: none, power, exponential or saturation.
 */
namespace Syrofen.StormSewer
{
    public enum BuildupFunctEnum
    {
        NoBuildupFunctType = 0,
        PowerBuildupFunctType = 1,
        ExponentialBuildupFunctType = 2,
        SaturationBuildupFunctType = 3,
    }
}
