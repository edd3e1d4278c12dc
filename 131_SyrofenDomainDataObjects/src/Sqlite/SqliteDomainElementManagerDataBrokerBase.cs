/*
 * Stores domain elements in SQLite by adding a HMIDomainElement row and a per-type data table on
 * top of the modeling-element rows that the base broker manages. Add and Copy branch on whether
 * the element type has a parent type. A root type writes its own HMIDomainElement row. A derived
 * type calls the parent type's broker and then stamps its own type ID on the row. Once the rows
 * exist, the non-alternative data row and the alternative records are created or copied for each
 * base alternative of the data set, recursing through child alternatives on copy. Prepared
 * commands are cached by key, and the parent type ID and table name are cached lazily in fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Syrofen.Support.Library;
using Syrofen.Support.OOP;
using Syrofen.Support.Support;
using Syrofen.SQLite;
using Syrofen.Domain.DataObjects.Log;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;

namespace Syrofen.Domain.DataObjects.Sqlite
{
	/// <summary>
	/// Summary description for SqliteDomainElementManagerDataBrokerBase.
	/// </summary>
	public abstract class SqliteDomainElementManagerDataBrokerBase : SqliteModelingElementManagerDataBrokerBase, IDomainElementManagerDataBroker
	{
		#region Public Members

		/// <summary>
		/// Keeps the element type this broker serves; the field is readonly, so one instance
		/// handles a single type for its whole life.
		/// </summary>
		public SqliteDomainElementManagerDataBrokerBase( ISqliteDataConnection dataConnection, int domainElementTypeID )
			: base( dataConnection )
		{
			this.domainElementTypeID = domainElementTypeID;
		}

		/// <summary>
		/// Scopes filtered queries to this type and the child types returned with the true flag.
		/// Alternative parent lookups come from the alternative manager broker that the connection
		/// returns for argument 1, cast to the SQLite implementation; the cast throws if another
		/// implementation comes back.
		/// </summary>
		protected override SqliteFilterContextSQLGenerator NewFilterContextSQLGenerator()
		{
			HmIDCollection domainElementTypeIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs( DomainElementTypeID, true );
			// Makes sure the type itself is in the filter set next to its child types.
			domainElementTypeIDs.Add( DomainElementTypeID );

			return new SqliteFilterContextDomainElementSQLGenerator( MainModelingElementTypeTableName, ElementTypeName, CollectionAttributeForeignKeyFieldName, domainElementTypeIDs, new SqliteLibrary.GetAlternativeParentIDsDelegate( ( (SqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker( 1 ) ).GetAlternativeParentIDs ) );
		}

		/// <summary>
		/// For a derived type, the parent broker's Add runs first and may recurse up to the root,
		/// so the modeling element, the HMIDomainElement row and the log entry are made once, at
		/// the root. Every level on the way back then calls CreateAlternativeRecords for its own
		/// type, which gives each ancestor's table a row as well.
		/// </summary>
		public override int Add( string label, int domainDataSetID, int classID )
		{
			int elementId;

			// A parent ID of zero marks a root type, which owns the HMIDomainElement insert.
			if ( DomainElementTypeParentID == 0 )
			{
				elementId = base.Add( label, domainDataSetID, classID );

				// Zero means no prototype is active for this type, and the new element keeps
				// whatever notes base.Add gave it.
				int prototypeElementId = DataConnection.PrototypeDomainElementManagerDataBroker( DomainElementTypeID ).GetActivePrototypeID( DomainElementTypeID );

				if ( prototypeElementId != 0 )
				{
					string notes = DataConnection.ModelingElementDataBroker.Notes( prototypeElementId );

					DataConnection.ModelingElementDataBroker.Notes( elementId, notes );
				}

				SQLiteCommand cm;

				// CachedCommand returns false only when it has just built the command, so the
				// parameters are added once and later calls only assign values.
				if ( !CachedCommand( "SqliteDomainElementManagerDataBrokerBase.Add-BaseType",
				                     "INSERT INTO HMIDomainElement (DomainElementID, DomainElementTypeID, IsPrototype, DomainDataSetID) VALUES (@DomainElementID, @DomainElementTypeID, @IsPrototype, @DomainDataSetID);", out cm ) )
				{
					cm.Parameters.Add( NewParameter( "@DomainElementID", System.Data.DbType.Int32 ) );
					cm.Parameters.Add( NewParameter( "@DomainElementTypeID", System.Data.DbType.Int32 ) );
					cm.Parameters.Add( NewParameter( "@IsPrototype", System.Data.DbType.Boolean ) );
					cm.Parameters.Add( NewParameter( "@DomainDataSetID", System.Data.DbType.Int32 ) );
				}

				cm.Parameters[ "@DomainElementID" ].Value = elementId;
				cm.Parameters[ "@DomainElementTypeID" ].Value = DomainElementTypeID;
				// The subclass's PrototypeValue decides whether the row is stored as a prototype
				// or as a regular element.
				cm.Parameters[ "@IsPrototype" ].Value = PrototypeValue;
				cm.Parameters[ "@DomainDataSetID" ].Value = domainDataSetID;

				// The insert must touch exactly one row. Any other count throws, after base.Add
				// has already created the modeling element.
				if ( 1 != cm.ExecuteNonQuery() )
				{
					throw new ApplicationException();
				}

				// This log entry is written only in the root branch. A derived type reaches it
				// through the parent chain, so each new element is logged once.
				DomainElementChangeLogger.WriteDomainElementAdd( elementId, classID );
			}
			else
			{
				// Sets the parent type's active prototype to this type's active prototype, so the
				// parent's Add copies notes and data from the derived type's prototype. As a side
				// effect, the parent's active prototype setting is overwritten.
				DataConnection.PrototypeDomainElementManagerDataBroker( DomainElementTypeParentID ).SetActivePrototypeID( DomainElementTypeParentID, DataConnection.PrototypeDomainElementManagerDataBroker( DomainElementTypeID ).GetActivePrototypeID( DomainElementTypeID ) );

				elementId = ParentManagerDataBroker.Add( label, domainDataSetID, classID );

				// The parent's Add stored the parent's type ID on the row, so it is overwritten
				// here with the derived type's ID.
				SetDomainElementTypeID( elementId, DomainElementTypeID );
			}

			CreateAlternativeRecords( elementId, domainDataSetID, DomainElementTypeID );

			return elementId;
		}

		/// <summary>
		/// Copy follows the same root-or-delegate split as Add. It then copies this type's own
		/// data-table row and the alternative records from element id to the new element. At each
		/// level of a derived chain, the copy is repeated for that level's table.
		/// </summary>
		public override int Copy( int id, int typeID )
		{
			int newElementID;

			if ( DomainElementTypeParentID == 0 )
			{
				newElementID = base.Copy( id, typeID );

				// The INSERT...SELECT keeps the source's type ID and data set but writes this
				// broker's PrototypeValue. Copying through a regular broker therefore stores a
				// regular element even if the source was a prototype.
				using ( SQLiteCommand cm = NewCommand( String.Format( CultureInfo.InvariantCulture, "INSERT INTO HMIDomainElement (DomainElementID, DomainElementTypeID, IsPrototype, DomainDataSetID) SELECT {0}, DomainElementTypeID, {1}, DomainDataSetID FROM HMIDomainElement WHERE DomainElementID = {2};", newElementID, SqliteLibrary.GetStringForBoolean( PrototypeValue ), id ) ) )
				{
					if ( 1 != cm.ExecuteNonQuery() )
					{
						throw new ApplicationException();
					}
				}
			}
			else
			{
				newElementID = ParentManagerDataBroker.Copy( id, typeID );
			}

			string modelingElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName( DomainElementTypeID );
			HmIDCollection fieldTypeIDs = DataConnection.DomainElementFieldTypeDataBroker.NonAlternativeFieldTypeIDs( DomainElementTypeID );

			if ( fieldTypeIDs.Count > 0 )
			{
				// The column filter drops the key column, whatever its letter case, so the new
				// element's ID is written instead of the source ID. A column named domainElementId
				// uppercases to DOMAINELEMENTID and is skipped.
				CopyRecordImpl( SqliteDomainElementTypeSchemaUpdater.GetDomainElementTableName( modelingElementTypeName ), "DomainElementID", delegate( string fieldName, string typeName )
				{
					string upper = fieldName.ToUpper( CultureInfo.InvariantCulture );
					return ( upper != "DOMAINELEMENTID" );
				},
				                id,
				                newElementID,
				                fieldTypeIDs,
				                true,
				                DataConnection.DomainElementFieldTypeDataBroker,
				                DataConnection.DomainElementEnumeratedTypeMemberDataBroker,
				                delegate( int enumMemberId )
				{
					throw new NotImplementedException();
				},
				                delegate( int fieldTypeId )
				{
					throw new NotImplementedException();
				} );
			}
			else
			{
				SQLiteCommand cm;

				CachedCommand( "SqliteDomainElementManagerDataBrokerBase.InsertNonAlternativeRecord" + DomainElementTypeID,
				               new CommandTextDelegate( InsertNonAlternativeRecordCommandTextDelegate ), null, out cm );

				cm.Parameters[ "@ToDomainElementID" ].Value = newElementID;

				if ( 1 != cm.ExecuteNonQuery() )
				{
					throw new ArgumentException();
				}
			}

			// The data set whose base alternatives are walked is looked up from the source
			// element.
			CopyAlternativeRecords( id, newElementID, DataConnection.DomainDataSetDataBroker.GetDomainDataSetID( id ), DomainElementTypeID );

			return newElementID;
		}

		/// <summary>
		/// Returns every ID with no sorting and no filters.
		/// </summary>
		public virtual IHmIDDelayedCollection ElementIDDelayedCollection( int domainDataSetID )
		{
			return ElementIDDelayedCollection( domainDataSetID, new SortContextCollection(), new FilterContextCollection() );
		}

		/// <summary>
		/// Counts non-deleted rows of exactly this type that carry this broker's prototype flag.
		/// Child types are not included, unlike ElementIDs and CachedCount.
		/// </summary>
		public override int Count( int domainDataSetID )
		{
			SQLiteCommand cm;

			if ( !CachedCommand( "SqliteDomainElementManagerDataBrokerBase.Count",
			                     "SELECT COUNT(*) FROM HMIDomainElement WHERE DomainDataSetID = @DomainDataSetID AND IsDeleted = @IsDeleted AND IsPrototype = @IsPrototype AND DomainElementTypeID = @DomainElementTypeID;", out cm ) )
			{
				AddParameter( cm, "@DomainDataSetID", System.Data.DbType.Int32 );
				AddParameter( cm, "@IsDeleted", System.Data.DbType.Boolean );
				AddParameter( cm, "@IsPrototype", System.Data.DbType.Boolean );
				AddParameter( cm, "@DomainElementTypeID", System.Data.DbType.Int32 );
			}

			cm.Parameters[ "@DomainDataSetID" ].Value = domainDataSetID;
			cm.Parameters[ "@IsDeleted" ].Value = false;
			cm.Parameters[ "@IsPrototype" ].Value = PrototypeValue;
			cm.Parameters[ "@DomainElementTypeID" ].Value = ElementTypeID;

			int? count = null;

			// If ExecuteInt32 reports that no value was read, this throws instead of returning
			// zero.
			if ( !cm.ExecuteInt32( ref count ) )
			{
				throw new ArgumentException();
			}

			return count.Value;
		}

		/// <summary>
		/// Acts only after the base delete succeeds. It logs the delete, then soft-deletes by
		/// setting IsDeleted on the HMIDomainElement row, and reports success only if exactly one
		/// row changed.
		/// </summary>
		public override bool Delete( int id, int typeID )
		{
			if ( base.Delete( id, typeID ) )
			{
				string label = DataConnection.ModelingElementDataBroker.Label( id );

				DomainElementChangeLogger.WriteDomainElementDelete( id, typeID );

				using ( SQLiteCommand cm = NewCommand( String.Format( CultureInfo.InvariantCulture, "UPDATE HMIDomainElement SET IsDeleted = {0} WHERE DomainElementID = {1};", SqliteLibrary.TrueKeyword, id ) ) )
				{
					return 1 == cm.ExecuteNonQuery();
				}
			}

			return false;
		}

		/// <summary>
		/// The mirror of Delete: the base restore runs first, then the restore is logged and
		/// IsDeleted is cleared, and the result is true only when exactly one row is updated.
		/// </summary>
		public override bool Restore( int id, int typeID )
		{
			if ( base.Restore( id, typeID ) )
			{
				DomainElementChangeLogger.WriteDomainElementRestore( id, typeID );

				using ( SQLiteCommand cm = NewCommand( String.Format( CultureInfo.InvariantCulture, "UPDATE HMIDomainElement SET IsDeleted = {0} WHERE DomainElementID = {1};", SqliteLibrary.FalseKeyword, id ) ) )
				{
					return 1 == cm.ExecuteNonQuery();
				}
			}

			return false;
		}

		/// <summary>
		/// Batch restore in a single UPDATE with an IN list built from ids. Once the base restore
		/// succeeds, it returns true whatever number of rows the UPDATE touched. The builder
		/// capacity of three characters per ID is only a starting size, and the builder grows as
		/// needed.
		/// </summary>
		public override bool Restore( HmIDCollection ids, int typeID )
		{
			if ( base.Restore( ids, typeID ) )
			{
				DomainElementChangeLogger.WriteDomainElementRestore( ids, typeID );

				string updateCommand = String.Format( CultureInfo.InvariantCulture, "UPDATE HMIDomainElement SET IsDeleted = {0} WHERE DomainElementID IN (", SqliteLibrary.FalseKeyword );

				StringBuilder sb = new StringBuilder( ids.Count * 3 );

				sb.Append( updateCommand );
				sb.Append( StringLibrary.ToCsv( ids ) );
				sb.Append( ");" );

				using ( SQLiteCommand cm = NewCommand( sb.ToString() ) )
				{
					cm.ExecuteNonQuery();
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// The command text embeds type IDs, so each element type caches its own command under a
		/// key that ends with the type ID. Only the data set, deleted flag and prototype flag are
		/// bound per call.
		/// </summary>
		public override HmIDCollection ElementIDs( int domainDataSetID )
		{
			SQLiteCommand cm;

			CachedCommand( "SqliteDomainElementManagerDataBrokerBase.ElementIDs-" + DomainElementTypeID,
			               new CommandTextDelegate( ElementIDsCommandTextDelegate ), null, out cm );

			cm.Parameters[ "@DomainDataSetID" ].Value = domainDataSetID;
			cm.Parameters[ "@IsDeleted" ].Value = false;
			cm.Parameters[ "@IsPrototype" ].Value = PrototypeValue;

			return SqliteLibrary.GetHmIDCollection( cm );
		}

		/// <summary>
		/// Reads the type that is actually stored for an element, which may be a child type of this
		/// broker's type. It throws when no value comes back.
		/// </summary>
		public int GetDomainElementTypeID( int domainElementID )
		{
			SQLiteCommand cm;

			if ( !CachedCommand( "SqliteDomainElementMangerDataBrokerBase.GetDomainElementTypeID",
			                     "SELECT DomainElementTypeID FROM HMIDomainElement WHERE DomainElementID = @DomainElementID;", out cm ) )
			{
				cm.Parameters.Add( NewParameter( "@DomainElementID", System.Data.DbType.Int32 ) );
			}

			cm.Parameters[ "@DomainElementID" ].Value = domainElementID;

			int? result = null;

			if ( !cm.ExecuteInt32( ref result ) )
			{
				throw new ApplicationException();
			}

			return result.Value;
		}

		/// <summary>
		/// Overwrites the stored type of one element and throws unless exactly one row was updated.
		/// Add uses it to give a derived type's element its own type ID.
		/// </summary>
		public void SetDomainElementTypeID( int domainElementID, int domainElementTypeID )
		{
			SQLiteCommand cm;

			if ( !CachedCommand( "SqliteDomainElementMangerDataBrokerBase.SetDomainElementTypeID",
			                     "UPDATE HMIDomainElement SET DomainElementTypeID = @DomainElementTypeID WHERE DomainElementID = @DomainElementID;", out cm ) )
			{
				cm.Parameters.Add( NewParameter( "@DomainElementTypeID", System.Data.DbType.Int32 ) );
				cm.Parameters.Add( NewParameter( "@DomainElementID", System.Data.DbType.Int32 ) );
			}

			cm.Parameters[ "@DomainElementTypeID" ].Value = domainElementTypeID;
			cm.Parameters[ "@DomainElementID" ].Value = domainElementID;

			if ( 1 != cm.ExecuteNonQuery() )
			{
				throw new ApplicationException();
			}
		}
		#endregion

		#region Sqlite Element Methods

		/// <summary>
		/// ElementIDsBasic builds a command that applies the sort and filter contexts. The command
		/// is disposed when this method returns.
		/// </summary>
		public IHmIDDelayedCollection ElementIDDelayedCollection( int domainDataSetID, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection )
		{
			using ( SQLiteCommand cm = ElementIDsBasic( domainDataSetID, sortContextCollection, filterContextCollection ) )
			{
				return SqliteLibrary.GetDelayedHmIDCollection( cm );
			}
		}

		/// <summary>
		/// A type with no children uses the base count directly. Otherwise the base counts are
		/// added up only for listed types that have no children of their own, so types with
		/// children, including this one, add nothing. For example, if the list holds 6 and 7 and
		/// type 7 has children, only type 6's count is added.
		/// </summary>
		public override int CachedCount( int domainDataSetID, int elementTypeID )
		{
			HmIDCollection ids = DataConnection.DomainElementTypeDataBroker.ChildIDs( elementTypeID, true );

			if ( ids.Count == 0 )
			{
				return base.CachedCount( domainDataSetID, elementTypeID );
			}

			int count = 0;

			for ( int i = 0; i < ids.Count; i++ )
			{
				if ( DataConnection.DomainElementTypeDataBroker.ChildIDs( ids[ i ], false ).Count <= 0 )
				{
					count += base.CachedCount( domainDataSetID, ids[ i ] );
				}
			}

			return count;
		}

		#endregion

		protected override void InitializeEnumRecord( int elementID, int fieldTypeID, int enumMemberId )
		{
			throw new NotImplementedException();
		}

		#region Protected Members
		/// <summary>
		/// Gives a new element its per-type data row and one record for each base alternative of
		/// the data set, for every alternative type this element type supports. The data comes from
		/// the active prototype when one applies, and empty base records are inserted otherwise.
		/// Child alternatives get no records here.
		/// </summary>
		protected virtual void CreateAlternativeRecords( int domainElementID, int domainDataSetID, int domainElementTypeID )
		{
			HmIDCollection domainElementAltTypeIDs = DataConnection.DomainElementTypeDataBroker.SupportedAlternativeTypeIDs( domainElementTypeID, true );
			int prototypeID = DataConnection.PrototypeDomainElementManagerDataBroker( domainElementTypeID ).GetActivePrototypeID( domainElementTypeID );
			// A prototype is used only by a non-prototype broker with an active prototype. For
			// example, PrototypeValue false with prototype 12 active copies from element 12, and a
			// prototype broker never copies from another prototype.
			bool copyFromPrototype = !PrototypeValue && prototypeID != 0;

			InsertNonAlternativeRecord( copyFromPrototype ? prototypeID : 0, domainElementID );

			for ( int j = 0; j < domainElementAltTypeIDs.Count; j++ )
			{
				int domainElementAltTypeID = domainElementAltTypeIDs[ j ];
				IAlternativeRecordDataBroker recordDataBroker = DataConnection.AlternativeRecordDataBroker( domainElementAltTypeID, domainElementTypeID );
				IAlternativeManagerDataBroker alternativeManagerDataBroker = DataConnection.AlternativeManagerDataBroker( domainElementAltTypeID );

				HmIDCollection alternativeIDs = alternativeManagerDataBroker.BaseIDs( domainDataSetID );

				for ( int k = 0; k < alternativeIDs.Count; k++ )
				{
					int alternativeID = alternativeIDs[ k ];

					if ( copyFromPrototype )
					{
						recordDataBroker.CopyRecord( prototypeID, alternativeID, domainElementID, alternativeID, true, false );
					}
					else
					{
						recordDataBroker.InsertBaseRecord( domainElementID, alternativeID );
					}
				}
			}
		}

		/// <summary>
		/// For each supported alternative type and each base alternative of the data set, this
		/// copies the source's record to the target. It then fills in the records of that
		/// alternative's child alternatives.
		/// </summary>
		protected virtual void CopyAlternativeRecords( int fromDomainElementID, int toDomainElementID, int domainDataSetID, int domainElementTypeID )
		{
			HmIDCollection elementAltTypeIDs = DataConnection.DomainElementTypeDataBroker.SupportedAlternativeTypeIDs( domainElementTypeID, true );

			for ( int j = 0; j < elementAltTypeIDs.Count; j++ )
			{
				int elementAltTypeID = elementAltTypeIDs[ j ];
				IAlternativeRecordDataBroker elementAltRecordDataBroker = DataConnection.AlternativeRecordDataBroker( elementAltTypeID, domainElementTypeID );
				IAlternativeManagerDataBroker alternativeManagerDataBroker = DataConnection.AlternativeManagerDataBroker( elementAltTypeID );
				HmIDCollection altIDs = alternativeManagerDataBroker.BaseIDs( domainDataSetID );

				for ( int k = 0; k < altIDs.Count; k++ )
				{
					int altID = altIDs[ k ];
					elementAltRecordDataBroker.CopyRecord( fromDomainElementID, altID, toDomainElementID, altID, true, false );

					CopyChildAlternativeRecords( elementAltRecordDataBroker, alternativeManagerDataBroker, altID, fromDomainElementID, toDomainElementID );
				}
			}
		}

		/// <summary>
		/// Builds the bulk read of one field's values per element in one of three ways. If this
		/// type's own table holds the field, it joins that table. If the field belongs to some
		/// domain element type, it joins the field's own table. Otherwise it reads the field from
		/// the main modeling table. The data set and flags are written into the text, so no
		/// parameters are returned.
		/// </summary>
		protected override string GetValuesCommandTextDelegate( CommandTextContext context, out System.Data.Common.DbParameter[] parameters )
		{
			FieldIDDomainDataSetIDCommandTextContext derivedContext = (FieldIDDomainDataSetIDCommandTextContext)context;

			parameters = null;

			if ( ModelingElementTypeImpl == Syrofen.Domain.ModelingElementType.DomainElement
			     && DomainElementTypeID != 0
			     && DataConnection.DomainElementFieldTypeDataBroker.SupportsFieldType( derivedContext.FieldID, DomainElementTypeID ) )
			{
				// Get all fields in all tables

				return String.Format( CultureInfo.InvariantCulture, "SELECT {1}.DomainElementID, {0} FROM HMIDomainElement, {1} WHERE HMIDomainElement.DomainElementID = {1}.DomainElementID AND IsDeleted = {2} AND DomainDataSetID = {3} AND IsPrototype = {4};", FieldTypeName( derivedContext.FieldID ), TableName, SqliteLibrary.FalseKeyword, derivedContext.DomainDataSetID, SqliteLibrary.GetStringForBoolean( PrototypeValue ) );
			}

			// GetElementTypeID returns zero when no domain element type owns the field, and the
			// method then falls through to the main-table query.
			if ( ModelingElementTypeImpl == Syrofen.Domain.ModelingElementType.DomainElement
			     && DomainElementTypeID != 0 )
			{
				int tableElementTypeID = DataConnection.ModelingElementFieldTypeDataBroker( Syrofen.Domain.ModelingElementType.DomainElement ).GetElementTypeID( derivedContext.FieldID );

				if ( tableElementTypeID != 0 )
				{
					return String.Format( CultureInfo.InvariantCulture, "SELECT {1}.DomainElementID, {0} FROM HMIDomainElement, {1} WHERE HMIDomainElement.DomainElementID = {1}.DomainElementID AND IsDeleted = {2} AND DomainDataSetID = {3} AND IsPrototype = {4};", FieldTypeName( derivedContext.FieldID ), DataConnection.DomainElementFieldTypeDataBroker.GetTableName( derivedContext.FieldID, tableElementTypeID ), SqliteLibrary.FalseKeyword, derivedContext.DomainDataSetID, SqliteLibrary.GetStringForBoolean( PrototypeValue ) );
				}
			}

			string whereClause;
			// With no child types, the type filter becomes an equality test on this type, for
			// example " = 5". Otherwise it becomes an IN list of the child type IDs.
			HmIDCollection ids = DataConnection.DomainElementTypeDataBroker.ChildIDs( DomainElementTypeID, true );

			if ( ids.Count == 0 )
			{
				whereClause = " = " + DomainElementTypeID;
			}
			else
			{
				whereClause = " IN (" + StringLibrary.ToCsv( ids ) + ")";
			}

			// Get only fields in main table.

			return String.Format( CultureInfo.InvariantCulture, "SELECT ElementID, {0} FROM HMIModelingElement, HMIDomainElement WHERE HMIModelingElement.ElementID = HMIDomainElement.DomainElementID AND HMIModelingElement.IsDeleted = {1} AND HMIModelingElement.DomainDataSetID = {2} AND DomainElementTypeID {3} AND IsPrototype = {4};", FieldTypeName( derivedContext.FieldID ), SqliteLibrary.FalseKeyword, derivedContext.DomainDataSetID, whereClause, SqliteLibrary.GetStringForBoolean( PrototypeValue ) );
		}

		protected override string GetValueCommandTextDelegate( CommandTextContext context, out System.Data.Common.DbParameter[] parameters )
		{
			FieldIDCommandTextContext derivedContext = (FieldIDCommandTextContext)context;
			int elementTypeID;

			if ( DataConnection.DomainElementFieldTypeDataBroker.NonAlternativeFieldTypeExists( derivedContext.FieldID, DomainElementTypeID, true, out elementTypeID ) )
			{
				parameters = new System.Data.Common.DbParameter[]
				{
					NewParameter( "@ElementID", System.Data.DbType.Int32 ),
				};

				string tableName = SqliteDomainElementTypeSchemaUpdater.GetDomainElementTableName( DataConnection.DomainElementTypeDataBroker.GetName( elementTypeID ) );

				return String.Format( CultureInfo.InvariantCulture, "SELECT {0} FROM {1} WHERE DomainElementID = @ElementID;", FieldTypeName( derivedContext.FieldID ), tableName );
			}

			return base.GetValueCommandTextDelegate( context, out parameters );
		}

		protected override string SetValueCommandTextDelegate( CommandTextContext context, out System.Data.Common.DbParameter[] parameters )
		{
			FieldIDCommandTextContext derivedContext = (FieldIDCommandTextContext)context;
			int elementTypeID;
			IModelingElementFieldTypeDataBroker modelingElementFieldTypeDataBroker = DataConnection.ModelingElementFieldTypeDataBroker( ModelingElementTypeImpl );

			if ( DataConnection.DomainElementFieldTypeDataBroker.NonAlternativeFieldTypeExists( derivedContext.FieldID, DomainElementTypeID, true, out elementTypeID ) )
			{
				parameters = new System.Data.Common.DbParameter[]
				{
					NewParameter( "@FieldValue", SqliteLibrary.GetDbType( modelingElementFieldTypeDataBroker.GetFieldDataType( derivedContext.FieldID ) ) ),
					NewParameter( "@ElementID", System.Data.DbType.Int32 ),
				};

				string tableName = SqliteDomainElementTypeSchemaUpdater.GetDomainElementTableName( DataConnection.DomainElementTypeDataBroker.GetName( elementTypeID ) );

				return String.Format( CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = @FieldValue WHERE DomainElementID = @ElementID;", tableName, FieldTypeName( derivedContext.FieldID ) );
			}

			return base.SetValueCommandTextDelegate( context, out parameters );
		}

		/// <summary>
		/// Walks up the parent chain until it finds the type that defines the field. For example,
		/// if type 5 lacks the field and its parent 3 has it, the DISTINCT query reads broker 3's
		/// table. If the walk reaches zero, it reads from the main modeling table, filtered on
		/// exactly this type.
		/// </summary>
		protected override string GetUniqueValuesTextDelegate( CommandTextContext context )
		{
			FieldIDDomainDataSetIDCommandTextContext derivedContext = (FieldIDDomainDataSetIDCommandTextContext)context;
			IModelingElementFieldTypeDataBroker modelingElementFieldTypeDataBroker = DataConnection.ModelingElementFieldTypeDataBroker( ModelingElementTypeImpl );

			int elementTypeID = DomainElementTypeID;

			while ( elementTypeID != 0 && !modelingElementFieldTypeDataBroker.Exists( derivedContext.FieldID, ModelingElementTypeImpl, elementTypeID ) )
			{
				elementTypeID = DataConnection.DomainElementTypeDataBroker.GetParentID( elementTypeID );
			}

			if ( elementTypeID != 0 )
			{
				// Casting the other type's broker to this class gives access to its protected
				// TableName. The cast throws if that broker is some other implementation.
				return String.Format( CultureInfo.InvariantCulture, "SELECT DISTINCT {0} FROM {1}, HMIDomainElement WHERE HMIDomainElement.DomainElementID = {1}.DomainElementID AND IsDeleted = {2} AND DomainDataSetID = {3} AND IsPrototype = {4};", FieldTypeName( derivedContext.FieldID ), ( (SqliteDomainElementManagerDataBrokerBase)DataConnection.DomainElementManagerDataBroker( elementTypeID ) ).TableName, SqliteLibrary.FalseKeyword, derivedContext.DomainDataSetID, SqliteLibrary.GetStringForBoolean( PrototypeValue ) );
			}

			return String.Format( CultureInfo.InvariantCulture, "SELECT DISTINCT {0} FROM HMIModelingElement, HMIDomainElement WHERE HMIModelingElement.ElementID = HMIDomainElement.DomainElementID AND HMIModelingElement.IsDeleted = {1} AND HMIModelingElement.DomainDataSetID = {2} AND DomainElementTypeID = {3};", FieldTypeName( derivedContext.FieldID ), SqliteLibrary.FalseKeyword, derivedContext.DomainDataSetID, DomainElementTypeID );
		}

		/// <summary>
		/// Only fields that this type does not define itself are checked. fieldIds and
		/// alternativeIDs are paired by position, so alternativeIDs needs an entry for each field
		/// index. For each such field, it finds elements of the data set that have a row in the
		/// primary alternative table but none in the field's table, and reads each of them through
		/// the alternative record broker.
		/// </summary>
		protected override void CheckForLazyInitializedRowsImpl( int domainDataSetID, HmIDCollection fieldIds, HmIDCollection alternativeIDs )
		{
			string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName( DomainElementTypeID );

			for ( int i = 0; i < fieldIds.Count; i++ )
			{
				int fieldId = fieldIds[ i ];

				if ( !DataConnection.ModelingElementFieldTypeDataBroker( Syrofen.Domain.ModelingElementType.DomainElement ).Exists( fieldId, Syrofen.Domain.ModelingElementType.DomainElement, DomainElementTypeID ) )
				{
					int alternativeTypeId = DataConnection.DomainElementFieldTypeDataBroker.GetAlternativeTypeID( fieldId );
					string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName( alternativeTypeId );

					int lowestAlternativeSupportedParentId = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID( DomainElementTypeID, alternativeTypeId );
					int lowestFieldIdSupportedParentId = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID( DomainElementTypeID, fieldId );

					string lowestAlternativeSupportedParentName = DataConnection.DomainElementTypeDataBroker.GetName( lowestAlternativeSupportedParentId );

					// The primary table name comes from the alternative type name and the name of
					// the base parent type that supports the field.
					string primaryTableName = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName( alternativeTypeName, DataConnection.DomainElementTypeDataBroker.GetName( lowestFieldIdSupportedParentId ) );

					IAlternativeRecordDataBroker alternativeRecordDataBroker = DataConnection.AlternativeRecordDataBroker( alternativeTypeId, DomainElementTypeID );

					string tableName = DataConnection.DomainElementFieldTypeDataBroker.GetTableName( fieldId, DomainElementTypeID );

					// When the field already lives in the primary table, every element that has a
					// primary row has the field too, so the join is skipped.
					if ( tableName != primaryTableName )
					{
						StringBuilder sb = new StringBuilder();

						// The tokens are textual placeholders filled by StringBuilder.Replace, not
						// format items. For example, {2} becomes the data set ID, such as 4, and
						// {3} becomes the paired alternative ID.
						sb.Append( "SELECT {0}.DomainElementID FROM " );
						sb.Append( "({0} LEFT JOIN {1} ON " );
						sb.Append( "{0}.DomainElementID = {1}.DomainElementID AND {0}.AlternativeID = {1}.AlternativeID)," );
						sb.Append( "HMIDomainElement WHERE " );
						sb.Append( "HMIDomainElement.DomainElementID = {0}.DomainElementID AND {1}.DomainElementID IS NULL AND HMIDomainElement.IsDeleted={4} AND " );
						sb.Append( "HMIDomainElement.DomainDataSetID={2} AND {0}.AlternativeID = {3};" );

						sb.Replace( "{0}", primaryTableName );
						sb.Replace( "{1}", tableName );
						sb.Replace( "{2}", domainDataSetID.ToString( CultureInfo.InvariantCulture ) );
						sb.Replace( "{3}", alternativeIDs[ i ].ToString( CultureInfo.InvariantCulture ) );
						sb.Replace( "{4}", SqliteLibrary.FalseKeyword );

						using ( SQLiteCommand cm = NewCommand( sb.ToString() ) )
						{
							using ( System.Data.Common.DbDataReader reader = cm.ExecuteReader() )
							{
								while ( reader.Read() )
								{
									// The value is read only for the call's effect on the record
									// broker, and the result is thrown away.
									alternativeRecordDataBroker.GetValue( reader.GetInt32( 0 ), alternativeIDs[ i ], fieldId );
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Lazily initialized rows are checked first so that the UPDATE reaches every element.
		/// Without a filter, the WHERE clause tests the data set, the deleted flag and the type
		/// list directly on the main table, or through a subquery when the field lives in another
		/// table. With a filter, the element IDs come from the filter SQL generator. The finished
		/// text is returned for the caller to run.
		/// </summary>
		protected override string SetValuesCommandTextDelegate( int domainDataSetID, int fieldTypeID, SetValuesOperation operation, object value, FilterContextCollection filterContextCollection )
		{
			CheckForLazyInitializedRows( domainDataSetID, null, filterContextCollection, fieldTypeID, null );

			StringBuilder sb = new StringBuilder();

			string tableName = DataConnection.DomainElementFieldTypeDataBroker.GetTableName( fieldTypeID, DomainElementTypeID );

			// The table name is quoted with backticks. The SET clause is built from the field's
			// name, data type, operation and value.
			sb.Append( String.Format( CultureInfo.InvariantCulture, "UPDATE `{0}` SET {1} ", tableName, SqliteLibrary.GetUpdateSetClause( DataConnection.DomainElementFieldTypeDataBroker.GetName( fieldTypeID ), operation, DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType( fieldTypeID ), value ) ) );

			HmIDCollection ids = DataConnection.DomainElementTypeDataBroker.ChildIDs( DomainElementTypeID, true );

			// The type itself is added so that its own elements are updated along with its child
			// types.
			ids.Add( DomainElementTypeID );

			if ( filterContextCollection == null || filterContextCollection.IsEmpty )
			{
				if ( tableName == MainModelingElementTypeTableName )
				{
					sb.Append( "WHERE DomainDataSetID = " );
					sb.Append( domainDataSetID );
					sb.Append( " AND IsDeleted = " );
					sb.Append( SqliteLibrary.FalseKeyword );
					sb.Append( " AND DomainElementTypeID IN (" );
					sb.Append( StringLibrary.ToCsv( ids ) );
					sb.Append( ");" );
				}
				else
				{
					sb.Append( "WHERE DomainElementID IN (SELECT DomainElementID FROM " );
					sb.Append( MainModelingElementTypeTableName );
					sb.Append( " WHERE DomainDataSetID = " );
					sb.Append( domainDataSetID );
					sb.Append( " AND IsDeleted = " );
					sb.Append( SqliteLibrary.FalseKeyword );
					sb.Append( " AND DomainElementTypeID IN (" );
					sb.Append( StringLibrary.ToCsv( ids ) );
					sb.Append( "));" );
				}
			}
			else
			{
				SqliteFilterContextDomainElementSQLGenerator sqlContext = new SqliteFilterContextDomainElementSQLGenerator( MainModelingElementTypeTableName, DataConnection.DomainElementTypeDataBroker.GetName( DomainElementTypeID ), CollectionAttributeForeignKeyFieldName, ids, new SqliteLibrary.GetAlternativeParentIDsDelegate( ( (SqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker( 1 ) ).GetAlternativeParentIDs ) );

				sb.Append( "WHERE DomainElementID IN (" );
				sb.Append( sqlContext.SelectFilteredElementIDsQueryText( new SortContextCollection(), filterContextCollection ) );
				sb.Append( ");" );
			}

			return sb.ToString();
		}
		#endregion

		#region Protected Properties

		protected override ModelingElementType ModelingElementTypeImpl
		{
			get
			{
				return Syrofen.Domain.ModelingElementType.DomainElement;
			}
		}

		protected override string MainModelingElementTypeTableName
		{
			get
			{
				return @"HMIDomainElement";
			}
		}

		protected override string CollectionAttributeForeignKeyFieldName
		{
			get
			{
				return "DomainElementID";
			}
		}

		protected override int ElementTypeID
		{
			get
			{
				return DomainElementTypeID;
			}
		}

		protected override string ElementTypeName
		{
			get
			{
				// Each read asks the type broker for the name again; nothing is cached here,
				// unlike TableName.
				return DataConnection.DomainElementTypeDataBroker.GetName( ElementTypeID );
			}
		}

		/// <summary>
		/// The type's name is read once and reused as the data-table name in the insert commands
		/// and the joined queries.
		/// </summary>
		protected virtual string TableName
		{
			get
			{
				if ( tableName == null )
				{
					tableName = DataConnection.DomainElementTypeDataBroker.GetName( DomainElementTypeID );
				}
				return tableName;
			}
		}

		public virtual int DomainElementTypeID
		{
			get
			{
				return domainElementTypeID;
			}
		}

		/// <summary>
		/// Queried from the type broker on first use. Zero means a root type, which is why -1 is
		/// the sentinel for "not loaded yet".
		/// </summary>
		protected int DomainElementTypeParentID
		{
			get
			{
				if ( domainElementTypeParentID == -1 )
				{
					domainElementTypeParentID = DataConnection.DomainElementTypeDataBroker.GetParentID( DomainElementTypeID );
				}

				return domainElementTypeParentID;
			}
		}

		/// <summary>
		/// The broker for the parent type. Add and Copy use it only when the parent ID is not zero.
		/// </summary>
		protected virtual IModelingElementManagerDataBroker ParentManagerDataBroker
		{
			get
			{
				return DataConnection.DomainElementManagerDataBroker( DomainElementTypeParentID );
			}
		}

		#endregion

		#region Private Members

        // Used to cache DomainElementTypeParentID after the first call of this getter.
        private int domainElementTypeParentID = 
            // Start at -1 because 0 is a valid value, but it needs to once be set by the getter.
            -1;

		/// <summary>
		/// Stays null until TableName is first read.
		/// </summary>
		private string tableName;

		private readonly int domainElementTypeID;

		/// <summary>
		/// Each subclass decides the IsPrototype value that this broker writes on insert and copy
		/// and filters on in its queries.
		/// </summary>
		protected abstract bool PrototypeValue
		{
			get;
		}

		/// <summary>
		/// Logs with the type actually stored for the element, which may be a child type, rather
		/// than this broker's type.
		/// </summary>
		protected override void LogSetValue( int elementID, int fieldTypeID, object newValue )
		{
			int domainElementTypeID = GetDomainElementTypeID( elementID );

			DomainElementChangeLogger.WriteDomainElementEditNoAlternative( elementID, domainElementTypeID, FieldTypeName( fieldTypeID ), newValue );
		}

		/// <summary>
		/// Goes depth-first through every descendant of the alternative, inserting a child record
		/// for the element at each one. The recursion stops at alternatives with no children, so
		/// the child relation must form a tree.
		/// </summary>
		private void InsertChildAlternativeRecords( IAlternativeRecordDataBroker altRecDataBroker, IAlternativeManagerDataBroker alternativeManagerDataBroker, int alternativeID, int elementID )
		{
			HmIDCollection childIDs = alternativeManagerDataBroker.ChildIDs( alternativeID );

			// Careful! this is causing recursion, it gets all child of all the children.
			foreach ( int childID in childIDs )
			{
				altRecDataBroker.InsertChildRecord( elementID, childID );

				// Get the records for the all the children of this child.
				InsertChildAlternativeRecords( altRecDataBroker, alternativeManagerDataBroker, childID, elementID );
			}
		}

		/// <summary>
		/// The target first gets child records for the whole alternative subtree. Then the local
		/// records of the source are copied over them.
		/// </summary>
		private void CopyChildAlternativeRecords( IAlternativeRecordDataBroker altRecDataBroker, IAlternativeManagerDataBroker alternativeManagerDataBroker, int alternativeID, int fromElementID, int toElementID )
		{
			// Copy and Insert are the same thing here because there is no way to know where the base scenario is in this element.
			InsertChildAlternativeRecords( altRecDataBroker, alternativeManagerDataBroker, alternativeID, toElementID );

			CopyChildAlternativeRecordsBasic( altRecDataBroker, alternativeManagerDataBroker, alternativeID, fromElementID, toElementID );
		}

		/// <summary>
		/// Only the child alternatives whose record is local on the source are made local on the
		/// target and copied. The rest keep the records inserted just before, and every descendant
		/// is visited whether or not its parent was local.
		/// </summary>
		private void CopyChildAlternativeRecordsBasic( IAlternativeRecordDataBroker altRecDataBroker, IAlternativeManagerDataBroker alternativeManagerDataBroker, int alternativeID, int fromElementID, int toElementID )
		{
			HmIDCollection childIDs = alternativeManagerDataBroker.ChildIDs( alternativeID );

			foreach ( int childID in childIDs )
			{
				if ( altRecDataBroker.IsRecordLocal( fromElementID, childID ) )
				{
					altRecDataBroker.MakeRecordLocal( toElementID, childID );
					altRecDataBroker.CopyRecord( fromElementID, childID, toElementID, childID );
				}

				// Recursion call to get the records for the all the children of this child.
				CopyChildAlternativeRecordsBasic( altRecDataBroker, alternativeManagerDataBroker, childID, fromElementID, toElementID );
			}
		}

		/// <summary>
		/// A source ID of zero inserts a row with only the key. Any other source copies that
		/// element's row. Each variant is cached under its own key per type, because the command
		/// text embeds the table name.
		/// </summary>
		private void InsertNonAlternativeRecord( int fromDomainElementID, int toDomainElementID )
		{
			SQLiteCommand cm;

			if ( fromDomainElementID == 0 )
			{
				CachedCommand( "SqliteDomainElementManagerDataBrokerBase.InsertNonAlternativeRecord" + DomainElementTypeID, new CommandTextDelegate( InsertNonAlternativeRecordCommandTextDelegate ), null, out cm );
			}
			else
			{
				CachedCommand( "SqliteDomainElementManagerDataBrokerBase.InsertNonAlternativeRecordPrototype" + DomainElementTypeID, new CommandTextDelegate( InsertNonAlternativeRecordPrototypeCommandTextDelegate ), null, out cm );

				cm.Parameters[ "@FromDomainElementID" ].Value = fromDomainElementID;
			}

			cm.Parameters[ "@ToDomainElementID" ].Value = toDomainElementID;

			// Exactly one row must be inserted; otherwise this throws, for example when the source
			// prototype has no row in the table.
			if ( 1 != cm.ExecuteNonQuery() )
			{
				throw new ArgumentException();
			}
		}

		/// <summary>
		/// Inserts only the key column, so the other columns start with their defaults.
		/// </summary>
		private string InsertNonAlternativeRecordCommandTextDelegate( CommandTextContext context, out System.Data.Common.DbParameter[] parameters )
		{
			parameters = new System.Data.Common.DbParameter[]
			{
				NewParameter( "@ToDomainElementID", System.Data.DbType.Int32 ),
			};

			return String.Format( CultureInfo.InvariantCulture, "INSERT INTO {0} (DomainElementID) VALUES (@ToDomainElementID);", TableName );
		}

		/// <summary>
		/// The IN list is built from the child type IDs with a trailing comma and then trimmed. For
		/// example, children 6 and 7 give "6,7," and then "6,7". With no children, an equality test
		/// on this type is used.
		/// </summary>
		private string ElementIDsCommandTextDelegate( CommandTextContext context, out System.Data.Common.DbParameter[] parameters )
		{
			HmIDCollection childIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs( DomainElementTypeID, true );

			parameters = new System.Data.Common.DbParameter[]
			{
				NewParameter( "@DomainDataSetID", System.Data.DbType.Int32 ),
				NewParameter( "@IsDeleted", System.Data.DbType.Boolean ),
				NewParameter( "@IsPrototype", System.Data.DbType.Boolean )
			};

			if ( childIDs.Count == 0 )
			{
				return String.Format( CultureInfo.InvariantCulture, "SELECT DomainElementID FROM HMIDomainElement WHERE DomainDataSetID = @DomainDataSetID AND IsDeleted = @IsDeleted AND IsPrototype = @IsPrototype AND DomainElementTypeID = {0};", DomainElementTypeID );
			}

			StringBuilder sb = new StringBuilder();

			for ( int i = 0; i < childIDs.Count; i++ )
			{
				sb.Append( childIDs[ i ].ToString( CultureInfo.InvariantCulture ) );
				sb.Append( "," );
			}

			sb.Remove( sb.Length - 1, 1 );

			return String.Format( CultureInfo.InvariantCulture, "SELECT DomainElementID FROM HMIDomainElement WHERE DomainDataSetID = @DomainDataSetID AND IsDeleted = @IsDeleted AND IsPrototype = @IsPrototype AND DomainElementTypeID IN ({0});", sb.ToString() );
		}

		/// <summary>
		/// Lists the table's columns other than the key. The filter delegate records whether at
		/// least one such column exists. fieldNames is computed before the flag is read, so the
		/// filter has run over the columns by then even if the sequence is evaluated lazily.
		/// </summary>
		private string InsertNonAlternativeRecordPrototypeCommandTextDelegate( CommandTextContext context, out System.Data.Common.DbParameter[] parameters )
		{
			bool hasAtLeastOneField = false;

			IEnumerable<string> columnNames = SqliteLibrary.GetTableFieldNamesFiltered( SqliteConnection, TableName, true, delegate( string fieldName, string typeName )
			{
				bool isNotPrimaryKey = fieldName.ToUpper() != "DOMAINELEMENTID";

				if ( isNotPrimaryKey )
				{
					hasAtLeastOneField = true;
				}

				return isNotPrimaryKey;
			} );

			parameters = new System.Data.Common.DbParameter[]
			{
				NewParameter( "@ToDomainElementID", System.Data.DbType.Int32 ),
				NewParameter( "@FromDomainElementID", System.Data.DbType.Int32 )
			};

			string fieldNames = SqliteLibrary.ToCsv( columnNames );

			return String.Format( CultureInfo.InvariantCulture, "INSERT INTO {0} (DomainElementID{1}) SELECT @ToDomainElementID{1} FROM {0} WHERE DomainElementID = @FromDomainElementID", TableName, hasAtLeastOneField ? "," + fieldNames : String.Empty );
		}

		#endregion
	}
}
