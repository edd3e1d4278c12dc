/*
 * Lists the canvas layer kinds, numbered 0 to 12: grid, grade lines, elevations, structures, taps
 * and annotation tables with their text.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    public enum CanvasLayerType
    {
        Annotation = 0,
        EnergyGrade = 1,
        Grid = 2,
        GridText = 3,
        GroundElevation = 4,
        HydraulicGrade = 5,
        Invert = 6,
        Crown = 7,
        Structure = 8,
        Tap = 9,
        TapSide = 10,
        AnnotationTable = 11,
        AnnotationTableText = 12
    }
}
