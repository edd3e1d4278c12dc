/*
 * The single location of a point record in ShapeData.
 */
using Syrofen.Support.Support;

namespace Syrofen.GraphicsFileLibrary.VectorFileLibrary.ShapeFile
{
    public interface IPointData
    {
        GeometryPoint Location { get; }
    }
}
