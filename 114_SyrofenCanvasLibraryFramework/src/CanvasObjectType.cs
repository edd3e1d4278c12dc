namespace Syrofen.CanvasLibrary.Framework
{
    /// <summary>
    /// Passed to the base constructor to identify each object's kind; explicit numbers should stay
    /// stable and new kinds should be added at the end.
    /// </summary>
    public enum CanvasObjectType
    {
        PolylineCanvasObject = 0,
        PolygonCanvasObject = 1,
        TextCanvasObject = 2,
        GridCanvasObject = 3,
        RectangleCanvasObject = 4,
        TextToPolylineLeaderLineCanvasObject = 5,
        RectangularCrossSectionCanvasObject = 6,
        CircularCrossSectionCanvasObject = 7,
        TrapezoidalCrossSectionCanvasObject = 8,
        ParabolicCrossSectionCanvasObject = 9,
        IrregularCrossSectionCanvasObject = 10,
        CircleCanvasObject = 11,
        AnnotationTableCanvasObject = 12,
        DashedLineCanvasObject = 13,
        // A grouped object on an annotation layer, which 202's profile canvas groups with its layer's other objects.
        CanvasObjectGML = 14,

    }
}
