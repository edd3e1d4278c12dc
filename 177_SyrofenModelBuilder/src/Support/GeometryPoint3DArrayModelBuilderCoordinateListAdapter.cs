/*
 * Presents a caller's array of 3D points as a ModelBuilderCoordinatesList and reads that array
 * directly on every call. Each read wraps a point in a new ModelBuilderCoordinates, and each write
 * replaces the array slot, so the caller's array changes too.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.ModelBuilder;

namespace Syrofen.ModelBuilder.Support
{
  public class GeometryPoint3DArrayModelBuilderCoordinateListAdapter : ModelBuilderCoordinatesList
  {
    #region Private Fields
    private GeometryPoint3D[] _SourceData;
    #endregion

    #region Construction
    public GeometryPoint3DArrayModelBuilderCoordinateListAdapter(GeometryPoint3D[] source)
    {
      _SourceData = source;
    }
    #endregion
    public override ModelBuilderCoordinates this[int index]
    {
      get
      {
        return new ModelBuilderCoordinates(_SourceData[index]);
      }
      set
      {
        // The write goes back into the shared array.
        // ModelBuilderGeometryHelper.AppendStartPointToPolyine relies on this: it sets data[0] and
        // then re-encodes the same array.
        _SourceData[index] = value.ToPoint3D();
      }
    }

    #region Public Methods
    public override GeometryPoint[] ToGeometryPoint2DArray()
    {
      GeometryPoint[] points = new GeometryPoint[_SourceData.Length];
      for (int i = 0; i < _SourceData.Length; i++)
      {
        GeometryPoint3D point3D = _SourceData[i];
        // Z is dropped and X and Y carry over unchanged, so (1, 2, 3) becomes (1, 2).
        points[i] = new GeometryPoint(point3D.X, point3D.Y);
      }
      return points;
    }

    public override GeometryPoint3D[] ToGeometryPoint3DArray()
    {
      // Returns the wrapped array itself rather than a copy, so edits by the receiver change this
      // adapter's data.
      return _SourceData;
    }

    public override int Count
    {
      get { return _SourceData.Length; }
    }

    protected override List<ModelBuilderCoordinates> Coords
    {
      get
      {
        // A fresh list is built on each access, so changes to that list are not written back to
        // the array.
        List<ModelBuilderCoordinates> mbCoords = new List<ModelBuilderCoordinates>(_SourceData.Length);
        foreach (GeometryPoint3D  point in _SourceData)
        {
          mbCoords.Add(new ModelBuilderCoordinates(point));
        }
        return mbCoords;
      }
    }
    #endregion
  }
}
