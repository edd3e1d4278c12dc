/*
 * Keeps field types of support element types in step between the metadata cache and the physical
 * database schema. Adding a field creates its field type row through BasicAdd, registers it either
 * as a support element field type or as a child of a collection field, and then creates the
 * tables, foreign keys and columns it needs. Collection fields also get a companion read-only
 * integer field named after them with a "Count" suffix. GetTableNameImpl decides which table holds
 * a field's column: the element type's table, a collection table, or an enumerated member table.
 * Deleting a field removes its dependent metadata first, then its own rows, and finally drops its
 * column if that column exists.
 */
using System;
using System.Globalization;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
   /// <summary>
   /// Broker for support element field types, built either on a data connection or directly on a
   /// metadata cache.
   /// </summary>
   abstract public class DaoSupportElementFieldTypeDataBrokerBase : DaoFieldTypeDataBrokerBase, ISupportElementFieldTypeDataBroker
   {
      /// <summary>
      /// Foreign keys, child collection field types and enumerated members are removed before
      /// base.Delete, and the column is dropped last. The name and table name are captured
      /// beforehand so they can still be used after the field's rows are gone.
      /// </summary>
      public override void Delete( int id )
      {
        FieldDataType fieldType = GetFieldDataType( id );
        // Only referenced fields that point at an actual element type have foreign keys to drop.
        if( fieldType == FieldDataType.Referenced && GetReferencedElementType( id ) != ReferencedElementType.None )
        {
            DropForeignKeys( id, GetReferencedTypeId( id ), GetReferencedElementType( id ) );
        }

      	string fieldTypeName = GetName( id );
      	int elementTypeId = GetSupportElementTypeID( id );
      	string elementTypeName = DataConnection.SupportElementTypeDataBroker.GetName( elementTypeId );
      	string tableName = GetTableNameImpl( id, elementTypeId );

          // For a collection field, the FieldType row of each child field is deleted. An id with
          // no CollectionFieldType row is skipped.
          if (fieldType == FieldDataType.Collection)
          {
              HmIDCollection ids = this.FieldTypeIDsForCollectionFieldType(id);
              foreach (int collectionFieldTypeID in ids)
              {
                  var cfRow = this.MetaDataCache.CollectionFieldType.FindByCollectionFieldTypeID(collectionFieldTypeID);
                  if (cfRow != null)
                  {
                      cfRow.FieldTypeRow.Delete();
                  }
              }
          }

          // For an enumerated field, each member is deleted through the member broker, which
          // handles the member's own cleanup.
          if (fieldType == FieldDataType.Enumerated)
          {
              HmIDCollection memberIds = GetEnumeratedTypeMemberIDs(id);

              for (int i = 0; i < memberIds.Count; i++)
              {
                  DataConnection.SupportElementEnumeratedTypeMemberDataBroker.Delete(memberIds[i]);
              }
          }

          base.Delete( id );

          // Get rid of the attribute from the table that holds it (if it exists)
          if( DaoDataBrokerBase.FieldExists( Database, tableName, fieldTypeName ) )
          {
              // Brokers are disconnected before the column is dropped from the table.
              DataConnection.DisconnectBrokers();
              DropColumn( Database, tableName, fieldTypeName );
          }
      }

      public override string GetName( int id )
      {
         return SupportElementFieldTypeDataBrokerPriv.GetName( MetaDataCache, id );
      }

      public string  GetTableName( int id )
      {
         return GetTableNameImpl( id, GetSupportElementTypeID( id ) );
      }

      public override void  SetLabel( int id, string label )
      {
          base.SetLabel(id, label);
          SupportElementFieldTypeDataBrokerPriv.SetLabel(this, id, label, 0);
      }

      /// <summary>
      /// The table name is resolved before the metadata row is renamed, and the physical column is
      /// then renamed from the old name to the new one.
      /// </summary>
      public override void  SetName( int id, string name )
      {
         string  oldName, tableName = GetTableName( id );

         MetaDataCache.SupportElementFieldTypeRow row = SupportElementFieldTypeRowFor( id );
         // A top-level field has a SupportElementFieldType row. Otherwise the id must belong to a
         // collection child; if neither row exists, an ArgumentException is thrown and nothing is
         // renamed.
         if( row != null )
         {
            oldName = row.Name;
            row.Name = name;
         }
         else
         {
             var cRow = MetaDataCache.CollectionFieldType.FindByCollectionFieldTypeID(id);
            if( cRow == null )
               throw new ArgumentException();
            oldName = cRow.Name;
            cRow.Name = name;
         }

         RenameField( Database, tableName, oldName, name );
      }

      /// <summary>
      /// Looks up a top-level field by name within the element type first, and falls back to the
      /// collection field type lookup when none is found.
      /// </summary>
      public int GetId( string name, int supportElementTypeId )
      {
          var sftfRow = SupportElementFieldTypeRowFor(name, supportElementTypeId);

          if (sftfRow == null)
          {
              return GetCollectionFieldTypeID(name, supportElementTypeId);
          }

          return sftfRow.FieldTypeID;
      }

      public int  GetSupportElementTypeID( int fieldTypeID )
      {
         return SupportElementFieldTypeDataBrokerPriv.GetSupportElementTypeID( this, fieldTypeID, 0 );
      }

      public bool  Exists( int attributeTypeID, int supportElementTypeID )
      {
         return SupportElementFieldTypeDataBrokerPriv.Exists( MetaDataCache, attributeTypeID, supportElementTypeID );
      }

      /// <summary>
      /// The Add overloads fill in defaults: not binary, no shared enumerated members, the null
      /// enumerated member, and collection parent 0 (no parent).
      /// </summary>
      public int  Add( string name, int supportElementTypeID, FieldDataType type )
      {
      	return Add( name, supportElementTypeID, type, false );
      }

      public int Add( string name, int supportElementTypeID, FieldDataType type, bool serializeAsBinary )
      {
         return Add( name, supportElementTypeID, type, serializeAsBinary, new HmIDCollection() );
      }

      public int Add( string name, int supportElementTypeID, FieldDataType type, bool serializeAsBinary, HmIDCollection sharedEnumMembers )
      {
         return InternalAddEnumeratedMemberAttribute( name, supportElementTypeID, type,
            DataConnection.SupportElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID, 0, sharedEnumMembers,
         	serializeAsBinary);
      }

      public int AddEnumeratedMemberFieldType( string name, int supportElementTypeID, FieldDataType type, int enumeratedTypeMemberID, int collectionAttributeParentID, bool serializeAsBinary )
      {
         return InternalAddEnumeratedMemberAttribute( name, supportElementTypeID, type,
            enumeratedTypeMemberID, collectionAttributeParentID, new HmIDCollection(), serializeAsBinary );
      }

      /// <summary>
      /// A child of a collection takes its binary flag from the parent collection field.
      /// </summary>
      public int AddFieldTypeForCollection( string name, int supportElementTypeID, FieldDataType type, int collectionAttributeParentID )
      {
         return InternalAddEnumeratedMemberAttribute( name, supportElementTypeID, type,
            DataConnection.SupportElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID, collectionAttributeParentID, new HmIDCollection(), GetIsSerializedAsBinary(collectionAttributeParentID) );
      }

      public HmIDCollection  FieldTypeIDs( int supportElementTypeID )
      {
         return SupportElementFieldTypeDataBrokerPriv.FieldTypeIDs( this, supportElementTypeID );
      }

      public DaoSupportElementFieldTypeDataBrokerBase( IDaoDataConnection dataConnection )
         : base( dataConnection )
      {}

      public DaoSupportElementFieldTypeDataBrokerBase( MetaDataCache metaDataCache )
         : base( metaDataCache )
      {}

      /// <summary>
      /// A field here has exactly one parent table: the one GetTableName resolves.
      /// </summary>
      protected override string[] ParentTableNames( int fieldTypeID )
      {
    	  return new string[] { GetTableName( fieldTypeID ) };
      }

      /// <summary>
      /// Changes the column's default in place, passing the field's data type and text length so
      /// the column definition can be rebuilt.
      /// </summary>
      protected override void  ChangeDefaultValue( int id, Object value )
      {
          string fieldName = GetName(id);
          FieldDataType type = GetFieldDataType(id);
          DaoFieldTypeDataBrokerBase.ChangeColumnDefaultValue(Database, GetTableName(id), fieldName, type, GetTextLength(id), value);
      }

      /// <summary>
      /// Changes the column's type on the resolved table, keeping the field's current text length.
      /// </summary>
      protected override void  ChangeFieldDataType( int id, FieldDataType attributeDataType )
      {
          string fieldName = GetName(id);
          DaoFieldTypeDataBrokerBase.ChangeColumnDataType(Database, GetTableName(id), fieldName, attributeDataType, GetTextLength(id));
      }

      protected override void UpdateCollectionFieldTypeIntoBinary(int id)
      {
      }

      /// <summary>
      /// refTypeId is the support element type id. Example: element type "Pipe" with a collection
      /// parent field named "Points" resolves to "Pipe_Points". Without a collection parent, it
      /// resolves to "Pipe". For a field belonging to an enumerated member, the member's name is
      /// used as the table name.
      /// </summary>
      private string GetTableNameImpl( int id, int refTypeId )
      {
    	  string tableName;

    	  int enumeratedTypeMemberParentID = GetEnumeratedTypeMemberParentID( id );
    	  int collectionAttributeParentID = GetCollectionFieldTypeParentID( id );
    	  int nullEnumeratedTypeMemberId = DataConnection.SupportElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID;

    	  // If it has a parent
    	  //
    	  if (collectionAttributeParentID != 0 && enumeratedTypeMemberParentID == nullEnumeratedTypeMemberId)
    	  {
    		  string refTypeName = DataConnection.SupportElementTypeDataBroker.GetName( refTypeId );
    		  string fieldName = GetName( collectionAttributeParentID );

    		  tableName = GetCollectionAttributeTableName( refTypeName, fieldName );
    	  }
    	  else if( enumeratedTypeMemberParentID == nullEnumeratedTypeMemberId )
    	  {
    		  tableName = DataConnection.SupportElementTypeDataBroker.GetName( refTypeId );
    	  }
    	  else // enumerated type members don't support collection values
    	  {
    		  tableName = DataConnection.SupportElementEnumeratedTypeMemberDataBroker.GetName( enumeratedTypeMemberParentID );
    	  }

    	  return tableName;
      }

      /// <summary>
      /// Shared worker behind every add path. enumeratedTypeMemberID equals the null member id for
      /// ordinary fields, and collectionParentID is 0 for top-level fields. Returns the id of the
      /// new field, never the id of its Count companion.
      /// </summary>
      private int  InternalAddEnumeratedMemberAttribute( string name, int supportElementTypeID, FieldDataType type, int enumeratedTypeMemberID, int collectionParentID, HmIDCollection sharedEnumMembers, bool serializeAsBinary )
      {
    	  // if the collection is a blob then all child fields must be blobs
	      if (collectionParentID != 0 && GetIsSerializedAsBinary(collectionParentID))
	      {
		      serializeAsBinary = true;
	      }
	      
         // Brokers are disconnected before any schema change that follows.
         DataConnection.DisconnectBrokers();
         string elementTypeName = DataConnection.SupportElementTypeDataBroker.GetName( supportElementTypeID );
         string tableName = elementTypeName;
         IEnumeratedTypeMemberDataBroker memberBroker = DataConnection.SupportElementEnumeratedTypeMemberDataBroker;

         // BasicAdd creates the FieldType row. Everything after this attaches names, tables and
         // columns to that row's id.
         int fieldID = BasicAdd( type, enumeratedTypeMemberID, collectionParentID, serializeAsBinary);

         // Add associated members
         if( sharedEnumMembers.Count > 0 ) 
         {
            MetaDataCache.FieldTypeRow FTrow = FieldTypeRowFor( fieldID );
            FTrow.IsSharedEnumeratedMember = true;
            for( int instanceNum = 0; instanceNum < sharedEnumMembers.Count; ++instanceNum ) 
            {
               MetaDataCache.SharedEnumeratedMemberFieldType.AddSharedEnumeratedMemberFieldTypeRow( FTrow,
                  MetaDataCache.EnumeratedTypeMember.FindByEnumeratedTypeMemberID( sharedEnumMembers[instanceNum] ) );
            }
         }

         // A collection child's column lives in the collection table, e.g. "Pipe_Points", rather
         // than the element table.
         if( collectionParentID != 0 )
         {
            tableName = GetCollectionAttributeTableName( elementTypeName, GetName( collectionParentID ) );
         }

         // If ID does exist and we are working with an enumerated member field type, create the ID table
         if( enumeratedTypeMemberID != memberBroker.NullEnumeratedTypeMemberID )
         {
            // Take the existing table and use it to set up the foreign key fields for
            // this tables foreignkeys and etc, just in case the type was members inside of collections
            int actualCollectionParentID = SupportElementFieldTypeDataBrokerPriv.CollectionSuperParentID( this, enumeratedTypeMemberID, collectionParentID, 0 );
            tableName = DataConnection.SupportElementEnumeratedTypeMemberDataBroker.GetName( enumeratedTypeMemberID );
            string parentTableName, parentKeyName;
            if( actualCollectionParentID == 0 )
            {
               parentTableName = elementTypeName;
               parentKeyName = "SupportElementID";
            }
            else
            {
               parentTableName = GetCollectionAttributeTableName( elementTypeName, GetName( actualCollectionParentID ) );
               parentKeyName = "ItemID";
            }

            // The member table is created only if it does not exist yet and the member's owning
            // field is not binary. Its key is ItemID when that owning field is a collection, and
            // SupportElementID otherwise.
            if( !this.GetIsSerializedAsBinary( DataConnection.SupportElementEnumeratedTypeMemberDataBroker.GetFieldTypeID( enumeratedTypeMemberID ) ) && !EnumeratedMemberTableExists( Database, tableName ) )
            {
               string foreignKeyName;
               if( this.GetFieldDataType( memberBroker.GetFieldTypeID( enumeratedTypeMemberID ) ) == FieldDataType.Collection )
               {
                  foreignKeyName = "ItemID";
               }
               else
               {
                  foreignKeyName = "SupportElementID";
               }

               CreateEnumeratedMemberTable( Database, tableName, foreignKeyName, parentTableName, parentKeyName );
            }

         }

         // Add the attribute to the SupportElementFieldType table or the CollectionFieldType table
         if( collectionParentID == 0 ) // don't append info to SEFT table if the new field is a collection field type
         {
            MetaDataCache.SupportElementFieldTypeRow newRow = MetaDataCache.SupportElementFieldType.NewSupportElementFieldTypeRow();
            newRow.FieldTypeID = fieldID;
            newRow.Name = name;
            newRow.SupportElementTypeID = supportElementTypeID;
            MetaDataCache.SupportElementFieldType.AddSupportElementFieldTypeRow( newRow );
         }
         else
         {
            MetaDataCache.FieldTypeRow parentRow = FieldTypeRowFor( fieldID );
            MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow( parentRow, name );
         }

         string columnName = name;
         object initValue;
         // A non-binary collection gets its own table named element_field, keyed back to the
         // field's table on SupportElementID. A binary collection instead gets a 255-character
         // text column on the current table, unless it belongs to a binary enumerated member.
         if( type == FieldDataType.Collection )
         {
            if( !serializeAsBinary )
            {
                string collectAttrTableName = GetCollectionAttributeTableName( elementTypeName, name );
                if( !TableExists( Database, collectAttrTableName ) )
                {
                    CreateCollectionAttributeTable( Database, collectAttrTableName, GetTableName( fieldID ), "SupportElementID" );
                }
         	}
         	else if( enumeratedTypeMemberID == memberBroker.NullEnumeratedTypeMemberID 
                || GetIsSerializedAsBinary( DataConnection.SupportElementEnumeratedTypeMemberDataBroker.GetFieldTypeID( enumeratedTypeMemberID ) ) == false)
         	{
             	AddNewColumn( Database, tableName, columnName, FieldDataType.Text, 255, GetDefaultValue( fieldID ) );
         	}

            // From here on, columnName and type describe the companion count field. For example,
            // "Points" becomes an integer column "PointsCount" with default 0.
            columnName = name + "Count";
            type = FieldDataType.Integer;

            initValue = 0;

            // The count field is never binary, and it shares the collection's member and parent.
            // Being read-only keeps callers from setting it directly.
            int newFieldID = BasicAdd( type, enumeratedTypeMemberID, collectionParentID, false );
            MetaDataCache.FieldTypeRow countFieldType = FieldTypeRowFor( newFieldID );

            countFieldType.DefaultValue = TypeLibrary.SerializeToString( FieldDataType.Integer, initValue );
            countFieldType.IsReadOnly = true;

         	if( collectionParentID == 0 )
         	{
                MetaDataCache.SupportElementFieldTypeRow seftRow = this.MetaDataCache.SupportElementFieldType.NewSupportElementFieldTypeRow();
                seftRow.Name = columnName;
                seftRow.FieldTypeID = newFieldID;
                seftRow.SupportElementTypeID = supportElementTypeID;
                MetaDataCache.SupportElementFieldType.AddSupportElementFieldTypeRow( seftRow );
            }
            else
            {
                MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow( countFieldType, columnName );
            }
         }
         else
         {
            initValue = GetDefaultValue( fieldID );
         }

         // A column is added when the field is not binary, or when it is the count of a top-level
         // field. Top-level counts therefore stay queryable even for binary collections. An
         // existing column is left alone.
         if( !serializeAsBinary || ( columnName.EndsWith( "Count" ) && collectionParentID == 0 ) )
         {
            if( !DaoDataBrokerBase.FieldExists( Database, tableName, columnName ) )
            {
               DaoFieldTypeDataBrokerBase.AddNewColumn( Database, tableName, columnName, type, 255, initValue );
            }
         }

         return fieldID;
      }

      private MetaDataCache.SupportElementTypeRow SupportElementTypeRowFor(int id)
         {
            return MetaDataCacheLibrary.SupportElementTypeRowFor( MetaDataCache, id );
         }

      private MetaDataCache.SupportElementFieldTypeRow SupportElementFieldTypeRowFor(string name, int supportElementTypeId)
         {
            return MetaDataCacheLibrary.SupportElementFieldTypeRowFor(MetaDataCache, supportElementTypeId, name);
         }

      private MetaDataCache.SupportElementFieldTypeRow SupportElementFieldTypeRowFor( int id )
         {
            return MetaDataCacheLibrary.SupportElementFieldTypeRowFor(MetaDataCache, id);
         }

      /// <summary>
      /// Collection tables are named element_attribute with invariant formatting. For example,
      /// ("Pipe", "Points") gives "Pipe_Points". The one special name is returned unchanged, with
      /// no element prefix.
      /// </summary>
      static public string GetCollectionAttributeTableName( string elementTypeName, string attributeTypeName )
      {
         // This is a special attribute type name. It does not have a matching atttribute type ID.
         if( attributeTypeName == "HMIModelingElementGISIDs" ) 
         {
            return attributeTypeName; 
         }
         else
         {
             return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", elementTypeName, attributeTypeName);
         }
      }

      private static bool EnumeratedMemberTableExists( DaoDatabase database, string tableName )
      {
         return DaoDataBrokerBase.TableExists( database, tableName );
      }

      /// <summary>
      /// Creates the member table, then a foreign key from the parent's key column to the new
      /// table's key column.
      /// </summary>
      private static void CreateEnumeratedMemberTable( DaoDatabase database, string tableName, string fieldKeyName, string parentTable, string parentFieldName )
      {
         database.Execute( CreateEnumeratedMemberTableQueryText( tableName, fieldKeyName ) );
      	string foreignKeyName;
      	// The foreign key name is parent + "_" + table + "_FK", which is 4 characters longer than
      	// the two names together, and it is capped at 64 characters. For example, a 30-character
      	// parent with a 40-character table totals 74, so the table part is cut to 30 characters,
      	// giving exactly 64.
      	if( ( parentTable.Length + tableName.Length + 4 ) > 64 )
      	{
      		foreignKeyName = string.Format( CultureInfo.InvariantCulture, "{0}_{1}_FK", parentTable, tableName.Substring(0, 64-parentTable.Length-4));	
      	}
      	else
      	{
      		foreignKeyName = string.Format( CultureInfo.InvariantCulture, "{0}_{1}_FK", parentTable, tableName );
      	}
         database.CreateForeignKey( foreignKeyName, parentTable, parentFieldName, tableName,  fieldKeyName );
      }

      private static string CreateEnumeratedMemberTableQueryText( string tableName, string fieldKeyName )
      {
          // The table has only the key column, stored as LONG, which is also its primary key under
          // the constraint name table_PK.
          return string.Format(CultureInfo.InvariantCulture, "CREATE TABLE `{0}` (`{1}` LONG NOT NULL, constraint `{0}_PK` primary key (`{1}`));", tableName, fieldKeyName);
      }
   }
}
