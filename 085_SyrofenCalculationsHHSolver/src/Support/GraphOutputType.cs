/*
 * Graph output kind with explicit values; Curve is zero and so is the default.
 */
namespace Syrofen.Calculations.HHSolver.Support
{
    public enum GraphOutputType
    {
        Curve = 0,
        CrossSection = 5,
    }
}
