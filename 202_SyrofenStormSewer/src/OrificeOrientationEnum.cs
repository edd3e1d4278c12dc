/*
 * Orifice orientation: parallel or perpendicular.
 */
namespace Syrofen.StormSewer
{
    public enum OrificeOrientationEnum
    {
        ParallelOrificeType = 0,
        PerpendicularOrificeType = 1,
    }
}
