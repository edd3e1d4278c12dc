using Syrofen.Support.Cad;

namespace Syrofen.GraphicsFileLibrary.VectorFileLibrary.ShapeFile
{
    /// <summary>
    /// A shape file read record by record: MoveFirst and MoveNext move through the Count records,
    /// and ShapeData is the current record's shape (IPointData, IMultipointData, IPolylineData or
    /// IPolygonData, after ShapeType).
    /// </summary>
    public interface IShapeFileDataSet : IVectorFileDataSet
    {
        ShapeType ShapeType { get; }

        object ShapeData { get; }

        void MoveFirst();

        void MoveNext();
    }
}
