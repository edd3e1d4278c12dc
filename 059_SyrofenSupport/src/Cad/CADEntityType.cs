namespace Syrofen.Support.Cad
{
    /// <summary>
    /// Point is zero, so it is this enum's default value.
    /// </summary>
    public enum CADEntityType
    {
        Point = 0,
        Polyline,
        Area,
        Text,
        Rectangle,
        Points,
        Arc = 6,
        Circle = 7,
        // A line element of a DGN data set (121's DgnDb loaders list it beside polylines).
        Line = 8,
    }

}
