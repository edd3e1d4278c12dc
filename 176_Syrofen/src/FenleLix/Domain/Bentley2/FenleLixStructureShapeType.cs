/*
 * Manhole plan shape, Circular 0 or Box 1, used by FenleLixManhole.Shape.
 */
namespace Syrofen.FenleLix.Domain.Bentley2
{
    public enum FenleLixStructureShapeType : int
    {
        Circular,
        Box
    }
}
