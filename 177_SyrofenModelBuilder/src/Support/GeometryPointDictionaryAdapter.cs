/*
 * Lets an untyped IDictionary of GeometryPoint values stand in for a GeometryPointDictionary.
 * Contains, Count and the indexer getter go to the wrapped dictionary, not to the inherited typed
 * map.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.ModelBuilder;

namespace Syrofen.ModelBuilder.Support
{
  public class GeometryPointDictionaryAdapter : GeometryPointDictionary
  {
    #region Private Fields
    private IDictionary _KeyToGeometryPointMap;
    #endregion

    #region Construction
    public GeometryPointDictionaryAdapter(IDictionary keyToGeometryPointMap)
    {
      _KeyToGeometryPointMap = keyToGeometryPointMap;
    }
    #endregion

    #region Public Methods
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
        // Each read casts the stored value to GeometryPoint and wraps it in a new coordinates
        // object, so a value of another type makes the cast throw.
        return new ModelBuilderCoordinates((GeometryPoint)_KeyToGeometryPointMap[key]);
      }
    }

    #endregion
  }
}
