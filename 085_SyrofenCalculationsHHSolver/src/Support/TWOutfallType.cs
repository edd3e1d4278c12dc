/*
 * Tailwater condition at an outfall; FreeOutfall is the default value, zero.
 */
namespace Syrofen.Calculations.HHSolver.Support
{
    public enum TWOutfallType
    {
        FreeOutfall,
        DownstreamChannel,
        EQTW
    }
}
