/*
 * Gutter open cross sections are either a trapezoid or generic.
 */
namespace Syrofen.StormSewer
{
    public enum GutterPhysical_OpenCrossSectionTypeEnum
    {
        GutterPhysical_TrapezoidType = 0,
        GutterPhysical_GenericType = 1,
    }
}
