/*
 * Caches numeric field values for support elements, always stored in the storage unit while
 * callers read and write in the current working unit. InitializeIfNeeded bulk-loads the cache with
 * the working unit temporarily switched to the storage unit. UpdateCache converts each incoming
 * working-unit value to storage before caching it. GetValue converts back to the working unit.
 * GetValues and GetValues(ids) return cached storage-unit values without converting them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;



namespace Syrofen.Domain.ModelingObjects.Water.Support.Controls
{
  public class ControlsUnitizedField : SupportElementUnitizedFieldBase, IControlUnitizedField, IControlField, IDisposable
  {
    #region Constructors

    public ControlsUnitizedField(IDomainDataSet domainDataSet, IFieldType attributeType, ISupportElementManagerDataBroker supportElementManagerDataBroker)
        : base(domainDataSet, attributeType, supportElementManagerDataBroker)
    {
    }

    #endregion

    public void ResetWorkingUnit()
    {
      // Makes the working unit equal to the storage unit, so values read and written through
      // GetValue and SetValue need no conversion.
      WorkingUnitIndex = StorageUnitIndex;
    }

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

      IHmIDToDoubleDictionary IDsToDoubleLookup = DictionaryLibrary.NewHmIDToDoubleDictionary(ids.Count);

      for (int i = 0; i < ids.Count; i++)
      {
        // Ids missing from the bulk load are fetched one at a time, and UpdateCache converts each
        // one to the storage unit before it is cached.
        if (!Cache.Contains(ids[i]))
        {
          UpdateCache(ids[i], GetDoubleValue(ids[i]));
        }
        IDsToDoubleLookup[ids[i]] = Cache[ids[i]];
      }

      return IDsToDoubleLookup;
    }

    public override object GetValue(int elementID)
    {
      InitializeIfNeeded();
      if (Cache == null)
      {
        return DefaultValue;
      } 
      if (!Cache.Contains(elementID))
      {
        double elementValue = GetDoubleValue(elementID);

        UpdateCache(elementID, elementValue);
      }

      // The cache holds storage-unit values, so each read is converted back. For example,
      // SetValue(7, x) caches x in storage units, and GetValue(7) converts it back to the working
      // unit.
      return UnitLibrary.GetValueInWorkingUnit(Cache[elementID], this);
    }

    public override void SetValue(int elementID, object value)
    {
        InitializeIfNeeded();

        base.SetValue(elementID, value);

        // The value is unboxed as a double after the base write, so the cache receives the same
        // number the base was given.
        UpdateCache(elementID, (double)value);
    }

    #endregion


    #region IDisposable Members

    public void Dispose()
    {
      Flush();
    }

    #endregion

    #region Private Methods

        private void UpdateCache(int elementID, double value)
    {
      if (!Cache.Contains(elementID))
      {
        Cache.Add(elementID, (double)DefaultValue);
      }

      // Input is treated as a working-unit value and converted, keeping every cache entry in the
      // storage unit.
      Cache[elementID] = (double)UnitLibrary.GetValueInStorageUnit(value, this);
    }

    
    public void InitializeIfNeeded()
    {
      if (Cache == null)
      {
        // The working unit is saved and swapped to the storage unit so the base returns
        // storage-unit values for the cache. The finally block restores it even if loading throws.
        UnitConversionManager.UnitIndex tempIndex = WorkingUnitIndex;
        WorkingUnitIndex = StorageUnitIndex;

        try
        {
          Cache = (IHmIDToDoubleDictionary)base.GetValues();
        }
        finally
        {
          WorkingUnitIndex = tempIndex;
        }
      }
    }

    #endregion


    #region Properties

    private IHmIDToDoubleDictionary Cache { get; set; }

    #endregion
  }
}
