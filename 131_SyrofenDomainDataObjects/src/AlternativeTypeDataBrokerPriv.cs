/*
 * Lists the domain element types that the field types of one alternative type support, ordered
 * from shallowest to deepest in the type hierarchy. The field types come from the metadata cache's
 * shared default view, each supported type is gathered once, and the broker's parent links give
 * each type its depth.
 */
using System;
using System.Data;

using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
  public static class AlternativeTypeDataBrokerPriv
  {
    public static HmIDCollection SupportedDomainElementTypeIDs(MetaDataCache metaDataCache, IDomainElementTypeDataBroker broker, int alternativeTypeID)
    {
      // FindRows needs this sort, and the sort stays on the shared view afterwards.
      metaDataCache.DomainElementFieldType.DefaultView.Sort = "AlternativeTypeID";
      DataRowView[] fieldTypes = metaDataCache.DomainElementFieldType.DefaultView.FindRows(alternativeTypeID);
      System.Collections.Generic.Dictionary<int, bool> supportedDEs = new System.Collections.Generic.Dictionary<int, bool>();
      for(int i = 0; i < fieldTypes.Length; i++)
      {
        foreach(MetaDataCache.SupportedDomainElementTypeRow row in ((MetaDataCache.DomainElementFieldTypeRow)fieldTypes[i].Row).GetChildRows("DomainElementFieldTypeSupportedDomainElementType"))
        {
          int supportedDEId = row.DomainElementTypeID;
          if(!supportedDEs.ContainsKey(supportedDEId))
          {
            supportedDEs.Add(supportedDEId, true);
          }
        }
      }
      int index = 0;
      int[] idArray = new int[supportedDEs.Count];
      int[] levelArray = new int[idArray.Length];
      System.Collections.Generic.Dictionary<int, bool>.Enumerator it = supportedDEs.GetEnumerator();
      while(it.MoveNext())
      {
        int deId = it.Current.Key;
        idArray[index] = deId;
        int level = 0;
        // A root type gets level 1, and a type whose parent is a root gets level 2.
        do
        {
          level++;
          deId = broker.GetParentID(deId);
        } while(deId != 0);
        levelArray[index++] = level;
      }
      Array.Sort(levelArray, idArray);
      return new HmIDCollection(idArray);
    }
  }
}
