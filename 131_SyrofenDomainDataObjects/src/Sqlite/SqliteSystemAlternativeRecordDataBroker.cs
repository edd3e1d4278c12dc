/*
 * Keeps the system record data of one alternative type in SQLite. An alternative either has its
 * own ("local") row in the type's data table or reads through to the nearest ancestor that has
 * one. GetValue, GetDoubleValue and GetCollectionValue walk the chain from GetAlternativeParentIDs
 * and use the first id with a row. SetValue and SetCollectionValue first make the record local:
 * they copy the ancestor's main row, its enumerated member rows, its one-to-one sub-elements and
 * its collection rows through the MakeRecordLocalImpl overloads. MakeRecordInherited, CopyRecord
 * and MergeRecord delete, replace or move local rows, and repeated SQL goes through CachedCommand
 * under string keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Support.OOP.Data;
using Syrofen.SQLite;
using System.Data;
using System.Data.Common;

namespace Syrofen.Domain.DataObjects.Sqlite
{
   /// <summary>
   /// Every table and field name is resolved from the alternative type id given at construction, so
   /// one instance serves exactly one alternative type.
   /// </summary>
   public class SqliteSystemAlternativeRecordDataBroker : SqliteElementDataBrokerBase, ISystemAlternativeRecordDataBroker
{
   /// <summary>
   /// The connection is passed to the base class; alternativeTypeID picks which type's tables this
   /// broker reads and writes.
   /// </summary>
   public SqliteSystemAlternativeRecordDataBroker( ISqliteDataConnection dataConnection, int alternativeTypeID )
      : base( dataConnection )
   {
      _alternativeTypeID = alternativeTypeID;
   }

   /// <summary>
   /// Creates the local row for an alternative with only its id set, leaving all other columns to
   /// the table's defaults.
   /// </summary>
   public void InsertBaseRecord( int alternativeID )
   {
      using (SQLiteCommand cmd = NewCommand( string.Format( 
         System.Globalization.CultureInfo.InvariantCulture,
         "INSERT INTO {0} (AlternativeID) VALUES ({1});",
         SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetSystemAlternativeDataTableName(DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID)),
         alternativeID ) ) )
      {
         // Exactly one inserted row is expected; any other count is reported as an
         // ArgumentException with no message.
         if (1 != cmd.ExecuteNonQuery())
	      {
		      throw new ArgumentException(); 
	      }
      }
   }

   /// <summary>
   /// Nothing is written here, so a new child starts out inheriting every value from its ancestors.
   /// </summary>
   public void InsertChildRecord( int alternativeID )
   {
      // no record needs to be added to the database until a child table is first created.
   }

   /// <summary>
   /// Tells whether the alternative has its own row in the main data table; enumerated member
   /// tables and collection tables are not checked.
   /// </summary>
   public bool IsRecordLocal( int alternativeID )
   {
      SQLite.SQLiteCommand cmd;
      // The cache key includes the alternative type id, so brokers for different types build
      // separate commands against their own tables.
      CachedCommand( "SqliteSystemAlternativeRecordDataBrokerBase.IsRecordLocal-"+AlternativeTypeID.ToString(), ( CommandTextContext context, out System.Data.Common.DbParameter[] parameters ) =>
      {
         parameters = new System.Data.Common.DbParameter[] { 
            NewParameter( "@AlternativeID", DbType.Int32 )
         };

         return string.Format( 
            System.Globalization.CultureInfo.InvariantCulture,
            "SELECT 1 FROM {0} WHERE AlternativeID = @AlternativeID;",
            SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetSystemAlternativeDataTableName(DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID))
         );
      }, null, out cmd );

      // The cached command is reused across calls, so only the parameter value changes on each
      // call.
      cmd.Parameters[ "@AlternativeID" ].Value = alternativeID;
      int? result = null;
      // The boolean returned by ExecuteInt32 is taken as the answer, meaning a row was found for
      // this id.
      return cmd.ExecuteInt32( ref result );
   }

   public void MakeRecordLocal( int alternativeID )
   {
      // This check makes the method idempotent: calling it on a local record copies nothing and
      // cannot create a duplicate row.
      if (IsRecordLocal( alternativeID ))
      {
         // record is already local.
         return;
      }

      string tableName = SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetSystemAlternativeDataTableName( DataConnection.AlternativeTypeDataBroker.GetName( AlternativeTypeID ) );

      // The source is the nearest ancestor with a local row, never the alternative itself (see
      // GetAlternativeIDWithLocalRecord).
      int fromID = GetAlternativeIDWithLocalRecord( alternativeID );
      HmIDCollection fieldTypeIDs = DataConnection.SystemRecordFieldTypeDataBroker.GetSystemRecordFieldTypeIDs( AlternativeTypeID );

      // Collection data is copied too, since collection reads through GetCollectionValue come
      // from the rows of the first scenario with a local record.
      MakeRecordLocalImpl( tableName, fromID, alternativeID, fieldTypeIDs, true, true, false );
   }

   /// <summary>
   /// A record that is not local is left untouched, since it already inherits.
   /// </summary>
   public void MakeRecordInherited( int alternativeID )
   {
      if (IsRecordLocal( alternativeID ))
      {
         int parentID = DataConnection.AlternativeManagerDataBroker( AlternativeTypeID ).GetParentID( alternativeID );
         // A parent id of 0 marks the base alternative, which has nothing to inherit from, so its
         // row must stay.
         if (0 == parentID)
         {
            throw new ArgumentException( TextManager.Current[ "ex_CannotMakeBaseAlternativeInherited" ] );
         }

         // Only the main data row is deleted; afterwards reads of this alternative fall through to
         // its ancestors.
         DeleteDataRecord( alternativeID );
      }
   }

   /// <summary>
   /// Replaces the target's local data with the source's. If the target is not local yet, the copy
   /// makes it local.
   /// </summary>
   public virtual void CopyRecord( int fromAlternativeID, int toAlternativeID )
   {
      if (IsRecordLocal( toAlternativeID ))
      {
         // delete the data from the records table. the child collection stuff will be overwritten when we copy.
         DeleteDataRecord( toAlternativeID );
      }

      // The three-argument overload copies collection data too and reads the source row directly,
      // so the source must have a local row for anything to be copied.
      MakeRecordLocalImpl( fromAlternativeID, toAlternativeID, true );
   }

   /// <summary>
   /// Folds an alternative's local data into its parent so the parent holds it afterwards.
   /// </summary>
   public void MergeRecord( int alternativeID )
   {
      IAlternativeManagerDataBroker alternativeManagerDataBroker = DataConnection.AlternativeManagerDataBroker( AlternativeTypeID );
      // Merging is refused while children exist, because they may inherit through this alternative
      // and would lose data.
      if (alternativeManagerDataBroker.ChildCount( alternativeID ) > 0)
      {
         throw new Exception( TextManager.Current[ "ex_CannotMergeAlternativeWithChildren" ] );
      }

      // A non-local alternative has no data to merge, so the call returns quietly.
      if (!IsRecordLocal( alternativeID ))
      {
         return;
      }

      int parentID = alternativeManagerDataBroker.GetParentID( alternativeID );
      // Example: alternative 8 with parent 3. If 3 inherits, 8's row is renumbered to 3. If 3 is
      // local, 3's row is replaced by a copy of 8's and 8's row is deleted.
      if (!IsRecordLocal( parentID ))
      {
         // Only the main table row is renumbered here; rows in enumerated member and collection
         // tables are not touched by MoveDataRecord.
         MoveDataRecord( alternativeID, parentID );
      }
      else
      {
         // CopyRecord deletes the parent's main row before copying, so the parent ends up with
         // exactly one row holding this alternative's values.
         CopyRecord( alternativeID, parentID );
         DeleteDataRecord( alternativeID );
      }
   }

   /// <summary>
   /// Picks the table that holds a field's column. Fields with an enumerated member parent id of 0
   /// live in the main data table; all others live in that member's own table.
   /// </summary>
   protected string GetDataTableForFieldTypeID( int fieldTypeId )
   {
      string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName( AlternativeTypeID );
      int enumMemberId = DataConnection.SystemRecordFieldTypeDataBroker.GetEnumeratedTypeMemberParentID( fieldTypeId );
      if (enumMemberId == 0)
      {
         return SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetSystemAlternativeDataTableName( alternativeTypeName );
      }
      else
      {
         return SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetEnumeratedMemberTableName( alternativeTypeName, DataConnection.CurrentSchemaVersion.MetaDataCache, enumMemberId );
      }
   }

   public object GetValue( int alternativeID, int fieldTypeID )
   {
      #region initialize
      // The cast requires the connection's manager for this type to be a SQLite manager that
      // offers GetAlternativeParentIDs.
      ISqliteAlternativeManagerDataBroker altMgr = (ISqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker( AlternativeTypeID );
      SQLite.SQLiteCommand cmdGetValue;
      // The key uses only the field type id and is shared with GetDoubleValue, whose lambda builds
      // the same SQL, so whichever method runs first supplies the command both use.
      CachedCommand( "SqliteSystemAlternativeRecordDataBrokerBase.GetValue-" + fieldTypeID, ( CommandTextContext context, out System.Data.Common.DbParameter[] parameters ) =>
      {
         parameters = new System.Data.Common.DbParameter[] { 
            NewParameter( "@AlternativeID", DbType.Int32 )
         };

         string fieldName = DataConnection.SystemRecordFieldTypeDataBroker.GetName( fieldTypeID );
         string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName( AlternativeTypeID );
         string alternativeTableName = SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetSystemAlternativeDataTableName( alternativeTypeName );
         int enumMemberId = DataConnection.SystemRecordFieldTypeDataBroker.GetEnumeratedTypeMemberParentID( fieldTypeID );
         // A field in the main table is read directly. An enumerated member field is read through
         // a LEFT JOIN, so a main row that has no member row still yields a row, with NULL for the
         // column.
         if (enumMemberId == 0)
         {
            return string.Format( 
               System.Globalization.CultureInfo.InvariantCulture,
               "SELECT `{0}` FROM {1} WHERE AlternativeID = @AlternativeID;",
               fieldName, alternativeTableName
            );
         }
         else
         {
            string enumMemberTableName = SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetEnumeratedMemberTableName( alternativeTypeName, DataConnection.CurrentSchemaVersion.MetaDataCache, enumMemberId );
            return string.Format( 
               System.Globalization.CultureInfo.InvariantCulture,
               "SELECT `{0}` FROM {1} LEFT JOIN {2} ON {1}.AlternativeID = {2}.AlternativeID WHERE {1}.AlternativeID = @AlternativeID;",
               fieldName, alternativeTableName, enumMemberTableName
            );
         }
      }, null, out cmdGetValue );
      #endregion

      // The ids are tried in the order GetAlternativeParentIDs returns them, and the first one
      // that yields a row decides the result.
      foreach (int altID in altMgr.GetAlternativeParentIDs( alternativeID ))
      {
         cmdGetValue.Parameters[ "@AlternativeID" ].Value = altID;
         bool noRow = false;
         // The first callback handles a missing value and the second flags an empty result. Only
         // the empty result moves the loop on to the next id.
         object value = SqliteLibrary.ExecuteNullableScalar( cmdGetValue,
            () =>
            {
               // deal with the possibility that the data table doesn't have a record for this alternative
               int enumID = DataConnection.SystemRecordFieldTypeDataBroker.GetEnumeratedTypeMemberParentID( fieldTypeID );
               // For a main-table field, null is the value returned. For an enumerated member
               // field, the member row is created for altID and the read is run again, so the
               // retry finds a row in the joined table.
               if (enumID == 0)
               {
                  return null;
               }
               else
               {
                  InitializeEnumRecord( altID, fieldTypeID, enumID );
                  // The recursive call restarts the walk at altID, not at the original
                  // alternative; ids before altID were already found to have no row.
                  return GetValue( altID, fieldTypeID );
               }
            },
            ( ref object returnValue ) =>
            {
               // Setting noRow makes the loop skip this id instead of returning whatever the
               // scalar produced.
               noRow = true;
            } );
         if (noRow)
         {
            continue;
         }

         return value;
      }

      // Reached only when no id in the chain has a row, which includes an empty chain.
      throw new ArgumentException();
   }

   /// <summary>
   /// Builds an empty table shaped like the collection field's rows, using the NewDataTable
   /// override below.
   /// </summary>
   public System.Data.DataTable GetEmptyCollectionTable( int fieldTypeID )
   {
      DataTable dt = NewDataTable( AlternativeTypeID, fieldTypeID );
      // A table that NewDataTable did not place in a DataSet is put into a new invariant-culture
      // one, so callers always get a table that belongs to a DataSet.
      if (dt.DataSet == null)
      {
         DataSet ds = new DataSet();
         ds.Locale = System.Globalization.CultureInfo.InvariantCulture;
         ds.Tables.Add( dt );
      }

      return dt;
   }

   /// <summary>
   /// Creates an empty row for the alternative in an enumerated member table. GetValue and SetValue
   /// call it when that member row is missing.
   /// </summary>
   protected void InitializeEnumRecord( int alternativeID, int fieldTypeId, int enumMemberId )
   {
      string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName( AlternativeTypeID );
      string tableForEnumMember = SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetEnumeratedMemberTableName( alternativeTypeName, DataConnection.CurrentSchemaVersion.MetaDataCache, enumMemberId );

      // initialize the enum record here.
      using (SQLiteCommand cmd = NewCommand(string.Format(
      System.Globalization.CultureInfo.InvariantCulture,
      "INSERT INTO {0} (AlternativeID) VALUES ({1});",
      tableForEnumMember,
      alternativeID)))
      {
         // As with InsertBaseRecord, anything other than one inserted row becomes an
         // ArgumentException.
         if (1 != cmd.ExecuteNonQuery())
         {
            throw new ArgumentException();
         }
      }
   }

   /// <summary>
   /// Works like GetValue but through ExecuteDouble. It does not create missing enumerated member
   /// rows, so an id whose read gives no double is simply skipped.
   /// </summary>
   public double GetDoubleValue( int alternativeID, int fieldTypeID )
   {
      #region initialize
      ISqliteAlternativeManagerDataBroker altMgr = (ISqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker( AlternativeTypeID );
      SQLite.SQLiteCommand cmdGetValue;
      // The cache key matches GetValue's, so this lambda must keep building the exact SQL GetValue
      // builds or the shared command would differ depending on call order.
      CachedCommand( "SqliteSystemAlternativeRecordDataBrokerBase.GetValue-" + fieldTypeID, ( CommandTextContext context, out System.Data.Common.DbParameter[] parameters ) =>
      {
         parameters = new System.Data.Common.DbParameter[] { 
            NewParameter( "@AlternativeID", DbType.Int32 )
         };

         string fieldName = DataConnection.SystemRecordFieldTypeDataBroker.GetName( fieldTypeID );
         string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName( AlternativeTypeID );
         string alternativeTableName = SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetSystemAlternativeDataTableName( alternativeTypeName );
         int enumMemberId = DataConnection.SystemRecordFieldTypeDataBroker.GetEnumeratedTypeMemberParentID( fieldTypeID );
         if (enumMemberId == 0)
         {
            return string.Format(
               System.Globalization.CultureInfo.InvariantCulture,
               "SELECT `{0}` FROM {1} WHERE AlternativeID = @AlternativeID;",
               fieldName, alternativeTableName
            );
         }
         else
         {
            string enumMemberTableName = SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetEnumeratedMemberTableName( alternativeTypeName, DataConnection.CurrentSchemaVersion.MetaDataCache, enumMemberId );
            return string.Format(
               System.Globalization.CultureInfo.InvariantCulture,
               "SELECT `{0}` FROM {1} LEFT JOIN {2} ON {1}.AlternativeID = {2}.AlternativeID WHERE {1}.AlternativeID = @AlternativeID;",
               fieldName, alternativeTableName, enumMemberTableName
            );
         }
      }, null, out cmdGetValue );
      #endregion

      foreach (int altID in altMgr.GetAlternativeParentIDs( alternativeID ))
      {
         cmdGetValue.Parameters[ "@AlternativeID" ].Value = altID;

         double? value = null;
         // The first id for which ExecuteDouble reports a value is returned; the remaining
         // ancestors are not read.
         if (cmdGetValue.ExecuteDouble( ref value ))
         {
            return value.Value;
         }
      }

      // Thrown when no id in the chain produced a double value.
      throw new ArgumentException();
   }

   /// <summary>
   /// Every write goes to the alternative's own row. An inheriting alternative is therefore made
   /// local first, which copies the ancestor's data so the other fields keep their inherited
   /// values.
   /// </summary>
   public void SetValue( int alternativeID, int fieldTypeID, object newValue )
   {
      // This local is the instance the lambda below uses to reach the connection when it builds
      // the parameter.
      SqliteSystemAlternativeRecordDataBroker alternativeRecordDataBroker = this;

      if (!IsRecordLocal( alternativeID ))
      {
         MakeRecordLocal( alternativeID );
      }

      SQLite.SQLiteCommand setValueCmd;
      // The cache key is per field type. The @FieldValue parameter's DbType is mapped from the
      // field's data type the first time the command is built.
      CachedCommand( "SqliteSystemAlternativeRecordDataBrokerBase.SetValue-" + fieldTypeID, ( CommandTextContext context, out System.Data.Common.DbParameter[] parameters ) =>
      {
         parameters = new System.Data.Common.DbParameter[]{
            NewParameter( "@FieldValue", SqliteLibrary.GetDbType( alternativeRecordDataBroker.DataConnection.SystemRecordFieldTypeDataBroker.GetFieldDataType( fieldTypeID ) ) ),
            NewParameter("@AlternativeID", DbType.Int32)
         };
         return string.Format(
            System.Globalization.CultureInfo.InvariantCulture,
            "UPDATE {0} SET `{1}` = @FieldValue WHERE AlternativeID = @AlternativeID;",
            GetDataTableForFieldTypeID( fieldTypeID ),
            DataConnection.SystemRecordFieldTypeDataBroker.GetName( fieldTypeID )
         );
      }, null, out setValueCmd );

      setValueCmd.Parameters[ "@AlternativeID" ].Value = alternativeID;
      // Assigned through AssignNullableParameter so that a null newValue is handled by that helper
      // rather than set directly.
      SqliteLibrary.AssignNullableParameter( setValueCmd, "@FieldValue", newValue );

      // No updated row means the target row is missing. For a main-table field that means no local
      // row, which is an error. For an enumerated member field, the member row is created and the
      // update is retried once.
      if (0 == setValueCmd.ExecuteNonQuery())
      {
         int enumID = DataConnection.SystemRecordFieldTypeDataBroker.GetEnumeratedTypeMemberParentID( fieldTypeID );
         if (enumID == 0)
         {
            throw new ArgumentException();
         }

         InitializeEnumRecord( alternativeID, fieldTypeID, enumID );
         // The retry finds the newly inserted member row, so it updates one row and does not
         // recurse again.
         SetValue( alternativeID, fieldTypeID, newValue );
      }
   }

   /// <summary>
   /// Collection tables link their rows back to the alternative through this column; the base
   /// class's collection helpers use this name.
   /// </summary>
   protected override string CollectionAttributeForeignKeyFieldName
   {
      get
      {
         return "AlternativeID";
      }
   }

   /// <summary>
   /// Collection tables are named from the alternative type's name and the collection field's name,
   /// both looked up by id.
   /// </summary>
   protected override string GetCollectionTableName( int elementTypeID, int attributeTypeID )
   {
      string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName( elementTypeID );
      string fieldTypeName = DataConnection.SystemRecordFieldTypeDataBroker.GetName( attributeTypeID );

      return SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetCollectionTableName( alternativeTypeName, fieldTypeName );
   }

   /// <summary>
   /// Builds the in-memory shape of a collection field's rows from the cached field type metadata,
   /// with AlternativeID as the key column. Name lookups are handed to DataLibrary as delegates.
   /// </summary>
   protected override System.Data.DataTable NewDataTable( int elementTypeId, int parentFieldTypeId )
   {
      MetaDataCache.FieldTypeRow parentFieldTypeRow = DataConnection.CurrentSchemaVersion.MetaDataCache.FieldType.FindByFieldTypeID( parentFieldTypeId );

      return DataLibrary.NewCollectionFieldDataTable( parentFieldTypeRow, elementTypeId, "AlternativeID",
         new FieldTypeNameHandler( DataConnection.SystemRecordFieldTypeDataBroker.GetName ),
         new FieldTypeDataTableNameHandler( base.CollectionDataTableNameProvider ),
         new EnumeratedMemberDataTableNameHandler( base.EnumeratedMemberDataTableNameProvider ) );
   }

   /// <summary>
   /// Collection rows are only ever read from one alternative: the first in the chain that has a
   /// local main row. That is why MakeRecordLocal copies collection data along with the row.
   /// </summary>
   public System.Data.DataTable GetCollectionValue( int alternativeID, int fieldTypeID )
   {
      HmIDCollection alternativeIDs = ((SqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker( AlternativeTypeID )).GetAlternativeParentIDs( alternativeID );
      // With only the alternative itself in the chain there is nothing to search, and its id is
      // used unchanged.
      if (alternativeIDs.Count > 1)
      {
         // This command is built fresh and disposed on each call instead of being cached. The
         // table name is wrapped in backticks.
         using (SQLite.SQLiteCommand cmd = NewCommand( string.Format(
            System.Globalization.CultureInfo.InvariantCulture,
            "SELECT 1 FROM `{0}` WHERE AlternativeID = @AlternativeID;",
            SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetSystemAlternativeDataTableName( DataConnection.AlternativeTypeDataBroker.GetName( AlternativeTypeID ) ) ) ))
         {
            cmd.Parameters.Add( NewParameter( "@AlternativeID", DbType.Int32 ) );

            bool foundAltID = false;
            foreach (int altID in alternativeIDs)
            {
               cmd.Parameters[ "@AlternativeID" ].Value = altID;

               int? result = null;
               // Example: chain 9, 4, 1 where only 1 is local. Ids 9 and 4 find nothing, so the
               // collection is read for id 1.
               if (cmd.ExecuteInt32( ref result ))
               {
                  alternativeID = altID;
                  foundAltID = true;
                  break;
               }
            }

            if (!foundAltID)
            {
               // Reached when no alternative in the chain has a main row.
               throw new ArgumentException();
            }
         }
      }

      return GetCollectionValueImpl( alternativeID, AlternativeTypeID, fieldTypeID );
   }

   /// <summary>
   /// Writes a collection together with its companion count field, found by appending "Count" to
   /// the collection field's name (for example "Items" uses "ItemsCount").
   /// </summary>
   public void SetCollectionValue( int alternativeID, int fieldTypeID, System.Data.DataTable value )
   {
      ISystemRecordFieldTypeDataBroker fieldTypeDB = DataConnection.SystemRecordFieldTypeDataBroker;
      int collectionCountFieldType = fieldTypeDB.GetId( fieldTypeDB.GetName( fieldTypeID ) + "Count", AlternativeTypeID );
      // The old count is read before it is overwritten. Because GetValue follows inheritance, it
      // may come from an ancestor.
      object oldCollectionCount = GetValue( alternativeID, collectionCountFieldType );

      // SetValue makes the record local before writing, so the collection write below targets the
      // alternative's own rows.
      SetValue( alternativeID, collectionCountFieldType, value.Rows.Count );

      // A count that is null or not an int is passed as 0. Example: old count 3 and a new table of
      // 5 rows store 5 and pass 3 to the base implementation.
      SetCollectionValueImpl( alternativeID, AlternativeTypeID, fieldTypeID, ( oldCollectionCount is int ? (int)oldCollectionCount : 0 ), value );
   }

   #region private methods
   /// <summary>
   /// Fixed at construction; selects which type's tables every query touches.
   /// </summary>
   protected int AlternativeTypeID
   {
      get
      {
         return _alternativeTypeID;
      }
   }

   /// <summary>
   /// Walks up the parent chain and returns the first ancestor with a local row. The do-while steps
   /// to the parent before testing, so alternativeID itself is never returned even if it is local.
   /// </summary>
   protected int GetAlternativeIDWithLocalRecord( int alternativeID )
   {
      int fromID = alternativeID;
      IAlternativeManagerDataBroker alternativeManager = DataConnection.AlternativeManagerDataBroker( AlternativeTypeID );
      do
      {
         // Example: 9 has parent 4 and 4 has parent 1; with 4 inheriting and 1 local, the loop
         // visits 4 and then 1 and returns 1.
         fromID = alternativeManager.GetParentID( fromID );
      } while (!IsRecordLocal( fromID ));

      return fromID;
   }

   /// <summary>
   /// Renumbers the main row so it belongs to another alternative. The target must have no row of
   /// its own, and the source must have exactly one, or the count check throws.
   /// </summary>
   protected void MoveDataRecord( int fromAlternativeID, int toAlternativeID )
   {
      using (SQLiteCommand cmd = NewCommand( string.Format(
               System.Globalization.CultureInfo.InvariantCulture,
               "UPDATE {0} SET AlternativeID = {1} WHERE AlternativeID = {2};",
               SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetSystemAlternativeDataTableName( DataConnection.AlternativeTypeDataBroker.GetName( AlternativeTypeID ) ),
               toAlternativeID,
               fromAlternativeID ) ))
      {
         if (1 != cmd.ExecuteNonQuery())
         {
            throw new ArgumentException();
         }
      }
   }

   /// <summary>
   /// The affected-row count is ignored, so deleting a row that does not exist does nothing.
   /// </summary>
   protected void DeleteDataRecord( int alternativeID )
   {
      using (SQLiteCommand cmd = NewCommand( string.Format(
               System.Globalization.CultureInfo.InvariantCulture,
               "DELETE FROM {0} WHERE AlternativeID = {1};",
               SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetSystemAlternativeDataTableName( DataConnection.AlternativeTypeDataBroker.GetName( AlternativeTypeID ) ),
               alternativeID ) ))
      {
         cmd.ExecuteNonQuery();
      }
   }

   /// <summary>
   /// Copies between two alternatives of this type, always treating them as different alternatives
   /// and never expecting existing target collection rows.
   /// </summary>
   protected void MakeRecordLocalImpl( int fromAlternativeID, int toAlternativeID, bool copyCollectionData )
   {
      HmIDCollection fieldTypeIDs = DataConnection.SystemRecordFieldTypeDataBroker.GetSystemRecordFieldTypeIDs( AlternativeTypeID );
      // When the type has no system record field types, nothing is copied at all, not even the
      // main row.
      if (0 == fieldTypeIDs.Count)
      {
         return;
      }

      string tableName = SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetSystemAlternativeDataTableName( DataConnection.AlternativeTypeDataBroker.GetName( AlternativeTypeID ) );

      // The filter leaves out the AlternativeID column, whichever case it is written in, because
      // the insert supplies the target id itself.
      MakeRecordLocalImpl( tableName,
         (fieldName, typeName) =>
         {
            string capsFieldName = fieldName.ToUpper( System.Globalization.CultureInfo.InvariantCulture );
            return "ALTERNATIVEID" != capsFieldName;
         },
         fromAlternativeID, toAlternativeID, fieldTypeIDs, true, copyCollectionData, false );
   }

   /// <summary>
   /// Same as the overload below, with the default filter that leaves out only AlternativeID.
   /// </summary>
   protected void MakeRecordLocalImpl( string tableName, int fromAlternativeID, int toAlternativeID, HmIDCollection fieldTypeIDs,
      bool betweenDifferentAlternatives, bool copyCollectionData, bool expectExistingRecordsInToRecordIDCollection )
   {
      MakeRecordLocalImpl( tableName,
         (fieldName, typeName) =>
         {
            string capsFieldName = fieldName.ToUpper( System.Globalization.CultureInfo.InvariantCulture );
            return "ALTERNATIVEID" != capsFieldName;
         },
         fromAlternativeID, toAlternativeID, fieldTypeIDs, betweenDifferentAlternatives, copyCollectionData, expectExistingRecordsInToRecordIDCollection );
   }

   /// <summary>
   /// The order matters: the main row is copied first so that the later enumerated and sub-element
   /// steps have a target row to update. Collection rows are copied only when both flags are true.
   /// </summary>
   protected void MakeRecordLocalImpl( string tableName, SqliteLibrary.StringFilterDelegate fieldsToCopyFilterDelegate, int fromAlternativeID, int toAlternativeID, HmIDCollection fieldTypeIDs,
      bool betweenDifferentAlternatives, bool copyCollectionData, bool expectExistingRecordsInToRecordIDCollection )
   {
      MakeRecordLocalBasic( tableName, fieldsToCopyFilterDelegate, fromAlternativeID, toAlternativeID );

      MakeEnumeratedFieldsRecordLocal( tableName, fieldsToCopyFilterDelegate, fromAlternativeID, toAlternativeID, fieldTypeIDs, betweenDifferentAlternatives, expectExistingRecordsInToRecordIDCollection );
      if (copyCollectionData && betweenDifferentAlternatives)
      {
         MakeCollectionFieldLocal( fromAlternativeID, toAlternativeID, fieldTypeIDs, betweenDifferentAlternatives, expectExistingRecordsInToRecordIDCollection );
      }
   }


   /// <summary>
   /// Copies one row inside a single table under a new id. For example, columns Name and Size
   /// copied from 4 to 9 give INSERT INTO T (AlternativeID, Name, Size) SELECT 9, Name, Size FROM T
   /// WHERE AlternativeID = 4.
   /// </summary>
   protected void MakeRecordLocalBasic( string tableName, SqliteLibrary.StringFilterDelegate fieldsToCopyFilterDelegate, int fromAlternativeID, int toAlternativeID )
   {
      var fieldNames = SqliteLibrary.GetTableFieldNamesFiltered( base.SqliteConnection, tableName, true, fieldsToCopyFilterDelegate );

      using (SQLiteCommand cmd = NewCommand( string.Format(
         System.Globalization.CultureInfo.InvariantCulture,
         "INSERT INTO {0} (AlternativeID, {1}) SELECT {2}, {1} FROM {0} WHERE AlternativeID = {3};", 
         tableName,
         SqliteLibrary.ToCsv(fieldNames),
         toAlternativeID, 
         fromAlternativeID))) 
      {
         // When the source has no row, the INSERT ... SELECT inserts nothing and no error is
         // raised.
         cmd.ExecuteNonQuery();
      }
   }

   /// <summary>
   /// After the main row is copied, this gives the target its own copies of enumerated member rows
   /// and one-to-one referenced sub-elements.
   /// </summary>
   private void MakeEnumeratedFieldsRecordLocal( string tableName, SqliteLibrary.StringFilterDelegate fieldsToCopyFilterDelegate, int fromAlternativeID, int toAlternativeID, HmIDCollection fieldTypeIDs,
      bool betweenDifferentAlternatives, bool expectExistingRecordsInToRecordIDCollection )
   {
      string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName( AlternativeTypeID );

      // sort the fieldTypeIDs so that enumerated types appear as a unit and only get handled once.
      int[] tmpFieldTypeIDs = new int[ fieldTypeIDs.Count ];
      fieldTypeIDs.CopyTo(tmpFieldTypeIDs);
      // Sorting only orders the ids ascending; the enumerated-member bookkeeping below depends on
      // that order.
      Array.Sort( tmpFieldTypeIDs );
      fieldTypeIDs = new HmIDCollection( tmpFieldTypeIDs );

      // Keys are enumerated type member ids already visited. An enumerated field is skipped when
      // the member it belongs to is already in the map.
      Dictionary<int, bool> enumIDsHandled = new Dictionary<int, bool>();
      ISystemRecordFieldTypeDataBroker fieldTypeDB = DataConnection.SystemRecordFieldTypeDataBroker;
      for (int i = 0; i < fieldTypeIDs.Count; ++i)
      {
         int fieldTypeID = fieldTypeIDs[ i ];
         FieldDataType fieldDataType = fieldTypeDB.GetFieldDataType( fieldTypeID );
         if (fieldDataType == FieldDataType.Enumerated &&
            !enumIDsHandled.ContainsKey( fieldTypeDB.GetEnumeratedTypeMemberParentID( fieldTypeID ) ))
         {
            // we're dealing with an enumerated type the first time here
            // get all the fields for the enumerated fields and move over their data if they are local
            var enumFieldTypeIDs = fieldTypeDB.GetEnumeratedTypeMemberIDs( fieldTypeID );
            for (int j = 0; j < enumFieldTypeIDs.Count; ++j)
            {
               int enumeratedTypeMemberID = enumFieldTypeIDs[ j ];
               // keep track of enumIds
               enumIDsHandled.Add( enumeratedTypeMemberID, true );
               var enumMemberFieldTypeIDs = DataConnection.SystemRecordEnumeratedTypeMemberDataBroker.SupportedFieldTypeIDs( enumeratedTypeMemberID );
               if (0 < enumMemberFieldTypeIDs.Count)
               {
                  // now we have an enumerated type member with support fields.
                  // if any of the support fields are not of type FieldCollection, make the sub record local
                  int j2;
                  // The loop stops at the first support field that is not a collection; j2 equals
                  // the count only when every support field is a collection.
                  for (j2 = 0; j2 < enumMemberFieldTypeIDs.Count; ++j2)
                  {
                     int possibleCollectionFieldID = enumMemberFieldTypeIDs[ j2 ];
                     if (fieldTypeDB.GetFieldDataType( possibleCollectionFieldID ) != FieldDataType.Collection)
                     {
                        // we found a non-collection support field.
                        break;
                     }
                  }
                  // Members whose support fields are all collections have no member row worth
                  // copying here.
                  if (j2 < enumMemberFieldTypeIDs.Count)
                  {
                     // we found a support field that needs to be made local
                     // only copy if the source has relevant data and the target has none yet
                     string enumeratedMemberTableName = SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetEnumeratedMemberTableName(
                        alternativeTypeName, DataConnection.CurrentSchemaVersion.MetaDataCache, enumeratedTypeMemberID );
                     using (SQLiteCommand existsCmd = NewCommand( string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "SELECT 1 FROM {0} WHERE AlternativeID = @AlternativeID;",
                        enumeratedMemberTableName ) ))
                     {
                        // The same command is run twice: first it checks that the source has a
                        // member row, then, with the parameter switched, that the target does not.
                        AddParameter( existsCmd, "@AlternativeID", DbType.Int32, fromAlternativeID );
                        int? existsResult = null;
                        if (existsCmd.ExecuteInt32( ref existsResult ))
                        {
                           existsCmd.Parameters[ "@AlternativeID" ].Value = toAlternativeID;
                           if (!existsCmd.ExecuteInt32( ref existsResult ))
                           {
                              // This recursion copies the member row, its own nested enumerated
                              // and sub-element fields, and, when betweenDifferentAlternatives is
                              // true, its collections.
                              MakeRecordLocalImpl( enumeratedMemberTableName, fromAlternativeID, toAlternativeID, enumMemberFieldTypeIDs, betweenDifferentAlternatives, true, expectExistingRecordsInToRecordIDCollection );
                           }
                        }
                     }
                  }
               }
            }
         }
         // make sub-alternatives local if necesary
         else if (fieldDataType == FieldDataType.Referenced &&
            fieldTypeDB.GetReferenceCardinality( fieldTypeID ) == ReferenceCardinality.OneToOne)
         {
            // we deal with a subalternative field. handle it.
            IModelingElementManagerDataBroker subElementManager;  // the element manager for the subalternative
            // The referenced type id chooses which element manager owns the sub-element; only
            // domain and support elements are handled.
            int subAlternativeTypeID = fieldTypeDB.GetReferencedTypeId( fieldTypeID );
            switch (fieldTypeDB.GetReferencedElementType( fieldTypeID ))
            {
               case ReferencedElementType.DomainElement:
                  subElementManager = DataConnection.DomainElementManagerDataBroker( subAlternativeTypeID );
                  break;
               case ReferencedElementType.SupportElement:
                  subElementManager = DataConnection.SupportElementManagerDataBroker( subAlternativeTypeID );
                  break;
               default:
                  throw new ArgumentNullException();
            }

            string tblName = tableName;
            int enumMemberId = fieldTypeDB.GetEnumeratedTypeMemberParentID( fieldTypeID );
            // Fields that belong to an enumerated member are read from that member's table instead
            // of the main table passed in.
            if (enumMemberId != DataConnection.SupportElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID)
            {
               tblName = GetDataTableForFieldTypeID( fieldTypeID );
            }

            // make the subalternative local if necessary
            string fieldName = fieldTypeDB.GetName( fieldTypeID );
            using (SQLiteCommand subAlternativeCommand = NewCommand( string.Format(
            System.Globalization.CultureInfo.InvariantCulture,
            "SELECT {0} FROM {1} WHERE AlternativeID = {2};",
            fieldName, tblName, fromAlternativeID ) ))
            {
               // Only an int value is treated as a sub-element id. Null or any other value leaves
               // the target's field as the earlier row copy set it.
               object value = subAlternativeCommand.ExecuteScalar();
               if (value is int)
               {
                  int fromSubAlternativeID = (int)value;
                  // The sub-element is copied rather than shared, so the target alternative gets
                  // its own sub-element, whose id is written into its row.
                  int toSubAlternativeID = subElementManager.Copy( fromSubAlternativeID, AlternativeTypeID );
                  using (SQLiteCommand updateCommand = NewCommand( string.Format(
                     System.Globalization.CultureInfo.InvariantCulture,
                     "UPDATE {0} SET {1} = {2} WHERE AlternativeID = {3}",
                     tblName,
                     fieldName, toSubAlternativeID,
                     toAlternativeID )))
                  {
                     // Exactly one target row must be updated, so the target row has to exist
                     // already, for example from MakeRecordLocalBasic or the member-row copy
                     // above.
                     if (1 != updateCommand.ExecuteNonQuery())
                     {
                        throw new ArgumentException();
                     }
                  }
               }
            }
         }
      }
   }

   /// <summary>
   /// Copies the rows of each collection field from one alternative's collection tables to the
   /// other's, recursing into nested collections.
   /// </summary>
   private void MakeCollectionFieldLocal( int fromAlternativeID, int toAlternativeID, HmIDCollection fieldTypeIDs, bool betweenDifferentAlternatives,
      bool expectExistingRecordsInToRecordIDCollection )
   {
      // sort the fieldTypeIDs so that enumerated types appear as a unit and only get handled once.
      int[] tmpFieldTypeIDs = new int[ fieldTypeIDs.Count ];
      fieldTypeIDs.CopyTo( tmpFieldTypeIDs );
      Array.Sort( tmpFieldTypeIDs );
      fieldTypeIDs = new HmIDCollection( tmpFieldTypeIDs );

      // Holds the member ids of enumerated fields seen so far in the sorted order. A collection
      // field whose enumerated member parent is among them is not copied by this loop.
      IDictionary<int, bool> enumIDsHandled = new Dictionary<int, bool>();
      ISystemRecordFieldTypeDataBroker fieldTypeDB = DataConnection.SystemRecordFieldTypeDataBroker;
      string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName( AlternativeTypeID );

      for (int i = 0; i < fieldTypeIDs.Count; ++i)
      {
         int fieldTypeID = fieldTypeIDs[ i ];
         if (fieldTypeDB.GetFieldDataType( fieldTypeID ) == FieldDataType.Enumerated)
         {
            // add key to enuh list.
            var tmpEnumFieldTypeIDs = fieldTypeDB.GetEnumeratedTypeMemberIDs( fieldTypeID );
            for (int j = 0; j < tmpEnumFieldTypeIDs.Count; ++j)
            {
               int enumeratedTypeMemberID = tmpEnumFieldTypeIDs[ j ];
               // keep track of handled enumIds
               enumIDsHandled.Add( enumeratedTypeMemberID, true );
            }
         }

         // Collections serialized as binary are skipped here because their data is not kept in a
         // separate collection table.
         if (fieldTypeDB.GetFieldDataType( fieldTypeID ) == FieldDataType.Collection &&
            !fieldTypeDB.GetIsSerializedAsBinary( fieldTypeID ) &&
            !enumIDsHandled.ContainsKey( fieldTypeDB.GetEnumeratedTypeMemberParentID( fieldTypeID ) ))
         {
            // we deal with a collection field type
            // the field could be in multiple collectionTables
            var collectionFieldTypeIDs = fieldTypeDB.FieldTypeIDsForCollectionFieldType( fieldTypeID );

            string tableName = SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetCollectionTableName(
               alternativeTypeName, fieldTypeDB.GetName( fieldTypeID ) );

            MakeRecordLocalImpl( tableName,
               (fieldName, typeName) =>
               {
                  string capsFieldName = fieldName.ToUpper( System.Globalization.CultureInfo.InvariantCulture );
                  // ITEMID is left out of the copied columns along with AlternativeID, so copied
                  // rows take neither the source alternative id nor the source item ids.
                  return "ALTERNATIVEID" != capsFieldName && "ITEMID" != capsFieldName;
               },
               fromAlternativeID, toAlternativeID, collectionFieldTypeIDs, betweenDifferentAlternatives, true, expectExistingRecordsInToRecordIDCollection );
         }
      }
   }

   /// <summary>
   /// Set once in the constructor and read through AlternativeTypeID everywhere else.
   /// </summary>
   private int _alternativeTypeID;
   #endregion
}

}
