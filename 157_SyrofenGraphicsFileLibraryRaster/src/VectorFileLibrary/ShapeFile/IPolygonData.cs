using Syrofen.Support.Support;

namespace Syrofen.GraphicsFileLibrary.VectorFileLibrary.ShapeFile
{
    /// <summary>
    /// A polygon record: one ring of points for each of its parts, each ring closed (its last
    /// point repeats its first).
    /// </summary>
    public interface IPolygonData
    {
        GeometryPoint[][] Parts { get; }
    }
}
