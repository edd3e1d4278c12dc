using Syrofen.Support.Support;

namespace Syrofen.GraphicsFileLibrary.VectorFileLibrary.ShapeFile
{
    /// <summary>
    /// A polyline record: one point array for each of its parts.
    /// </summary>
    public interface IPolylineData
    {
        GeometryPoint[][] Parts { get; }
    }
}
