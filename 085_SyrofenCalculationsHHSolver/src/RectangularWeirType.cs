/*
 * Rectangular weir end condition; Supressed is the default value, zero.
 */
namespace Syrofen.Calculations.HHSolver
{
    public enum RectangularWeirType
    {
        Supressed,
        Contracted
    }
}
