namespace Syrofen.GraphicsFileLibrary.VectorFileLibrary.CADFile
{
    /// <summary>The kinds of entity a CAD file's layer data set holds.</summary>
    public enum CADLayerType
    {
        Point,
        Polyline,
        Polygon,
        Annotation
    }
}
