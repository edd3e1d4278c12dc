namespace Syrofen.GraphicsFileLibrary.VectorFileLibrary.ShapeFile
{
    /// <summary>
    /// The shape types of a shape file, with the numbers its header gives them.
    /// </summary>
    public enum ShapeType
    {
        NullShape = 0,
        Point = 1,
        Polyline = 3,
        Polygon = 5,
        Multipoint = 8
    }
}
