/*
 * Reads and writes per-alternative element records in SQLite, where each element's field values
 * sit in rows keyed by DomainElementID and AlternativeID across a base alternative table,
 * enumerated-member tables and collection tables. A record is local to an alternative when a row
 * exists for it there. Otherwise reads climb the alternative parent chain, through
 * GetAlternativeParentIDs or GetAlternativeIDWithLocalRecord, to the nearest alternative that has
 * one. Writes first make the record local by copying rows from that ancestor through the
 * MakeRecordLocalImpl overloads, which cover the element type hierarchy, enumerated-member tables
 * and collection tables in turn. Enumerated-member rows are created lazily, so reads and bulk
 * queries insert missing rows before relying on them. Repeated queries go through CachedCommand
 * under string keys, with parameter values assigned on each call.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

using Syrofen.Domain.DataObjects.Log;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.OOP;
using Syrofen.Support.OOP.Data;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
using Syrofen.SQLite;

#endregion

namespace Syrofen.Domain.DataObjects.Sqlite
{
  /// <summary>
  /// Abstract base serving one alternative type and one domain element type. Subclasses supply the
  /// table names behind the local checks and the reader broker factory, and may override hooks such
  /// as OnSetValue and ShouldLogSetValue.
  /// </summary>
  public abstract class SqliteAlternativeRecordDataBrokerBase : SqliteElementDataBrokerBase, IAlternativeRecordDataBroker, IDomainTypeDataBroker, IDataBroker, IAlternativeRecordDataBrokerEx
  {
    #region Constructors

    /// <summary>
    /// Binds the broker to one alternative type and one element type. Both IDs are fixed for the
    /// life of the instance and feed every table-name lookup below.
    /// </summary>
    public SqliteAlternativeRecordDataBrokerBase(ISqliteDataConnection dataConnection, int alternativeTypeID, int domainElementTypeID)
      : base(dataConnection)
    {
      this.alternativeTypeID = alternativeTypeID;
      this.domainElementTypeID = domainElementTypeID;
    }

    #endregion

    #region IAlternativeRecordDataBroker Members

    #region DomainElementTypeID

    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.DomainElementTypeID"/>.
    /// </summary>
    public int DomainElementTypeID { get { return domainElementTypeID; } }
    /// <summary>
    /// Element type this broker serves; table names, field lists for record copying and cached
    /// command keys are derived from it.
    /// </summary>
    private readonly int domainElementTypeID;

    #endregion

    #region GetEmptyCollectionTable(fieldTypeID)

    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.NewCollectionTable(fieldTypeID)"/>.
    /// </summary>
    public DataTable GetEmptyCollectionTable(int fieldTypeID)
    {
      // Passes this broker's element type to the inherited GetCollectionTemplate, so the template
      // always matches this broker's element type.
      return GetCollectionTemplate(DomainElementTypeID, fieldTypeID);
    }

    #endregion

    #region NewAlternativeRecordDataReaderBroker(alternativeID, alternativeTypeID, domainElementTypeID, fieldTypeIDs)

    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.NewAlternativeRecordDataReaderBroker(alternativeID, domainElementTypeID, alternativeTypeID, fieldTypeIDs)"/>. 
    /// </summary>
    public abstract IAlternativeRecordDataReaderBroker NewAlternativeRecordDataReaderBroker(int alternativeID, int domainElementTypeID, int alternativeTypeID, HmIDCollection fieldTypeIDs);

    #endregion

    #region IsRecordLocal(elementID, alternativeID)
    /// <summary>
    /// Reports whether DataRecordTableName holds a row for the element in exactly this alternative;
    /// parents are not consulted. ExecuteInt32 returns true when the SELECT 1 produced a row, and
    /// the integer itself is not used.
    /// </summary>
    public virtual bool IsRecordInitialized(int elementID, int alternativeID)
    {
      SQLiteCommand c;
      CachedCommand(
          "SqliteAlternativeRecordDataBrokerBase.IsRecordLocal-" + DataRecordTableName,
          delegate(CommandTextContext context, out DbParameter[] parameters)
          {
            parameters = new[] { NewParameter("@DomainElementID", DbType.Int32), NewParameter("@AlternativeID", DbType.Int32) };
            return String.Format(CultureInfo.InvariantCulture,
                                 "SELECT 1 FROM {0} WHERE DomainElementID = @DomainElementID AND AlternativeID = @AlternativeID;",
                                 DataRecordTableName);
          },
          null,
          out c);

      ((SQLiteParameter)c.Parameters["@DomainElementID"]).Value = elementID;
      ((SQLiteParameter)c.Parameters["@AlternativeID"]).Value = alternativeID;

      int? result = null;
      return c.ExecuteInt32(ref result);
    }

    /// <summary>
    /// Table checked by IsRecordInitialized and InsertBaseRecord and joined by AreRecordsLocal; the
    /// subclass supplies it.
    /// </summary>
    protected abstract string DataRecordTableName { get; }

    #endregion

    #region InsertBaseRecord(elementID, alternativeID)

    /// <summary>
    /// Inserts a row holding only the two key columns into DataRecordTableName, so the other
    /// columns take the table's defaults. Any affected-row count other than one raises
    /// ApplicationException.
    /// </summary>
    public virtual void InsertBaseRecord(int elementID, int alternativeID)
    {
      SQLiteCommand c;
      CachedCommand(
          "SqliteAlternativeRecordDataBrokerBase.InsertBaseRecord-" + DataRecordTableName,
          delegate(CommandTextContext context, out DbParameter[] parameters)
          {
            parameters = new[] { NewParameter("@DomainElementID", DbType.Int32), NewParameter("@AlternativeID", DbType.Int32) };
            return String.Format(CultureInfo.InvariantCulture,"INSERT INTO {0} (DomainElementID, AlternativeID) VALUES (@DomainElementID, @AlternativeID);", DataRecordTableName);
          },
          null,
          out c);

      ((SQLiteParameter)c.Parameters["@DomainElementID"]).Value = elementID;
      ((SQLiteParameter)c.Parameters["@AlternativeID"]).Value = alternativeID;

      if (1 != c.ExecuteNonQuery())
        throw new ApplicationException();
    }
    
    #endregion

    #region VerifyInheritanceForLocalRecord(elementID, alternativeID)

    /// <summary>
    /// Throws NotSupportedException on every call at this level; subclasses may override it.
    /// </summary>
    public virtual void VerifyInheritanceForLocalRecord(int elementID, int alternativeID)
    {
      throw new NotSupportedException();
    }

    #endregion

    #region InsertChildRecord(elementID, alternativeID)

    /// <summary>
    /// Has no effect here. It stays an instance method, which the CA1822 suppression permits.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    public void InsertChildRecord(int elementID, int alternativeID)
    {
      //NOP
    }

    #endregion

    #region IsRecordLocal

    /// <summary>
    /// Table whose row marks a record as local; IsRecordLocal and DeleteDataRecord both use it.
    /// </summary>
    protected abstract string BaseDataRecordTableName { get; }
    
    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.IsRecordLocal(elementID, alternativeID)"/>
    /// </summary>
    public virtual bool IsRecordLocal(int elementID, int alternativeID)
    {
      // A record is local when BaseDataRecordTableName has a row for this element in exactly this
      // alternative, without looking at parents. Most methods below run this check before reading
      // or writing, and GetAlternativeIDWithLocalRecord calls it once per ancestor it visits.
      SQLiteCommand c;
      CachedCommand(
          "SqliteAlternativeRecordDataBrokerBase.IsRecordLocal-" + BaseDataRecordTableName,
          delegate(CommandTextContext context, out DbParameter[] parameters)
          {
            parameters = new[] { NewParameter("@DomainElementID", DbType.Int32), NewParameter("@AlternativeID", DbType.Int32) };
            return String.Format(CultureInfo.InvariantCulture,
                                 "SELECT 1 FROM {0} WHERE DomainElementID = @DomainElementID AND AlternativeID = @AlternativeID;",
                                 BaseDataRecordTableName);
          },
          null,
          out c);

      ((SQLiteParameter)c.Parameters["@DomainElementID"]).Value = elementID;
      ((SQLiteParameter)c.Parameters["@AlternativeID"]).Value = alternativeID;

      int? result = null;
      return c.ExecuteInt32(ref result);
    }

    /// <summary>
    /// Builds an element-ID to Boolean map for one alternative with a single LEFT JOIN from
    /// HMIDomainElement. An element with a matching DataRecordTableName row maps to true. An
    /// element without one maps to false, because the joined AlternativeID comes back NULL. The
    /// query has no type or data-set filter, so every HMIDomainElement row yields an entry.
    /// </summary>
    public virtual IDictionary AreRecordsLocal(int alternativeID)
    {
      using (SQLiteCommand c = NewCommand(string.Format(CultureInfo.InvariantCulture,"SELECT HMIDomainElement.DomainElementID, AlternativeID FROM HMIDomainElement LEFT JOIN {0} ON HMIDomainElement.DomainElementID = {0}.DomainElementID AND {0}.AlternativeID = {1};",DataRecordTableName,alternativeID)))
      {
        // The typed Boolean dictionary is presized with the cached element count for the
        // alternative's data set and this element type.
        IDictionary localDict = TypeLibrary.NewTypedDictionaryFor(FieldDataType.Boolean, DataConnection.DomainElementManagerDataBroker(DomainElementTypeID).CachedCount(DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(alternativeID), DomainElementTypeID));
        using (DbDataReader r = c.ExecuteReader())
        {
          while (r.Read())
          {
            // Column 1 is the joined AlternativeID, and NULL means no row. Example: element 12
            // with a row for the alternative maps to true, and element 13 without one maps to
            // false.
            bool localVal = !r.IsDBNull(1);
            localDict.Add(r.GetInt32(0), localVal);
          }

        }

        return localDict;
      }
    }

    #endregion

    #region MakeRecordLocal(elementID, alternativeID)

    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.MakeRecordLocal(elementID, alternativeID)"/>
    /// </summary>
    public virtual void MakeRecordLocal(int elementID, int alternativeID)
    {
      // The two-argument form always copies collection data.
      MakeRecordLocal(elementID, alternativeID, true);
    }

    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.MakeRecordLocal(int,int)"/>
    /// </summary>
    /// <param name="copyCollectionData"></param>
    /// <param name="elementID"></param>
    /// <param name="alternativeID"></param>
    public virtual void MakeRecordLocal(int elementID, int alternativeID, bool copyCollectionData)
    {
      // An already-local record is left alone and nothing is logged, so repeated calls have no
      // further effect.
      if (IsRecordLocal(elementID, alternativeID))
        return;

      // The source is the nearest ancestor alternative with a local row. The last argument, true,
      // makes MakeRecordLocalImpl run for every type in the element's hierarchy that supports this
      // alternative type, not only this broker's type.
      MakeRecordLocalImpl(elementID, GetAlternativeIDWithLocalRecord(alternativeID, elementID), elementID, alternativeID, copyCollectionData, true);

      // The edit is logged as an IsLocal change to true only when the change logger is enabled.
      // The type context is written first so that the following edit is attached to this element
      // type.
      if (DomainElementChangeLogger.Enabled)
      {
        DomainElementChangeLogger.WriteDomainElementTypeLogContext(elementID, DomainElementTypeID);
        DomainElementChangeLogger.WriteDomainElementEdit(elementID, alternativeID, AlternativeTypeID, "IsLocal", true);
      }
    }

    #endregion

    #region MakeRecordInherited(elementID, alternativeID)

    public virtual void MakeRecordInherited(int elementID, int alternativeID)
    {
      // An alternative whose parent ID is 0 has nothing to inherit from, so ArgumentException is
      // thrown before anything is deleted.
      if (DataConnection.AlternativeManagerDataBroker(AlternativeTypeID).GetParentID(alternativeID) == 0)
        throw new ArgumentException();

      // Deleting the base row is enough to make IsRecordLocal false, after which reads fall
      // through to an ancestor. DeleteDataRecord touches only BaseDataRecordTableName.
      DeleteDataRecord(elementID, alternativeID);

      // Mirrors the MakeRecordLocal log entry, with IsLocal set to false.
      if (DomainElementChangeLogger.Enabled)
      {
        DomainElementChangeLogger.WriteDomainElementTypeLogContext(elementID, DomainElementTypeID);
        DomainElementChangeLogger.WriteDomainElementEdit(elementID, alternativeID, AlternativeTypeID, "IsLocal", false);
      }
    }

    #endregion

    #region CopyRecord(fromElementID, fromAlternativeID, toElementID, toAlternativeID)

    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.CopyRecord(fromElementID, fromAlternativeID, toElementID, toAlternativeID)"/>.
    /// </summary>
    public virtual void CopyRecord(int fromElementID, int fromAlternativeID, int toElementID, int toAlternativeID)
    {
      // Always copies collection data, and passes whether the target is already local as
      // expectExistingRecordsInToRecordIDCollection.
      CopyRecord(fromElementID, fromAlternativeID, toElementID, toAlternativeID, true, IsRecordLocal(toElementID, toAlternativeID));
    }

    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.CopyRecord(int, int, int, int, bool, bool)"/>.
    /// </summary>
    public virtual void CopyRecord(int fromElementID, int fromAlternativeID, int toElementID, int toAlternativeID, bool copyCollectionData, bool expectExistingRecordsInToRecordIDCollection)
    {
      // Any existing target row is removed first, so the INSERT ... SELECT in MakeRecordLocalBasic
      // writes a fresh row for the target key.
      if (IsRecordInitialized(toElementID, toAlternativeID))
        DeleteDataRecord(toElementID, toAlternativeID);

      // Unlike MakeRecordLocal, this does not traverse the type hierarchy: only this broker's
      // element type tables are copied, and the source and target elements may differ.
      MakeRecordLocalImpl(fromElementID, fromAlternativeID, toElementID, toAlternativeID, copyCollectionData, false);
    }
    #endregion

    #region MergeRecord(elementID, alternativeID)

    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.MergeRecord(elementID, alternativeID)"/>.
    /// </summary>
    public virtual void MergeRecord(int elementID, int alternativeID)
    {
      IAlternativeManagerDataBroker altMan = DataConnection.AlternativeManagerDataBroker(AlternativeTypeID);
      // An alternative with any child alternatives is rejected with a localized message before
      // anything changes.
      if (altMan.ChildCount(alternativeID) > 0)
        throw new Exception(TextManager.Current["ex_CannotMergeAlternativeWithChildren"]);

      // A record that is not local has no row of its own to push up, so the method returns.
      if (!IsRecordLocal(elementID, alternativeID))
        return;

      int parentAlternativeId = altMan.GetParentID(alternativeID);

      // The parent's own local row is deleted first so the moved row takes its place. Example:
      // element 10 is local in alternative 4 and in its parent 2, so row (10, 2) is deleted and
      // then row (10, 4) is rewritten as (10, 2).
      if (IsRecordLocal(elementID, parentAlternativeId))
        DeleteDataRecord(elementID, parentAlternativeId);

      MoveDataRecord(elementID, alternativeID, parentAlternativeId);
    }
    #endregion

    #region GetValue(domainElementID, alternativeID, fieldTypeID)

    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.GetValue(int, int, int)"/>.
    /// </summary>
    public virtual object GetValue(int domainElementID, int alternativeID, int fieldTypeID)
    {
      // The command is cached per element type and field, and GetValueCommandTextDelegate builds
      // its text. DomainElementID is set once, and only AlternativeID changes as the loop walks
      // the chain.
      SQLiteCommand c;
      CachedCommand(
          "SqliteAlternativeRecordDataBrokerBase.GetValue-" + DomainElementTypeID + '-' + fieldTypeID,
          GetValueCommandTextDelegate,
          new FieldIDCommandTextContext(fieldTypeID),
          out c);

      ((SQLiteParameter)c.Parameters["@DomainElementID"]).Value = domainElementID;

      ISqliteAlternativeManagerDataBroker alternativeManagerDataBroker = (ISqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker(AlternativeTypeID);
      // The alternatives to try come from GetAlternativeParentIDs. The first one that yields a row
      // supplies the value, so a value stored nearer the requested alternative shadows inherited
      // ones.
      HmIDCollection altIDs = alternativeManagerDataBroker.GetAlternativeParentIDs(alternativeID);

      foreach (int altID in altIDs)
      {
        ((SQLiteParameter)c.Parameters["@AlternativeID"]).Value = altID;
        bool noRow = false;
        // The first delegate only acts for enumerated-member fields. It inserts the missing member
        // row through InitializeEnumRecord and reads again at that same alternative. It returns
        // null when the field has no member parent or the row already existed. The second delegate
        // records that no row came back, which moves the loop on to the next alternative.
        object retVal = SqliteLibrary.ExecuteNullableScalar(c,
          delegate
          {
            int parentID = DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeID);
            if (parentID == 0)
              return null;

            FieldDataType fieldDataType = DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType(fieldTypeID);
            if (!InitializeEnumRecord(domainElementID, altID, fieldTypeID, parentID, fieldDataType))
              return null;

            return GetValue(domainElementID, altID, fieldTypeID);
          },
          delegate(ref object returnValue) { noRow = true; });

        if (!noRow)
          return retVal;
      }

      // No alternative in the chain produced a row for the element, so ArgumentException is
      // thrown.
      throw new ArgumentException();
    }

    /// <summary>
    /// Double-typed counterpart of GetValue. It shares GetValue's cache key and command text, walks
    /// the same chain and returns double.NaN where GetValue would return null.
    /// </summary>
    public virtual double GetDoubleValue(int domainElementID, int alternativeID, int fieldTypeID)
    {
      SQLiteCommand c;
      CachedCommand(
          "SqliteAlternativeRecordDataBrokerBase.GetValue-" + DomainElementTypeID + '-' + fieldTypeID,
          GetValueCommandTextDelegate,
          new FieldIDCommandTextContext(fieldTypeID),
          out c);

      ((SQLiteParameter)c.Parameters["@DomainElementID"]).Value = domainElementID;

      ISqliteAlternativeManagerDataBroker alternativeManagerDataBroker
        = (ISqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker(AlternativeTypeID);

      HmIDCollection altIDs = alternativeManagerDataBroker.GetAlternativeParentIDs(alternativeID);
      foreach (int altID in altIDs)
      {
        ((SQLiteParameter)c.Parameters["@AlternativeID"]).Value = altID;
        double? returnValue = null;
        // ExecuteDouble returns true when a row exists for this alternative. returnValue stays
        // null when that row's column is NULL. A false result moves on to the next alternative.
        if (c.ExecuteDouble(ref returnValue))
        {
          if (returnValue != null)
            return (double)returnValue;

          int parentID = DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeID);
          if (parentID == 0)
            return double.NaN;

          // A NULL here may mean the enumerated-member row was never created. The LEFT JOIN in
          // GetValueCommandTextDelegate yields NULL in that case. The row is inserted and the read
          // is repeated, and the second read then sees the inserted row. A false result means the
          // member row already existed, so the NULL is the stored value and is returned as NaN.
          if (!InitializeEnumRecord(domainElementID, altID, fieldTypeID, parentID, null))
            return double.NaN;
          // The retry starts at altID rather than the original alternative, because that is where
          // the member row was just inserted.
          return GetDoubleValue(domainElementID, altID, fieldTypeID);
        }
      }

      throw new ArgumentException();
    }

    #endregion

    #region GetCollectionValue(domainElementID, alternativeID, fieldTypeID)

    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.GetCollectionValue(domainElementID, alternativeID, fieldTypeID)"/>.
    /// </summary>
    public virtual DataTable GetCollectionValue(int domainElementID, int alternativeID, int fieldTypeID)
    {
      // The delegate receives two tables from GetCollectionValueImpl. Its WHERE clause filters on
      // the first, and its field list and FROM clause come from the second.
      return GetCollectionValueImpl(domainElementID, DomainElementTypeID, fieldTypeID,
                                    delegate(DataTable dataTable, DataTable dt)
                                    {
                                      string fromClause = GetCollectionFromClause(dt.DataSet, dt);
                                      string fieldNames = GetCollectionFieldsSQL(dt);
                                      // Rows of HMIModelingElementGISIDs are matched by ElementID
                                      // alone, with no alternative filter, and DISTINCT removes
                                      // repeated rows.
                                      if (dataTable.TableName == "HMIModelingElementGISIDs")
                                      {
                                        return String.Format(CultureInfo.InvariantCulture,"SELECT DISTINCT {0} FROM {1} WHERE [{2}].[{3}] = {4}", fieldNames,fromClause,dataTable.TableName,"ElementID",domainElementID.ToString(CultureInfo.InvariantCulture));
                                      }
                                      int altidToUse = alternativeID;
                                      // A record that is not local reads its collection rows from
                                      // the nearest ancestor with a local record.
                                      if (!IsRecordLocal(domainElementID, alternativeID))
                                      {
                                        altidToUse = GetAlternativeIDWithLocalRecord(alternativeID, domainElementID);
                                      }

                                      // Rows are ordered by ItemID. When the two tables differ,
                                      // the first column of the second table is added as a
                                      // tie-breaker, for example ORDER BY T.ItemID,[U].[Col0].
                                      return String.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} WHERE {2}.DomainElementID = {3} AND {2}.AlternativeID = {4} ORDER BY {2}.ItemID{5};", fieldNames, fromClause, dataTable.TableName, domainElementID, altidToUse, dataTable.TableName == dt.TableName ? String.Empty : ",[" + dt.TableName + "].[" + dt.Columns[0].ColumnName + "]");
                                    });
    }

    #endregion

    #region GetStatisticValues()

    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.GetCollectionValue(int, int, int, StatisticType[], Syrofen.Support.Support.FilterContextCollection)"/>.
    /// </summary>
    public double[] GetStatisticValues(int alternativeID, int fieldTypeID, int domainElementTypeID,
      StatisticType[] statTypes, FilterContextCollection filterContexts)
    {
      // Missing enumerated-member rows for the filtered fields and for this field are created
      // first, so the statistics query has a row to read for those elements.
      CheckForLazyInitializedRows(DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(alternativeID), new SortContextCollection(), filterContexts, fieldTypeID, alternativeID);

      // Statistics cover the requested type and all of its derived types.
      HmIDCollection derivedChildIds = DataConnection.DomainElementTypeDataBroker.ChildIDs(domainElementTypeID, true);
      derivedChildIds.Add(domainElementTypeID);

      SqliteFilterContextDomainElementStatsSQLGenerator SQLGenerator =
          new SqliteFilterContextDomainElementStatsSQLGenerator(
              SqliteDomainElementTypeSchemaUpdater.GetDomainElementTableName(
                  DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeID)),
              AlternativeTypeID,
              derivedChildIds,
              ((SqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker(AlternativeTypeID)).GetAlternativeParentIDs);

      // The SQL comes from the statistics generator, given the field's column and table, the
      // alternative and the filters. The generator also receives GetAlternativeParentIDs as a
      // delegate for walking the alternative chain.
      using (DbCommand command = NewCommand(
          SQLGenerator.SelectFilteredStatisticsQueryText(statTypes, DataConnection.DomainElementFieldTypeDataBroker.GetName(fieldTypeID),
                                                         DataConnection.DomainElementFieldTypeDataBroker.GetTableName(
                                                             fieldTypeID, domainElementTypeID), alternativeID,
                                                         filterContexts)))
      {
        using (DbDataReader reader = command.ExecuteReader())
        {
          // One slot per requested statistic, in statTypes order. A NULL column or an empty result
          // gives double.NaN; for example, asking for two statistics over no matching elements
          // returns {NaN, NaN}.
          double[] results = new double[statTypes.Length];
          if (reader.Read())
            for (int i = 0; i < results.Length; i++)
              results[i] = reader.IsDBNull(i) ? double.NaN : reader.GetDouble(i);
          else
            for (int i = 0; i < results.Length; i++)
              results[i] = double.NaN;

          return results;
        }
      }
    }


    #endregion

    #region SetCollectionValue(domainElementID, alternativeID, fieldTypeID, value)
    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.SetCollectionValue(int, int, int, DataTable)"/>.
    /// </summary>
    public void SetCollectionValue(int domainElementID, int alternativeID, int fieldTypeID, DataTable value)
    {
      //Set the count attribute field on the DomainElement table/record
      IDomainElementFieldTypeDataBroker dataBroker = DataConnection.DomainElementFieldTypeDataBroker;
      // The collection's element count is kept in a separate field named after the collection plus
      // Count. A collection field named Pipes uses the PipesCount field of this alternative type.
      int countAttributeTypeID = dataBroker.GetId(dataBroker.GetName(fieldTypeID) + "Count", AlternativeTypeID);

      // The old count is read before it is overwritten and is passed to SetCollectionValueImpl. A
      // non-int result, such as null, counts as 0.
      object previousAttributeCount = GetValue(domainElementID, alternativeID, countAttributeTypeID);

      // The new count is written first with makeLocal true, which also makes the record local
      // before the collection rows are replaced.
      SetValue(domainElementID, alternativeID, countAttributeTypeID, true, value.Rows.Count);

      try
      {
        SetCollectionValueImpl(domainElementID,
                           DomainElementTypeID,
                           fieldTypeID,
                           previousAttributeCount is int ? (int)previousAttributeCount : 0,
                           value,
                           delegate(int elementID, string tableName)
                           {
                             // Delete and insert texts are scoped to this alternative. Only the
                             // main collection table's INSERT adds the AlternativeID column, while
                             // other tables receive just the supplied fields.
                             return String.Format(CultureInfo.InvariantCulture,"DELETE FROM {0} WHERE DomainElementID = {1} AND AlternativeID = {2};", tableName, elementID, alternativeID);
                           },
                           delegate(string tableName, bool isMainCollectionTable, StringBuilder fieldNames, StringBuilder fieldValues)
                           {
                             if (isMainCollectionTable)
                               return String.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} (AlternativeID, {1}) VALUES ({2}, {3});", tableName, fieldNames, alternativeID, fieldValues);
                             return String.Format(CultureInfo.InvariantCulture,"INSERT INTO {0} ({1}) VALUES ({2});", tableName, fieldNames, fieldValues);
                           });
      }
      catch (Exception e)
      {
        // On failure the count is set to 0, not to the previous count, and the exception is thrown
        // again.
        SetValue(domainElementID, alternativeID, countAttributeTypeID, true, 0);
        throw e;
      }
    }
    #endregion

    #region SetValue(domainElementID, alternativeID, fieldTypeID, makeLocal, newValue)

    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.SetValue(int, int, int, bool, object)"/>.
    /// </summary>
    public virtual void SetValue(int domainElementID, int alternativeID, int fieldTypeID, bool makeLocal, object newValue)
    {
      // A record that is not local is either made local by copying from the nearest ancestor, or,
      // with makeLocal false, the write is sent to the ancestor alternative that holds the local
      // row, which changes the value seen there and by the alternatives that inherit from it.
      if (!IsRecordLocal(domainElementID, alternativeID))
      {
        if (makeLocal)
          MakeRecordLocal(domainElementID, alternativeID);
        else
          alternativeID = GetAlternativeIDWithLocalRecord(alternativeID, domainElementID);
      }

      SQLiteCommand c;
      CachedCommand(
          "SqliteAlternativeRecordDataBrokerBase.SetValue-" + DomainElementTypeID + '-' + fieldTypeID,
          delegate(CommandTextContext context, out DbParameter[] parameters)
          {
            // The parameter type follows the field's data type, and the target table comes from
            // DataTableNameForFieldTypeID, so enumerated-member fields are written to their member
            // table.
            parameters = new[]
                         {NewParameter("@FieldValue", SqliteLibrary.GetDbType(DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType(fieldTypeID))),
                          NewParameter("@AlternativeID", DbType.Int32), 
                          NewParameter("@DomainElementID", DbType.Int32)};
            return String.Format(CultureInfo.InvariantCulture,
                                 "UPDATE `{0}` SET `{1}` = @FieldValue WHERE AlternativeID = @AlternativeID AND DomainElementID = @DomainElementID;",
                                 DataTableNameForFieldTypeID(fieldTypeID),
                                 DataConnection.DomainElementFieldTypeDataBroker.GetName(fieldTypeID));
          },
          null,
          out c);

      ((SQLiteParameter)c.Parameters["@AlternativeID"]).Value = alternativeID;
      ((SQLiteParameter)c.Parameters["@DomainElementID"]).Value = domainElementID;
      SqliteLibrary.AssignNullableParameter(c, "@FieldValue", newValue);

      // On a local record, zero updated rows means the field's enumerated-member row does not
      // exist yet; for a field with no member parent this raises ArgumentException. Example: a
      // member field with no member row for element 5 in alternative 2 updates nothing, so the row
      // is inserted and the write runs again.
      if (1 != c.ExecuteNonQuery())
      {
        int enumMemberID = DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeID);
        if (enumMemberID == 0)
          throw new ArgumentException();

        InitializeEnumRecord(domainElementID, alternativeID, fieldTypeID, enumMemberID, null);
        // The retry goes through the four-argument overload, which re-enters this method with
        // makeLocal true and does its own hook call, logging and auto-flush.
        SetValue(domainElementID, alternativeID, fieldTypeID, newValue);
      }
      else
      {
        // The OnSetValue hook and change logging run only on the path where the UPDATE wrote
        // exactly one row.
        OnSetValue(domainElementID, alternativeID, fieldTypeID);
        LogSetValue(domainElementID, alternativeID, fieldTypeID, newValue);
      }

      // Runs on both paths, so the retry path flushes twice.
      DataConnection.ExecuteAutoFlush();
    }

    /// <summary>
    /// Hook called after a successful single-field update; empty at this level.
    /// </summary>
    protected virtual void OnSetValue(int domainElementID, int alternativeID, int fieldTypeID)
    {
      
    }
    #endregion

    #region SetValue(domainElementID, alternativeID, attributeTypeID, newValue)

    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.SetValue(int, int, int, object)"/>.
    /// </summary>
    public virtual void SetValue(int domainElementID, int alternativeID, int attributeTypeID, object newValue)
    {
      // Always makes the record local before writing.
      SetValue(domainElementID, alternativeID, attributeTypeID, true, newValue);
    }

    #endregion

    #region GetValues(DataTable, attributeId, domainElementTypeId, AlternativeTypeID, exclusive)

    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.GetValues(alternativeID, attributeTypeID, domainElementTypeID)"/>
    /// </summary>
    public virtual IDictionary GetValues(int alternativeID, int attributeTypeID, int domainElementTypeID)
    {
      // Returns element ID to value for one field across this type and its derived types,
      // excluding deleted and prototype elements.
      var altMan = (ISqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker(AlternativeTypeID);
      var altIDs = altMan.GetAlternativeParentIDs(alternativeID);
      var derivedChildIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(domainElementTypeID, true);
      derivedChildIDs.Add(domainElementTypeID);
      // Type filter text. A single ID becomes =7, and several become IN (7,8,9).
      string domainElementTypeIDInClause = derivedChildIDs.Count == 1 ? '=' + derivedChildIDs[0].ToString() : String.Format("IN (" + StringLibrary.ToCsv(derivedChildIDs) + ")");
      string tableName = DataTableNameForFieldTypeID(attributeTypeID);
      string fieldName = DataConnection.DomainElementFieldTypeDataBroker.GetName(attributeTypeID);

      StringBuilder sql = new StringBuilder(String.Format(CultureInfo.InvariantCulture, "SELECT {0}.DomainElementID, `{1}` ", 
          tableName, 
          fieldName));

      // With more than one alternative in the chain, rows from every chain alternative are joined
      // to HMIAlternative and grouped per element. The HAVING clause compares each group's Level
      // with its largest Level, relying on SQLite's handling of bare columns beside an aggregate
      // to report the value from the row at the greatest Level.
      if (altIDs.Count > 1)
      {
        StringBuilder altIDInclause = new StringBuilder();
        foreach (int altID in altIDs)
        {
          altIDInclause.Append(altID.ToString());
          altIDInclause.Append(",");
        }
        // Drops the trailing comma, so 5,3,1, becomes 5,3,1.
        altIDInclause.Remove(altIDInclause.Length - 1, 1);
        sql.Append(String.Format(CultureInfo.InvariantCulture, " FROM {0}, HMIAlternative, HMIDomainElement WHERE {0}.AlternativeID = HMIAlternative.AlternativeID AND {0}.DomainElementID = HMIDomainElement.DomainElementID AND HMIDomainElement.DomainElementTypeID {1} AND HMIAlternative.AlternativeID IN ({2}) AND HMIDomainElement.IsDeleted = {3} AND HMIDomainElement.IsPrototype = {3} GROUP BY {0}.DomainElementID HAVING HMIAlternative.Level = Max(HMIAlternative.Level);", 
          tableName, domainElementTypeIDInClause, altIDInclause, SqliteLibrary.FalseKeyword));

      }
      else
      {
        // With a single ID, only that alternative's rows are read, and no HMIAlternative join is
        // needed.
        sql.Append(String.Format(CultureInfo.InvariantCulture, "FROM {0}, HMIDomainElement WHERE HMIDomainElement.DomainElementID = {0}.DomainElementID AND HMIDomainElement.DomainElementTypeID {1} AND {0}.AlternativeID = {2} AND HMIDomainElement.IsDeleted = {3} AND HMIDomainElement.IsPrototype = {3};",
            tableName, domainElementTypeIDInClause, alternativeID, SqliteLibrary.FalseKeyword));
      }

      using (SQLiteCommand sqliteCommand = NewCommand(sql.ToString()))
      {
        int domainDataSetID = DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(alternativeID);

        // The dictionary is typed for the field's data type and presized with the cached element
        // count for the alternative's data set.
        return SqliteLibrary.GetDictionary(sqliteCommand, DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType(attributeTypeID), DataConnection.DomainElementManagerDataBroker(DomainElementTypeID).CachedCount(domainDataSetID, DomainElementTypeID));
      }
    }

    #endregion

    #region GetUniqueValues(domainElementTypeID, alternativeID, fieldTypeID, sortContexts, filterContexts)

    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.GetUniqueValues(domainElementTypeID, alternativeID, fieldTypeID, sortContexts, filterContexts)"/>
    /// </summary>
    public virtual Array GetUniqueValues(int domainElementTypeID, int alternativeID, int fieldTypeID)
    {
      // Missing enumerated-member rows for this field are created first, so elements that had none
      // are not left out of the DISTINCT query.
      CheckForLazyInitializedRows(DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(alternativeID), new SortContextCollection(), new FilterContextCollection(), fieldTypeID, alternativeID);

      var altMan = (ISqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker(AlternativeTypeID);
      var altIDs = altMan.GetAlternativeParentIDs(alternativeID);
      var derivedChildIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(domainElementTypeID, true);
      derivedChildIDs.Add(domainElementTypeID);
      string domainElementTypeIDInClause = derivedChildIDs.Count == 1 ? '=' + derivedChildIDs[0].ToString() : String.Format("IN (" + StringLibrary.ToCsv(derivedChildIDs) + ")");
      string tableName = DataTableNameForFieldTypeID(fieldTypeID);
      string fieldName = DataConnection.DomainElementFieldTypeDataBroker.GetName(fieldTypeID);
      FieldDataType fieldDataType = DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType(fieldTypeID);

      StringBuilder sql = new StringBuilder();
      sql.Append("SELECT DISTINCT ");

      // Real values are rounded to SqliteLibrary.DecimalDigitsToRoundTo digits before DISTINCT, so
      // values that differ only past that precision collapse into one entry.
      if (fieldDataType == FieldDataType.Real)
        sql.Append(string.Format(CultureInfo.InvariantCulture, "round({0}, {1})", fieldName, SqliteLibrary.DecimalDigitsToRoundTo));  
      else      
        sql.Append(fieldName);

      // Uses the same alternative-chain grouping as GetValues; the element filter here covers
      // IsDeleted only.
      if (altIDs.Count > 1)
      {
        StringBuilder altIDInclause = new StringBuilder();
        foreach (int altID in altIDs)
        {
          altIDInclause.Append(altID.ToString());
          altIDInclause.Append(",");
        }
        altIDInclause.Remove(altIDInclause.Length - 1, 1);
        sql.Append(String.Format(CultureInfo.InvariantCulture, " FROM {0}, HMIAlternative, HMIDomainElement WHERE {0}.AlternativeID = HMIAlternative.AlternativeID AND {0}.DomainElementID = HMIDomainElement.DomainElementID AND HMIDomainElement.DomainElementTypeID {1} AND HMIAlternative.AlternativeID IN ({2}) AND HMIDomainElement.IsDeleted = {3} GROUP BY {0}.DomainElementID HAVING HMIAlternative.Level = Max(HMIAlternative.Level) ",
          tableName, domainElementTypeIDInClause, altIDInclause, SqliteLibrary.FalseKeyword));

      }
      else
      {
        sql.Append(String.Format(CultureInfo.InvariantCulture, " FROM {0}, HMIDomainElement WHERE HMIDomainElement.DomainElementID = {0}.DomainElementID AND HMIDomainElement.DomainElementTypeID {1} AND {0}.AlternativeID = {2} AND HMIDomainElement.IsDeleted = {3} ",
            tableName, domainElementTypeIDInClause, alternativeID, SqliteLibrary.FalseKeyword));
      }

      sql.Append("ORDER BY ");
      sql.Append(fieldName);

      using (SQLiteCommand command = NewCommand(sql.ToString()))
      {
        using (DbDataReader reader = command.ExecuteReader())
        {
          ArrayList uniqueValues = new ArrayList();
          while (reader.Read())
          {
            // NULLs are dropped, so a column that is NULL everywhere yields an empty array.
            if (!reader.IsDBNull(0))
              uniqueValues.Add(reader.GetValue(0));
          }

          // The output array's element type follows the field's data type rather than object.
          Array output = ArrayLibrary.NewFor(DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType(fieldTypeID), uniqueValues.Count);
          uniqueValues.CopyTo(output);
          return output;
        }
      }
    }

    #endregion

    #region SetValues(alternativeID, fieldTypeID, operation, value, filterContextCollection, domainElementTypeID)

    /// <summary>
    /// Applies one update operation to a field for every matching element in an alternative, then
    /// logs the resulting values and auto-flushes.
    /// </summary>
    public void SetValues(int alternativeID, int fieldTypeID, SetValuesOperation operation,
      object value, FilterContextCollection filterContextCollection, int domainElementTypeID)
    {
      int domainDataSetId = DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(alternativeID);

      // For an alternative with a parent, every filtered element is made local first, because the
      // UPDATE below only touches rows whose AlternativeID equals this alternative. An inherited
      // record would have no such row.
      if (DataConnection.AlternativeManagerDataBroker(AlternativeTypeID).GetParentID(alternativeID) != 0)
        CheckForIsLocal(domainDataSetId, alternativeID, domainElementTypeID, filterContextCollection ?? new FilterContextCollection());

      // Missing enumerated-member rows are created so the UPDATE finds a row for each element. The
      // sort collection is null and is skipped.
      CheckForLazyInitializedRows(domainDataSetId, null, filterContextCollection, fieldTypeID, alternativeID);

      StringBuilder sql = new StringBuilder();

      string tableName = DataConnection.DomainElementFieldTypeDataBroker.GetTableName(fieldTypeID, domainElementTypeID);

      // GetUpdateSetClause builds the SET expression from the field name, the operation and the
      // value, typed by the field's data type.
      sql.Append(String.Format(CultureInfo.InvariantCulture, "UPDATE `{0}` SET {1} ",
        tableName,
        SqliteLibrary.GetUpdateSetClause(DataConnection.DomainElementFieldTypeDataBroker.GetName(fieldTypeID), operation,
          DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType(fieldTypeID), value)));

      HmIDCollection derivedChildIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(domainElementTypeID, true);
      derivedChildIDs.Add(domainElementTypeID);

      StringBuilder selectIdsSql = new StringBuilder(String.Format(CultureInfo.InvariantCulture, "SELECT DomainElementID, {0} FROM '{1}' ",
        DataConnection.DomainElementFieldTypeDataBroker.GetName(fieldTypeID), tableName));

      // Marks where the WHERE clause starts, so it can be copied onto selectIdsSql afterwards.
      int index = sql.Length;

      // Without filters, the update covers every non-deleted element of the type and its derived
      // types in the alternative's data set.
      if ((filterContextCollection == null) || (filterContextCollection.IsEmpty))
      {
        sql.Append("WHERE AlternativeID = ");
        sql.Append(alternativeID);

        sql.Append(" AND DomainElementID IN (SELECT DomainElementID FROM HMIDomainElement ");

        sql.Append("WHERE DomainDataSetID = ");
        sql.Append(domainDataSetId);

        sql.Append(" AND IsDeleted = ");
        sql.Append(SqliteLibrary.FalseKeyword);

        sql.Append(" AND DomainElementTypeID IN (");
        sql.Append(StringLibrary.ToCsv(derivedChildIDs));
        sql.Append("));");
      }
      else
      {
        // With filters, the element IDs come from the filter SQL generator's query, embedded as a
        // subquery.
        var SQLGenerator =
            new SqliteFilterContextDomainElementSQLGenerator(
                "HMIDomainElement",
                DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeID),
                CollectionAttributeForeignKeyFieldName,
                derivedChildIDs,
                ((SqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker(1)).GetAlternativeParentIDs);

        sql.Append("WHERE AlternativeID = ");
        sql.Append(alternativeID);
        sql.Append(" AND DomainElementID IN (");
        sql.Append(SQLGenerator.SelectFilteredElementIDsQueryText(new SortContextCollection(), filterContextCollection));
        sql.Append(");");
      }

      using (SQLiteCommand command = NewCommand(sql.ToString()))
      {
        command.ExecuteNonQuery();
      }

      // Copies the WHERE clause onto the SELECT, giving for example SELECT DomainElementID, F FROM
      // 'T' WHERE AlternativeID = 3 AND DomainElementID IN (...); so logging reads back the values
      // the UPDATE just wrote.
      selectIdsSql.Append(sql.ToString(), index, sql.Length - index);

      LogSetValues(alternativeID, fieldTypeID, selectIdsSql.ToString());

      DataConnection.ExecuteAutoFlush();
    }
    #endregion

    #region RedirectRecords(alternativeID, parentAlternativeID)

    /// <summary>
    /// See <see cref="IAlternativeRecordDataBroker.RedirectRecords(alternativeID, parentAlternativeID)"/>.
    /// </summary>
    public void RedirectRecords(int alternativeID, int parentAlternativeID)
    {
    }

    #endregion

    #region NewAlternativeRecordDataReaderEnumerable(alternativeID, alternativeTypeID, fieldTypes, filterContexts, sortContexts)

    /// <summary>
    /// See <see cref="Syrofen.Support.Support.IEnumeratorManager.GetEnumeratorManager()"/>. 
    /// </summary>
    public IDisposableEnumerable<IEnumeratorDataAccessor> NewAlternativeRecordDataReaderEnumerable(int alternativeID, int alternativeTypeID,
      IFieldType[] fieldTypes, FilterContextCollection filterContexts, SortContextCollection sortContexts)
    {
      // Builds a reader over the filtered and sorted elements of the broker's element type and its
      // derived types, selecting the given fields. The alternativeTypeID parameter, not the
      // broker's own, picks the alternative manager whose chain resolver the generator uses.
      HmIDCollection derivedChildIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(domainElementTypeID, true);
      derivedChildIDs.Add(domainElementTypeID);

      SqliteFilterContextDomainElementSelectFieldsSQLGenerator SQLGenerator =
          new SqliteFilterContextDomainElementSelectFieldsSQLGenerator(
              SqliteDomainElementTypeSchemaUpdater.GetDomainElementTableName(
                  DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeID)), alternativeID,
              alternativeTypeID, fieldTypes, domainElementTypeID, derivedChildIDs,
              ((SqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker(alternativeTypeID)).GetAlternativeParentIDs);

      // The command is not disposed here; it is handed to SqliteDataReaderEnumerable together with
      // the fields.
      SQLiteCommand command = new SQLiteCommand(SQLGenerator.SelectFilteredElementIDsQueryText(sortContexts, filterContexts), DataConnection.Connection);
      return new SqliteDataReaderEnumerable(command, fieldTypes);
    }

    #endregion

    #endregion

    #region AlternativeTypeID

    protected int AlternativeTypeID { get { return alternativeTypeID; } }
    private readonly int alternativeTypeID;

    #endregion

    #region CollectionAttributeForeignKeyFieldName

    /// <summary>
    /// Collection tables link back to their owning record through DomainElementID.
    /// </summary>
    protected override string CollectionAttributeForeignKeyFieldName { get { return "DomainElementID"; } }

    #endregion

    #region ShouldLogSetValue(fieldTypeID)

    /// <summary>
    /// Logging hook; returning true at this level lets every field's edits be logged whenever the
    /// logger is enabled.
    /// </summary>
    protected virtual bool ShouldLogSetValue(int fieldTypeID)
    {
      return true;
    }

    #endregion


    #region Dispose(disposing)
    /// <summary>
    /// Drops both per-instance caches after base disposal. The table-name dictionary is recreated
    /// on the next access to DataTableNameCache.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);

      m_domainElementTypeIDsInHierarchyCache = null;
      dataTableNameCache = null;
    }

    #endregion

    #region DataTableNameForFieldTypeID(fieldTypeId)

    /// <summary>
    /// Returns the Data table name that the specified field type is persisted to.
    /// </summary>
    protected string DataTableNameForFieldTypeID(int fieldTypeId)
    {
      // Checks DataTableNameCache first. On a miss, the name is derived from the alternative type
      // and from the base element type that supports the field. A field whose member parent equals
      // NullEnumeratedTypeMemberID lives in the alternative data table; any other field lives in
      // its member's table.
      string output;
      if (!DataTableNameCache.TryGetValue(fieldTypeId, out output))
      {
        IDomainElementFieldTypeDataBroker dataBroker = DataConnection.DomainElementFieldTypeDataBroker;
        int domainElementTypeParentID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID(DomainElementTypeID, fieldTypeId);
        string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeParentID);

        string alternativeName = DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID);
        int enumTypeMemberParentID = dataBroker.GetEnumeratedTypeMemberParentID(fieldTypeId);
        if (enumTypeMemberParentID == DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID)
        {
          output = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(alternativeName, domainElementTypeName);
        } 
        else
        {
          output = SqliteDomainElementTypeSchemaUpdater.GetEnumeratedMemberTableName(alternativeName, domainElementTypeName, DataConnection.CurrentSchemaVersion.MetaDataCache, enumTypeMemberParentID);
        }
      }
      return output;
    }

    #endregion

    #region InitializeEnumRecord(domainElementID, alternativeID, fieldTypeID, enumMemberId)

    /// <summary>
    /// Creates the row for one element and alternative in an enumerated-member table and returns
    /// true when a row was inserted. When the data type is LongBinary or the field has no default
    /// value, it first checks for an existing row and returns false if there is one. Otherwise the
    /// INSERT runs without that check. The table name uses this broker's element type name, and
    /// anything other than one inserted row raises ArgumentException.
    /// </summary>
    protected bool InitializeEnumRecord(int domainElementID, int alternativeID, int fieldTypeID, int enumMemberId, FieldDataType? dataType)
    {
      string alternativeName = DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID);
      string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(DomainElementTypeID);

      string enumTableName = SqliteDomainElementTypeSchemaUpdater.GetEnumeratedMemberTableName(alternativeName, domainElementTypeName, DataConnection.CurrentSchemaVersion.MetaDataCache,  enumMemberId);

      if (dataType == FieldDataType.LongBinary ||
          DataConnection.DomainElementFieldTypeDataBroker.GetDefaultValue(fieldTypeID) == null)
      {
        SQLiteCommand c;
        CachedCommand(
          "SqliteAlternativeRecordDataBrokerBase-" + enumTableName + "-Initialized",
          delegate(CommandTextContext context, out DbParameter[] parameters)
          {
            parameters = new[] { NewParameter("@AlternativeID", DbType.Int32), NewParameter("@DomainElementID", DbType.Int32) };
            return String.Format(CultureInfo.InvariantCulture,
                                 "SELECT 1 FROM {0} WHERE AlternativeID = @AlternativeID AND DomainElementID = @DomainElementID;",
                                 enumTableName);
          },
          null,
          out c);

        ((SQLiteParameter) c.Parameters["@AlternativeID"]).Value = alternativeID;
        ((SQLiteParameter) c.Parameters["@DomainElementID"]).Value = domainElementID;

        int? result = null;
        if (c.ExecuteInt32(ref result))
          return false;
      }

      // Only the key columns are given, so the other columns take the table's defaults.
      string sql = String.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} (DomainElementID, AlternativeID) VALUES ({1}, {2});",
                                 enumTableName, domainElementID, alternativeID);

      using (SQLiteCommand command = NewCommand(sql))
      {
        if (1 != command.ExecuteNonQuery())
          throw new ArgumentException();
      }

      return true;
    }

    #endregion

    #region GetAlternativeIDWithLocalRecord(alternativeID, domainElementID)

    /// <summary>
    /// Climbs the parent chain starting at the parent, not at alternativeID itself, and stops at
    /// the first ancestor whose record is local. Example: alternative 7 with parent 4 (not local)
    /// and grandparent 1 (local) returns 1.
    /// </summary>
    protected int GetAlternativeIDWithLocalRecord(int alternativeID, int domainElementID)
    {
      int currentAltID = alternativeID;

      IAlternativeManagerDataBroker altMan = DataConnection.AlternativeManagerDataBroker(AlternativeTypeID);
      do
      {
        currentAltID = altMan.GetParentID(currentAltID);
      } while (!IsRecordLocal(domainElementID, currentAltID));

      return currentAltID;
    }

    #endregion

    #region DeleteDataRecord(domainElementID, alternativeID)

    /// <summary>
    /// Removes the row for one element and alternative from BaseDataRecordTableName. Deleting a row
    /// that is not there is not an error, because the affected count is not checked.
    /// </summary>
    protected void DeleteDataRecord(int domainElementID, int alternativeID)
    {
      int domainElementTypeIDToUse = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(DomainElementTypeID, AlternativeTypeID);

      string sql = String.Format(CultureInfo.InvariantCulture, "DELETE FROM {0} WHERE DomainElementID = {1} AND AlternativeID = {2};",
                                 BaseDataRecordTableName, domainElementID, alternativeID);

      using (SQLiteCommand command = NewCommand(sql))
      {
        command.ExecuteNonQuery();
      }
    }

    #endregion

    #region MoveDataRecord(domainElementID, fromAlternativeID, toAlternativeID)

    /// <summary>
    /// Re-keys the element's row, in the alternative data table of the base type supporting this
    /// alternative type, from one alternative to another. Exactly one row must move, otherwise
    /// ArgumentException is thrown.
    /// </summary>
    protected void MoveDataRecord(int elementID, int fromAlternativeID, int toAlternativeID)
    {
      int domainElementTypeIDToUse = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(DomainElementTypeID, AlternativeTypeID);

      string sql = String.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET AlternativeID = {1} WHERE DomainElementID = {2} AND AlternativeID = {3};",
                       SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID), DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeIDToUse)), toAlternativeID, elementID, fromAlternativeID);

      using (SQLiteCommand command = NewCommand(sql))
      {
        if (1 != command.ExecuteNonQuery())
          throw new ArgumentException();
      }
    }

    #endregion

    #region GetValueCommandTextDelegate(context, out parameters)

    /// <summary>
    /// Builds the read text for one field and is passed to CachedCommand by GetValue and
    /// GetDoubleValue. The context must be a FieldIDCommandTextContext.
    /// </summary>
    protected virtual string GetValueCommandTextDelegate(CommandTextContext context, out DbParameter[] parameters)
    {
      FieldIDCommandTextContext newContext = (FieldIDCommandTextContext) context;
      parameters = new[] { NewParameter("@AlternativeID", DbType.Int32), NewParameter("@DomainElementID", DbType.Int32) };

      int enumMemberId = DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(newContext.FieldID);

      string tableName = DataTableNameForFieldTypeID(newContext.FieldID);
      string fieldName = DataConnection.DomainElementFieldTypeDataBroker.GetName(newContext.FieldID);

      // A field without an enumerated-member parent is selected straight from its table.
      if (enumMemberId == 0)
        return string.Format(CultureInfo.InvariantCulture,"SELECT `{0}` FROM {1} WHERE AlternativeID = @AlternativeID AND DomainElementID = @DomainElementID;",
                             fieldName, tableName);

      int baseElementTypeParentID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID(DomainElementTypeID, newContext.FieldID);
      string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(baseElementTypeParentID);

      string alternativeName = DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID);
      string baseTableName = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(alternativeName, domainElementTypeName);

      // Member fields are read through a LEFT JOIN from the base alternative table. An existing
      // base row with no member row still returns one row, with NULL, while a missing base row
      // returns none. GetValue and GetDoubleValue use that NULL to trigger lazy row creation.
      return String.Format(CultureInfo.InvariantCulture, "SELECT `{0}` FROM {1} LEFT JOIN {2} ON {1}.DomainElementID = {2}.DomainElementID AND {1}.AlternativeID = {2}.AlternativeID " +
        "WHERE {1}.AlternativeID = @AlternativeID AND {1}.DomainElementID = @DomainElementID;",
                                            fieldName, baseTableName, tableName);
    }

    #endregion

    #region NewDataTable(elementTypeId, parentFieldTypeId)

    /// <summary>
    /// Builds the DataTable for a collection field from its metadata row, keyed by DomainElementID
    /// and named through this broker's collection and member table-name providers.
    /// </summary>
    protected override DataTable NewDataTable(int elementTypeId, int parentFieldTypeId)
    {
      MetaDataCache.FieldTypeRow fieldTypeRow = DataConnection.CurrentSchemaVersion.MetaDataCache.FieldType.FindByFieldTypeID(parentFieldTypeId);
      return DataLibrary.NewCollectionFieldDataTable(fieldTypeRow, elementTypeId, "DomainElementID", DataConnection.DomainElementFieldTypeDataBroker.GetName, CollectionDataTableNameProvider, EnumeratedMemberDataTableNameProvider);
    }

    #endregion

    #region GetCollectionTableName(elementTypeID, fieldTypeID)

    /// <summary>
    /// The collection table name combines the alternative type name, the element type name and the
    /// field name.
    /// </summary>
    protected override string GetCollectionTableName(int elementTypeID, int fieldTypeID)
    {
      string alternativeName = DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID);
      string elementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(elementTypeID);
      string fieldName = DataConnection.DomainElementFieldTypeDataBroker.GetName(fieldTypeID);

      return SqliteDomainElementTypeSchemaUpdater.GetCollectionTableName(alternativeName, elementTypeName, fieldName);
    }

    #endregion

    #region GetEnumeratedMemberTableName(elementTypeID, enumeratedTypeMemberID)

    /// <summary>
    /// The member table name combines the alternative type name and element type name with the
    /// member's metadata.
    /// </summary>
    protected override string GetEnumeratedMemberTableName(int elementTypeID, int enumeratedTypeMemberID)
    {
      string alternativeName = DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID);
      string elementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(elementTypeID);
      
      return SqliteDomainElementTypeSchemaUpdater.GetEnumeratedMemberTableName(alternativeName, elementTypeName, DataConnection.CurrentSchemaVersion.MetaDataCache, enumeratedTypeMemberID);
    }

    #endregion

    #region MakeRecordLocal(fromDomainElementID, fromAlternativeID, toDomainElementID, toAlternativeID, copyCollectionData, traverseDomainElementTypeHierarchy)

    /// <summary>
    /// Impl method for <see cref="MakeRecordLocal(int,int)"/> and <see cref="CopyRecord(int,int,int,int,bool,bool)" /> methods
    /// </summary>
    protected void MakeRecordLocalImpl(int fromDomainElementID, int fromAlternativeID,
      int toDomainElementID, int toAlternativeID, bool copyCollectionData, bool traverseDomainElementTypeHierarchy)
    {
      // With traversal, the work goes to the record broker of each type in the element's hierarchy
      // that supports this alternative type, each called without traversal. The list holds derived
      // types, then the type, then its ancestors upward, so iterating backwards handles the
      // topmost ancestor first and derived types last.
      if (traverseDomainElementTypeHierarchy)
      {
        // The element's own type is looked up, which may differ from this broker's type.
        int domainElementTypeID = DataConnection.DomainDataSetDataBroker.GetDomainElementTypeID(toDomainElementID);
        IList domainElementTypeIDHierarchy = GetDomainElementTypeIDsInHierarchySupportingAlternativeType(domainElementTypeID);

        for (int i = domainElementTypeIDHierarchy.Count - 1; i >= 0; i--)
        {
          int currentDomainElementTypeID = (int)domainElementTypeIDHierarchy[i];
          SqliteAlternativeRecordDataBrokerBase recordDataBroker = (SqliteAlternativeRecordDataBrokerBase)DataConnection.AlternativeRecordDataBroker(AlternativeTypeID, currentDomainElementTypeID);

          recordDataBroker.MakeRecordLocalImpl(fromDomainElementID, fromAlternativeID, toDomainElementID, toAlternativeID, copyCollectionData, false);
        }

        return;
      }

      // Without traversal, only this broker's fields for this alternative type are considered. A
      // type with no such fields returns without copying anything.
      HmIDCollection fieldTypeIDs = DataConnection.DomainElementFieldTypeDataBroker.FieldTypeIDs(AlternativeTypeID, DomainElementTypeID, true);
      if (fieldTypeIDs.Count == 0)
        return;

      string tableName = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID), DataConnection.DomainElementTypeDataBroker.GetName(DomainElementTypeID));
      // The copy is marked as between different alternatives, with no existing target rows
      // expected in the collection tables.
      MakeRecordLocalImpl(tableName, fromDomainElementID, fromAlternativeID, toDomainElementID, toAlternativeID, fieldTypeIDs, true, copyCollectionData, false);
    }

    protected void MakeRecordLocalImpl(string tableName, int fromDomainElementID, int fromAlternativeID, int toDomainElementID, int toAlternativeID, HmIDCollection fieldTypeIDs, bool betweenDifferentAlternatives, bool copyCollectionData, bool expectExistingRecordsInToRecordIDCollection)
    {
      // Leaves out the key columns, compared case-insensitively, because the copy INSERT supplies
      // new AlternativeID and DomainElementID values itself.
      MakeRecordLocalImpl(tableName, delegate(string fieldName, string typeName)
                                     {
                                       string upperCaseFieldName = fieldName.ToUpper(CultureInfo.InvariantCulture);

                                       return (upperCaseFieldName != "ALTERNATIVEID" && upperCaseFieldName != "DOMAINELEMENTID");
                                     }, 
        fromDomainElementID, fromAlternativeID, toDomainElementID, toAlternativeID, fieldTypeIDs, betweenDifferentAlternatives, copyCollectionData, expectExistingRecordsInToRecordIDCollection);
    }

    #endregion

    #region MakeRecordLocalImpl(tableName, fieldsToCopyFilterDelegate, fromDomainElementID, fromAlternativeID, toDomainElementID, toAlternativeID, fieldTypeIDs, betweenAlternatives, copyCollectionData, expectExistingRecordsInToRecordIDCollection)

    protected void MakeRecordLocalImpl(string tableName,
                                       SqliteLibrary.StringFilterDelegate fieldsToCopyFilterDelegate, int fromDomainElementID, int fromAlternativeID, int toDomainElementID, int toAlternativeID, HmIDCollection fieldTypeIDs, bool betweenDifferentAlternatives, bool copyCollectionData, bool expectExistingRecordsInToRecordIDCollection)
    {
      // The base row is copied first, then the enumerated-member rows, then the collection rows.
      MakeRecordLocalBasic(tableName, fieldsToCopyFilterDelegate, fromDomainElementID, fromAlternativeID, toDomainElementID, toAlternativeID);
      MakeEnumeratedFieldsRecordLocal(tableName, fieldsToCopyFilterDelegate, fromDomainElementID, fromAlternativeID,
                                      toDomainElementID, toAlternativeID, fieldTypeIDs, betweenDifferentAlternatives, copyCollectionData,
                                      expectExistingRecordsInToRecordIDCollection);

      // Collection rows are skipped when copyCollectionData is false, and also during a bulk
      // insert that copies between different alternatives.
      bool inBulkOperation =
        DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState == BulkOperationType.Insert;
      if (copyCollectionData && !(inBulkOperation && betweenDifferentAlternatives))
        MakeCollectionFieldLocal(fromDomainElementID, fromAlternativeID, toDomainElementID, toAlternativeID, fieldTypeIDs,
                                 betweenDifferentAlternatives, expectExistingRecordsInToRecordIDCollection);
    }

    #endregion

    #region GetDataTableForFieldTypeID
    /// <summary>
    /// Same split as DataTableNameForFieldTypeID, but it uses this broker's own element type name,
    /// compares the member parent with 0 and does not consult the cache.
    /// </summary>
    protected string GetDataTableForFieldTypeID(int fieldTypeId)
    {
      string alternativeName = DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID);
      string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(DomainElementTypeID);

      int enumTypeMemberParentID = DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeId);
      if (enumTypeMemberParentID == 0)
        return SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(alternativeName, domainElementTypeName);

      return SqliteDomainElementTypeSchemaUpdater.GetEnumeratedMemberTableName(alternativeName, domainElementTypeName, DataConnection.CurrentSchemaVersion.MetaDataCache, enumTypeMemberParentID);
    }
    #endregion

    #region CheckForLazyInitializedRowsImpl(domainDataSetID, fieldIds, alternativeIDs)

    /// <summary>
    /// Walks fieldIds and alternativeIDs in step, index by index. For each field stored outside the
    /// alternative data table, it finds the data set's non-deleted elements that have a base row in
    /// that alternative but no row in the field's table. It then calls GetValue for each of them
    /// through the field's record broker, which creates the missing row.
    /// </summary>
    protected void CheckForLazyInitializedRowsImpl(int domainDataSetID, HmIDCollection fieldIds, HmIDCollection alternativeIDs)
    {
      string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(DomainElementTypeID);

      for (int i = 0; i < fieldIds.Count; i++)
      {
        int fieldID = fieldIds[i];
        int alternativeTypeID = DataConnection.DomainElementFieldTypeDataBroker.GetAlternativeTypeID(fieldID);
        string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);
        int domainElementTypeParentID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(DomainElementTypeID, alternativeTypeID);
        int domainElementTypeParentID2 = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID(DomainElementTypeID, fieldID);
        string domainElementTypeName2 = DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeParentID);
        string altTableName = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(alternativeTypeName, DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeParentID2));
        IAlternativeRecordDataBroker recordDataBroker = DataConnection.AlternativeRecordDataBroker(alternativeTypeID, DomainElementTypeID);
        string recordDataTableName = DataConnection.DomainElementFieldTypeDataBroker.GetTableName(fieldID, DomainElementTypeID);

        // Fields stored in the alternative data table itself need no lazy rows and are skipped.
        if (recordDataTableName != altTableName)
        {
          StringBuilder SQL = new StringBuilder();

          SQL.Append("SELECT {0}.DomainElementID FROM ");
          SQL.Append("({0} LEFT JOIN {1} ON ");
          SQL.Append("{0}.DomainElementID = {1}.DomainElementID AND {0}.AlternativeID = {1}.AlternativeID),");
          SQL.Append("HMIDomainElement WHERE ");
          SQL.Append("HMIDomainElement.DomainElementID = {0}.DomainElementID AND {1}.DomainElementID IS NULL AND HMIDomainElement.IsDeleted={4} AND ");
          SQL.Append("HMIDomainElement.DomainDataSetID={2} AND {0}.AlternativeID = {3};");

          // Placeholders are replaced as text: {0} becomes the alternative table, {1} the field's
          // table, {2} the data set, {3} the alternative ID at index i and {4} the false keyword.
          SQL.Replace("{0}", altTableName);
          SQL.Replace("{1}", recordDataTableName);
          SQL.Replace("{2}", domainDataSetID.ToString(CultureInfo.InvariantCulture));
          SQL.Replace("{3}", alternativeIDs[i].ToString(CultureInfo.InvariantCulture));
          SQL.Replace("{4}", SqliteLibrary.FalseKeyword);

          using (SQLiteCommand c = NewCommand(SQL.ToString()))
          {
            using (DbDataReader r = c.ExecuteReader())
            {
              // The returned value is discarded; the call is made for its row-creating effect.
              while (r.Read())
                recordDataBroker.GetValue(r.GetInt32(0), alternativeIDs[i], fieldID);
            }
          }
        }
      }
    }

    #endregion

    #region MakeRecordLocalAll(fromDomainElementID, fromAlternativeID, toDomainElementID, toAlternativeID)

    /// <summary>
    /// Handles basic Make Local functionality for all records making up the <see cref="IDomainElementData"/> instance.
    /// </summary>
    private void MakeRecordLocalBasic(string tableName,
      SqliteLibrary.StringFilterDelegate fieldsToCopyFilterDelegate, int fromDomainElementID, int fromAlternativeID, int toDomainElementID, int toAlternativeID)
    {
      // Copies one row with INSERT ... SELECT from the source key to the target key, over the
      // table's columns that pass the filter. The command is cached under the table name. A
      // missing source row inserts nothing and raises no error, since the row count is not
      // checked.
      SQLiteCommand c;
      CachedCommand(
          "SqliteAlternativeRecordDataBrokerBase.MakeRecordLocalBasic-" + tableName,
          delegate(CommandTextContext context, out DbParameter[] parameters)
          {
            parameters = new[]
                         {
                           NewParameter("@ToAlternativeID", DbType.Int32), NewParameter("@ToDomainElementID", DbType.Int32),
                           NewParameter("@FromAlternativeID", DbType.Int32), NewParameter("@FromDomainElementID", DbType.Int32)
                         };
            // Column names are read from the table itself, so the copy follows whatever columns
            // the table has.
            IEnumerable<string> fields = SqliteLibrary.GetTableFieldNamesFiltered(SqliteConnection, tableName, true, fieldsToCopyFilterDelegate);

            return
              String.Format(CultureInfo.InvariantCulture,
                            "INSERT INTO {0} (AlternativeID, DomainElementID, {1}) SELECT @ToAlternativeID, @ToDomainElementID, {1} FROM {0} WHERE AlternativeID = @FromAlternativeID AND DomainElementID = @FromDomainElementID;",
                            tableName, SqliteLibrary.ToCsv(fields), toAlternativeID, toDomainElementID, fromAlternativeID,
                            fromDomainElementID);
          },
          null,
          out c);

      ((SQLiteParameter)c.Parameters["@ToAlternativeID"]).Value = toAlternativeID;
      ((SQLiteParameter)c.Parameters["@ToDomainElementID"]).Value = toDomainElementID;
      ((SQLiteParameter)c.Parameters["@FromAlternativeID"]).Value = fromAlternativeID;
      ((SQLiteParameter)c.Parameters["@FromDomainElementID"]).Value = fromDomainElementID;

      c.ExecuteNonQuery();
    }

    #endregion

    #region MakeEnumeratedFieldsRecordLocal

    /// <summary>
    /// Copies enumerated-member rows for each enumerated field, and gives one-to-one LongBinary
    /// references fresh copies of what they point to. Field IDs are sorted first, which fixes the
    /// order of work.
    /// </summary>
    private void MakeEnumeratedFieldsRecordLocal(string tableName,
                                                 SqliteLibrary.StringFilterDelegate fieldsToCopyFilterDelegate, int fromDomainElementID, int fromAlternativeID, int toDomainElementID, int toAlternativeID, HmIDCollection fieldTypeIDs, bool betweenDifferentAlternatives, bool copyCollectionData, bool expectExistingRecordsInToRecordIDCollection)
    {
      string alternativeName = DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID);
      string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(DomainElementTypeID);

      int[] fieldTypeIDArray = new int[fieldTypeIDs.Count];
      fieldTypeIDs.CopyTo(fieldTypeIDArray);
      Array.Sort(fieldTypeIDArray);
      fieldTypeIDs = new HmIDCollection(fieldTypeIDArray);

      Dictionary<int, bool> enumMemberIDsToUpdate = new Dictionary<int, bool>();

      IDomainElementFieldTypeDataBroker fieldDataBroker = DataConnection.DomainElementFieldTypeDataBroker;
      for (int i = 0; i < fieldTypeIDs.Count; i++)
      {
        int fieldTypeID = fieldTypeIDs[i];

        FieldDataType fieldTypeDataType = fieldDataBroker.GetFieldDataType(fieldTypeID);
        // An enumerated field is skipped when its own member parent is already in
        // enumMemberIDsToUpdate. Otherwise each of its members is recorded there and handled.
        if (fieldTypeDataType == FieldDataType.Enumerated &&
            !enumMemberIDsToUpdate.ContainsKey(fieldDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeID)))
        {
          HmIDCollection enumMemberIDs = fieldDataBroker.GetEnumeratedTypeMemberIDs(fieldTypeID);
          for (int j = 0; j < enumMemberIDs.Count; j++)
          {
            int enumMemberID = enumMemberIDs[j];
            enumMemberIDsToUpdate.Add(enumMemberID, true);
            HmIDCollection fieldTypeIDsForEnumMember =
                DataConnection.DomainElementEnumeratedTypeMemberDataBroker.SupportedFieldTypeIDs(enumMemberID);
            // The loop below finds the first supported field that is not a collection. A member
            // with only collection fields gets no row copied here.
            if (fieldTypeIDsForEnumMember.Count > 0)
            {
              int k = 0;
              for (; k < fieldTypeIDsForEnumMember.Count; k++)
              {
                if (fieldDataBroker.GetFieldDataType(fieldTypeIDsForEnumMember[k]) == FieldDataType.Collection)
                  continue;
                break;
              }
              if (k < fieldTypeIDsForEnumMember.Count)
              {
                string enumTable = SqliteDomainElementTypeSchemaUpdater.GetEnumeratedMemberTableName(alternativeName, domainElementTypeName, DataConnection.CurrentSchemaVersion.MetaDataCache, enumMemberID);

                int collectionParent = fieldDataBroker.GetCollectionFieldTypeParentID(fieldTypeID);
                // For a field outside any collection, the member row is copied only when the
                // source has one and the target does not. The copy recurses into
                // MakeRecordLocalImpl with the member's fields, so nested enumerations and their
                // collections follow.
                if (collectionParent == 0)
                {
                  using (SQLiteCommand c = NewCommand(String.Format(CultureInfo.InvariantCulture, "SELECT 1 FROM {0} WHERE AlternativeID = @AlternativeID AND DomainElementID = @DomainElementID;", enumTable)))
                  {
                    AddParameter(c, "@AlternativeID", DbType.Int32, fromAlternativeID);
                    AddParameter(c, "@DomainElementID", DbType.Int32, fromDomainElementID);

                    int? enumTableRowCount = null;
                    if (c.ExecuteInt32(ref enumTableRowCount))
                    {
                      c.Parameters["@AlternativeID"].Value = toAlternativeID;
                      c.Parameters["@DomainElementID"].Value = toDomainElementID;

                      if (!c.ExecuteInt32(ref enumTableRowCount))
                        MakeRecordLocalImpl(enumTable, fieldsToCopyFilterDelegate, fromDomainElementID, fromAlternativeID, toDomainElementID,
                                            toAlternativeID, fieldTypeIDsForEnumMember, betweenDifferentAlternatives, copyCollectionData,
                                            expectExistingRecordsInToRecordIDCollection);
                    }
                  }
                }
                else
                {
                  // For a field under a collection, the member table's DomainElementID is matched
                  // to the collection table's ItemID, and LIMIT 1 checks whether any item of the
                  // record has a member row.
                  string collectionTable = SqliteDomainElementTypeSchemaUpdater.GetCollectionTableName(alternativeName, domainElementTypeName, fieldDataBroker.GetName(collectionParent));

                  using (SQLiteCommand c = NewCommand(String.Format(CultureInfo.InvariantCulture, "SELECT 1 FROM {0}, {1} WHERE {0}.DomainElementID = {1}.ItemID AND {1}.AlternativeID = @AlternativeID AND {1}.DomainElementID = @DomainElementID LIMIT 1;", enumTable, collectionTable)))
                  {
                    AddParameter(c, "@AlternativeID", DbType.Int32, fromAlternativeID);
                    AddParameter(c, "@DomainElementID", DbType.Int32, fromDomainElementID);

                    int? rowCount = null;
                    if (c.ExecuteInt32(ref rowCount))
                    {
                      c.Parameters["@AlternativeID"].Value = toAlternativeID;
                      c.Parameters["@DomainElementID"].Value = toDomainElementID;

                      if (!c.ExecuteInt32(ref rowCount))
                        MakeRecordLocalImpl(enumTable, fieldsToCopyFilterDelegate, fromDomainElementID, fromAlternativeID, toDomainElementID,
                                            toAlternativeID, fieldTypeIDsForEnumMember, betweenDifferentAlternatives, copyCollectionData,
                                            expectExistingRecordsInToRecordIDCollection);
                    }
                  }
                }
              }
            }
          }
        }
        else if (fieldTypeDataType == FieldDataType.LongBinary &&
                 fieldDataBroker.GetReferenceCardinality(fieldTypeID) == ReferenceCardinality.OneToOne)
        {
          // A one-to-one reference gets its own copy: the referenced element is copied through its
          // manager and the target row is pointed at the copy, so the two records no longer refer
          // to the same element.
          int referencedTypeID = fieldDataBroker.GetReferencedTypeId(fieldTypeID);
          IModelingElementManagerDataBroker modelingElementManagerDataBroker;

          switch (fieldDataBroker.GetReferencedElementType(fieldTypeID))
          {
            case ReferencedElementType.DomainElement:
              modelingElementManagerDataBroker = DataConnection.DomainElementManagerDataBroker(referencedTypeID);
              break;
            case ReferencedElementType.SupportElement:
              modelingElementManagerDataBroker = DataConnection.SupportElementManagerDataBroker(referencedTypeID);
              break;
            // A referenced element type that is neither a domain element nor a support element
            // throws ArgumentNullException.
            default:
              throw new ArgumentNullException();
          }

          int enumTypeMemberParentID = fieldDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeID);
          string fieldTableName = tableName;
          // A reference field under an enumerated member lives in its member's table rather than
          // in the passed table.
          if (enumTypeMemberParentID != DataConnection.SupportElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID)
            fieldTableName = GetDataTableForFieldTypeID(fieldTypeID);

          string fieldName = fieldDataBroker.GetName(fieldTypeID);

          using (SQLiteCommand c = NewCommand(String.Format(CultureInfo.InvariantCulture,"SELECT {0} FROM {1} WHERE AlternativeID = {2} AND DomainElementID = {3};", fieldName, fieldTableName, fromAlternativeID, fromDomainElementID)))
          {
            object value = c.ExecuteScalar();
            // A NULL or non-int reference leaves the target row unchanged.
            if (value is int)
            {
              int copyFrom = (int)value;
              int copyTo = modelingElementManagerDataBroker.Copy(copyFrom, AlternativeTypeID);

              using (SQLiteCommand c2 = NewCommand(String.Format(CultureInfo.InvariantCulture,"UPDATE {0} SET {1} = {2} WHERE AlternativeID = {3} AND DomainElementID = {4};", fieldTableName, fieldName, copyTo, toAlternativeID, toDomainElementID)))
              {
                // The target row must already exist, since MakeRecordLocalBasic or the member
                // recursion copied it; anything but one updated row raises ArgumentException.
                if (1 != c2.ExecuteNonQuery())
                  throw new ArgumentException();
              }
            }
          }
        }
      }
    }

    #endregion

    #region MakeCollectionFieldLocal(fromDomainElementID, fromAlternativeID, toDomainElementID, toAlternativeID, fieldTypeIDs, betweenAlternatives, expectExsistingRecordsInToRecordIDCollection)

    /// <summary>
    /// Copies each non-binary collection field's table rows to the target key. Field IDs are sorted
    /// and enumerated fields' member IDs are gathered as the loop goes. A collection field is
    /// therefore skipped only when a lower-numbered enumerated field has already added its member
    /// parent; those collections are reached through the enumerated-member recursion instead.
    /// </summary>
    private void MakeCollectionFieldLocal(int fromDomainElementID, int fromAlternativeID, int toDomainElementID, int toAlternativeID, HmIDCollection fieldTypeIDs, bool betweenDifferentAlternatives, bool expectExistingRecordsInToRecordIDCollection)
    {
      int[] fieldTypeIDArray = new int[fieldTypeIDs.Count];
      fieldTypeIDs.CopyTo(fieldTypeIDArray);
      Array.Sort(fieldTypeIDArray);
      fieldTypeIDs = new HmIDCollection(fieldTypeIDArray);

      IDictionary enumMemberIDsToUpdate = new Dictionary<int, bool>();

      IDomainElementFieldTypeDataBroker fieldDataBroker = DataConnection.DomainElementFieldTypeDataBroker;
      string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(DomainElementTypeID);
      string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID);

      for (int i = 0; i < fieldTypeIDs.Count; i++)
      {
        int fieldTypeID = fieldTypeIDs[i];

        if (fieldDataBroker.GetFieldDataType(fieldTypeID) == FieldDataType.Enumerated)
        {
          HmIDCollection enumMemberIDs = fieldDataBroker.GetEnumeratedTypeMemberIDs(fieldTypeID);
          for (int j = 0; j < enumMemberIDs.Count; j++)
          {
            int enumMemberID = enumMemberIDs[j];
            enumMemberIDsToUpdate.Add(enumMemberID, true);
          }
        }

        if ((fieldDataBroker.GetFieldDataType(fieldTypeID) == FieldDataType.Collection) &&
            (!fieldDataBroker.GetIsSerializedAsBinary(fieldTypeID)) &&
            (!enumMemberIDsToUpdate.Contains(fieldDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeID))))
        {
          // The nested copy uses all field types of the collection, with copyCollectionData true,
          // so the collection's own enumerated and collection fields are handled too.
          HmIDCollection allCollectionFieldTypeIDs = fieldDataBroker.FieldTypeIDsForCollectionFieldType(fieldTypeID);

          string collectionTableName =
              SqliteDomainElementTypeSchemaUpdater.GetCollectionTableName(alternativeTypeName, domainElementTypeName,
                                                                          fieldDataBroker.GetName(fieldTypeID));

          MakeRecordLocalImpl(
              collectionTableName,
              delegate(string fieldName, string typeName)
              {
                                       string upperCaseFieldName = fieldName.ToUpper(CultureInfo.InvariantCulture);

                                       // ItemID is excluded along with the key columns, so copied
                                       // rows do not carry the source rows' ItemID values.
                                       return (upperCaseFieldName != "ALTERNATIVEID" && upperCaseFieldName != "DOMAINELEMENTID" && upperCaseFieldName != "ITEMID");
              },
              fromDomainElementID,
              fromAlternativeID,
              toDomainElementID,
              toAlternativeID,
              allCollectionFieldTypeIDs,
              betweenDifferentAlternatives,
              true,
              expectExistingRecordsInToRecordIDCollection);
        }
      }
    }

    #endregion

    #region GetDomainElementTypeIDsInHierarchySupportingAlternativeType(domainElementTypeID)

    /// <summary>
    /// Returns all <see cref="Syrofen.Support.Data.IDomainElementType"/> IDs in the hierarchy for a particular
    /// elementTypeID which support this instance's <see cref="IAlternativeType"/>
    /// </summary>
    private IList GetDomainElementTypeIDsInHierarchySupportingAlternativeType(int domainElementTypeID)
    {
      // Results are cached per type ID only in ConnectionMode.Default; other modes compute them
      // every time. Example: for type 5 with derived type 8 and parent 2, all supporting the
      // alternative type, the list is 8, 5, 2.
      IList originalCache;
      if (DataConnection.ConnectionMode == ConnectionMode.Default && m_domainElementTypeIDsInHierarchyCache != null)
        if (m_domainElementTypeIDsInHierarchyCache.TryGetValue(domainElementTypeID, out originalCache))
          return originalCache;

      IDomainElementTypeDataBroker domainElementTypeManagerDataBroker = DataConnection.DomainElementTypeDataBroker;
      HmIDCollection originalIDs = domainElementTypeManagerDataBroker.ChildIDs(domainElementTypeID, true);

      IList outputIDs = new HmIDCollection();
      for (int i = 0; i < originalIDs.Count; i++)
        if (DataConnection.DomainElementTypeDataBroker.SupportsAlternativeType(originalIDs[i], AlternativeTypeID, true))
          outputIDs.Add(originalIDs[i]);

      int currentDomainElementTypeID = domainElementTypeManagerDataBroker.GetParentID(domainElementTypeID);

      if (DataConnection.DomainElementTypeDataBroker.SupportsAlternativeType(domainElementTypeID, AlternativeTypeID, true))
        outputIDs.Add(domainElementTypeID);

      // Ancestors are added from the direct parent upward until the parent ID is 0.
      while (currentDomainElementTypeID != 0)
      {

        if (DataConnection.DomainElementTypeDataBroker.SupportsAlternativeType(currentDomainElementTypeID, AlternativeTypeID, true))
          outputIDs.Add(currentDomainElementTypeID);

        currentDomainElementTypeID = domainElementTypeManagerDataBroker.GetParentID(currentDomainElementTypeID);
      }

      if (DataConnection.ConnectionMode == ConnectionMode.Default)
      {
        if (m_domainElementTypeIDsInHierarchyCache == null)
          m_domainElementTypeIDsInHierarchyCache = new Dictionary<int, IList>();

        m_domainElementTypeIDsInHierarchyCache.Add(domainElementTypeID, outputIDs);
      }

      return outputIDs;
    }

    #endregion

    #region CheckForLazyInitializedRows(AlternativeID)

    /// <summary>
    /// Collects the enumerated-member fields named by the sort and filter contexts, each paired
    /// with the alternative its context refers to, plus the extra field. It passes them, sorted by
    /// field ID, to CheckForLazyInitializedRowsImpl.
    /// </summary>
    private void CheckForLazyInitializedRows(int domainDataSetID, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection, int? extraFieldTypeId, int? extraAlternativeID)
    {
      Dictionary<int, int> fieldIdToAlternativeIDMap = new Dictionary<int, int>();

      if (sortContextCollection != null)
        for (int i = 0; i < sortContextCollection.Count; i++)
        {
          IDomainField domainField = sortContextCollection[i].Field as IDomainField;
          if (domainField != null && domainField.FieldType.IsEnumeratedMemberField)
            fieldIdToAlternativeIDMap[domainField.Id] = sortContextCollection[i].AlternativeID;
        }

      if (filterContextCollection != null)
        for (int i = 0; i < filterContextCollection.Count; i++)
        {
          IDomainField domainField = filterContextCollection[i].Field as IDomainField;
          // A filtered member field also registers its parent enumerated field under the same
          // alternative.
          if (domainField != null && domainField.FieldType.IsEnumeratedMemberField)
            fieldIdToAlternativeIDMap[domainField.FieldType.ParentEnumeratedTypeMember.ParentFieldType.Id] =
              fieldIdToAlternativeIDMap[domainField.Id] = filterContextCollection[i].AlternativeID;
        }

      // The extra field is added only when no context named it, so a context's alternative takes
      // precedence.
      if (extraFieldTypeId != null && (!fieldIdToAlternativeIDMap.ContainsKey((int)extraFieldTypeId)))
        fieldIdToAlternativeIDMap.Add((int)extraFieldTypeId, (int)extraAlternativeID);

      if (fieldIdToAlternativeIDMap.Count > 0)
      {
        int[] fieldIdArray = new int[fieldIdToAlternativeIDMap.Count];
        int[] alternativeIDArray = new int[fieldIdArray.Length];
        int j = 0;
        foreach (KeyValuePair<int, int> pair in fieldIdToAlternativeIDMap)
        {
          fieldIdArray[j] = pair.Key;
          alternativeIDArray[j++] = pair.Value;
        }

        // Sorting keys and values together keeps each field ID aligned with its alternative.
        // Example: {9->3, 4->1} becomes fields [4, 9] and alternatives [1, 3].
        Array.Sort(fieldIdArray, alternativeIDArray);

        HmIDCollection fieldIds = new HmIDCollection(fieldIdArray);
        HmIDCollection alternativeIDs = new HmIDCollection(alternativeIDArray);

        CheckForLazyInitializedRowsImpl(domainDataSetID, fieldIds, alternativeIDs);
      }
    }

    #endregion

    #region CheckForIsLocal(domainDataSetID, alternativeID, domainElementTypeID, filterContexts)

    /// <summary>
    /// Makes local, in the given alternative, every element of the data set that the filters select
    /// and that is not local yet.
    /// </summary>
    private void CheckForIsLocal(int domainDataSetID, int alternativeID, int domainElementTypeID, FilterContextCollection filterContexts)
    {
      FilterContextCollection newFilterContext = (FilterContextCollection)filterContexts.Clone();
      
      // These four settings are copied onto the clone explicitly.
      newFilterContext.AdditionalFilterSQL = filterContexts.AdditionalFilterSQL;
      newFilterContext.AdditionalFilterStringToFieldsMap = filterContexts.AdditionalFilterStringToFieldsMap;
      newFilterContext.IdsToFilter = filterContexts.IdsToFilter;
      newFilterContext.UseSmartLabels = filterContexts.UseSmartLabels;

      SortContextCollection sortContexts = new SortContextCollection();
      // The empty sort collection follows the filter's smart-label setting.
      sortContexts.UseSmartLabels = newFilterContext.UseSmartLabels;

      HmIDCollection filteredElementIDs = DataConnection.DomainElementManagerDataBroker(domainElementTypeID).ElementIDs(domainDataSetID, sortContexts, newFilterContext);

      for (int i = 0; i < filteredElementIDs.Count; i++)
      {
        int elementID = filteredElementIDs[i];
        if (!IsRecordLocal(elementID, alternativeID))
        {
          MakeRecordLocal(elementID, alternativeID);
        }
      }
    }

    #endregion

    #region LogSetValues(alternativeID, fieldTypeID, sql)

    /// <summary>
    /// Reads back element IDs and their new values with the SELECT built by SetValues and writes
    /// one global edit. A failure while reading is caught, and whatever was collected so far,
    /// possibly nothing, is still logged.
    /// </summary>
    private void LogSetValues(int alternativeID, int fieldTypeID, string sql)
    {
      if (!ShouldLogSetValue(fieldTypeID) || !DomainElementChangeLogger.Enabled)
        return;

      Dictionary<int, object> idToValueDictionary = new Dictionary<int, object>();
      try
      {
        using (SQLiteCommand c = NewCommand(sql))
        {
          using (SQLiteDataReader r = (SQLiteDataReader)c.ExecuteReader(CommandBehavior.SingleResult))
          {
            while (r.Read())
            {
              idToValueDictionary.Add(r.GetInt32(0), r.GetValue(1));
            }
          }
        }
      }
      catch
      {
        
      }
      // The field's label, not its name, is written to the log.
      string fieldName = DataConnection.DomainElementFieldTypeDataBroker.GetLabel(fieldTypeID);
      DomainElementChangeLogger.WriteDomainElementGlobalEdit(alternativeID, AlternativeTypeID, fieldName, idToValueDictionary);
    }

    #endregion

    #region LogSetValue(domainElementID, alternativeID, fieldTypeID, newValue)

    /// <summary>
    /// Logs a single-field edit when both ShouldLogSetValue and the logger allow it, again using
    /// the field's label.
    /// </summary>
    private void LogSetValue(int domainElementID, int alternativeID, int fieldTypeID, object newValue)
    {
      if(!ShouldLogSetValue(fieldTypeID) || !DomainElementChangeLogger.Enabled)
        return;

      string fieldName = DataConnection.DomainElementFieldTypeDataBroker.GetLabel(fieldTypeID);
      DomainElementChangeLogger.WriteDomainElementEdit(domainElementID, alternativeID, alternativeTypeID, fieldName, newValue);
    }

    #endregion

    #region DataTableNameCache

    /// <summary>
    /// Created on first access and dropped by Dispose.
    /// </summary>
    private Dictionary<int, string> DataTableNameCache
    {
      get
      {
        if (dataTableNameCache == null)
          dataTableNameCache = new Dictionary<int, string>();

        return dataTableNameCache;
      }
    }
    private Dictionary<int, string> dataTableNameCache;

    #endregion

    #region m_domainElementTypeIDsInHierarchyCache

    /// <summary>
    /// Maps an element type ID to its hierarchy list. It stays null until first use in Default
    /// connection mode and is reset by Dispose.
    /// </summary>
    private Dictionary<int, IList> m_domainElementTypeIDsInHierarchyCache;
    #endregion
  }
}
