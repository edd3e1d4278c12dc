/*
 * Culvert inlet shapes with explicit values from one, so the default zero matches no member.
 */
namespace Syrofen.Domain.LibraryObjects
{
    public enum CulvertInletShape
    {
        CircularCulvert = 1,

        BoxCulvert = 2
    }
}
