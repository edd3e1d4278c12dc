/*
 * Generic map from object keys to geometry values of type T, backed by one Dictionary created in
 * either constructor. Every member is virtual, so adapter subclasses can serve them from another
 * store instead of the inherited map.
 */
using System.Collections.Generic;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.ModelBuilder;

namespace Syrofen.ModelBuilder.Support
{
  public class GeometryDictionaryBase<T>
  {
    #region Private Fields
    private Dictionary<object, T> _GeometryMap;
    #endregion

    #region Construction
    public GeometryDictionaryBase()
    {
      _GeometryMap = new Dictionary<object, T>() ;
    }

    public GeometryDictionaryBase(int capacity)
    {
      _GeometryMap = new Dictionary<object, T>(capacity);
    }
    #endregion
    
    #region Public Methods

    /// <summary>
    /// Indicates if the geometry exists
    /// </summary>
    public virtual bool Contains(object key)
    {
      return _GeometryMap.ContainsKey(key);
    }

    /// <summary>
    /// Returns the live backing dictionary, so changes made through it show up in Count, Contains
    /// and the indexer.
    /// </summary>
    public virtual Dictionary<object, T> SourceMap
    {
      get { return _GeometryMap; }
    }

    public virtual int Count
    {
      get { return _GeometryMap.Count; }
    }

    /// <summary>
    /// A read of a missing key throws KeyNotFoundException; a write adds the key or replaces its
    /// value.
    /// </summary>
    public virtual T this[object key]
    {
      get
      {
        return _GeometryMap[key];
      }
      set 
      {
        _GeometryMap[key] = value;
      }
    }

    /// <summary>
    /// Unlike the indexer setter, Add throws ArgumentException when the key is already present.
    /// </summary>
    public virtual void Add(object key, T geometry)
    {
      _GeometryMap.Add(key, geometry);
    }

    #endregion
  }
}
