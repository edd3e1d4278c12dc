/*
 * Delegate for a function taking one double and returning a double.
 */
namespace Syrofen.Calculations.SWMM5.Helper
{
    public delegate double SimpleFunction(double xVal);
}
