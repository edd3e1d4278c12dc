/*
 * Shapes whose support the cross-section interfaces check.
 */
namespace Syrofen.StormSewer
{
    public enum CrossSectionShape
    {
        Rectangular = 0,
        Trapezoidal = 1,
        Circular = 2,
        Parabolic = 3,
        Irregular = 4,
    }
}
