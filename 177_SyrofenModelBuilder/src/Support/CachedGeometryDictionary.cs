/*
 * Keeps three geometry lookup tables, for points, polylines and polygons, and creates each one on
 * the first read of its property. The same instance then serves every later read, so entries added
 * by one caller are visible to every other holder of this object.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder.Support
{
  public class CachedGeometryDictionary
  {
    #region Private Fields
    private GeometryPolylineDictionary _PolylineDictionary;
    private GeometryPointDictionary _PointDictionary;
    private IDictionary _PolygonDictionary;
    #endregion

    #region Construction
    public CachedGeometryDictionary()
    {

    }
    #endregion

    #region Public Properties
    public GeometryPointDictionary PointDictionary
    {
      get 
      {
        if (_PointDictionary == null)
        {
          _PointDictionary = new GeometryPointDictionary();
        }
        return _PointDictionary; 
      }
    }

    public GeometryPolylineDictionary PolylineDictionary
    {
      get
      {
        if (_PolylineDictionary == null)
        {
          _PolylineDictionary = new GeometryPolylineDictionary();
        }
        return _PolylineDictionary;
      }
    }

    public IDictionary PolygonDictionary
    {
      get
      {
        if (_PolygonDictionary == null)
        {
          // Polygons use an untyped Hashtable, so their keys and values are plain objects with no
          // type checks.
          _PolygonDictionary = new Hashtable();
        }
        return _PolygonDictionary;
      }
    }

    #endregion
  }
}
