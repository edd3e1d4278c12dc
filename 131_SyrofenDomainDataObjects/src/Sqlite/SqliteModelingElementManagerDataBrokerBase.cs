using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
using Syrofen.SQLite;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
   public abstract class SqliteModelingElementManagerDataBrokerBase : SqliteModelingElementDataBrokerBase, IModelingElementManagerDataBroker
   {
      protected delegate string GetTableNameDelegate(int id);

      public virtual int Add(string label, int domainDataSetID, int typeID)
      {
         // The type count is raised by one before the row is inserted. It uses this broker's own
         // element type, not a type read from the database.
         IncrementElementTypeCount(domainDataSetID, (int)ModelingElementTypeImpl, typeID, 1);

         SQLiteCommand command;
         if (!CachedCommand("SqliteModelingElementManagerDataBrokerBase.Add",
            @"INSERT INTO HMIModelingElement (Label, ElementType, DomainDataSetID, GISIDs) VALUES (@Label, @ElementType, @DomainDataSetID, @GISIDs);",
            out command))
         {
            AddParameter(command, "@Label", DbType.String);
            AddParameter(command, "@ElementType", DbType.Int32);
            AddParameter(command, "@DomainDataSetID", DbType.Int32);
            AddParameter(command, "@GISIDs", DbType.String);
         }

         command.Parameters["@Label"].Value = label;
         command.Parameters["@ElementType"].Value = (int)ModelingElementTypeImpl;
         command.Parameters["@DomainDataSetID"].Value = domainDataSetID;
         // A new element always starts with an empty GISIDs string, never null.
         command.Parameters["@GISIDs"].Value = string.Empty;

         var rowsAffected = command.ExecuteNonQuery();

         // Exactly one row must be inserted. Any other count is reported as an ArgumentException.
         if (rowsAffected != 1)
            throw new ArgumentException();

         // The last insert row ID on this connection is the new ElementID. It is read right after
         // the insert and narrowed to int.
         return (int)SqliteConnection.GetLastInsertRowId();
      }

      public virtual int Copy(int id, int typeID)
      {
         // ElementID is not in the column list, so the copy gets a fresh key. IsDeleted is not
         // copied either. Label, notes, GIS IDs and the GIS ID count are carried over as they are.
         using (var command = NewCommand(
            string.Format(CultureInfo.InvariantCulture, "INSERT INTO HMIModelingElement (Label, ElementType, DomainDataSetID, HMIModelingElementGISIDsCount, Notes, GISIDs) " +
               "SELECT Label, ElementType, DomainDataSetID, HMIModelingElementGISIDsCount, Notes, GISIDs FROM HMIModelingElement " +
               "WHERE ElementID = {0}", id)))
         {
            var rowsAffected = command.ExecuteNonQuery();

            if (rowsAffected != 1)
               throw new ArgumentException();

            // The new ID is taken before any further command runs on the connection.
            var newId = (int)SqliteConnection.GetLastInsertRowId();

            var domainDataSetId = DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(id);
            // The count is charged to the type stored for the source element, not to
            // ModelingElementTypeImpl as Add does.
            var type = DataConnection.DomainDataSetDataBroker.GetModelingElementType(id);
            IncrementElementTypeCount(domainDataSetId, (int)type, typeID, 1);

            return newId;
         }
      }

      public virtual bool Delete(int id, int typeID)
      {
         SQLiteCommand command;
         // Delete and Restore share this cache key and command text. Only the parameter values
         // differ, so the text must stay identical in both places.
         if (!CachedCommand("SqliteModelingElementManagerDataBrokerBase.DeleteRestore",
            @"UPDATE HMIModelingElement SET IsDeleted = @IsDeleted WHERE ElementID = @ElementID AND IsDeleted = @NotIsDeleted;",
            out command))
         {
            AddParameter(command, "@IsDeleted", DbType.Boolean);
            AddParameter(command, "@ElementID", DbType.Int32);
            AddParameter(command, "@NotIsDeleted", DbType.Boolean);
         }

         command.Parameters["@IsDeleted"].Value = true;
         command.Parameters["@ElementID"].Value = id;
         command.Parameters["@NotIsDeleted"].Value = false;

         // The IsDeleted guard makes deleting an already deleted element a no-op. It returns false
         // and leaves the counts alone, so counts only move on a real state change.
         if (command.ExecuteNonQuery() == 1)
         {
            int domainDataSetID = DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(id);
            DecrementElementTypeCount(domainDataSetID, (int)ModelingElementTypeImpl, typeID);
            return true;
         }
         return false;
      }

      public virtual bool Restore(int id, int typeID)
      {
         SQLiteCommand command;
         if (!CachedCommand("SqliteModelingElementManagerDataBrokerBase.DeleteRestore",
            @"UPDATE HMIModelingElement SET IsDeleted = @IsDeleted WHERE ElementID = @ElementID AND IsDeleted = @NotIsDeleted;",
            out command))
         {
            AddParameter(command, "@IsDeleted", DbType.Boolean);
            AddParameter(command, "@ElementID", DbType.Int32);
            AddParameter(command, "@NotIsDeleted", DbType.Boolean);
         }

         command.Parameters["@IsDeleted"].Value = false;
         command.Parameters["@ElementID"].Value = id;
         command.Parameters["@NotIsDeleted"].Value = true;

         // As with Delete, only a real deleted-to-live change touches the count.
         if (command.ExecuteNonQuery() == 1)
         {
            int domainDataSetID = DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(id);
            IncrementElementTypeCount(domainDataSetID, (int)ModelingElementTypeImpl, typeID, 1);
            return true;
         }
         return false;
      }

      public virtual bool Restore(HmIDCollection ids, int typeID)
      {
         // An empty list runs no SQL and changes no count.
         if (ids.Count == 0)
            return true;

         // The IDs are integers written straight into the IN list. Rows that are not currently
         // deleted are left out by the WHERE clause.
         string query = "UPDATE HMIModelingElement SET IsDeleted = " + SqliteLibrary.FalseKeyword + " " +
                        "WHERE IsDeleted = " + SqliteLibrary.TrueKeyword + " AND ElementID IN (";

         // This is only a starting capacity; the builder grows as needed.
         StringBuilder builder = new StringBuilder(ids.Count * 3);
         builder.Append(query);
         for (int i = 0; i < ids.Count; ++i)
         {
            builder.Append(ids[i].ToString());
            builder.Append(",");
         }
         // This drops the trailing comma. It is safe because the list has at least one ID here.
         // For IDs 4 and 9 the text ends "IN (4,9);".
         builder.Remove(builder.Length - 1, 1);
         builder.Append(");");

         int rowsAffected = 0;
         using (SQLiteCommand command = NewCommand(builder.ToString()))
         {
            rowsAffected = command.ExecuteNonQuery();
         }

         // The data set is taken from the first ID, so all IDs are expected to share one domain
         // data set.
         int domainDataSetID = DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(ids[0]);
         // The count rises by the rows actually restored. For five IDs of which two were already
         // live, it rises by three.
         IncrementElementTypeCount(domainDataSetID, (int)ModelingElementTypeImpl, typeID, rowsAffected);
         return true;
      }

      public virtual HmIDCollection ElementIDs(int domainDataSetID, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
      {
         using (var command = ElementIDsBasic(domainDataSetID, sortContextCollection, filterContextCollection))
         {
            return SqliteLibrary.GetHmIDCollection(command);
         }
      }

      /// <summary>
      /// Validates the element DB structure against the supplied sort filter - for this type.
      /// </summary>
      /// <param name="domainDataSetID">DS to check.</param>
      /// <param name="filterContextCollection">Context filter with encoded enum members.</param>
      public void Validate(int domainDataSetID, FilterContextCollection filterContextCollection)
      {
         // This changes the caller's filter collection, and the change stays after return. Calling
         // twice appends the false condition twice.
         if (filterContextCollection.AdditionalFilterSQL != null && filterContextCollection.AdditionalFilterSQL.Trim().Length > 0)
         {
            // Existing filter text is joined with AND so the appended condition narrows it and
            // does not replace it.
            filterContextCollection.AdditionalFilterSQL += " AND ";
         }
         else
         {
            filterContextCollection.AdditionalFilterSQL = string.Empty;
         }

         //This is a trick to make sure no actual rows are returned.
         filterContextCollection.AdditionalFilterSQL += SqliteLibrary.FalseKeyword;

         // An empty sort still carries UseSmartLabels, so the generated SQL takes the same label
         // path as the filter.
         var sort = new SortContextCollection {UseSmartLabels = filterContextCollection.UseSmartLabels};

         //Carry out the ID query.
         using (var command = ElementIDsBasic(domainDataSetID, sort, filterContextCollection))
         using (var reader = command.ExecuteReader())
         { }
      }

      /// <summary>
      /// Returns a statistics table.
      /// </summary>
      /// <param name="fieldTypeId"></param>
      /// <param name="fieldTypeName">Field to calculate.</param>
      /// <param name="statTypes">Requested types.</param>
      /// <param name="filterContexts">Encoded filtering context (such as bounding rectangle).</param>
      /// <returns>Statistics in the same column order as requested.</returns>
      public double[] GetStatisticValues(int fieldTypeId, string fieldTypeName, StatisticType[] statTypes, FilterContextCollection filterContexts)
      {
         var generator = new SqliteFilterContextStatsSQLGenerator(MainModelingElementTypeTableName, ElementTypeName, CollectionAttributeForeignKeyFieldName);

         using (var command = NewCommand(generator.SelectFilteredStatisticsQueryText(statTypes, fieldTypeName, filterContexts)))
         using (var reader = command.ExecuteReader())
         {
            // The result has one value per requested statistic, in the same order as statTypes.
            var statValues = new double[statTypes.Length];

            if (reader.Read())
            {
               for (int i = 0; i < statValues.Length; i++)
               {
                  // A NULL statistic, such as an average over no rows, becomes NaN.
                  statValues[i] = reader.IsDBNull(i) ? double.NaN : reader.GetDouble(i);
               }
            }
            else
            {
               // If no row comes back, every statistic is NaN.
               for (int i = 0; i < statValues.Length; i++)
               {
                  statValues[i] = double.NaN;
               }
            }

            return statValues;
         }
      }

      public DataTable GetEmptyCollectionTable(int fieldTypeID)
      {
         return GetCollectionTemplate(ElementTypeID, fieldTypeID);
      }

      public DataTable GetCollectionValue(int elementID, int attributeTypeID)
      {
         return GetCollectionValueImpl(elementID, ElementTypeID, attributeTypeID);
      }

      public void SetCollectionValue(int elementID, int attributeTypeID, DataTable value)
      {
         // The count field is the collection field's name plus "Count". For example,
         // HMIModelingElementGISIDs pairs with HMIModelingElementGISIDsCount, the column Copy
         // carries over.
         var countFieldTypeId = FieldTypeId(FieldTypeName(attributeTypeID) + "Count");
         // The old row count must be read before SetValue overwrites it. The implementation needs
         // to know how many rows existed before.
         var originalRowCount = GetValue(elementID, countFieldTypeId);

         SetValue(elementID, countFieldTypeId, value.Rows.Count);
         // A missing or non-int stored count is treated as zero prior rows.
         SetCollectionValueImpl(elementID, ElementTypeID, attributeTypeID, originalRowCount is int ? (int) originalRowCount : 0, value);
         // The GIS ID string on the element is refreshed only after the collection rows are
         // written.
         UpdateGISIDs(attributeTypeID, elementID, value);
      }

      #region Protected Methods

      public SqliteModelingElementManagerDataBrokerBase(ISqliteDataConnection dataConnection)
         : base(dataConnection)
      {
      }

      protected virtual SqliteFilterContextSQLGenerator NewFilterContextSQLGenerator()
      {
         return new SqliteFilterContextSQLGenerator(MainModelingElementTypeTableName, ElementTypeName, CollectionAttributeForeignKeyFieldName);
      }

      protected SQLiteCommand ElementIDsBasic(int domainDataSetID, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
      {
         // Rows for enum-member fields used in the sort or filter are ensured before the ID query
         // is built.
         CheckForLazyInitializedRows(domainDataSetID, sortContextCollection, filterContextCollection, null, null);

         var generator = NewFilterContextSQLGenerator();

         return NewCommand(generator.SelectFilteredElementIDsQueryText(sortContextCollection, filterContextCollection));
      }

      protected override string GetCollectionTableName(int elementTypeID, int attributeTypeID)
      {
         var fieldTypeName = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl).GetName(attributeTypeID);
         return SqliteSchemaUpdaterBase.GetModelingElementCollectionTableName(ModelingElementTypeImpl, fieldTypeName);
      }

      protected override DataTable NewDataTable(int elementTypeId, int parentFieldTypeId)
      {
         var broker = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl);
         var parentFieldTypeName = broker.GetName(parentFieldTypeId);

         // The GIS ID collection table is keyed by ElementID. Every other collection uses the
         // type-specific foreign key.
         var keyName = parentFieldTypeName == "HMIModelingElementGISIDs" ? "ElementID" : CollectionAttributeForeignKeyFieldName;

         var t = DataConnection.CurrentSchemaVersion.MetaDataCache.FieldType.FindByFieldTypeID(parentFieldTypeId);

         return DataLibrary.NewCollectionFieldDataTable(t, elementTypeId, keyName,
            broker.GetName, CollectionDataTableNameProvider, EnumeratedMemberDataTableNameProvider);
      }

      /// <summary>
      /// This method copies just one record, and does not copy the child field records. This method does not support
      /// ModelingElementCollectionFields
      /// </summary>
      protected void CopyRecordBasic(string tableName, string keyFieldName,
         SqliteLibrary.StringFilterDelegate fieldsToCopyFilterDelegate, int fromElementID, int toElementID)
      {
         SQLiteCommand existingTable;
         // The command is cached per table name, so each table reuses one prepared existence
         // check.
         CachedCommand("TableIDCheck-" + tableName,
            (CommandTextContext context, out DbParameter[] parameters) =>
            {
               parameters = new DbParameter[] { NewParameter("@ElementID", DbType.Int32) };
               return string.Format(CultureInfo.InvariantCulture, "SELECT 1 FROM {0} WHERE {1} = @ElementID;", tableName, keyFieldName);
            }, null, out existingTable);
         existingTable.Parameters["@ElementID"].Value = toElementID;

         int? existingValue = null;
         // If the target key already has a row, nothing is copied. The copy therefore never adds a
         // second row for the same key.
         if (!existingTable.ExecuteInt32(ref existingValue)) //if results were returned we don't have to do anything
         {
            //get the table column names
            var tableFieldNames = SqliteLibrary.GetTableFieldNamesFiltered(SqliteConnection, tableName, true, fieldsToCopyFilterDelegate);
            // The filter must leave out the key column, because the key is written separately as a
            // literal.
            var columnNames = SqliteLibrary.ToCsv(tableFieldNames);

            // The target key is selected as a constant in place of the key column. For table T,
            // key K, columns A and B, copying 3 to 7 gives "INSERT INTO T (K,A,B) SELECT 7,A,B
            // FROM T WHERE K = 3;".
            using (var command = NewCommand(String.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} ({1}{2}{3}) " +
                                                                                        "SELECT {4}{2}{3} " +
                                                                                        "FROM {0} " +
                                                                                        "WHERE {1} = {5};",
                        tableName, keyFieldName, String.IsNullOrEmpty(columnNames) ? string.Empty : ",",
                        columnNames, toElementID, fromElementID)))
            {
               command.ExecuteNonQuery();
            }
         }
      }

      protected void CopyRecordImpl(string tableName, string keyFieldName,
         SqliteLibrary.StringFilterDelegate fieldsToCopyFilterDelegate, int fromElementID, int toElementID,
         HmIDCollection fieldTypeIDs, bool copyCollectionData, IFieldTypeDataBroker dataBroker,
         IEnumeratedTypeMemberDataBroker enumTypeMemberDataBroker,
         GetTableNameDelegate enumFieldTableNameDelegate, GetTableNameDelegate collectionTableNameDelegate)
      {
         CopyRecordImpl(tableName, keyFieldName, fieldsToCopyFilterDelegate, fromElementID, toElementID, false, fieldTypeIDs, copyCollectionData, dataBroker, enumTypeMemberDataBroker,
            enumFieldTableNameDelegate, collectionTableNameDelegate);
      }

      /// <param name="idsAreCollectionItems">
      /// In most scenerios, we are copying over subfield structures that have corresponding records in tables that exist due to the enumTypeMemberFieldTypes.
      /// However, in a few unique cases, an enumTypeMemberField is a collectionField. In this scenerio, we have two modes - if the id being copied is the first
      /// item in the collection the id is copied over and put into the 0 element of the new storage array. In this case the idsAreCollectionItems should be set
      /// to false, meaning that the id is the original element array's id being copied and put into position 0 of the new resulting array. The second mode is when
      /// the id being copied is not the first item in the collection. rather the 5th item in a collection array is being copied into the 2nd position of a new array.
      /// In that scenario, the id is being copied from a collection array, rather that the original array, and therefore idsAreCollectionItems should be set to true.
      /// </param>
      protected void CopyRecordImpl(string tableName, string keyFieldName,
         SqliteLibrary.StringFilterDelegate fieldsToCopyFilterDelegate, int fromElementID, int toElementID, bool idsAreCollectionItems,
         HmIDCollection fieldTypeIDs, bool copyCollectionData, IFieldTypeDataBroker dataBroker,
         IEnumeratedTypeMemberDataBroker enumTypeMemberDataBroker,
         GetTableNameDelegate enumFieldTableNameDelegate, GetTableNameDelegate collectionTableNameDelegate)
      {
         // The parent record is copied first, so the sub-field rows written next have a key row to
         // belong to.
         CopyRecordBasic(tableName, keyFieldName, fieldsToCopyFilterDelegate, fromElementID, toElementID);

         CopyEnumeratedSubFields(tableName, keyFieldName, fieldsToCopyFilterDelegate, fromElementID, toElementID, idsAreCollectionItems, fieldTypeIDs, copyCollectionData,
            dataBroker, enumTypeMemberDataBroker,
            enumFieldTableNameDelegate, collectionTableNameDelegate);

         //copy over collection field structures.
         if (copyCollectionData)
         {
            // Collection rows are copied last, after the enumerated sub-field tables.
            CopyCollectionField(fromElementID, toElementID, fieldTypeIDs, keyFieldName,
               dataBroker, enumTypeMemberDataBroker,
               enumFieldTableNameDelegate, collectionTableNameDelegate);
         }
      }

      /// <summary>
      /// Copies all of the enumerated type sub fields
      /// <param name="idsAreCollectionItems">
      /// In most scenerios, we are copying over subfield structures that have corresponding records in tables that exist due to the enumTypeMemberFieldTypes.
      /// However, in a few unique cases, an enumTypeMemberField is a collectionField. In this scenerio, we have two modes - if the id being copied is the first
      /// item in the collection the id is copied over and put into the 0 element of the new storage array. In this case the idsAreCollectionItems should be set
      /// to false, meaning that the id is the original element array's id being copied and put into position 0 of the new resulting array. The second mode is when
      /// the id being copied is not the first item in the collection. rather the 5th item in a collection array is being copied into the 2nd position of a new array.
      /// In that scenario, the id is being copied from a collection array, rather that the original array, and therefore idsAreCollectionItems should be set to true.
      /// </param>
      /// </summary>
      /// <param name="tableName"></param>
      /// <param name="keyFieldName"></param>
      /// <param name="fieldsToCopyFilterDelegate"></param>
      /// <param name="fromElementID"></param>
      /// <param name="toElementID"></param>
      /// <param name="idsAreCollectionItems"></param>
      /// <param name="fieldTypeIDs"></param>
      /// <param name="copyCollectionData"></param>
      /// <param name="dataBroker"></param>
      /// <param name="enumTypeMemberDataBroker"></param>
      /// <param name="enumFieldTableNameDelegate"></param>
      /// <param name="collectionTableNameDelegate"></param>
      protected void CopyEnumeratedSubFields(string tableName, string keyFieldName,
         SqliteLibrary.StringFilterDelegate fieldsToCopyFilterDelegate, int fromElementID, int toElementID, bool idsAreCollectionItems,
         HmIDCollection fieldTypeIDs, bool copyCollectionData, IFieldTypeDataBroker dataBroker,
         IEnumeratedTypeMemberDataBroker enumTypeMemberDataBroker,
         GetTableNameDelegate enumFieldTableNameDelegate, GetTableNameDelegate collectionTableNameDelegate)
      {
         //VERY IMPORTANT OF COURSE!!! WE NEED TO MAKE SURE THAT THESE IDS ARE PROCESSED IN ORDER!

         //Create a work copy covenient for sorting.
         //other brokers use a similar technique.
         //NOTE: This could be a valuable addition to the HmIDCollection class.
         int[] array = new int[fieldTypeIDs.Count];
         // A sorted copy is used, so the caller's collection is left unchanged.
         fieldTypeIDs.CopyTo(array);
         Array.Sort(array);
         fieldTypeIDs = new HmIDCollection(array);

         //To save a little time,
         //kepp track of the ids discovered inside the collection fields
         //so we won't repeat the efort later when we copy collection data.
         Dictionary<int, bool> idsFoundInsideCollections = new Dictionary<int, bool>();

         //now go through the list and look for enumerated type members and recursively handle their subfields.
         for (int i = 0; i < fieldTypeIDs.Count; ++i)
         {
            int fieldTypeId = fieldTypeIDs[i];
            FieldDataType type = dataBroker.GetFieldDataType(fieldTypeId);
            if (type == FieldDataType.Enumerated)
            {
               // Enum fields whose parent member was already handled in this pass are skipped.
               // With the ascending sort, only fields with higher IDs than that member's field can
               // be skipped this way.
               if (idsFoundInsideCollections.ContainsKey(dataBroker.GetEnumeratedTypeMemberParentID(fieldTypeId)))
                  continue;

               HmIDCollection enumTypeMemberIDs = dataBroker.GetEnumeratedTypeMemberIDs(fieldTypeId);
               for (int j = 0; j < enumTypeMemberIDs.Count; ++j)
               {
                  int enumTypeMemberId = enumTypeMemberIDs[j];
                  // Add throws if the same enum member ID turns up under two fields in one call.
                  idsFoundInsideCollections.Add(enumTypeMemberId, true);

                  HmIDCollection memberFieldTypeIds = enumTypeMemberDataBroker.SupportedFieldTypeIDs(enumTypeMemberId);

                  if (memberFieldTypeIds.Count > 0)
                  {
                     int cnt = 0;
                     // This loop looks for the first member field that is not a collection. Only
                     // such a field gives the member a row in its own table.
                     for (; cnt < memberFieldTypeIds.Count; ++cnt)
                     {
                        if (dataBroker.GetFieldDataType(memberFieldTypeIds[cnt]) != FieldDataType.Collection)
                           break;
                     }

                     // A member whose fields are all collections has no member-table row to copy.
                     if (cnt < memberFieldTypeIds.Count)
                     {
                        //having this check to makes sure this enum type member has sub fields.
                        //column values will be copied over from parent table.

                        string enumeratedMemberTableName = enumFieldTableNameDelegate(enumTypeMemberId);
                        int collectionId = dataBroker.GetCollectionFieldTypeParentID(fieldTypeId);

                        // The member row is copied directly when the field is not inside a
                        // collection, or when the IDs passed in are already item IDs.
                        if (idsAreCollectionItems || collectionId == 0)
                        {
                           using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "SELECT 1 FROM {0} WHERE {1} = {2};", enumeratedMemberTableName, keyFieldName, fromElementID)))
                           {
                              int? existingValue = null;
                              // The recursive copy runs only when the source has a member row.
                              if (command.ExecuteInt32(ref existingValue))
                                 CopyRecordImpl(enumeratedMemberTableName, keyFieldName, fieldsToCopyFilterDelegate,
                                    fromElementID, toElementID, memberFieldTypeIds, copyCollectionData, dataBroker, enumTypeMemberDataBroker,
                                    enumFieldTableNameDelegate, collectionTableNameDelegate);
                           }
                        }
                        else
                        {
                           // For a field inside a collection, member rows are keyed by ItemID.
                           // Each source item is mapped by position to the target's items.
                           string collectionTableName = collectionTableNameDelegate(collectionId);

                           using (var command = NewCommand(string.Format(CultureInfo.InvariantCulture, "SELECT Min(ItemID) FROM {0} WHERE {1} = @ElementID", collectionTableName, keyFieldName)))
                           using (var command2 = NewCommand(string.Format(CultureInfo.InvariantCulture, "SELECT {1}.{2} FROM {0}, {1} WHERE {0}.ItemID = {1}.{2} AND {0}.{2} = {3} ORDER BY {0}.ItemID;",
                              collectionTableName, enumeratedMemberTableName, 
                              keyFieldName, fromElementID)))
                           {
                              command.Parameters.Add(new SQLiteParameter("@ElementID", DbType.Int32, fromElementID));
                              int? fromFirstItemId = null;
                              if (command.ExecuteInt32(ref fromFirstItemId))
                              {
                                 // The same command is reused to find the target's first ItemID.
                                 command.Parameters[0].Value = toElementID;
                                 int? toFirstItemId = null;
                                 // If the source has items but the target has none, the copy stops
                                 // with an ArgumentException.
                                 if (!command.ExecuteInt32(ref toFirstItemId))
                                    throw new ArgumentException();

                                 using (var reader = command2.ExecuteReader())
                                 {
                                    var count = 0;
                                    while (reader.Read())
                                    {
                                       var collectionItemFromElementID = reader.GetInt32(0);
                                       // The target item is the target's first ItemID plus the
                                       // item's position in ItemID order. With a first target
                                       // ItemID of 40, the third source item goes to 42. This
                                       // expects the target's items to run consecutively from that
                                       // first ID.
                                       var collectionItemToElementID = count + toFirstItemId.Value;

                                       CopyRecordImpl(enumeratedMemberTableName, keyFieldName, fieldsToCopyFilterDelegate, collectionItemFromElementID,
                                          collectionItemToElementID, true, memberFieldTypeIds, copyCollectionData, dataBroker, enumTypeMemberDataBroker,
                                          enumFieldTableNameDelegate, collectionTableNameDelegate);

                                       ++count;
                                    }
                                 }
                              }
                           }
                        }
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// This method copies all of the data fields in a ModelingElementCollectionField. This method will call the basic
      /// CopyRecordImpl above if a field is encountered inside of a ModelingElementCollectionField.
      /// </summary>
      protected void CopyCollectionField(int fromElementID, int toElementID,
         HmIDCollection fieldTypeIDs, string keyFieldName, IFieldTypeDataBroker dataBroker,
         IEnumeratedTypeMemberDataBroker enumTypeMemberDataBroker, GetTableNameDelegate enumFieldTableNameDelegate,
         GetTableNameDelegate collectionTableNameDelegate)
      {
         //VERY IMPORTANT OF COURSE!!! WE NEED TO MAKE SURE THAT THESE IDS ARE PROCESSED IN ORDER!

         //Create a work copy covenient for sorting.
         //other brokers use a similar technique.
         //NOTE: This could be a valuable addition to the HmIDCollection class.
         int[] array = new int[fieldTypeIDs.Count];
         // A sorted copy is used here too, so enum fields are seen before any higher-numbered
         // collection fields they own.
         fieldTypeIDs.CopyTo(array);
         Array.Sort(array);
         fieldTypeIDs = new HmIDCollection(array);

         //To save a little time,
         //kepp track of the ids discovered inside the enumerated type fields
         //so we won't repeat the efort later when we copy collection data.
         IDictionary<int, bool> idsFoundInsideEnumMemberTypeFields = new Dictionary<int, bool>();

         for (int i = 0; i < fieldTypeIDs.Count; ++i)
         {
            int fieldTypeId = fieldTypeIDs[i];

            //track the enum type member field types for later use
            if (dataBroker.GetFieldDataType(fieldTypeId) == FieldDataType.Enumerated)
            {
               HmIDCollection enumTypeMemberIDs = dataBroker.GetEnumeratedTypeMemberIDs(fieldTypeId);
               for (int j = 0; j < enumTypeMemberIDs.Count; ++j)
               {
                  int enumTypeMemberId = enumTypeMemberIDs[j];
                  // Add throws on an enum member ID that appears twice in one call.
                  idsFoundInsideEnumMemberTypeFields.Add(enumTypeMemberId, true);
               }

            }

            // Binary-serialized collections are skipped. So are collections under an enum member
            // seen earlier in this loop, which the enumerated sub-field copy already handled.
            if (dataBroker.GetFieldDataType(fieldTypeId) == FieldDataType.Collection &&
               (!dataBroker.GetIsSerializedAsBinary(fieldTypeId)) && 
               (!idsFoundInsideEnumMemberTypeFields.ContainsKey(dataBroker.GetEnumeratedTypeMemberParentID(fieldTypeId))))
            {
               HmIDCollection subFields = dataBroker.FieldTypeIDsForCollectionFieldType(fieldTypeId);

               string collectionTableName = collectionTableNameDelegate(fieldTypeId);

               //copy over the subfields    

               CopyRecordImpl(collectionTableName, keyFieldName,
                  (fieldName, typeName) =>
                  {
                     //do not copy over the element id key field or the item id key field, there will be a new item id
                     //생성 in the table and we want to maintain the reference key!
                     var fieldNameUpper = fieldName.ToUpper(CultureInfo.InvariantCulture);
                     // Key and ItemID are compared in upper case, so any casing of those column
                     // names is left out. The target gets a new ItemID while keeping the reference
                     // key.
                     return fieldNameUpper != keyFieldName.ToUpper() && fieldNameUpper != "ITEMID";
                  }
                  , fromElementID, toElementID, subFields, true, //pass in true because the structure was removed to this ids collection and uses a naming convention that
                  //depends on  the original elementID
                  dataBroker, enumTypeMemberDataBroker,
                  enumFieldTableNameDelegate, collectionTableNameDelegate);
            }
         }
      }

      /// <summary>
      /// The base implementation does nothing. Derived brokers that store enum-member rows lazily
      /// create them here.
      /// </summary>
      protected virtual void CheckForLazyInitializedRowsImpl(int domainDataSetID,
         HmIDCollection fieldIds, HmIDCollection alternativeIDs)
      {
      }

      protected void CheckForLazyInitializedRows(int domainDataSetID,
         SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection,
         int? extraFieldTypeId, int? extraAlternativeId)
      {
         //the ids we are looking for.
         Dictionary<int, int> fieldTypeIds = new Dictionary<int, int>();

         if (extraFieldTypeId != null)
            fieldTypeIds.Add((int)extraFieldTypeId, extraAlternativeId == null ? 0 : (int)extraAlternativeId);

         if (sortContextCollection != null)
         {
            for (int i = 0; i < sortContextCollection.Count; ++i) //go through all the sort contexts
            {
               var sortContext = sortContextCollection[i];

               IDomainField domainField = sortContext.Field as IDomainField;
               if (domainField != null && domainField.FieldType.IsEnumeratedMemberField)
               { //it is a domain field and it is an enum type member field! 
                  // The dictionary keeps one entry per field. If a field appears twice, the last
                  // context's alternative ID wins.
                  fieldTypeIds[domainField.Id] = sortContext.AlternativeID;
               }
            }
         }

         if (filterContextCollection != null)
         {
            for (int i = 0; i < filterContextCollection.Count; ++i) //go through all the filter contexts
            {
               var filterContext = filterContextCollection[i];
               if (filterContext.Field is IDomainField) //it is a domain field
               {
                  IDomainField domainField = (IDomainField)filterContext.Field;
                  if (domainField.FieldType.IsEnumeratedMemberField)
                  {
                     // The filtered member field and its parent enum field are both registered
                     // with the same alternative ID.
                     fieldTypeIds[domainField.FieldType.ParentEnumeratedTypeMember.ParentFieldType.Id] =
                        fieldTypeIds[domainField.Id] = filterContext.AlternativeID;
                  }
               }
            }
         }

         //this is where we check

         if (fieldTypeIds.Count > 0)
         {
            int[] fieldIds = new int[fieldTypeIds.Count];
            int[] alternativeIDs = new int[fieldIds.Length];
            int count = 0;
            foreach (KeyValuePair<int, int> keyValuePair in fieldTypeIds)
            {
               fieldIds[count] = keyValuePair.Key;
               alternativeIDs[count++] = keyValuePair.Value;
            }
            //we have to parallel array sort this enum member id array before we pass it to store them in the
            //Syrofen.Support.Support.HmIDCollection.
            Array.Sort(fieldIds, alternativeIDs);

            HmIDCollection fieldTypeIdCollection = new HmIDCollection(fieldIds);
            HmIDCollection alternativeTypeIdCollection = new HmIDCollection(alternativeIDs);
            
            CheckForLazyInitializedRowsImpl(domainDataSetID, fieldTypeIdCollection, alternativeTypeIdCollection);
        }
      }


      protected override string CollectionAttributeForeignKeyFieldName
      {
         get
         {
            switch (ModelingElementTypeImpl)
            {
               // SelectionSet and Profile (stored with the selection sets) share the same foreign key column.
               case Syrofen.Domain.ModelingElementType.SelectionSet:
               case Syrofen.Domain.ModelingElementType.Profile:
                  return "SelectionSetID";
               case Syrofen.Domain.ModelingElementType.CalculationOptions:
                  return "CalculationOptionsID";
               case Syrofen.Domain.ModelingElementType.Scenario:
                  return "ScenarioID";
               case Syrofen.Domain.ModelingElementType.EmbeddedStickyObject:
                  return "EmbeddedStickyObjectID";
               case Syrofen.Domain.ModelingElementType.Alternative:
                  return "AlternativeID";
               default:
                  return "ElementID";
            }
         }
      }

      /// <summary>
      /// These defaults apply unless a derived broker overrides them. Type ID 0 and an empty type
      /// name go to every collection call and generator built here.
      /// </summary>
      protected virtual int ElementTypeID { get { return 0; } }
      protected virtual string ElementTypeName { get { return string.Empty; } }
      protected virtual string MainModelingElementTypeTableName { get { return "HMIModelingElement"; } }
      #endregion

      #region Private Methods

      private void UpdateGISIDs(int attributeTypeID, int elementID, DataTable dataTable)
      {
         // Only the GIS ID collection field updates the stored GIS ID string. Other collections
         // return with no change.
         if (attributeTypeID == GISIDCollectionFieldTypeID)
         {
            StringCollection collection = new StringCollection();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
               // Each GISID cell must hold a string, or the cast throws.
               collection.Add((string)dataTable.Rows[i]["GISID"]);
            }
            int domainDataSetID = DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(elementID);
            // The stored string is the GIS IDs in row order, joined as comma-separated values.
            DataConnection.DomainDataSetDataBroker.SetGISIDs(domainDataSetID, elementID, StringLibrary.ToCsv(collection));
         }
      }

      #endregion Private Methods
   }
}
