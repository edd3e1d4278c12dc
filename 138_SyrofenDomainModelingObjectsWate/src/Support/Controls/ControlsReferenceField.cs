/*
 * Caches reference values of a support element field, loading all of them from the base on first
 * access and serving later reads from that dictionary. Writes update the base first and then the
 * cache. Flush or Dispose clears the cache so the next access reloads from the base. Same lazy
 * caching pattern as the notes field, but over the support element reference base.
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
  public class ControlsReferenceField : SupportElementReferenceFieldBase, IControlField, IDisposable
  {
    #region Constructors

    public ControlsReferenceField(IDomainDataSet domainDataSet, IFieldType attributeType, ISupportElementManagerDataBroker supportElementManagerDataBroker)
        : base(domainDataSet, attributeType, supportElementManagerDataBroker)
    {
    }

    #endregion


    #region Public Methods


    public void Flush()
    {
      Cache = null;
    }

    public override IDictionary GetValues()
    {
      InitializeIfNeeded();
      return Cache;
    }

    public override IDictionary GetValues(HmIDCollection ids)
    {
      InitializeIfNeeded();

      // Copies only the requested ids into a fresh dictionary sized to the id count, leaving the
      // shared cache untouched.
      IHmIDToObjectDictionary IDsToReferenceLookup = new HmIDToObjectHashtable(ids.Count);

      for (int i = 0; i < ids.Count; i++)
      {
        IDsToReferenceLookup[ids[i]] = Cache[ids[i]];
      }

      return IDsToReferenceLookup;
    }

    public override object GetValue(int elementID)
    {
      InitializeIfNeeded();

      // Reached only when the base returned no dictionary to cache; then DefaultValue is returned
      // without consulting the base per element.
      if (Cache == null)
      {
        return this.DefaultValue;
      } 

      // An id absent from the bulk load is fetched individually from the base and added, so
      // repeated reads of it hit the cache.
      if (!Cache.Contains(elementID))
      {
        object elementValue = base.GetValue(elementID);

        UpdateCache(elementID, elementValue);
      }

      return Cache[elementID];
    }

    public override void SetValue(int elementID, object value)
    {
        InitializeIfNeeded();

        // Writing the base before the cache keeps the cache unchanged if the base rejects the
        // value.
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
        if (!Cache.Contains(elementID))
        {
            Cache.Add(elementID, this.DefaultValue);
        }

      Cache[elementID] = value;
    }

    #endregion


    #region Properties

    private IHmIDToObjectDictionary Cache { get; set; }

    #endregion

  }
}
