/*
 * Boundary condition kinds; Crown jumps to 10 after the run from 0 to 6.
 */
namespace Syrofen.StormSewer
{
    public enum BoundaryConditionType
    {
        FreeOutfall = 0,
        TimeElevation = 1,
        UserDefinedTailwater = 2,
        ElevationFlowCurve = 3,
        BoundaryElement = 4,
        BoundaryNormal = 5,
        BoundaryTidal = 6,
        Crown = 10,
    }
}
