/*
 * Presents a caller's array of 2D points as a ModelBuilderCoordinatesList and reads that array on
 * every call. The indexer overrides only the getter, and conversion to 3D fills Z with zero.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.ModelBuilder;

namespace Syrofen.ModelBuilder.Support
{
  public class GeometryPointArrayModelBuilderCoordinateListAdapter : ModelBuilderCoordinatesList
  {
    #region Private Fields
    private GeometryPoint[] _SourceData;
    #endregion

    #region Construction
    public GeometryPointArrayModelBuilderCoordinateListAdapter(GeometryPoint[] source)
    {
      _SourceData = source;
    }
    #endregion

    #region Public Methods

    public override GeometryPoint[] ToGeometryPoint2DArray()
    {
      // Returns the wrapped array itself, so changes made by the receiver reach this adapter.
      return _SourceData;
    }

    public override GeometryPoint3D[] ToGeometryPoint3DArray()
    {
      GeometryPoint3D[] points = new GeometryPoint3D[_SourceData.Length];
      for (int i = 0; i < _SourceData.Length; i++)
      {
        GeometryPoint point2d = _SourceData[i];
        // Z is set to 0, so (10, 20) becomes (10, 20, 0).
        points[i] = new GeometryPoint3D(point2d.X, point2d.Y, 0);
      }
      return points;
    }

    public override int Count
    {
      get { return _SourceData.Length; }
    }

    public override ModelBuilderCoordinates this[int index]
    {
      get 
      {
        // Each read wraps the stored point in a new ModelBuilderCoordinates.
        return new ModelBuilderCoordinates(_SourceData[index]);
      }
    }

    protected override List<ModelBuilderCoordinates> Coords
    {
      get
      {
        // A new list is built on every access, so edits to it do not reach the source array.
        List<ModelBuilderCoordinates> mbCoords = new List<ModelBuilderCoordinates>(_SourceData.Length);
        foreach (GeometryPoint point in _SourceData)
        {
          mbCoords.Add(new ModelBuilderCoordinates(point));
        }
        return mbCoords;
      }
    }
    #endregion
  }
}
