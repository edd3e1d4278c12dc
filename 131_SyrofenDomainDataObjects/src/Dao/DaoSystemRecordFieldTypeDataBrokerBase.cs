/*
 * Adds, looks up and deletes field types that belong to an alternative type's system record,
 * keeping the MetaDataCache rows and the physical Access tables in step. Every add goes through
 * AddImpl, which creates the field type, makes sure the X_SystemData and X_SystemRecord tables
 * exist (X being the alternative type name), picks the table for the new column, writes the
 * metadata row and adds the column. GetTableName decides which table holds a field: the system
 * data table, a collection table X_<collection>, or a table named after an enumerated type member.
 * Delete and the column-changing overrides all resolve tables through it, so it must run while the
 * field's metadata still exists. AddImpl and ChangeDefaultValue call
 * DataConnection.DisconnectBrokers before changing tables.
 */
using System.Globalization;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{

	public abstract class DaoSystemRecordFieldTypeDataBrokerBase : DaoFieldTypeDataBrokerBase, ISystemRecordFieldTypeDataBroker
	{
		#region Public Methods
        public DaoSystemRecordFieldTypeDataBrokerBase(IDaoDataConnection dataConnection)
            : base( dataConnection )
        {
        }

        /// <summary>
        /// Same as the four-argument Add with serializeAsBinary false.
        /// </summary>
        public int Add( string name, int alternativeTypeId, Syrofen.Support.Support.FieldDataType type )
        {
            return Add( name, alternativeTypeId, type, false );
        }

        /// <summary>
        /// A top-level field: there is no enumerated member and the collection parent is 0, so
        /// AddImpl writes a SystemRecordFieldType row and puts the column in the X_SystemData
        /// table.
        /// </summary>
        public int Add( string name, int alternativeTypeId, Syrofen.Support.Support.FieldDataType type, bool serializeAsBinary )
        {
            return AddImpl( name, alternativeTypeId, type,
DataConnection.SystemRecordEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID, 0, serializeAsBinary );
        }

        /// <summary>
        /// The column goes into the table named after enumeratedTypeMemberID.
        /// collectionAttributeParentID is passed as well, so AddImpl can find the outermost
        /// collection and link the member table to the right parent table.
        /// </summary>
        public int AddEnumeratedMemberFieldType( string name, int alternativeTypeId, Syrofen.Support.Support.FieldDataType type, int enumeratedTypeMemberID, int collectionAttributeParentID, bool serializeAsBinary )
        {
            return AddImpl( name, alternativeTypeId, type, enumeratedTypeMemberID, collectionAttributeParentID, serializeAsBinary );
        }

        /// <summary>
        /// The binary flag is copied from the parent collection rather than passed in. The nonzero
        /// parent makes AddImpl store a CollectionFieldType row and place the column in the
        /// X_&lt;collection&gt; table.
        /// </summary>
        public int AddFieldTypeForCollection( string name, int alternativeTypeID, Syrofen.Support.Support.FieldDataType type, int collectionAttributeParentID )
        {
            bool serializeAsBinary = GetIsSerializedAsBinary( collectionAttributeParentID );

			return AddImpl( name, alternativeTypeID, type,
				DataConnection.SystemRecordEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID,
				collectionAttributeParentID, serializeAsBinary );
        }

        /// <summary>
        /// Reads only the cache. When no row matches, the lookup yields null and reading
        /// FieldTypeID throws NullReferenceException.
        /// </summary>
        public int GetId( string name, int alternativeTypeID )
        {
            return MetaDataCache.SystemRecordFieldType.FindByAlternativeTypeIDName( alternativeTypeID, name ).FieldTypeID;
        }

		public Syrofen.Support.Support.HmIDCollection GetSystemRecordFieldTypeIDs( int alternativeTypeID )
		{
			return SystemRecordFieldTypeDataBrokerPriv.GetSystemRecordFieldTypeIDs( MetaDataCache, alternativeTypeID );
		}

		/// <summary>
		/// Accepts every name; no check is made here.
		/// </summary>
		public override bool IsValidName( string name )
        {
            return true;
        }

        public override string GetName( int id )
        {
            return SystemRecordFieldTypeDataBrokerPriv.GetName( MetaDataCache, id );
        }

        /// <summary>
        /// Recursion climbs collection parents one level per call until it reaches a field that has
        /// a system record row. A field nested two collections deep therefore resolves to the
        /// alternative type of the outermost collection. Only the first system record row is read.
        /// </summary>
        public int GetAlternativeTypeID( int fieldTypeId )
		{
			MetaDataCache.FieldTypeRow fieldTypeRow = MetaDataCache.FieldType.FindByFieldTypeID( fieldTypeId );

			// A field type added only as a collection member has no system record row, so its
			// alternative type is taken from its parent collection.
			MetaDataCache.SystemRecordFieldTypeRow[] systemRows = fieldTypeRow.GetSystemRecordFieldTypeRows();
			if ( systemRows.Length == 0 )
				return GetAlternativeTypeID( GetCollectionFieldTypeParentID( fieldTypeId ) );
			return systemRows[0].AlternativeTypeID;
		}
		
        public bool Exists( int fieldTypeID, int alternativeTypeID )
        {
            return SystemRecordFieldTypeDataBrokerPriv.Exists( MetaDataCache, fieldTypeID, alternativeTypeID );
        }

        public bool Exists( string fieldTypeName, int alternativeTypeID )
        {
            return ( MetaDataCache.SystemRecordFieldType.FindByAlternativeTypeIDName( alternativeTypeID, fieldTypeName ) != null );
        }

        /// <summary>
        /// Everything needed after the metadata is gone, the field name and the table name, is read
        /// before base.Delete removes it. Foreign keys of an enumerated field that references
        /// another element type are dropped first.
        /// </summary>
        public override void Delete( int id )
        {
            string fieldTypeName   = GetName( id );
            int alternativeTypeID  = GetAlternativeTypeID( id );
            string alternativeName = DataConnection.AlternativeTypeDataBroker.GetName( alternativeTypeID );

            if ( GetFieldDataType( id ) == Syrofen.Support.Support.FieldDataType.Enumerated &&
						 GetReferencedElementType( id ) != ReferencedElementType.None )
                DropForeignKeys( id, GetReferencedTypeId( id ), GetReferencedElementType( id ) );

			string tableName = GetTableName( id );

            base.Delete( id );

            // The column is dropped from the table GetTableName resolved before the metadata
            // was removed.
            DropColumn( Database, tableName, fieldTypeName );
        }

        /// <summary>
        /// Cases are checked in order. A collection member not under an enumerated member goes into
        /// X_&lt;collection&gt;, with X taken from the collection's alternative type. A top-level
        /// field goes into X_SystemData. Anything under an enumerated member uses that member's
        /// name as its table, even inside a collection. Example: with alternative type "Alt" and
        /// collection "Items", a member of Items resolves to "Alt_Items".
        /// </summary>
        public string GetTableName( int fieldTypeId )
        {
            int parentEnumeratedTypeMemberId = GetEnumeratedTypeMemberParentID( fieldTypeId );
            int collectionFieldTypeParentID  = GetCollectionFieldTypeParentID( fieldTypeId );

            if ( ( collectionFieldTypeParentID != 0 ) &&
				( parentEnumeratedTypeMemberId == DataConnection.SystemRecordEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID ) )
            {
                int alternativeTypeID = GetAlternativeTypeID( collectionFieldTypeParentID );
                string alternativeName = DataConnection.AlternativeTypeDataBroker.GetName( alternativeTypeID );
                return GetCollectionFieldTableName( alternativeName, GetName( collectionFieldTypeParentID ) );
            }
            else if ( parentEnumeratedTypeMemberId == DataConnection.SystemRecordEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID )
            {
                int alternativeTypeID = GetAlternativeTypeID( fieldTypeId );
                string alternativeName = DataConnection.AlternativeTypeDataBroker.GetName( alternativeTypeID );
                return GetSystemAlternativeDataTableName( alternativeName );
            }
            else
            {
                return DataConnection.SystemRecordEnumeratedTypeMemberDataBroker.GetName( parentEnumeratedTypeMemberId );
            }
        }

        #endregion
		#region Protected Methods

        /// <summary>
        /// Alters the existing column in place; the current text length is passed along for text
        /// columns.
        /// </summary>
        protected override void ChangeFieldDataType( int id, Syrofen.Support.Support.FieldDataType type )
        {
            ChangeColumnDataType( Database, GetTableName( id ), GetName( id ), type, GetTextLength( id ) );
        }

        /// <summary>
        /// Brokers are disconnected first, as in AddImpl, before the column default in the resolved
        /// table is changed.
        /// </summary>
        protected override void ChangeDefaultValue( int id, object value )
        {
            DataConnection.DisconnectBrokers();

            ChangeColumnDefaultValue( Database, GetTableName( id ), GetName( id ), GetFieldDataType( id ), GetTextLength( id ), value );
        }

        protected override void UpdateCollectionFieldTypeIntoBinary( int id )
        {
            // System Record DataBroker never serializes collection as binary
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Order matters: BasicAdd creates the field type, the system tables are ensured, the
        /// target table is chosen and the metadata row is added. Only after that is
        /// GetTableName(typeID) used for a collection's own table, because that lookup reads the
        /// row just added. The method returns the ID of the field type itself, not that of a
        /// collection's Count companion.
        /// </summary>
        private int AddImpl( string name, int alternativeTypeId, Syrofen.Support.Support.FieldDataType type, int enumeratedTypeMemberID, int collectionParentID, bool serializeAsBinary )
        {
            DataConnection.DisconnectBrokers();

            string alternativeTypeName  = DataConnection.AlternativeTypeDataBroker.GetName( alternativeTypeId );
            IEnumeratedTypeMemberDataBroker enumeratedTypeMemberDB =
				DataConnection.SystemRecordEnumeratedTypeMemberDataBroker;

            // The new ID is needed for the metadata row and for the later GetTableName call.
            int typeID = BasicAdd( type, enumeratedTypeMemberID, collectionParentID, serializeAsBinary );

            // The system table definition doesn't have to conform to a specific element type
			string sysAltRecName = GetSystemAlternativeRecordTableName( alternativeTypeName );
			string sysAltDataName = GetSystemAlternativeDataTableName( alternativeTypeName );
            string tableName = sysAltDataName;  // Default to the system alternative data table name
			bool emptySysAltTable = false;

            // The results come back in the order of the names: [0] for the record table, [1] for
            // the data table.
            bool[] tableExists = TableExists( Database, new[] { sysAltRecName, sysAltDataName } );

			// If either table is missing, both are created. The data table comes first because the
			// record table's second foreign key references its RecordID. The flag triggers the row
			// backfill at the end.
			if ( !tableExists[0] || !tableExists[1] )
			{
				emptySysAltTable = true;
				CreateSystemAlternativeDataTable( Database, sysAltDataName );

				CreateSystemAlternativeRecordTable( Database, alternativeTypeName, sysAltRecName, sysAltDataName );
			}

            // A collection member's column goes into the collection's own table, X_<parent name>.
            if ( collectionParentID != 0 )
            {
                string fieldTypeName = GetName( collectionParentID );
                tableName = GetCollectionFieldTableName( alternativeTypeName, fieldTypeName );
            }

            // An enumerated member overrides the choice above: its column goes into the table
            // named after the member, which is created on first use with a foreign key to its
            // parent.
            if ( enumeratedTypeMemberID != enumeratedTypeMemberDB.NullEnumeratedTypeMemberID )
            {
                // Get child table name

                string enumeratedTableName = enumeratedTypeMemberDB.GetName( enumeratedTypeMemberID );
                tableName = enumeratedTableName;

                // Get parent table name

                int superParentID   = CollectionSuperParentID( enumeratedTypeMemberID, collectionParentID );
                string parentTable;
                string parentFieldName;

                if ( superParentID == 0 )
                {
                    parentTable = sysAltDataName;
                    parentFieldName = "RecordID";
                }
                else
                {
                    string attributeName = GetName( superParentID );
                    parentTable = GetCollectionFieldTableName( alternativeTypeName, attributeName );
                    parentFieldName = "ItemID";
                }

                // Create Enumerated Member Table if it doesn't exist

                if ( !TableExists( Database, enumeratedTableName ) )
                {
                    //If a Collection Field Uses a FieldType.Lookup we have to use the ItemID not RecordID
                    //as the primary key for the Lookup Table
                    string primaryKey;
                    if (GetFieldDataType(enumeratedTypeMemberDB.GetFieldTypeID(enumeratedTypeMemberID)) == Syrofen.Support.Support.FieldDataType.Collection)
                        primaryKey = "ItemID";
                    else
                        primaryKey = "RecordID";
                    CreateEnumeratedMemberTable(Database, enumeratedTableName, primaryKey, parentTable, parentFieldName);
                }
            }

            // Top-level fields get a SystemRecordFieldType row carrying the name and alternative
            // type. Collection members get only a CollectionFieldType row, which is why
            // GetAlternativeTypeID has to climb to the parent for them.
            if ( collectionParentID == 0 )
            {
                MetaDataCache.SystemRecordFieldTypeRow newRow = MetaDataCache.SystemRecordFieldType.NewSystemRecordFieldTypeRow();
                newRow.FieldTypeID = typeID;
                newRow.Name = name;
                newRow.AlternativeTypeID = alternativeTypeId;
                MetaDataCache.SystemRecordFieldType.AddSystemRecordFieldTypeRow( newRow );
            }
            else
            {
                MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor( typeID );
                MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow( fieldTypeRow, name );
            }

            object defaultValue;

            // A collection gets its own table X_<name>, created with GetTableName(typeID) and
            // "RecordID" as its parent table and field. The name and type are then rewritten, so
            // the column added below is an integer "<name>Count" defaulting to 0, backed by a
            // second field type. For collection "Items" on "Alt" that gives table "Alt_Items" and
            // column "ItemsCount".
            if ( type == Syrofen.Support.Support.FieldDataType.Collection )
            {
				CreateCollectionAttributeTable( Database,
					GetCollectionFieldTableName( alternativeTypeName, name ),
					GetTableName( typeID ), "RecordID" );

                // Add count type for collections
                name += "Count";
                type = Syrofen.Support.Support.FieldDataType.Integer;
                defaultValue = 0;

                // The Count field shares the collection's enumerated member and collection parent,
                // so it resolves to the same table. It is registered the same way as the
                // collection: a system record row at top level, a collection row otherwise.
                int count = BasicAdd( type, enumeratedTypeMemberID, collectionParentID, false ); // don't serialize as binary

                MetaDataCache.FieldTypeRow countFieldTypeRow = FieldTypeRowFor( count );
                countFieldTypeRow.DefaultValue = Syrofen.Support.Library.TypeLibrary.SerializeToString( Syrofen.Support.Support.FieldDataType.Integer, defaultValue );

                if ( collectionParentID == 0 )
                {
                    MetaDataCache.SystemRecordFieldTypeRow newRow = MetaDataCache.SystemRecordFieldType.NewSystemRecordFieldTypeRow();
                    newRow.Name = name;
                    newRow.FieldTypeID = count;
                    newRow.AlternativeTypeID = alternativeTypeId;
                    MetaDataCache.SystemRecordFieldType.AddSystemRecordFieldTypeRow( newRow );
                }
                else
                    MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow( countFieldTypeRow, name );
            }
            else
                defaultValue = GetDefaultValue( typeID );

            // An existing column is left untouched, so adding a name already present in the table
            // only adds metadata. The 255 sits in the argument position where ChangeColumnDataType
            // passes the text length.
            if ( !FieldExists( Database, tableName, name ) )
                AddNewColumn( Database, tableName, name, type, 255, defaultValue );

            // Freshly created system tables hold no rows, so each alternative in every domain data
            // set of the active data set type gets a system record.
            if ( emptySysAltTable )
            {
                HmIDCollection domainDataSetIDs = DataConnection.DomainDataSetDataBroker.DomainDataSetIDs( DataConnection.ActiveDataSetTypeID );

                for ( int i = 0; i < domainDataSetIDs.Count; i++ )
                    AddRowsForNewSystemAlternativeRecord( domainDataSetIDs[i], alternativeTypeId );
            }

            return typeID;
        }

        /// <summary>
        /// Each base alternative gets InsertBaseRecord, then its descendants are filled
        /// depth-first, so a parent's record is inserted before its children's.
        /// </summary>
        private void AddRowsForNewSystemAlternativeRecord( int domainDataSetID, int alternativeTypeID )
        {
            ISystemAlternativeRecordDataBroker sysAltRecDataBroker = DataConnection.SystemAlternativeRecordDataBroker( alternativeTypeID );
            IAlternativeManagerDataBroker alternativeManagerDataBroker = DataConnection.AlternativeManagerDataBroker( alternativeTypeID );
            
            HmIDCollection baseIDs = alternativeManagerDataBroker.BaseIDs( domainDataSetID );

            for ( int i = 0; i < baseIDs.Count; i++ )
            {
                int alternativeID = baseIDs[i];
                sysAltRecDataBroker.InsertBaseRecord( alternativeID );

                InsertChildSystemAlternativeRecords( sysAltRecDataBroker, alternativeManagerDataBroker, alternativeID );
            }
        }

        /// <summary>
        /// Recursion depth equals the depth of the alternative tree; a leaf's empty ChildIDs ends
        /// it.
        /// </summary>
        private void InsertChildSystemAlternativeRecords( ISystemAlternativeRecordDataBroker sysAltRecDataBroker,
            IAlternativeManagerDataBroker alternativeManagerDataBroker, int alternativeID )
        {
            HmIDCollection alternativeIDs = alternativeManagerDataBroker.ChildIDs( alternativeID );

            for ( int i = 0; i < alternativeIDs.Count; i++ )
            {
                int childAlternativeID = alternativeIDs[i];
                sysAltRecDataBroker.InsertChildRecord( childAlternativeID );

                InsertChildSystemAlternativeRecords( sysAltRecDataBroker, alternativeManagerDataBroker, childAlternativeID );
            }
        }

        /// <summary>
        /// Walks upward from the given collection parent and returns the last nonzero parent ID
        /// seen before the walk reaches 0, which is the outermost enclosing collection. When a
        /// member is in play, each step goes through the member's owning field type to find both
        /// the next collection parent and the next member. With collectionAttributeParentID 0 the
        /// loop never runs and 0 is returned. Example: with no member, a field in collection 9
        /// nested in top-level collection 5 visits 9, then 5, and returns 5.
        /// </summary>
        private int CollectionSuperParentID( int enumeratedTypeMemberID, int collectionAttributeParentID )
        {
            int enumTypeMember = enumeratedTypeMemberID;
            int collectionParentID = collectionAttributeParentID;
            int traverser = collectionParentID;

            IEnumeratedTypeMemberDataBroker enumeratedTypeMemberDB =
				DataConnection.SystemRecordEnumeratedTypeMemberDataBroker;

            while ( collectionParentID != 0 )
            {
                traverser = collectionParentID;

                if ( enumTypeMember == 0 )
                    collectionParentID = GetCollectionFieldTypeParentID( collectionParentID );
                else
                {
                    int fieldTypeID = enumeratedTypeMemberDB.GetFieldTypeID( enumTypeMember );

                    collectionParentID = GetCollectionFieldTypeParentID( fieldTypeID );
                    enumTypeMember = GetEnumeratedTypeMemberParentID( fieldTypeID );
                }
            }

            return traverser;
        }

        #endregion
        #region Static helper methods

        /// <summary>
        /// Creates the data table with an autonumber RecordID primary key named "&lt;table&gt;_PK";
        /// the backticks quote names in the Access SQL dialect.
        /// </summary>
        public static void CreateSystemAlternativeDataTable( DaoDatabase database, string alternativeDataTableName )
        {
            // TableName`
            string query = string.Format( CultureInfo.InvariantCulture, @"CREATE TABLE `{0}` (`RecordID` COUNTER NOT NULL, constraint `{0}_PK` primary key (`RecordID`));", alternativeDataTableName );

            database.Execute( query );
        }

        /// <summary>
        /// Maps each alternative, keyed by AlternativeID, to a RecordID in the data table, with an
        /// IsLocal flag. FK1 ties AlternativeID to the table named after the alternative type, and
        /// FK2 ties RecordID to the data table, so both of those tables must already exist.
        /// </summary>
        public static void CreateSystemAlternativeRecordTable( DaoDatabase database, string alternativeTypeName, string alternativeRecordTableName, string alternativeDataTableName )
        {
            // SystemRecordTableName:
            string query = string.Format( CultureInfo.InvariantCulture, @"CREATE TABLE `{0}` (`AlternativeID` LONG NOT NULL, `RecordID` LONG NOT NULL, `IsLocal` YESNO, constraint `{0}_PK` primary key (`AlternativeID`));", alternativeRecordTableName );

            database.Execute( query );

            // SystemRecordTableName_FK1
            database.CreateForeignKey( alternativeRecordTableName + "_FK1", alternativeTypeName, "AlternativeID", alternativeRecordTableName, "AlternativeID" );

            // SystemRecordTableName_FK2
            database.CreateForeignKey( alternativeRecordTableName + "_FK2", alternativeDataTableName, "RecordID", alternativeRecordTableName, "RecordID" );
        }

        /// <summary>
        /// For alternative type "Alt" this gives "Alt_SystemRecord"; the next two give
        /// "Alt_SystemData" and "Alt_&lt;attribute&gt;". All add and lookup paths build names
        /// through these, so a changed pattern would no longer match tables already created.
        /// </summary>
        public static string GetSystemAlternativeRecordTableName( string alternativeTypeName )
        {
            return string.Format( CultureInfo.InvariantCulture, "{0}_SystemRecord", alternativeTypeName );
        }

        public static string GetSystemAlternativeDataTableName( string alternativeTypeName )
        {
            return string.Format( CultureInfo.InvariantCulture, "{0}_SystemData", alternativeTypeName );
        }

        public static string GetCollectionFieldTableName( string elementTypeName, string attributeTypeName )
        {
            return string.Format( CultureInfo.InvariantCulture, "{0}_{1}", elementTypeName, attributeTypeName );
        }

        /// <summary>
        /// The "_" and "_FK" add 4 characters; when the total would pass 64, only the child table
        /// name is shortened. Example: a 30-character parent and a 40-character child give 74, so
        /// the child is cut to 64 - 30 - 4 = 30 characters and the key name is exactly 64. A parent
        /// name longer than 60 makes the Substring length negative, which throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static void CreateEnumeratedMemberTable( DaoDatabase database, string tableName,
            string fieldKeyName, string parentTable, string parentFieldName )
        {
            database.Execute( CreateEnumeratedMemberTableQueryText( tableName, fieldKeyName ) );

            // Access names can't be Greater than 64 characters
            string foreignKey;
            if ( parentTable.Length + tableName.Length + 4 > 64 )
                foreignKey = string.Format( CultureInfo.InvariantCulture, "{0}_{1}_FK", parentTable, tableName.Substring( 0, ( 64 - parentTable.Length - 4 ) ) );
            else
                foreignKey = string.Format( CultureInfo.InvariantCulture, "{0}_{1}_FK", parentTable, tableName );

            database.CreateForeignKey( foreignKey, parentTable, parentFieldName, tableName, fieldKeyName );
        }

		/// <summary>
		/// The key column is a plain LONG rather than a COUNTER, because its values must match
		/// parent keys through the foreign key created afterwards.
		/// </summary>
		private static string CreateEnumeratedMemberTableQueryText( string tableName, string fieldKeyName )
		{
            // CalculationMethod_SCS
            return string.Format( CultureInfo.InvariantCulture, @"CREATE TABLE `{0}` (`{1}` LONG NOT NULL, constraint `{0}_PK` primary key (`{1}`));", tableName, fieldKeyName );
		}

        #endregion
	}
}
