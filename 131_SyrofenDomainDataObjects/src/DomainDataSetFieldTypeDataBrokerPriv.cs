/*
 * Reads domain data set field types from the metadata cache: one lookup maps a name to its field
 * type id, returning the caller's nullValue when no row has that name, and another copies every
 * row's id in row order.
 */
using System;

using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
  public static class DomainDataSetFieldTypeDataBrokerPriv
  {
    public static int GetId(MetaDataCache metaDataCache, string name, int nullValue) 
    {
      MetaDataCache.DomainDataSetFieldTypeRow fieldTypeRow = metaDataCache.DomainDataSetFieldType.FindByName(name);
      if (fieldTypeRow == null) 
      {
        return nullValue;
      }
      return fieldTypeRow.FieldTypeID;
    }

    public static HmIDCollection FieldTypeIDs(MetaDataCache metaDataCache)
    {
      HmIDCollection idCol = new HmIDCollection(metaDataCache.DomainDataSetFieldType.Rows.Count);
      foreach (MetaDataCache.DomainDataSetFieldTypeRow row in metaDataCache.DomainDataSetFieldType.Rows) 
      {
        idCol.Add(row.FieldTypeID);
      }
      return idCol;
    }
  }
}
