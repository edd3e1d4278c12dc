/*
 * Chooses whether interpolation may extrapolate beyond the stored points.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
    public enum InterpolationOptionType
    {
        NoExtrapolation = 0,
        Extrapolate = 1,
    }
}
