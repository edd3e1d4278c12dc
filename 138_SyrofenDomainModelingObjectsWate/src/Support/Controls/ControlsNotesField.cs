/*
 * Keeps a lazily filled, per-element cache in front of a base edit field. The first read or write
 * of any kind loads every value from the base into Cache, and later reads are served from it.
 * Writes go to the base first and are then mirrored into the cache. Flush and Dispose drop the
 * cache so the next access reloads everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;



namespace Syrofen.Domain.ModelingObjects.Water.Support.Controls
{
  public class ControlsNotesField : ModelingElementEditFieldBase, IControlField, IDisposable
  {


    #region Constructors

    public ControlsNotesField(IDomainDataSet domainDataSet, IFieldType attributeType, IModelingElementManagerDataBroker modelingElementManagerDataBroker)
        : base(domainDataSet, attributeType, modelingElementManagerDataBroker)
    {
    }

    #endregion


    #region Public Methods

    /// <summary>
    /// Discards the cache; the next call to any accessor reloads all values from the base field.
    /// </summary>
    public void Flush()
    {
      Cache = null;
    }

    public override object GetValue(int elementID)
    {
      InitializeIfNeeded();

      if (!Cache.Contains(elementID))
      {
        object elementValue = base.GetValue(elementID);

        UpdateCache(elementID, elementValue);
      }

      return Cache[elementID];
    }

    public override IDictionary GetValues()
    {
      InitializeIfNeeded();
      // Returns the cache object itself, so callers see later writes through this field.
      return Cache;
    }

    public override IDictionary GetValues(HmIDCollection ids)
    {
      InitializeIfNeeded();

      // Builds a new dictionary sized to the requested ids, so callers get only those entries
      // rather than the shared cache.
      IHmIDToObjectDictionary IDsToNotesLookup = new HmIDToObjectHashtable(ids.Count);

      for (int i = 0; i < ids.Count; i++)
      {
        IDsToNotesLookup[ids[i]] = Cache[ids[i]];
      }

      return IDsToNotesLookup;
    }

    public override void  SetValue(int elementID, object value)
    {
        InitializeIfNeeded();

        // The base is written before the cache, so if the base write throws, the cache keeps its
        // old value.
        base.SetValue(elementID, value);

        UpdateCache(elementID, value);
    }

    #endregion


    #region IDisposable Members

    public void Dispose()
    {
      Flush();
    }

    #endregion


    #region Private Methods

        private void InitializeIfNeeded()
    {
      if (Cache == null)
      {
        Cache = (IHmIDToObjectDictionary)base.GetValues();
      }
    }

    private void UpdateCache(int elementID, object value)
    {
      // A missing id is first added with DefaultValue and then overwritten, so after the call the
      // id is always present with the given value.
      if (!Cache.Contains(elementID))
      {
        Cache.Add(elementID, DefaultValue);
      }

      Cache[elementID] = value;
    }

    #endregion


    #region Properties

    private IHmIDToObjectDictionary Cache { get; set; }

    #endregion

  }
}
