/*
 * Names the two mesh shapes, rectangle (0) and triangle (1).
 */
namespace Syrofen.Calculations.SWMM5.TwoDModeling
{
    public enum TwoDMeshType
    {
        Rectangle = 0,
        Triangle = 1
    }
}
