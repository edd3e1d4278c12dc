using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder.Support
{
  /// <summary>
  /// Read-only view over an IDictionary of GeometryPoint3D values (PointZ shapefiles). Each read
  /// wraps the point in new 3D coordinates.
  /// </summary>
  public class GeometryPoint3DDictionaryAdapter : GeometryPointDictionary
  {
    private IDictionary _KeyToGeometryPointMap;

    public GeometryPoint3DDictionaryAdapter(IDictionary keyToGeometryPointMap)
    {
      _KeyToGeometryPointMap = keyToGeometryPointMap;
    }

    public override bool Contains(object key)
    {
      return _KeyToGeometryPointMap.Contains(key);
    }

    public override int Count
    {
      get { return _KeyToGeometryPointMap.Count; }
    }

    public override ModelBuilderCoordinates this[object key]
    {
      get
      {
        return new ModelBuilderCoordinates((GeometryPoint3D)_KeyToGeometryPointMap[key]);
      }
    }
  }
}
