/*
 * The points of a multipoint record, as ShapeData hands them out.
 */
using Syrofen.Support.Support;

namespace Syrofen.GraphicsFileLibrary.VectorFileLibrary.ShapeFile
{
    public interface IMultipointData
    {
        GeometryPoint[] Points { get; }
    }
}
