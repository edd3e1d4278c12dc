/*
 * Loads an alternative's plain field values in one query and caches them by field type ID. The
 * values cover a domain element type and all its descendant types. The constructor sorts the
 * requested field type IDs into two lists, skipping enumerated-member and collection fields, and
 * then calls BulkLoadFieldValues. That method builds the SELECT text, creates one typed dictionary
 * per field and hands them all to the recordset. GetValues answers from that cache and falls back
 * to the alternative record broker for any field it does not hold, while Dispose(int) releases one
 * cached field and Refresh rebuilds the whole cache.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using Syrofen.Support.OOP.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
  public class DaoAlternativeRecordDataReaderBrokerBase : DaoDataBrokerBase, IAlternativeRecordDataReaderBroker
  {
    private IAlternativeRecordDataBroker alternativeRecordDataBroker;
    private int alternativeID;
    private int alternativeTypeID;
    private int domainElementTypeID;
    /// <summary>
    /// Field type IDs of Integer data type. They are loaded before regularFieldTypeIDs, and that
    /// order fixes both the column order of the query and the slot order of the dictionaries.
    /// </summary>
    private HmIDCollection unitizedFieldTypeIDs = new HmIDCollection();
    /// <summary>
    /// Field type IDs of every other loaded data type, placed after the Integer ones in both the
    /// query and the dictionary array.
    /// </summary>
    private HmIDCollection regularFieldTypeIDs = new HmIDCollection();
    /// <summary>
    /// Dictionaries of loaded values keyed by field type ID; created on first access through
    /// CachedFields.
    /// </summary>
    private IHmIDToObjectDictionary cachedFields;

    public DaoAlternativeRecordDataReaderBrokerBase(IDaoDataConnection dataConnection,
                                                    IAlternativeRecordDataBroker alternativeRecordDataBroker, int alternativeID,
                                                    int domainElementTypeID, int alternativeTypeID, HmIDCollection fieldTypeIDs)
    : base(dataConnection)
    {
      this.alternativeRecordDataBroker = alternativeRecordDataBroker;
      this.alternativeID = alternativeID;
      this.alternativeTypeID = alternativeTypeID;
      this.domainElementTypeID = domainElementTypeID;

      // Each ID is sorted into one of the two lists below. An ID skipped here is never cached, so
      // GetValues always reads it through the alternative record broker.
      for (int i = 0; i < fieldTypeIDs.Count; i++)
      {
        int fieldTypeID = fieldTypeIDs[i];

        ///////////////////////////////////////////////////////////
        //Do not load the overriden attribute or the collection attribute.
        // Collection attributes will be handled separately.
        if (DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeID) != 0
          || DataConnection.DomainElementFieldTypeDataBroker.GetCollectionFieldTypeParentID(fieldTypeID) != 0)
        {
          continue;
        }

        // Only Unit fields get unitized dictionaries; every other data type is loaded into a
        // dictionary typed for its own data type.
        if (DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType(fieldTypeID) == FieldDataType.Integer)
        {
          unitizedFieldTypeIDs.Add(fieldTypeID);
        }
        else
        {
          regularFieldTypeIDs.Add(fieldTypeID);
        }
      }

      // The cache is filled during construction, so GetValues for a loaded field needs no further
      // query.
      BulkLoadFieldValues();
    }

    /// <summary>
    /// Returns the cached dictionary when the field was bulk loaded and not disposed. Otherwise
    /// each call goes to the alternative record broker with this alternative and element type.
    /// </summary>
    public IDictionary GetValues(int fieldTypeID)
    {
      if (CachedFields.Contains(fieldTypeID))
      {
        return (IDictionary)CachedFields[fieldTypeID];
      }

      return AlternativeRecordDataBroker.GetValues(AlternativeID, fieldTypeID, DomainElementTypeID);
    }

    /// <summary>
    /// Removes one field's dictionary from the cache, after which GetValues for that field goes to
    /// the broker. Asking for a field that is not cached, including one already disposed, throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void Dispose(int fieldTypeID)
    {
      if(CachedFields.Contains(fieldTypeID))
      {
        CachedFields[fieldTypeID] = null;
        CachedFields.Remove(fieldTypeID);
      }
      else
      {
        throw new IndexOutOfRangeException();
      }
    }

    /// <summary>
    /// Disposes the base first, then empties the cache so this broker no longer holds the
    /// dictionaries.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing); 

      if(CachedFields != null)
      {
        CachedFields.Clear();
      }
    }

    protected IAlternativeRecordDataBroker AlternativeRecordDataBroker
    {
      get { return alternativeRecordDataBroker; }
    }

    private void BulkLoadFieldValues()
    {
      // Names are taken in the same order as the two ID lists, Integer fields first. The
      // dictionary array built later follows that order, so the i-th selected field column and
      // fields[i] refer to the same field type.
      string[] fieldTypeNames = new string[unitizedFieldTypeIDs.Count + regularFieldTypeIDs.Count];
      int fieldsCounter = 0;

      for (int i = 0; i < unitizedFieldTypeIDs.Count; i++)
      {
        fieldTypeNames[fieldsCounter] = DataConnection.DomainElementFieldTypeDataBroker.GetName(unitizedFieldTypeIDs[i]);
        fieldsCounter++;
      }

      for (int i = 0; i < regularFieldTypeIDs.Count; i++)
      {
        fieldTypeNames[fieldsCounter] = DataConnection.DomainElementFieldTypeDataBroker.GetName(regularFieldTypeIDs[i]);
        fieldsCounter++;
      }

      string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(DomainElementTypeID);
      // The record table is named after the top parent type that supports this alternative type,
      // while the data table uses the element type's own name.
      int topParentDomainElementTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(DomainElementTypeID, AlternativeTypeID);
      string topParentDomainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(topParentDomainElementTypeID);

      string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID);

      string recordTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(topParentDomainElementTypeName, alternativeTypeName);

      //When a data element type has no child data element type, the number of domain elements
      //  is limited to just the one domain element type.  Removing the restriction
      //  allows for the query to be locked into a public access plan.  The execution time reduction is about 1ms.
      //  We are trying to combat this issue:
      // http://msdn.microsoft.com/library/default.asp?url=/library/en-us/odbcjet/html/Jetpro_MemoryLeak.asp
      string dataTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(domainElementTypeName, alternativeTypeName);

      // The type's own ID is appended to its descendants. A count of 1 means the type has no
      // children, which selects the single-type query with a [@DomainElementTypeID] parameter
      // instead of an IN list.
      HmIDCollection childIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(DomainElementTypeID, true);
      childIDs.Add(DomainElementTypeID);

      string queryText = SelectValuesQueryText(fieldTypeNames, recordTableName, dataTableName, childIDs.Count == 1);

      if (childIDs.Count > 1)
      {
        // Builds the IN list and drops the final comma. For descendants 5 and 7 plus own type 3
        // this gives "5,7,3", which replaces {0} in the query text; the single-type text has no
        // {0} and is not formatted.
        StringBuilder queryArguement = new StringBuilder();

        for (int i = 0; i < childIDs.Count; i++)
        {
          queryArguement.Append(childIDs[i].ToString());
          queryArguement.Append(",");
        }
        queryArguement.Remove(queryArguement.Length - 1, 1);

        queryText = string.Format(queryText, queryArguement.ToString());
      }

      using (DaoQueryDef queryDef = NewQuery(queryText))
      {
        queryDef.SetParameterValue("[@AlternativeID]", AlternativeID);

        if (childIDs.Count == 1)
        {
          queryDef.SetParameterValue("[@DomainElementTypeID]", DomainElementTypeID);
        }

        using (DaoRecordset recordset = queryDef.OpenRecordset(RecordsetType.OpenForwardOnly))
        {
          // count sums the cached element counts of the type and its descendants for the data set
          // returned by GetDomainDataSetID. It is passed with the data type to each new
          // dictionary.
          int count = 0;
          HmIDCollection dedendents = DataConnection.DomainElementTypeDataBroker.ChildIDs(domainElementTypeID, true);
          dedendents.Add(domainElementTypeID);
          int scenarioID = DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(AlternativeID);
          for (int i = 0; i < dedendents.Count; i++)
          {
            count += DataConnection.DomainElementManagerDataBroker(domainElementTypeID).CachedCount(scenarioID, dedendents[i]);
          }

          IDictionary[] fields = new IDictionary[fieldTypeNames.Length];
          fieldsCounter = 0;

          for (int i = 0; i < unitizedFieldTypeIDs.Count; i++)
          {
            fields[fieldsCounter] = TypeLibrary.NewTypedDictionaryFor(FieldDataType.Integer, count);
            CachedFields.Add(unitizedFieldTypeIDs[i], fields[fieldsCounter]);
            fieldsCounter++;
          }

          for (int i = 0; i < regularFieldTypeIDs.Count; i++)
          {
            fields[fieldsCounter] = TypeLibrary.NewTypedDictionaryFor(DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType(regularFieldTypeIDs[i]), count);
            CachedFields.Add(regularFieldTypeIDs[i], fields[fieldsCounter]);
            fieldsCounter++;
          }

          // The dictionaries are already registered in the cache when BulkLoadData runs, so the
          // cache holds whatever the forward-only recordset fills into them.
          recordset.BulkLoadData(fields);
        }
      }
    }

    private IHmIDToObjectDictionary CachedFields
    {
      get
      {
        if (cachedFields == null)
        {
          cachedFields = new HmIDToObjectHashtable();
        }

        return cachedFields;
      }
    }

    public int AlternativeID
    {
      get { return alternativeID; }
    }

    public int DomainElementTypeID
    {
      get { return domainElementTypeID; }
    }

    public int AlternativeTypeID
    {
      get { return alternativeTypeID; }
    }

    /// <summary>
    /// The cache is cleared first because BulkLoadFieldValues adds every field type ID again.
    /// Dictionaries that callers got before this call still point at the old data.
    /// </summary>
    public void Refresh()
    {
      CachedFields.Clear();
      BulkLoadFieldValues();
    }

    #region SQL query statements

    private static string SelectValuesQueryText(string[] fieldTypeNames, string recordTableName, string dataTableName, bool useSingleDomainElementType)
    {
      StringBuilder queryText = new StringBuilder();

      queryText.Append("PARAMETERS [@AlternativeID] Long");

      if (useSingleDomainElementType)
      {
        queryText.Append(",[@DomainElementTypeID] Long");
      }

      queryText.Append(";");

      queryText.Append("SELECT @PointerRecordTableName.DomainElementID, ");

      for (int i = 0; i < fieldTypeNames.Length; i++)
      {
        queryText.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                       "@DataRecordTableName.{0}, ", fieldTypeNames[i]));
      }
      // Removes the comma of the final ", " and keeps its space before FROM. For example,
      // "P.DomainElementID, D.A, D.B, " becomes "P.DomainElementID, D.A, D.B ", and with no field
      // names the comma after DomainElementID is removed instead.
      queryText.Remove(queryText.Length - 2, 1);

      queryText.Append("FROM ((HMIModelingElement INNER JOIN HMIDomainElement ON HMIModelingElement.ElementID = HMIDomainElement.DomainElementID) ");
      queryText.Append("INNER JOIN @PointerRecordTableName ON (HMIDomainElement.DomainElementID = @PointerRecordTableName.DomainElementID)) ");
      queryText.Append("INNER JOIN @DataRecordTableName ON @DataRecordTableName.RecordID = @PointerRecordTableName.RecordID WHERE ");
      // Prototype elements and elements flagged deleted are left out of the results.
      queryText.Append("@PointerRecordTableName.AlternativeID=[@AlternativeID] AND HMIDomainElement.IsPrototype = False AND HMIModelingElement.IsDeleted = False ");

      if(useSingleDomainElementType)
      {
        queryText.Append("AND HMIDomainElement.DomainElementTypeID = [@DomainElementTypeID];");
      }
      else
      {
        queryText.Append("AND HMIDomainElement.DomainElementTypeID IN ({0});");
      }

      queryText.Replace("@PointerRecordTableName", recordTableName);
      queryText.Replace("@DataRecordTableName", dataTableName);

      return queryText.ToString();
    }

    #endregion
  }
}
