/*
 * Manages a DAO file database for domain data: it opens and closes the file, creates the DAO data
 * brokers, computes link lengths, runs compaction maintenance and brings the core schema up to
 * date. Every method works through the lazily created Database object, which CloseConnectionBasic
 * discards so that the next access builds a fresh one. OpenImpl checks the file and its format,
 * may update the core schema, compacts when the last session did not close cleanly, and then opens
 * the connection and marks the session unclosed. Compact requires a closed connection. It opens
 * exclusively to run UpdateCaches, closes, rewrites the file through BasicCompact, and reopens
 * briefly to reset the open counter. Schema updates build a temporary database from the embedded
 * DDL script and copy into the live file only the tables, fields, keys, indexes, relations and
 * properties it lacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Text;
using System.IO;
using System.Globalization;
using System.Reflection;

using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.DataObjects.Dao
{
	#region class DaoDataConnectionBase

	/// <summary>
	/// DAO implementation of the file data connection, with abstract subclasses supplying the
	/// concrete connection; every broker factory below passes this instance to the broker it
	/// creates.
	/// </summary>
	public abstract class DaoDataConnectionBase : FileDataConnectionBase, IDaoDataConnection
	{
		#region Fields

		/// <summary>
		/// DAO workspace credentials and the database password. OpenConnection and the ADO
		/// reconnection in VerifyAutoNumberColumns read them, and their setters refuse changes
		/// while the database is open.
		/// </summary>
		private string workspaceUserName;
		private string workspacePassword;
		private string databasePassword;
		/// <summary>
		/// Backing field for the Database property; it stays null until first access and is set
		/// back to null by CloseConnectionBasic.
		/// </summary>
		private DaoDatabase database;
		/// <summary>
		/// Defaults to true and, like the credentials, can only be changed while the connection is
		/// closed.
		/// </summary>
		private bool enableSchemaUpdate = true;
		/// <summary>
		/// IsDataSourceBasic checks for this table, together with the schema info table, to
		/// recognise a version 0 file.
		/// </summary>
		private readonly string DomainDataSetTypeSchemaTableName = "HMIDomainDataSetType";

		#endregion Fields

		#region Constructor

		public DaoDataConnectionBase()
		{
		}

		#endregion Constructor

		# region Misc

		/// <summary>
		/// Returns a dictionary from domain element ID to link length in unitForResults, covering
		/// the given link types and all their descendant types. An element whose user-defined flag
		/// is true gets its stored user-defined length. Every other element gets its scaled
		/// geometry length, rounded to the nearest multiple of roundToNearest. The caller's
		/// collection is extended in place with the child type IDs.
		/// </summary>
		public virtual IDictionary GetLinkLenghts(
			HmIDCollection linkElementTypeIDs,
			int geometryAltID, int physicalAltID,
			double roundToNearest, UnitConversionManager.UnitIndex unitForResults)
		{
			// An empty list is rejected because the method needs at least one type to resolve the
			// base parents and reads linkElementTypeIDs[0] later.
			if (linkElementTypeIDs.Count == 0) throw new ArgumentException();

			// Target unit for all results; each length is converted from its own storage unit into
			// this one.
			Unit unitInMdb = UnitConversionManager.Current.UnitAt( unitForResults );

			// Looks up the field type IDs of the user-defined length and the geometry field by
			// name, then fetches their storage units so that stored values can be converted.
			int fieldTypeLength = DomainElementFieldTypeDataBroker.GetId(
				"Physical_UserDefinedLength", 4 );
			UnitConversionManager.UnitIndex lengthStorageUnit =
				DomainElementFieldTypeDataBroker.GetStorageUnit( fieldTypeLength );
			Unit lengthUnitInStorage = UnitConversionManager.Current.UnitAt( lengthStorageUnit );

			int fieldTypeScaledLength = DomainElementFieldTypeDataBroker.GetId(
				"HMIGeometry", 1 );
			UnitConversionManager.UnitIndex scaledLengthStorageUnit =
				DomainElementFieldTypeDataBroker.GetStorageUnit( fieldTypeScaledLength );
			Unit scaledLengthUnitInStorage = UnitConversionManager.Current.UnitAt( scaledLengthStorageUnit );

			// These two IDs record the shared base parent across all types.
			// elementLinkBaseParentID holds the base parent supporting alternative type 1 and
			// later names the geometry tables. hydraulicLinkBaseParentID holds the base parent
			// supporting the length field type and later names the Physical tables. A type that
			// resolves to a different base parent throws ApplicationException.
			int? elementLinkBaseParentID = null;
			int? hydraulicLinkBaseParentID = null;

			StringBuilder elementTypesIDsCsv = new StringBuilder();
			Dictionary<int, bool> visitedLinkTypeIDs = new Dictionary<int, bool>();
			// Count is re-read on every pass and AddRange appends child type IDs, so the loop
			// walks the whole type tree breadth first. For example, [5] with children 7 and 8
			// becomes [5, 7, 8], and the children of 7 and 8 are appended as they are reached. The
			// visited dictionary stops an ID from being processed twice.
			for ( int index = 0; index < linkElementTypeIDs.Count; index++ )
			{
				int elementTypeID = linkElementTypeIDs[index];
				if ( !visitedLinkTypeIDs.ContainsKey(elementTypeID) )
				{
					int baseParentIDForHydraulicLayer = DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(
						elementTypeID, 1 );

					if ( elementLinkBaseParentID == null )
					{
						elementLinkBaseParentID = baseParentIDForHydraulicLayer;
					}
					else if ( elementLinkBaseParentID != baseParentIDForHydraulicLayer )
					{
						throw new ApplicationException();
					}

					int baseParentIDForPhysicalLayer = DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID(
						elementTypeID, fieldTypeLength );

					// Unlike the first check, this one also treats 0 as unset, so a first lookup
					// that returns 0 is replaced by the next type's result instead of causing a
					// mismatch.
					if ( hydraulicLinkBaseParentID == null || hydraulicLinkBaseParentID == 0 )
					{
						hydraulicLinkBaseParentID = baseParentIDForPhysicalLayer;
					}
					else if ( hydraulicLinkBaseParentID != baseParentIDForPhysicalLayer )
					{
						throw new ApplicationException();
					}

					// Each new type ID is added to the IN list used by the query. The trailing
					// comma is removed after the loop.
					elementTypesIDsCsv.Append( elementTypeID.ToString() );
					elementTypesIDsCsv.Append( "," );

					visitedLinkTypeIDs.Add( elementTypeID, true );

					linkElementTypeIDs.AddRange( DomainElementTypeDataBroker.ChildIDs(
						elementTypeID, false ) );
				}
			}

			// Both nullable IDs are set on the first iteration, because the list is not empty and
			// its first ID is unvisited, so Value cannot fail here.
			string hydraulicLinkBaseParentTableName = DomainElementTypeDataBroker.GetName( elementLinkBaseParentID.Value );
			string physicalLinkBaseParentTableName = DomainElementTypeDataBroker.GetName( hydraulicLinkBaseParentID.Value );

			// For each base parent, a record table links RecordID to DomainElementID and
			// AlternativeID, and a data table holds the field values keyed by RecordID, as the
			// joins below show.
			string hydraulicLinkTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(
				hydraulicLinkBaseParentTableName, "HmiDataSetGeometry" );
			string dataHydraulicLinkTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(
				hydraulicLinkBaseParentTableName, "HmiDataSetGeometry" );
			string physicalLinkTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(
				physicalLinkBaseParentTableName, "Physical" );
			string dataPhysicalLinkTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(
				physicalLinkBaseParentTableName, "Physical" );

			// Drops the final separator, so "5,7,8," becomes "5,7,8".
			elementTypesIDsCsv.Remove( elementTypesIDsCsv.Length - 1, 1 );

			// Joins each element to its geometry record and data rows and to its physical record
			// and data rows. It keeps only non-deleted, non-prototype elements of the listed types
			// in the requested alternatives and data set. Alternative and data set IDs are passed
			// as parameters; the type IDs are written into the SQL.
			string queryText = string.Format(CultureInfo.InvariantCulture,
				"PARAMETERS [@GeometryAltID] Long, [@PhysicalAltID] Long, [@DomainDataSetID] Long; " +
				"SELECT HMIDomainElement.DomainElementID, " +
				"{1}.HMIGeometryScaledLength, " +
				"{3}.Physical_IsUserDefinedLength, " +
				"{3}.Physical_UserDefinedLength " +
				"FROM (HMIDomainElement INNER JOIN ({1} INNER JOIN {0} ON {1}.RecordID = {0}.RecordID) " +
				"ON HMIDomainElement.DomainElementID = {0}.DomainElementID) " +
				"INNER JOIN ({3} INNER JOIN {2} ON {3}.RecordID = {2}.RecordID) " +
				"ON HMIDomainElement.DomainElementID = {2}.DomainElementID " +
				"WHERE ((HMIDomainElement.DomainElementTypeID IN ({4})) AND " +
				"(({0}.AlternativeID)=[@GeometryAltID]) AND " +
				"(({2}.AlternativeID)=[@PhysicalAltID]) AND " +
				"((HMIDomainElement.IsDeleted)=False) AND " +
				"((HMIDomainElement.IsPrototype)=False) AND " +
				"((HMIDomainElement.DomainDataSetID)=[@DomainDataSetID]));",
				hydraulicLinkTableName, // 0
				dataHydraulicLinkTableName, // 1
				physicalLinkTableName, // 2
				dataPhysicalLinkTableName, // 3
				elementTypesIDsCsv.ToString() ); // 4

			// The data set is taken from the geometry alternative, and both alternatives are
			// expected to belong to it.
			int domainDataSetID = DomainDataSetDataBroker.GetDomainDataSetID( geometryAltID );
			const string USER_DEFINED = "Physical_IsUserDefinedLength";

			using (DaoQueryDef queryDef = Database.CreateQueryDef(queryText))
			{
				queryDef.SetParameterValue( "@GeometryAltID", geometryAltID );
				queryDef.SetParameterValue( "@PhysicalAltID", physicalAltID );
				queryDef.SetParameterValue( "@DomainDataSetID", domainDataSetID );

				// A roundToNearest of zero turns rounding off, which also avoids dividing by zero
				// below.
				bool dontRound = roundToNearest == 0;

				using (DaoRecordset recordset = queryDef.OpenRecordset(RecordsetType.OpenForwardOnly))
				{
					// The result dictionary is presized with the number of elements of the first
					// type in the data set.
					IHmIDToDoubleDictionary lengths = (IHmIDToDoubleDictionary)TypeLibrary.NewTypedDictionaryFor(
						FieldDataType.Real,
						DomainElementManagerDataBroker(linkElementTypeIDs[0]).Count(domainDataSetID) );

					while (!recordset.EOF)
					{
						// Columns follow the SELECT order: 0 element ID, 1 scaled length, 2
						// user-defined flag, 3 user-defined length.
						int linkElementID = recordset.GetInt32FieldValue(0 );

						double length;
						object userDefined = recordset.GetFieldValue( USER_DEFINED );
						// A NULL or non-boolean flag counts as false, so such an element falls
						// back to the scaled geometry length.
						if (userDefined is bool && (bool)userDefined)
						{
							length = recordset.GetDoubleFieldValue( 3 );
							// Conversion is skipped when the storage unit already equals the
							// requested unit.
							if (lengthStorageUnit != unitForResults)
							{
								length = unitInMdb.ConvertFrom( length, lengthUnitInStorage );
							}
						}
						else
						{
							length = recordset.GetDoubleFieldValue( 1 );
							if (scaledLengthStorageUnit != unitForResults)
							{
								length = unitInMdb.ConvertFrom( length, scaledLengthUnitInStorage );
							}

							// Only geometry lengths are rounded; user-defined lengths are returned
							// as stored after conversion. Math.Round rounds halves to even. With
							// roundToNearest 5: 12.4 gives 5 × Round(2.48) = 10, and 12.5 gives 5
							// × Round(2.5) = 10. A result of 0 is replaced by roundToNearest, so 2
							// becomes 5 rather than 0.
							if (!dontRound)
							{
								double dTemp = roundToNearest * Math.Round( length / roundToNearest, 0 );
								length = ( dTemp == 0 ) ? roundToNearest : dTemp;
							}
						}

						lengths.Add( linkElementID, length );

						recordset.MoveNext();
					}

					return lengths;
				}
			}
		}

		#endregion Misc

		#region IDataConnection

		/// <summary>
		/// Reading Database creates an unopened DaoDatabase if none exists, so this never sees a
		/// null object.
		/// </summary>
		public override bool IsOpen()
		{
            return Database.IsOpen;
        }

        public override void Flush()
		{
			Database.Flush();
		}

		/// <summary>
		/// Compaction needs the file closed, because BasicCompact replaces the file on disk.
		/// </summary>
		public override void Compact(CompactOperationContext context)
		{
			if (Database.IsOpen)
			{
				throw new ApplicationException(TextManager.Current[
					"ex_CannotCompactDatabaseBecauseItIsOpen" ]);
			}

			// Opens exclusively, caches the core schema version, then runs the maintenance steps.
			// A failure there is only traced, so that the physical compaction still runs.
			OpenConnection( true );
			SetCoreSchemaVersion( GetCoreSchemaVersionImpl() );
			try
			{
				UpdateCaches( context );
			}
			catch (Exception exc)
			{
				TraceLibrary.WriteLine( HmTraceLevel.Release,
					"Exception while updating caches, before core db-compact: " + exc.Message );
			}
			// The connection must be closed before BasicCompact deletes, moves and replaces the
			// file.
			CloseConnection( false );

			// The compaction step is reported to the progress indicator as its own task of one
			// step.
			ProgressIndicator.AddTask( TextManager.Current[
				"domainCompactingEyeCandy" ] );
			ProgressIndicator.IncrementTask();
			ProgressIndicator.BeginTask( 1 ); // 1 step

			BasicCompact();

			ProgressIndicator.IncrementStep();
			ProgressIndicator.EndTask();

			// Reopens the compacted file only to reset the opens-since-compact counter, and leaves
			// the connection closed again.
			OpenConnection( true );
			ClearNumberOfOpensSinceLastCompact();
			CloseConnection( false );
		}

		/// <summary>
		/// Runs the maintenance steps chosen by the context. Steps that share a task flag run in a
		/// fixed order, and CheckAndFixCoreSchema always runs last, whatever the flags.
		/// </summary>
		public override void UpdateCaches(CompactOperationContext context)
		{
			if ( context.Contains( CompactOperationTask.CompileRelationalSchema ) ||
				context.Contains( CompactOperationTask.PurgeDeletedGISIDs ) )
			{
				// IDs of elements left behind by type-drops are dropped first.
				CheckIDsLeftBehindByTypeDrop();

				// Copies IsDeleted and DomainDataSetID from HMIModelingElement into each specific
				// element table. Later queries that filter on the specific tables then agree with
				// the master table, including rows just flagged by the type-drop check.
				UpdateDenormalizedIsDeletedFlags();

                CheckAndFixSelectionSets();

				CascadeDeleteOneToOneReferenceElements();

				// Order is very important!!!! Delete deleted rows last!!!
				UnReferenceDeletedElements( context.Contains( CompactOperationTask.PurgeDeletedGISIDs ) ||
					context.Contains( CompactOperationTask.PurgeDataRowsFromGISIDsMarkedAsDeleted ) );
				// This has to be called after method UnReferenceDeletedElements, for it to work properly.
                PurgeDeletedRows(context.Contains(CompactOperationTask.PurgeDeletedGISIDs));
				// Only the data rows of deleted elements with GIS IDs depend on the flag; rows
				// whose record row is missing are always purged.
				PurgeOrphanDataRows( context.Contains( CompactOperationTask.PurgeDataRowsFromGISIDsMarkedAsDeleted ) );

                // This step closes and reopens the DAO connection internally, restoring the same
                // exclusive mode it found.
                VerifyAutoNumberColumns();
			}

			if (context.Contains( CompactOperationTask.VerifySelectionSetsThoroughly ) )
			{
				VerifySelectionSetsThoroughly();
			}

			if ( context.Contains( CompactOperationTask.RefreshCachedManagerCounts ) )
			{
				UpdateCachedManagerCounts();
			}

			if ( context.Contains( CompactOperationTask.RefreshCachedSmartLabels ) )
			{
				UpdateCachedSmartLabels();
			}

			// As the last step, ensure that indices etc. are all in place...

			CheckAndFixCoreSchema();
		}

		#region ExtendedProperties (IDataConnection) /////////////////////////////////////////////////////

		/// <summary>
		/// Extended properties map one to one onto properties of the DAO database object.
		/// </summary>
		public override object GetExtendedPropertyValue(string name)
		{
            return Database.GetPropertyValue(name);
        }

        public override void SetExtendedPropertyValue(string name, object value)
		{
            Database.SetPropertyValue(name, value);
        }

		#endregion ExtendedProperties (IDataConnection) /////////////////////////////////////////////////////

		#endregion IDataConnection

		#region IFileDataConnection

		/// <summary>
		/// After the base handling, purges data rows whose record row is missing before the schema
		/// changes. Deleted elements with GIS IDs are not included here.
		/// </summary>
		public override void BeforeSchemaUpdate(
			SchemaVersion currentSchema, SchemaVersion expectedSchema)
		{
			base.BeforeSchemaUpdate(currentSchema, expectedSchema);

			// compact (necessary) by purging rows left behind through the drop of one or more
			// domain element-types.
			PurgeOrphanDataRows( false );
		}

		#endregion IFileDataConnection

		#region ITransactionalDataConnection

		/// <summary>
		/// The three transaction calls forward to the DAO database; pairing Begin with Commit or
		/// Rollback is left to the caller.
		/// </summary>
		public void BeginTransaction()
		{
            Database.BeginTrans();
        }

        public void CommitTransaction()
		{
            Database.CommitTrans();
        }

        public void RollbackTransaction()
		{
            Database.RollbackTrans();
        }

		#endregion ITransactionalDataConnection

		#region IDaoDataConnection

		/// <summary>
		/// Created lazily and shared by every method and broker of this connection.
		/// CloseConnectionBasic nulls it, so a later access gets a new, unopened instance.
		/// </summary>
		public virtual DaoDatabase Database
		{
			get
			{
				if ( database == null )
				{
					database = new DaoDatabase();
				}

				return database;
			}
		}

		/// <summary>
		/// Returns a new query definition on the current database; the caller owns it and must
		/// dispose it.
		/// </summary>
		public DaoQueryDef NewQuery(string queryText)
		{
			return Database.CreateQueryDef( queryText );
		}

		#endregion IDaoDataConnection

		#region Public properties and methods

		#region Basic properties

		/// <summary>
		/// The credential and schema-update setters all throw ApplicationException while the
		/// database is open, because OpenConnection only reads them when it opens the file.
		/// </summary>
		public string DatabasePassword
		{
			get
			{
				return databasePassword;
			}
			set
			{
				if ( IsOpen() )
				{
					throw new ApplicationException();
				}

				databasePassword = value;
			}
		}

		public string DaoWorkspaceUserName
		{
			get
			{
				return workspaceUserName;
			}
			set
			{
				if ( IsOpen() )
				{
					throw new ApplicationException();
				}

				workspaceUserName = value;
			}
		}

		public string DaoWorkspacePassword
		{
			get
			{
				return workspacePassword;
			}
			set
			{
				if ( IsOpen() )
				{
					throw new ApplicationException();
				}

				workspacePassword = value;
			}
		}

		public bool EnableSchemaUpdate
		{
			get
			{
				return enableSchemaUpdate;
			}
			set
			{
				if ( IsOpen() )
				{
					throw new ApplicationException();
				}

				enableSchemaUpdate = value;
			}
		}

		#endregion Basic properties

		/// <summary>
		/// Only domain element types are handled; any other modeling element type throws
		/// NotImplementedException.
		/// </summary>
		public void RemoveUnnecessaryTables(
			ModelingElementType modelingElementType,
			string elementTypeName )
		{
			if ( modelingElementType != ModelingElementType.DomainElement )
			{
				throw new NotImplementedException();
			}

			RemoveUnnecessaryDomainElementTables( elementTypeName );
		}

		#endregion Public properties and methods


		#region Overrides of DataConnectionBase

		/// <summary>
		/// Name of the embedded DDL script resource that CreateCoreSchemaTables parses to build the
		/// core tables.
		/// </summary>
		protected override string DdlScriptResourcePath
		{
			get { return "Syrofen.Domain.DataObjects.Dao.CoreDataModel.DDL"; }
		}

		#endregion Overrides of DataConnectionBase

		#region Overrides of DataConnectionBase

		/// <summary>
		/// dataType is not needed here because the DAO property already carries its own type.
		/// </summary>
		protected override object GetStandardExtendedProperty(string name, FieldDataType dataType)
		{
			return Database.GetPropertyValue( name );
		}

		protected override void SetStandardExtendedProperty(
			string name, FieldDataType dataType, object value)
		{
			Database.SetPropertyValue( name, value );
		}

		#endregion Overrides of DataConnectionBase

		/// <summary>
		/// Runs after a core schema update with the version the file had before. Files older than
		/// 1.0.6 get GUIDs for their data sets, so 1.0.5 triggers the fill and 1.0.6 does not.
		/// </summary>
		protected virtual void AfterUpdateCoreSchema(
			SchemaVersion oldCoreSchemaVersion)
		{
			if (oldCoreSchemaVersion.ToVersion() < new Version( 1, 0, 6 ))
			{
				UpdateHMIDomainDataSetGuids();
			}
		}

		/// <summary>
		/// Returns the runtime type of the instance; subclasses may override it to point schema
		/// resources at another type.
		/// </summary>
		protected virtual Type GetTypeForSchemaResource()
		{
			return GetType();
		}

		#region New*** DataBroker methods

		# region DomainDataSetTypeDataBroker

		/// <summary>
		/// Each New...DataBroker factory builds a fresh DAO broker bound to this connection; none
		/// of them caches its result.
		/// </summary>
		protected override IDomainDataSetTypeDataBroker NewDomainDataSetTypeDataBroker()
		{
			return new DaoDomainDataSetTypeDataBroker( this );
		}

		#endregion DomainDataSetTypeDataBroker

		#region Alternative___DataBroker

		protected override IAlternativeTypeDataBroker NewAlternativeTypeDataBroker()
		{
			return new DaoAlternativeTypeDataBroker( this );
		}

		protected override IDomainElementTypeDataBroker NewDomainElementTypeDataBroker()
		{
			return new DaoDomainElementTypeDataBroker( this );
		}

		protected override ISupportElementTypeDataBroker NewSupportElementTypeDataBroker()
		{
			return new DaoSupportElementTypeDataBroker( this );
		}

		#endregion Alternative___DataBroker

		#region Field___TypeDataBroker

		protected override IDomainDataSetFieldTypeDataBroker NewDomainDataSetFieldTypeDataBroker()
		{
			return new DaoGenericDomainDataSetFieldTypeDataBroker( this );
		}

		protected override IDomainElementFieldTypeDataBroker NewDomainElementFieldTypeDataBroker()
		{
			return new DaoDomainElementFieldTypeDataBroker( this );
		}

		protected override ISupportElementFieldTypeDataBroker NewSupportElementFieldTypeDataBroker()
		{
			return new DaoGenericSupportElementFieldTypeDataBroker( this );
		}

		protected override ISystemRecordFieldTypeDataBroker NewSystemRecordFieldTypeDataBroker()
		{
			return new DaoGenericSystemRecordFieldTypeDataBroker( this );
		}

		/// <summary>
		/// Calculation options get their own field type broker; every other modeling element type
		/// shares the generic one.
		/// </summary>
		protected override IModelingElementFieldTypeDataBroker NewModelingElementFieldTypeDataBroker(
			ModelingElementType type )
		{
			switch ( type )
			{
				case ModelingElementType.CalculationOptions:
					return new DaoCalculationOptionsFieldTypeDataBroker( this );

				default:
					return new DaoModelingElementFieldTypeDataBroker( this );
			}
		}

		#endregion Field___TypeDataBroker

		#region EnumeratedTypeMemberDataBroker

		/// <summary>
		/// As with field types, calculation options get a dedicated enumerated member broker and
		/// all other types share one.
		/// </summary>
		protected override IEnumeratedTypeMemberDataBroker
			NewModelingElementEnumeratedTypeMemberDataBroker( ModelingElementType type )
		{
			switch ( type )
			{
				case ModelingElementType.CalculationOptions:
					return new DaoCalculationOptionsEnumeratedTypeMemberDataBroker( this );

				default:
					return new DaoModelingElementEnumeratedTypeMemberDataBroker( this );
			}
		}

		protected override IEnumeratedTypeMemberDataBroker
			NewDomainElementEnumeratedTypeMemberDataBroker()
		{
			return new DaoDomainElementEnumeratedTypeMemberDataBroker( this );
		}

		protected override IEnumeratedTypeMemberDataBroker
			NewSupportElementEnumeratedTypeMemberDataBroker()
		{
			return new DaoSupportElementEnumeratedTypeMemberDataBroker( this );
		}

		protected override IEnumeratedTypeMemberDataBroker NewSystemRecordEnumeratedTypeMemberDataBroker()
		{
			return new DaoSystemRecordEnumeratedTypeMemberDataBroker( this );
		}

		#endregion EnumeratedTypeMemberDataBroker

		#region QueryBuilding-Relevant DataBrokers

		protected override IResultRecordTypeDataBroker NewResultRecordTypeDataBroker()
		{
			return new DaoResultRecordTypeDataBroker( this );
		}

		protected override IStoredQueryDataBroker NewStoredQueryDataBroker()
		{
			return new DaoStoredQueryDataBroker( this );
		}

		#endregion QueryBuilding-Relevant DataBrokers

		#region NumericalEngine___DataBroker

		protected override INumericalEngineFieldTypeDataBroker NewNumericalEngineFieldTypeDataBroker()
		{
			return new DaoNumericalEngineFieldTypeDataBroker( this );
		}

		protected override INumericalEngineTypeDataBroker NewNumericalEngineTypeDataBroker()
		{
			return new DaoNumericalEngineTypeDataBroker( this );
		}

		protected override INumericFormatterDataBroker NewNumericFormatterDataBroker()
		{
			return new NumericFormatterDataBroker( this );
		}

		#endregion NumericalEngine___DataBroker

		#region Miscellaneous DataBrokers

		protected override IDomainDataSetDataBroker NewDomainDataSetDataBroker()
		{
			return new DaoDomainDataSetDataBroker( this );
		}

		protected override IScenarioManagerDataBroker NewScenarioManagerDataBroker()
		{
			return new DaoScenarioManagerDataBroker( this );
		}

		protected override IModelingElementManagerDataBroker NewSelectionSetManagerDataBroker(
			SelectionSetType selectionSetType )
		{
			return new DaoSelectionSetManagerDataBroker( this, selectionSetType );
		}

		protected override IAlternativeManagerDataBroker NewAlternativeManagerDataBroker(
			int alternativeTypeID )
		{
			return new DaoAlternativeManagerDataBroker( this, alternativeTypeID );
		}

		protected override ISupportElementManagerDataBroker NewSupportElementManagerDataBroker(
			int supportElementTypeID )
		{
			return new DaoGenericSupportElementManagerDataBroker( this, supportElementTypeID );
		}

		/// <summary>
		/// Selection sets and profiles share one broker class and differ only by the
		/// SelectionSetType passed in. Types not listed throw NotSupportedException with a
		/// localized message.
		/// </summary>
		protected override IModelingElementManagerDataBroker NewModelingElementManagerDataBroker(
			ModelingElementType type, int elementTypeID )
		{
			switch ( type )
			{
				case ModelingElementType.CalculationOptions:
					return new DaoGenericCalculationOptionsManagerDataBroker( this, elementTypeID );
				case ModelingElementType.SelectionSet:
				case ModelingElementType.Profile:
					return new DaoSelectionSetManagerDataBroker( this,
						type == ModelingElementType.SelectionSet ?
						SelectionSetType.Standard : SelectionSetType.Profile );
				case ModelingElementType.EmbeddedStickyObject:
					return new DaoEmbeddedStickyObjectManagerDataBroker( this );
				case ModelingElementType.All:
					return new DaoGenericModelingElementManagerDataBroker( this );
				default:
					throw new NotSupportedException( TextManager.Current[
						"ex_InvalidModelingElementManagerDataBroker" ] );
			}
		}

		#endregion Miscellaneous DataBrokers

		#region Prototype___ElementManagerDataBroker

		protected override IPrototypeManagerDataBroker NewPrototypeSupportElementManagerDataBroker(
			int supportElementTypeID )
		{
			return new DaoPrototypeSupportElementManagerDataBroker( this, supportElementTypeID );
		}

		protected override IPrototypeManagerDataBroker NewPrototypeDomainElementManagerDataBroker(
			int domainElementTypeID )
		{
			return new DaoPrototypeDomainElementManagerDataBroker( this,
				domainElementTypeID );
		}

		#endregion Prototype___ElementManagerDataBroker

		#region Alternative___RecordDataBroker

		protected override IAlternativeRecordDataBroker NewAlternativeRecordDataBroker(
			int alternativeTypeID, int domainElementTypeID )
		{
			// Alternative type 1, the one GetLinkLenghts reads geometry from, gets the geometry
			// broker; every other type gets the generic broker.
			if ( alternativeTypeID == 1 )
			{
				return new DaoGeometryAlternativeRecordDataBroker(
					this, alternativeTypeID, domainElementTypeID );
			}

			return new DaoGenericAlternativeRecordDataBroker(
				this, alternativeTypeID, domainElementTypeID );
		}

		protected override ISystemAlternativeRecordDataBroker NewSystemAlternativeRecordDataBroker(
			int alternativeTypeID )
		{
			return new DaoGenericSystemAlternativeRecordDataBroker( this, alternativeTypeID );
		}

		#endregion Alternative___RecordDataBroker

		#region DomainElementManagerDataBroker

		protected override IDomainElementManagerDataBroker NewDomainElementManagerDataBroker(
			int domainElementTypeID )
		{
			return new DaoGenericDomainElementManagerDataBroker( this, domainElementTypeID );
		}

		#endregion DomainElementManagerDataBroker

		#region ModelingElementDataBroker

		protected override IModelingElementDataBroker NewModelingElementDataBroker()
		{
			return new DaoModelingElementDataBroker( this );
		}

		#endregion ModelingElementDataBroker

		#region CrossElementFieldListManagerDataBroker

		protected override ICrossElementFieldListManagerDataBroker
			NewAlternativeCrossElementFieldListManagerDataBroker(
			int domainElementTypeID, IDomainElementFieldType fieldType )
		{
			// The cross-element list brokers take the connection as their last argument, unlike
			// the other factories.
			return new DaoAlternativeCrossElementFieldListManagerDataBroker(
				domainElementTypeID, fieldType, this );
		}

		protected override ICrossElementFieldListManagerDataBroker
			NewSupportCrossElementFieldListManagerDataBroker(
			int supportElementTypeID, ISupportElementFieldType fieldType )
		{
			return new DaoSupportCrossElementFieldListManagerDataBroker(
				supportElementTypeID, fieldType, this );
		}

		#endregion CrossElementFieldListManagerDataBroker

		#region FieldCollectionDataReaderBroker

		protected override IFieldCollectionDataReaderBroker
			NewDomainElementFieldCollectionDataReaderBroker(
			string queryName, int domainElementTypeID, int domainDataSetID,
			FieldTypeCollection expectedFieldTypes, IDictionary parametersMap )
		{
			return new DaoGenericFieldCollectionDataReaderBroker(
				this, domainElementTypeID, domainDataSetID,
				queryName, expectedFieldTypes, parametersMap );
		}

		#endregion FieldCollectionDataReaderBroker

		#endregion New*** DataBroker methods

		#region Overrides of DataConnectionBase

		/// <summary>
		/// Does nothing when the database is already open. With neither a password nor a user name
		/// it opens plainly, with no user name it passes only the database password, and otherwise
		/// it passes all credentials. A replicated database is closed again and rejected with
		/// ApplicationException.
		/// </summary>
		protected override void OpenConnection(bool openExclusive)
		{
			if ( !IsOpen() )
			{
				if ( DatabasePassword == null && DaoWorkspaceUserName == null )
				{
					Database.OpenDatabase( FileName, openExclusive );
				}
				else if ( DaoWorkspaceUserName == null )
				{
					Database.OpenDatabase( FileName, openExclusive, false, DatabasePassword );
				}
				else
				{
					Database.OpenDatabase( FileName, openExclusive, false,
						DatabasePassword, DaoWorkspaceUserName, DaoWorkspacePassword );
				}

				if ( Database.IsReplicated )
				{
					Database.Close();
					throw new ApplicationException( TextManager.Current[ "hdd.error.ReplicatedDB" ] );
				}
			}
		}

		#endregion Overrides of DataConnectionBase

		#region Misc

		/// <summary>
		/// Opens in shared mode just long enough to read the version. CloseConnectionBasic then
		/// closes the file and discards the Database object.
		/// </summary>
		protected SchemaVersion GetCoreSchemaVersion()
		{
			OpenConnection( false );
			SchemaVersion schemaVersion = GetCoreSchemaVersionImpl();
			CloseConnectionBasic();
			return schemaVersion;
		}

		/// <summary>
		/// Uses its own local DaoDatabase with the current culture, so the connection's Database
		/// field stays untouched, and closes the new file straight away.
		/// </summary>
		protected override void CreateDataSource(string fileName)
		{
			DaoDatabase database = new DaoDatabase();
			database.CreateDatabase( fileName,
				System.Globalization.CultureInfo.CurrentCulture );
			database.Close();
		}

		// By doing this in the compaction stage, when we're going to freshly compute denormalized columns, we 
		// save time that we'd normally spend searching for our column values by ElementID over and over again.
		protected void UpdateCachedSmartLabels()
		{
			// Selects only rows whose SmartLabel is NULL or empty, so labels computed earlier are
			// kept. A dynaset is opened because the rows are edited in place.
			using ( DaoQueryDef queryDef = Database.CreateQueryDef(
				"SELECT Label, SmartLabel FROM HMIModelingElement " +
				"WHERE SmartLabel IS NULL OR SmartLabel = \"\"" ) )
			{
				using ( DaoRecordset recordset = queryDef.OpenRecordset(
							RecordsetType.OpenDynaset ) )
				{
					while ( !recordset.EOF )
					{
						object label = recordset.GetFieldValue( "Label" );
						if ( label is string ) // if this is null it was just a NULL in the DB, so don't do anything with it.
						{
							recordset.Edit();
							recordset.SetFieldValue( "SmartLabel",
								StringLibrary.GetSmartLabel( (string)label ) );
							recordset.Update();
						}

						recordset.MoveNext();
					}
				}
			}
		}

		/// <summary>
		/// The flag sets the GIS-ID filter. True (count &gt;= 0) deletes every deleted modeling
		/// element, while false (count = 0) keeps deleted elements that still have GIS IDs.
		/// </summary>
		protected void PurgeDeletedRows(bool purgeDeletedGISIDs)
		{
			ProgressIndicator.AddTask( TextManager.Current[
				"domainPurgingDeletedElementsEyeCandy" ] );
			ProgressIndicator.IncrementTask();

			StringBuilder sb = new StringBuilder(
				"SELECT ElementID FROM HMIModelingElement " +
				"WHERE IsDeleted = True AND " +
				"HMIModelingElementGISIDsCount" );
			sb.Append( purgeDeletedGISIDs ? " >= 0;" : " = 0;" );

			using ( DaoQueryDef queryDef = Database.CreateQueryDef( sb.ToString() ) )
			{
				// All IDs are loaded from a snapshot first, then deleted through a separate table
				// recordset, so the query being read is not the table being changed.
				HmIDCollection deletedElementIDs = new HmIDCollection();
				using ( DaoRecordset recordset = queryDef.OpenRecordset( RecordsetType.OpenSnapshot ) )
				{
					recordset.BulkLoadData( deletedElementIDs );
				}

				ProgressIndicator.BeginTask( deletedElementIDs.Count );

				using ( DaoRecordset recordset = Database.OpenTable( "HMIModelingElement" ) )
				{
                    foreach (int deletedElementID in deletedElementIDs)
                    {
                        // Seek looks the ID up through the table recordset's current index; an ID
                        // that is not found is skipped.
                        recordset.Seek(deletedElementID);
                        if (!recordset.NoMatch)
                            recordset.Delete();

						ProgressIndicator.IncrementStep();
					}
				}
			}

			ProgressIndicator.EndTask();
		}

		/// <summary>
		/// Makes each autonumber seed point past the highest existing value. It finds one
		/// autonumber column per non-empty table, reads the seeds through ADO, and for every seed
		/// already in use as a key computes MAX + 1 and writes it back through ADO. The DAO
		/// connection is closed while ADO works, and every return path reopens it in the mode it
		/// had on entry.
		/// </summary>
		protected void VerifyAutoNumberColumns()
		{
			StringCollection autoNumberTables = new StringCollection();
			StringCollection autoNumberFields = new StringCollection();

			string[] tableNames = Database.GetTableNames();
			foreach ( string tableName in tableNames )
			{
				using ( DaoRecordset recordset = Database.OpenTable( tableName ) )
				{
					if ( !recordset.EOF )
					{
						// Moving to the last row makes RecordCount reflect the whole table before
						// empty tables are skipped.
						recordset.MoveLast();
					}

					if ( recordset.RecordCount == 0 )
					{
						continue;
					}

					short fieldCount = recordset.FieldCount;
					// Only the first autoincrement field of each table is recorded; the three
					// lists stay parallel by index.
					for ( short i = 0; i < fieldCount; i++ )
					{
						DaoField daoField = recordset.get_Fields( i );
						if ( daoField.IsAutoIncrement )
						{
							autoNumberTables.Add( recordset.Name );
							autoNumberFields.Add( daoField.Name );
							break;
						}
					}
				}
			}

			string databasePath = Database.FileName;
			// Exclusivity is noted before closing so that each reopen restores it. The brokers are
			// disconnected before the DAO connection closes.
			bool isOpenedExclusively = DaoDatabase.IsOpenedExclusively( databasePath );
			DisconnectBrokers();
			CloseConnection(false);

			IntPtr ptrToConnection = AdoXLibrary.OpenAdoConnection(
				databasePath, DatabasePassword, DaoWorkspaceUserName, DaoWorkspacePassword );
			// A zero handle means the ADO connection failed. The DAO connection is reopened and no
			// seed is changed.
			if ( ptrToConnection == IntPtr.Zero)
			{
				OpenConnection( isOpenedExclusively );
				return;
			}

			Int32Collection expectedNexts = new Int32Collection();
			try
			{
				for ( int i = 0; i < autoNumberTables.Count; i++ )
				{
					expectedNexts.Add(
						AdoXLibrary.GetAutoNumberFieldSeed(
						ptrToConnection, autoNumberTables[i], autoNumberFields[i] ) );
				}
			}
			catch (Exception ex)
			{
				// A failure while reading any seed is traced and aborts the whole check after
				// reopening DAO.
				TraceLibrary.WriteLine(
					HmTraceLevel.Release, this, "VerifyAutoNumberColumns", ex );
				AdoXLibrary.CloseAdoConnection( ptrToConnection );
				OpenConnection( isOpenedExclusively );
				return;
			}
			finally
			{
				AdoXLibrary.CloseAdoConnection( ptrToConnection );
			}

			OpenConnection( isOpenedExclusively );

			// The loop runs backwards because entries are removed, which keeps the lower indices
			// of the three parallel lists aligned.
			for ( int i = autoNumberTables.Count - 1; i >= 0; i-- )
			{
				using ( DaoRecordset recordset = Database.OpenTable(autoNumberTables[i]) )
				{
					bool exceptionThrown = false;
					// With a current index the seed is sought directly; otherwise FindFirst
					// searches on the autonumber field. A FindFirst failure is traced and treated
					// like a miss.
					if ( recordset.Index != null &&
						recordset.Index != string.Empty )
					{
						recordset.Seek(expectedNexts[i]);
					}
					else
					{
						try
						{
							recordset.FindFirst(
								string.Format(CultureInfo.InvariantCulture,
									"{0} = {1}", autoNumberFields[i], expectedNexts[i]));
						}
						catch (Exception exception)
						{
							exceptionThrown = true;
							TraceLibrary.WriteLine(HmTraceLevel.Release, this,
								"VerifyAutoNumberColumns", exception, recordset.Name );
						}
					}

					// No row holds the seed value, so the seed is taken as valid and the table
					// leaves the list.
					if ( exceptionThrown || recordset.NoMatch )
					{
						autoNumberTables.RemoveAt(i);
						autoNumberFields.RemoveAt(i);
						expectedNexts.RemoveAt(i);
						continue;
					}

					using (DaoQueryDef queryDef = Database.CreateQueryDef(
						string.Format(CultureInfo.InvariantCulture,
						"SELECT MAX({0}) FROM {1}", autoNumberFields[i], autoNumberTables[i])))
					{
						using ( DaoRecordset snapshot = queryDef.OpenRecordset(
							RecordsetType.OpenForwardOnly ) )
						{
							// The seed becomes one past the current maximum. For example, seed 100
							// with rows up to 120 becomes 121, while a seed of 121 would have
							// found no row and been left alone.
							expectedNexts[i] = snapshot.GetInt32FieldValue(0) + 1;
						}
					}
				}
			}

			// ADO is reopened only when at least one seed needs writing.
			if (autoNumberTables.Count>0)
			{
				CloseConnection( false );

				ptrToConnection = AdoXLibrary.OpenAdoConnection(
					databasePath, DatabasePassword, DaoWorkspaceUserName, DaoWorkspacePassword );
				if ( ptrToConnection == IntPtr.Zero)
				{
					OpenConnection( isOpenedExclusively );
					return;
				}

				try
				{
					for ( int i = 0; i < autoNumberTables.Count; i++ )
					{
						AdoXLibrary.SetAutoNumberFieldSeed( ptrToConnection, autoNumberTables[i],
							autoNumberFields[i], expectedNexts[i] );
					}
				}
				catch (Exception ex)
				{
					TraceLibrary.WriteLine( HmTraceLevel.Release,
						this, "VerifyAutoNumberColumns", ex );
					AdoXLibrary.CloseAdoConnection( ptrToConnection );
					OpenConnection( isOpenedExclusively );
					return;
				}
				finally
				{
					AdoXLibrary.CloseAdoConnection( ptrToConnection );
				}

				OpenConnection( isOpenedExclusively );
			}
		}

		/// <summary>
		/// Deletes alternative data rows that no longer belong to a record row. For each base data
		/// set type, each domain element type and each alternative type it supports, the record
		/// table is found on the topmost ancestor supporting that alternative, and the data table
		/// on the element type itself. When the flag is true, data rows of deleted elements that
		/// still have GIS IDs are removed as well.
		/// </summary>
		protected void PurgeOrphanDataRows(bool purgeDataRowsFromGISIDsMarkedAsDeleted)
		{
			// Keyed by element type name, so a type that appears in several base schemas is
			// handled only once per alternative type.
			Dictionary<string, Dictionary<int, bool>>
				tableNameVersusReferencingAltIDDictionary = new Dictionary<string, Dictionary<int, bool>>();

            foreach (int domainDataSetTypeID in
				DomainDataSetTypeDataBroker.DomainDataSetTypeIDs())
			{
                if (DomainDataSetTypeDataBroker.GetParentID(domainDataSetTypeID) != 0)
                    continue;

				MetaDataCache metaDataCache = DomainDataSetTypeDataBroker
					.GetDataSetTypeSchema(domainDataSetTypeID).MetaDataCache;

				foreach (MetaDataCache.DomainElementTypeRow domainElementTypeRow
					in metaDataCache.DomainElementType.Rows)
				{
					MetaDataCache.SupportedDomainElementTypeRow[] supportedDomainElementTypeRows
						= domainElementTypeRow.GetSupportedDomainElementTypeRows();

					Dictionary<int, bool> visitedAlternativeTypeIDs;
					if (!tableNameVersusReferencingAltIDDictionary.TryGetValue(
						domainElementTypeRow.Name, out visitedAlternativeTypeIDs))
					{
						visitedAlternativeTypeIDs = new Dictionary<int, bool>(
							supportedDomainElementTypeRows.Length);
						tableNameVersusReferencingAltIDDictionary.Add(
							domainElementTypeRow.Name, visitedAlternativeTypeIDs);
					}

					foreach (MetaDataCache.SupportedDomainElementTypeRow supportedDomainElementTypeRow
						in supportedDomainElementTypeRows)
					{
						int alternativeTypeID = supportedDomainElementTypeRow
							.DomainElementFieldTypeRow.AlternativeTypeID;
						if (!visitedAlternativeTypeIDs.ContainsKey(alternativeTypeID))
						{
							visitedAlternativeTypeIDs[alternativeTypeID] = true;

							// find the base parent type that owns the record table of this alternative type.
							int id = domainElementTypeRow.DomainElementTypeID;
							MetaDataCache.DomainElementTypeRow runner = domainElementTypeRow;
							while (runner.ParentID != 0)
							{
								runner = metaDataCache.DomainElementType.FindByDomainElementTypeID(
									runner.ParentID );
								foreach (MetaDataCache.SupportedDomainElementTypeRow runnerSupportedRow
									in runner.GetSupportedDomainElementTypeRows())
								{
									if ( runnerSupportedRow.DomainElementFieldTypeRow.AlternativeTypeID ==
											alternativeTypeID )
									{
										id = runner.DomainElementTypeID;
										break;
									}
								}
							}

							// realTypeRow names the record table's owner, while the data table
							// keeps the current element type's name.
							MetaDataCache.DomainElementTypeRow realTypeRow =
								metaDataCache.DomainElementType.FindByDomainElementTypeID( id );

							MetaDataCache.AlternativeTypeRow realAltRow =
								metaDataCache.AlternativeType.FindByAlternativeTypeID (alternativeTypeID);

							string firstTable =
								DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(
								realTypeRow.Name, realAltRow.Name );

							string secondTable =
								DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(
								domainElementTypeRow.Name, realAltRow.Name );

							HmIDCollection recordIDs = new HmIDCollection();

							// Both tables must exist; otherwise recordIDs stays empty and nothing
							// is deleted for this pair.
							if ( DaoDataBrokerBase.TableExists( Database, firstTable ) &&
								DaoDataBrokerBase.TableExists( Database, secondTable ) )
							{
								// The first query returns all data rows whose record row is missing
								// (and thus by definition orphans); the optional second query adds
								// the data rows of deleted elements that have GIS-IDs.

								StringBuilder sbSql = new StringBuilder(
									"SELECT " +
									"{0}.RecordID " +
									"FROM " +
									"{0} " +
									"LEFT JOIN " +
									"{1} ON " +
									"{0}.[RecordID] = {1}.[RecordID] " +
									"WHERE (((" +
									"{1}.RecordID" +
									") Is Null))" );

								// The optional second part finds data rows whose element is
								// deleted but still counts GIS IDs. UNION merges the two ID lists
								// without duplicates.
								if ( purgeDataRowsFromGISIDsMarkedAsDeleted )
								{
									sbSql.Append( " UNION " +
										"SELECT " +
										"{0}.RecordID " +
										"FROM " +
										"({0} " +
										"INNER JOIN " +
										"{1} ON " +
										"{0}.RecordID = {1}.RecordID) " +
										"INNER JOIN " +
										"HMIModelingElement ON " +
										"{1}.DomainElementID = HMIModelingElement.ElementID " +
										"WHERE HMIModelingElement.HMIModelingElementGISIDsCount > 0 AND " +
										"HMIModelingElement.IsDeleted = True" +
										";" );
								}

								// Placeholder {0} is the data table and {1} the record table, so
								// the LEFT JOIN keeps data rows with no matching record row.
								using ( DaoQueryDef queryDef = NewQuery(
									string.Format( CultureInfo.InvariantCulture, sbSql.ToString(),
									secondTable, firstTable ) ) )
								{
									using ( DaoRecordset recordset = queryDef.OpenRecordset(
										RecordsetType.OpenSnapshot ) )
									{
										recordset.BulkLoadData( recordIDs ); // first column
									}
								}
							} // if the tables don't exist, there are no orphans.

							if (recordIDs.Count != 0)
							{
								// Labels of standard alternative types are localization keys and
								// are translated; custom labels are shown as they are.
								string alternativeTypeName = realAltRow.IsStandardType &&
									realAltRow.Label != string.Empty ?
										TextManager.Current[ realAltRow.Label ] :
										realAltRow.Label;
								
								ProgressIndicator.AddTask( TextManager.Current[
									"domainPurgingOrphanDataRowsEyeCandy",
											alternativeTypeName ] );

								ProgressIndicator.IncrementTask();

								ProgressIndicator.BeginTask( recordIDs.Count ); // this is the total count per alternative

								// If the record in the parent is deleted, the alternative value has no meaning
								// on its own and should be purged, not updated.
								try
								{
									// Each RecordID is sought on the data table's current index,
									// and IDs already gone are skipped. EndTask runs even if a
									// delete throws.
									using ( DaoRecordset recordset = Database.OpenTable( secondTable ) )
									{
										foreach ( int recordID in recordIDs )
										{
											recordset.Seek( recordID );

											ProgressIndicator.IncrementStep();

											if ( !recordset.NoMatch )
											{
												recordset.Delete();
											}
										}
									}
								}
								finally
								{
									ProgressIndicator.EndTask();
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Flags as deleted every element, support element and alternative whose type no longer
		/// exists in its data set type's schema. Child data set type schemas are merged into their
		/// base parent first. This needs the ID list to list each parent before its children;
		/// otherwise the dictionary lookup throws KeyNotFoundException.
		/// </summary>
		protected void CheckIDsLeftBehindByTypeDrop()
		{
			HmIDCollection domainDataSetTypeIDCollection = DomainDataSetTypeDataBroker.DomainDataSetTypeIDs();
			Dictionary<int, SchemaVersion> baseParentSchemaVersions = new Dictionary<int, SchemaVersion>();

			for ( int i = 0; i < domainDataSetTypeIDCollection.Count; i++ )
			{
				int typeID = domainDataSetTypeIDCollection[ i ];
				int parentID = DomainDataSetTypeDataBroker.GetParentID( typeID );
				SchemaVersion schema = DomainDataSetTypeDataBroker.GetDataSetTypeSchema( typeID );

				if ( parentID == 0 )
				{
					baseParentSchemaVersions.Add( typeID, schema );
				}
				else
				{
					SchemaVersion parentSchema = baseParentSchemaVersions[ parentID ];
					parentSchema.Merge( schema, typeID );
				}
			}

			foreach ( KeyValuePair<int, SchemaVersion> typeIDAndSchemaVersion in
				baseParentSchemaVersions )
			{
				// Only domain element types with no child rows, that is leaf types, enter the
				// list. Elements whose type has children are therefore counted and flagged
				// together with those of removed types.
				StringBuilder sbDomainElementTypeIDs = GetStringListWithTypeIDs(
					typeIDAndSchemaVersion.Value.MetaDataCache.DomainElementType,
					"DomainElementTypeID",
					delegate( DataRow row )
					{
						// row 0 - this is the same for the parent and the child.
						DataRow[] childRows =
							row.Table.Select( "ParentID = " + row[ 0 ].ToString() );
						return( ( childRows == null ) || ( childRows.Length == 0 ) );
					} );

				// Support element and alternative types are all accepted, so only IDs missing from
				// the schema are flagged.
				StringBuilder sbSupportElementTypeIDs = GetStringListWithTypeIDs(
					typeIDAndSchemaVersion.Value.MetaDataCache.SupportElementType,
					"SupportElementTypeID",
					delegate( DataRow row ) { return true; } );

				StringBuilder sbAlternativeTypeIDs = GetStringListWithTypeIDs(
					typeIDAndSchemaVersion.Value.MetaDataCache.AlternativeType,
					"AlternativeTypeID",
					delegate( DataRow row ) { return true; } );

				HmIDCollection domainDataSets = DomainDataSetDataBroker.DomainDataSetIDs(
					typeIDAndSchemaVersion.Key );

				for ( int i = 0; i < domainDataSets.Count; i++ )
				{
					// An empty list skips the check, because NOT IN () would be invalid SQL.
					if ( sbDomainElementTypeIDs.Length > 0 )
					{
						using ( DaoQueryDef queryDef = Database.CreateQueryDef(
							string.Format( CultureInfo.InvariantCulture,
								"SELECT COUNT(*) FROM HMIDomainElement " +
								"WHERE IsDeleted = False AND DomainDataSetID = {0} " +
								"AND DomainElementTypeID NOT IN ({1})",
								domainDataSets[ i ], sbDomainElementTypeIDs.ToString() ) ) )
						{
							int count;
							using ( DaoRecordset recordset = queryDef.OpenRecordset(
								RecordsetType.OpenForwardOnly ) )
							{
								count = recordset.GetInt32FieldValue( 0 );
							}

							// The count is only used for tracing. The update then sets IsDeleted
							// in both the master table and the specific table, limited to this
							// data set.
							if ( count > 0 )
							{
								TraceLibrary.WriteLine( HmTraceLevel.Release,
									string.Format( CultureInfo.InvariantCulture,
									"Dropping {0} domain-element rows left behind by type-removal",
									count ) );

								Database.Execute(
									string.Format( CultureInfo.InvariantCulture,
										"UPDATE HMIModelingElement INNER JOIN " +
										"HMIDomainElement ON HMIModelingElement.ElementID = " +
										"HMIDomainElement.DomainElementID SET HMIModelingElement.IsDeleted = " +
										"True, HMIDomainElement.IsDeleted = True WHERE " +
										"HMIModelingElement.IsDeleted = False AND HMIModelingElement." +
										"DomainDataSetID = {0} AND DomainElementTypeID NOT IN " +
										"({1})", domainDataSets[ i ], sbDomainElementTypeIDs.ToString() ) );
							}
						}
					}

					if ( sbSupportElementTypeIDs.Length > 0 )
					{
						using ( DaoQueryDef queryDef = Database.CreateQueryDef(
							string.Format( CultureInfo.InvariantCulture,
								"SELECT COUNT(*) FROM HMISupportElement WHERE IsDeleted = False AND " +
								"DomainDataSetID = {0} AND SupportElementTypeID NOT IN ({1})",
								domainDataSets[ i ], sbSupportElementTypeIDs.ToString() ) ) )
						{
							int count;
							using ( DaoRecordset recordset = queryDef.OpenRecordset(
								RecordsetType.OpenForwardOnly ) )
							{
								count = recordset.GetInt32FieldValue( 0 );
							}

							if ( count > 0 )
							{
								TraceLibrary.WriteLine( HmTraceLevel.Release,
									string.Format( CultureInfo.InvariantCulture,
									"Dropping {0} support-element rows left behind by type-removal",
									count ) );

								Database.Execute(
									string.Format( CultureInfo.InvariantCulture,
										"UPDATE HMIModelingElement INNER JOIN HMISupportElement " +
										"ON HMIModelingElement.ElementID = HMISupportElement.SupportElementID " +
										"SET HMIModelingElement.IsDeleted = True, " +
										"HMISupportElement.IsDeleted = True WHERE HMIModelingElement." +
										"IsDeleted = False AND HMIModelingElement.DomainDataSetID = {0} " +
										"AND SupportElementTypeID NOT IN ({1})",
										domainDataSets[ i ], sbSupportElementTypeIDs.ToString() ) );
							}
						}
					}

					if ( sbAlternativeTypeIDs.Length > 0 )
					{
						using ( DaoQueryDef queryDef = Database.CreateQueryDef(
							string.Format( CultureInfo.InvariantCulture,
								"SELECT COUNT(*) FROM HMIAlternative WHERE IsDeleted = False AND " +
								"DomainDataSetID = {0} AND AlternativeTypeID NOT IN ({1})",
								domainDataSets[ i ], sbAlternativeTypeIDs.ToString() ) ) )
						{
							int count;
							using ( DaoRecordset recordset = queryDef.OpenRecordset(
								RecordsetType.OpenForwardOnly ) )
							{
								count = recordset.GetInt32FieldValue( 0 );
							}

							if ( count > 0 )
							{
								TraceLibrary.WriteLine( HmTraceLevel.Release,
									string.Format( CultureInfo.InvariantCulture,
									"Dropping {0} alternative rows left behind by type-removal",
									count ) );

								Database.Execute(
									string.Format( CultureInfo.InvariantCulture,
										"UPDATE HMIModelingElement INNER JOIN HMIAlternative ON HMIModelingElement.ElementID = " +
										"HMIAlternative.AlternativeID SET HMIModelingElement.IsDeleted = True, HMIAlternative.IsDeleted = " +
										"True WHERE HMIModelingElement.IsDeleted = False AND HMIModelingElement.DomainDataSetID = " +
										"{0} AND AlternativeTypeID NOT IN ({1})",
										domainDataSets[ i ], sbAlternativeTypeIDs.ToString() ) );
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Unconditionally copies IsDeleted and DomainDataSetID from HMIModelingElement into each
		/// of the seven specific tables, matching rows by their ID columns.
		/// </summary>
		protected void UpdateDenormalizedIsDeletedFlags()
		{
			Database.Execute(
				"UPDATE HMIDomainElement INNER JOIN HMIModelingElement " +
				"ON HMIDomainElement.DomainElementID = HMIModelingElement.ElementID " +
				"SET HMIDomainElement.IsDeleted = HMIModelingElement.IsDeleted, " +
				"HMIDomainElement.DomainDataSetID = HMIModelingElement.DomainDataSetID;" );

			Database.Execute(
				"UPDATE HMISupportElement INNER JOIN HMIModelingElement ON HMISupportElement.SupportElementID = " +
				"HMIModelingElement.ElementID SET HMISupportElement.IsDeleted = HMIModelingElement.IsDeleted, " +
				"HMISupportElement.DomainDataSetID = HMIModelingElement.DomainDataSetID;" );

			Database.Execute(
				"UPDATE HMIAlternative INNER JOIN HMIModelingElement ON HMIAlternative.AlternativeID = " +
				"HMIModelingElement.ElementID SET HMIAlternative.IsDeleted = HMIModelingElement.IsDeleted, " +
				"HMIAlternative.DomainDataSetID = HMIModelingElement.DomainDataSetID;" );

			Database.Execute(
				"UPDATE HMIScenario INNER JOIN HMIModelingElement ON HMIScenario.ScenarioID = " +
				"HMIModelingElement.ElementID SET HMIScenario.IsDeleted = HMIModelingElement.IsDeleted, " +
				"HMIScenario.DomainDataSetID = HMIModelingElement.DomainDataSetID;" );

			Database.Execute(
				"UPDATE HMICalculationOptions INNER JOIN HMIModelingElement ON HMICalculationOptions.CalculationOptionsID = " +
				"HMIModelingElement.ElementID SET HMICalculationOptions.IsDeleted = HMIModelingElement.IsDeleted, " +
				"HMICalculationOptions.DomainDataSetID = HMIModelingElement.DomainDataSetID;" );

			Database.Execute(
				"UPDATE HMISelectionSet INNER JOIN HMIModelingElement ON HMISelectionSet.SelectionSetID = " +
				"HMIModelingElement.ElementID SET HMISelectionSet.IsDeleted = HMIModelingElement.IsDeleted, " +
				"HMISelectionSet.DomainDataSetID = HMIModelingElement.DomainDataSetID;" );

			Database.Execute(
				"UPDATE HMIEmbeddedStickyObject INNER JOIN HMIModelingElement ON HMIEmbeddedStickyObject.EmbeddedStickyObjectID = " +
				"HMIModelingElement.ElementID SET HMIEmbeddedStickyObject.IsDeleted = HMIModelingElement.IsDeleted, " +
				"HMIEmbeddedStickyObject.DomainDataSetID = HMIModelingElement.DomainDataSetID;" );
		}

        /// <summary>
        /// Collects every deleted element of type 3 in one query. Then, for each base data set
        /// type, it makes that type active and lets each selection set type's broker fix every
        /// selection set of each data set against the list. The previous active type is restored in
        /// finally.
        /// </summary>
        protected void CheckAndFixSelectionSets()
        {
            ProgressIndicator.AddTask(TextManager.Current["domainVerifyingSelectionSetsEyeCandy"]);
            ProgressIndicator.IncrementTask();
            ProgressIndicator.BeginTask(1);

            // step one, get the deleted element IDs for the whole system...
            HmIDCollection deletedElementIDCollection = new HmIDCollection();
            using (DaoQueryDef queryDef = Database.CreateQueryDef(
                "SELECT ElementID FROM HMIModelingElement WHERE IsDeleted = True AND ElementType = " + 3.ToString(
                CultureInfo.InvariantCulture)))
            {
                using (DaoRecordset daoRecordset = queryDef.OpenRecordset(RecordsetType.OpenForwardOnly))
                {
                    daoRecordset.BulkLoadData(deletedElementIDCollection);
                }
            }

            // step two, check the element IDs of every selection set against the deletion list.
            int oldValue = ActiveDataSetTypeID;
            try
            {
                SelectionSetType[] selSetTypes = (SelectionSetType[])Enum.GetValues(typeof(SelectionSetType));

                HmIDCollection domainDataSetTypeIDCollection =
                    DomainDataSetTypeDataBroker.DomainDataSetTypeIDs();
                for (int domainDataSetTypeIDIndex = 0;
                    domainDataSetTypeIDIndex < domainDataSetTypeIDCollection.Count;
                    domainDataSetTypeIDIndex++)
                {
                    int domainDataSetTypeID = domainDataSetTypeIDCollection[domainDataSetTypeIDIndex];

                    if (DomainDataSetTypeDataBroker.GetParentID(domainDataSetTypeID) == 0)
                    {
                        HmIDCollection domainDataSetIDs =
                            DomainDataSetDataBroker.DomainDataSetIDs(domainDataSetTypeID);

                        SetActiveDataSetTypeIDBasic(domainDataSetTypeID);

                        for (int domainDataSetIDIndex = 0;
                            domainDataSetIDIndex < domainDataSetIDs.Count;
                            domainDataSetIDIndex++)
                        {
                            for (int selSetTypeIndex = 0; selSetTypeIndex < selSetTypes.Length; selSetTypeIndex++)
                            {
                                // The field type ID is looked up again on every pass, although its
                                // arguments never change inside the loops.
                                int selSetElementIDsFieldTypeID =
                                    ModelingElementFieldTypeDataBroker(ModelingElementType.SelectionSet).GetId(
                                    "SelectionSetElementIDs",
                                    0, ModelingElementType.SelectionSet);
                                DaoSelectionSetManagerDataBroker selectionSetDB =
                                    (DaoSelectionSetManagerDataBroker)SelectionSetManagerDataBroker(selSetTypes[selSetTypeIndex]);
                                HmIDCollection elementIDs = selectionSetDB.ElementIDs(
                                    domainDataSetIDs[domainDataSetIDIndex]);

                                for (int elementIDIndex = 0;
                                    elementIDIndex < elementIDs.Count; elementIDIndex++)
                                {
                                    selectionSetDB.CheckAndFixElementIDs(elementIDs[elementIDIndex],
                                        selSetElementIDsFieldTypeID, deletedElementIDCollection);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                SetActiveDataSetTypeIDBasic(oldValue);
                ProgressIndicator.IncrementStep();
                ProgressIndicator.EndTask();
            }
        }

        /// <summary>
        /// Like CheckAndFixSelectionSets, but it checks every member ID against the database with
        /// GetExists instead of against a deletion list. The active data set type is switched per
        /// base type and restored in finally.
        /// </summary>
        protected void VerifySelectionSetsThoroughly()
		{
			int oldValue = ActiveDataSetTypeID;
			try
			{
				SelectionSetType[] selSetTypes = (SelectionSetType[])Enum.GetValues(
					typeof(SelectionSetType));

				HmIDCollection domainDataSetTypeIDCollection =
					DomainDataSetTypeDataBroker.DomainDataSetTypeIDs();
				for (int domainDataSetTypeIDIndex = 0;
					domainDataSetTypeIDIndex < domainDataSetTypeIDCollection.Count;
					domainDataSetTypeIDIndex++)
				{
					int domainDataSetTypeID = domainDataSetTypeIDCollection[domainDataSetTypeIDIndex];

					if (DomainDataSetTypeDataBroker.GetParentID(domainDataSetTypeID) == 0)
					{
						HmIDCollection domainDataSetIDs =
							DomainDataSetDataBroker.DomainDataSetIDs(domainDataSetTypeID);

						SetActiveDataSetTypeIDBasic(domainDataSetTypeID);

						for (int domainDataSetIDIndex = 0;
							domainDataSetIDIndex < domainDataSetIDs.Count;
							domainDataSetIDIndex++)
						{
							for (int selSetTypeIndex = 0;
								selSetTypeIndex < selSetTypes.Length;
								selSetTypeIndex++)
							{
								int selSetElementIDsFieldTypeID =
									ModelingElementFieldTypeDataBroker(
									ModelingElementType.SelectionSet).GetId(
									"SelectionSetElementIDs",
									0, ModelingElementType.SelectionSet);

								DaoSelectionSetManagerDataBroker selectionSetDB =
									(DaoSelectionSetManagerDataBroker)
									SelectionSetManagerDataBroker(selSetTypes[selSetTypeIndex]);
								HmIDCollection elementIDs = selectionSetDB.ElementIDs(
									domainDataSetIDs[domainDataSetIDIndex]);

								for (int elementIDIndex = 0;
									elementIDIndex < elementIDs.Count;
									elementIDIndex++)
								{
									bool elementIDsNeedUpdating = false;
									HmIDCollection selectionSetElementIDs =
										(HmIDCollection)selectionSetDB.GetValue(
										elementIDs[elementIDIndex], selSetElementIDsFieldTypeID);

									// Walks from the end so that RemoveAt does not shift unvisited
									// entries; [10, 11, 12] with 11 missing becomes [10, 12]. The
									// list is written back only when something was removed.
									for (int selSetElementIDsIndex =
										selectionSetElementIDs.Count - 1;
										selSetElementIDsIndex >= 0;
										selSetElementIDsIndex--)
									{
										if (!DomainDataSetDataBroker.GetExists(
											selectionSetElementIDs[selSetElementIDsIndex]))
										{
											selectionSetElementIDs.RemoveAt(
												selSetElementIDsIndex);
											elementIDsNeedUpdating = true;
										}
									}

									if (elementIDsNeedUpdating)
									{
										selectionSetDB.SetValue(elementIDs[elementIDIndex],
											selSetElementIDsFieldTypeID,
											selectionSetElementIDs);
									}
								}
							}
						}
					}
				}
			}
			finally
			{
				SetActiveDataSetTypeIDBasic(oldValue);
			}
		}

		protected void CascadeDeleteOneToOneReferenceElements()
		{
		}

		/// <summary>
		/// Clears foreign keys that still point at deleted elements. Deleted parents first cascade
		/// to their child scenarios and alternatives. Then, in one transaction, a cached set of
		/// parameterised UPDATE queries runs for each deleted domain or support element. Any
		/// failure rolls the whole transaction back and rethrows. The flag works like
		/// PurgeDeletedRows: true also covers deleted elements with GIS IDs.
		/// </summary>
		protected void UnReferenceDeletedElements(bool unreferenceDeletedGISIDs)
		{
			ProgressIndicator.AddTask( TextManager.Current[
				"domainIsolatingDeletedElementsEyeCandy" ] );
			ProgressIndicator.IncrementTask();

			CascadeDeletedParentAlternativesScenarios();

			StringBuilder sb = new StringBuilder(
				"SELECT ElementID, ElementType FROM HMIModelingElement " +
				"WHERE IsDeleted = True AND " +
				"HMIModelingElementGISIDsCount" );
			sb.Append( unreferenceDeletedGISIDs ? " >= 0;" : " = 0;" );

			Dictionary<int, SchemaVersion> cachedSchemas = new Dictionary<int, SchemaVersion>();

			using ( DaoQueryDef queryDef = Database.CreateQueryDef(sb.ToString()) )
			{
				using ( DaoRecordset recordset = queryDef.OpenRecordset(
					RecordsetType.OpenSnapshot ) )
				{
					try
					{
						// MoveLast fills RecordCount for the snapshot so progress has a total; on
						// an empty result the moves throw and are ignored, leaving the count 0.
						recordset.MoveLast();
					}
					catch
					{

					}

					int count = recordset.RecordCount;

					try
					{
						recordset.MoveFirst();
					}
					catch
					{

					}

					ProgressIndicator.BeginTask( count );

					// Query sets are cached per support element type ID, and one shared set serves
					// all domain elements, because it depends only on HMIDomainElement's
					// relations.
					IDictionary cache = new Hashtable();
					DaoQueryDef[] cachedQueryDefs = null;

					try
					{
						Database.BeginTrans();

						while ( !recordset.EOF )
						{
							int elementID = recordset.GetInt32FieldValue( 0 );
							// Element types other than domain and support elements leave the query
							// set null and are skipped.
							ModelingElementType type = (ModelingElementType)recordset.GetFieldValue( 1 );

							DaoQueryDef[] unReferenceRelatedRecordsQueryDefs = null;

							switch ( type )
							{
								case ModelingElementType.DomainElement:
									if ( cachedQueryDefs == null )
									{
										cachedQueryDefs = GetReferenceRelatedRecordsQueryDefs(
											"HMIDomainElement" );
									}

									unReferenceRelatedRecordsQueryDefs = cachedQueryDefs;
									break;
								case ModelingElementType.SupportElement:
									int supportElementTypeID = DomainDataSetDataBroker.GetSupportElementTypeID( elementID );
									int domainDataSetID = DomainDataSetDataBroker.GetDomainDataSetID( elementID );
									int domainDataSetTypeID = DomainDataSetDataBroker.GetDomainDataSetTypeID( domainDataSetID );

									if ( !cachedSchemas.ContainsKey( domainDataSetTypeID ) )
									{
										cachedSchemas.Add( domainDataSetTypeID,
											DomainDataSetTypeDataBroker.GetDataSetTypeSchema( domainDataSetTypeID ) );
									}

									// The support type is looked for first in its own data set
									// type's schema, then in the types returned for that ID, and
									// finally by scanning relations for a table holding this
									// element. If even that finds nothing, the cache entry stays
									// null and is recomputed for the next element of the type.
									if ( cache[ supportElementTypeID ] == null )
									{
										MetaDataCache metadataCache = cachedSchemas[ domainDataSetTypeID ].MetaDataCache;
										MetaDataCache.SupportElementTypeRow supportElementTypeRow =
											metadataCache.SupportElementType.FindBySupportElementTypeID(
											supportElementTypeID );

										if ( supportElementTypeRow != null ) // we found it in the original domain-data set type
										{
											cache[ supportElementTypeID ] = this.GetReferenceRelatedRecordsQueryDefs(
												supportElementTypeRow.Name );
										}
										else
										{
											HmIDCollection dataSetTypeIDs =
												DomainDataSetTypeDataBroker.DomainDataSetTypeIDs(
												domainDataSetTypeID );

											foreach ( int domainDataSetTypeIDIter in dataSetTypeIDs )
											{
												SchemaVersion schemaVersion;

												if ( !cachedSchemas.TryGetValue(
													domainDataSetTypeIDIter, out schemaVersion ) )
												{
													schemaVersion =
														DomainDataSetTypeDataBroker.GetDataSetTypeSchema(
														domainDataSetTypeIDIter );

													cachedSchemas.Add( domainDataSetTypeIDIter,
														schemaVersion );
												}

												metadataCache = schemaVersion.MetaDataCache;
												supportElementTypeRow = metadataCache.SupportElementType.
													FindBySupportElementTypeID( supportElementTypeID );

												if ( supportElementTypeRow != null ) // we found it in a derived domain-data set type
												{
													cache[ supportElementTypeID ] =
														this.GetReferenceRelatedRecordsQueryDefs(
														supportElementTypeRow.Name );
													break;
												}
											}
										}

										if ( cache[ supportElementTypeID ] == null )
										{
											cache[ supportElementTypeID ] =
												GetReferenceSupportElementRelatedRecordsQueryDefs(
												elementID, supportElementTypeID );
										}
									}

									unReferenceRelatedRecordsQueryDefs =
										(DaoQueryDef[])cache[ supportElementTypeID ];
									break;
							}

							if ( unReferenceRelatedRecordsQueryDefs != null )
							{
								UnReferenceRelatedRecords( elementID,
									unReferenceRelatedRecordsQueryDefs );
							}

							recordset.MoveNext();
							ProgressIndicator.IncrementStep();
						}

						Database.CommitTrans();
					}
					catch (Exception exception)
					{
						Database.RollbackTrans();
						throw exception;
					}

					// All cached query definitions are released once the transaction has ended.
					IDictionaryEnumerator enumerator = cache.GetEnumerator();
					while ( enumerator.MoveNext() )
					{
						Dispose( (IList)enumerator.Value );
					}

					Dispose( cachedQueryDefs );
				}
			}

			ProgressIndicator.EndTask();
		}

		// pass schemaVersion here so that on creation we pass the empty one, on update,
		// we pass the old one that was there
		protected virtual void UpdateCoreSchemaImpl(SchemaVersion version)
		{
			// first create a temp database to extract the ddl info

			string tempDatabasePath = Path.GetTempFileName();
			try
			{
				using ( DaoDatabase database = new DaoDatabase() )
				{
					// CreatDatabase(), although claiming the opposite, does not overwrite
					// previously existing files (it seems).
					if ( File.Exists( tempDatabasePath ) ) File.Delete( tempDatabasePath );

					// Creating the tables and the standard properties in the temporary database
					// gives the comparison its reference schema.
					database.CreateDatabase( tempDatabasePath,
						System.Globalization.CultureInfo.CurrentCulture );
					CreateCoreSchemaTables( database, DdlScriptResourcePath );
					AddStandardExtendedProperties( database );

					// call method to verify tables and fields in database

					VerifyTablesAndFields( Database, database );

					// call method to verify relations in database

					VerifyRelations( Database, database );

					// call method to verify properties in database

					VerifyProperties( Database, database );
				}
			}
			finally
			{
				// delete the temp db
				if ( File.Exists( tempDatabasePath ) ) File.Delete( tempDatabasePath );
			}
		}

		// this truly just closes, doesn't save layout path or set the session close flag
		protected override void CloseConnectionBasic()
		{
			// Nulling the field makes the next Database access create a new object rather than
			// reuse the closed one.
			Database.Close();
			database = null;
		}

		protected override bool CanOpenConnectionExclusively()
		{
			return DaoDatabase.CanOpenExclusively( FileName, DatabasePassword );
		}

		protected override void UpdateSchemaBasic()
		{
			// Runs the full DDL script against the live database, unlike the incremental
			// comparison in UpdateCoreSchemaImpl.
			CreateCoreSchemaTables( Database, DdlScriptResourcePath );
		}

		protected override void AddStandardExtendedProperty(object connection, string name,
			FieldDataType dataType, object value)
		{
			// The connection object is the DaoDatabase returned by GetConnectionObject; the field
			// data type is mapped to a DAO property type.
			DaoDatabase config = (DaoDatabase)connection;
			config.CreateProperty( name, DaoDataLibrary.DaoTypeFrom( dataType ), value );
		}

		protected override object GetConnectionObject()
		{
			return Database;
		}

		/// <summary>
		/// A file with the HMICoreSchemaVersion property counts as version 1 or later. Without it,
		/// it is accepted as version 0 only when both the schema info table and the data set type
		/// schema table exist.
		/// </summary>
		protected override bool IsDataSourceBasic()
		{
			bool ret = true;

			// version 1 + up -
			// tests for the core schema version property
			if ( DaoDataBrokerBase.PropertyExists( Database, "HMICoreSchemaVersion" ) )
			{
				ret = true;
			}
			else
			{
				// version 0 -
				// note that all we're doing here is checking for the table's existence, not reading it.
				return DaoDataBrokerBase.TableExists( Database, SchemaInfoTableName ) &&
					DaoDataBrokerBase.TableExists( Database, DomainDataSetTypeSchemaTableName );
			}

			return ret;
		}

		protected override bool IsSourceReadOnly()
		{
			return Database.IsReadOnly;
		}

		protected override SchemaVersion GetCoreSchemaVersionImpl()
		{
			SchemaVersion schemaVersion = new SchemaVersion();

			// version 1 +
			// read the core schema version property.
			if ( DaoDataBrokerBase.PropertyExists( Database, "HMICoreSchemaVersion" ) )
			{
				// The property holds a dotted version string, parsed by Version.
				Version v = new Version( (string)Database.GetPropertyValue( "HMICoreSchemaVersion" ) );
				schemaVersion = new SchemaVersion( v );
			}
			else
			{
				//version 0
				using ( DaoRecordset rs = Database.OpenTable( SchemaInfoTableName ) )
				{
					// In version 0 files the version is stored in the row with key 1, as a binary
					// blob in column 4. If that row or blob is missing, the default SchemaVersion
					// is returned.
					rs.Seek( 1 );

					if ( !rs.NoMatch )
					{
						object data = rs.GetFieldValue( 4 ); // Schema field (DaoBlob) column

						if ( data is byte[] )
						{
							byte[] fieldBytes = (byte[])data;
							using ( MemoryStream stream = new MemoryStream( fieldBytes ) )
							{
								BinaryReader reader = new BinaryReader( stream );
								schemaVersion.Read( reader );
							}
						}
					}
				}
			}

			return schemaVersion;
		}

		#endregion Misc

		#region Private methods and properties

		/// <summary>
		/// Drops every table named after the type plus "_" that is not used by one of its field
		/// types. Record tables are also kept when the type itself owns the alternative. For
		/// example, with tables Pipe_A and Pipe_B, where field types map only to Pipe_A, Pipe_B is
		/// dropped.
		/// </summary>
		private void RemoveUnnecessaryDomainElementTables(string domainElementTypeName)
		{
			int domainElementTypeID = DomainElementTypeDataBroker.GetId( domainElementTypeName );

			string[] tableNames = Database.GetTableNames();
			string expectedPrefix = domainElementTypeName + "_";

			Dictionary<string, bool> allTablesForDetailType =
				new Dictionary<string, bool>( tableNames.Length );
			foreach ( string tableName in tableNames )
			{
				// StartsWith matches any table whose name begins with the prefix, including tables
				// of another type whose name starts with this type's name plus "_".
				if ( tableName.StartsWith( expectedPrefix ) )
				{
					allTablesForDetailType.Add( tableName, false );
				}
			}

			HmIDCollection fieldTypeIDs = DomainElementFieldTypeDataBroker
				.FieldTypeIDsForDomainElementType( domainElementTypeID );
			foreach ( int fieldTypeID in fieldTypeIDs )
			{
				string tableName = DomainElementFieldTypeDataBroker.GetTableName( fieldTypeID,
					domainElementTypeID );
				bool tableIsVisited;
				if ( allTablesForDetailType.TryGetValue( tableName, out tableIsVisited ) )
				{
					if ( !tableIsVisited )
					{
						allTablesForDetailType[ tableName ] = true;
					}

					int alternativeTypeID = DomainElementFieldTypeDataBroker.GetAlternativeTypeID( fieldTypeID );
					int alternativeRecordOwnerID = DomainElementTypeDataBroker.
						GetBaseParentIDSupportingAlternativeTypeID( domainElementTypeID, alternativeTypeID );

					// The record table is kept only when this type is the base owner of the
					// alternative. For a derived type the record table belongs to an ancestor.
					if ( alternativeRecordOwnerID == domainElementTypeID )
					{
						string alternativeTypeName = AlternativeTypeDataBroker.GetName( alternativeTypeID );
						string alternativeRecordTableName =
							DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(
							domainElementTypeName, alternativeTypeName );
						if ( allTablesForDetailType.TryGetValue( alternativeRecordTableName, out tableIsVisited ) &&
							!tableIsVisited )
						{
							allTablesForDetailType[ alternativeRecordTableName ] = true;
						}
					}
				}
			}

			// Brokers are disconnected before any table is dropped, and the tables are dropped
			// only after the scan has finished.
			DisconnectBrokers();

			// remove any tables that are not visited - this is done all at once
			// instead of as we iterate.
			foreach ( KeyValuePair<string, bool> tableToDelete in allTablesForDetailType )
			{
				if ( tableToDelete.Value == false )
				{
					IsolateAndDeleteTable( tableToDelete.Key );
				}
			}
		}

		/// <summary>
		/// Drops every relation in which the table is primary or foreign, then drops the table, all
		/// between BeginSchemaLoad and EndSchemaLoad.
		/// </summary>
		private void IsolateAndDeleteTable(string tableName)
		{
			// Destroy all of the relations before destroying the table.

			List<DaoRelation> relationsForThisTable =
				new List<DaoRelation>( Database.Relations.Length );
			// Relations are collected before any are dropped, so the relation list is not changed
			// while it is being enumerated.
			foreach ( DaoRelation relation in Database.Relations )
			{
				if ( relation.PrimaryTableName == tableName ||
					relation.ForeignTableName == tableName )
				{
					relationsForThisTable.Add( relation );
				}
			}

			Database.BeginSchemaLoad();

			foreach ( DaoRelation relationToDrop in relationsForThisTable )
			{
				Database.DropForeignKey( relationToDrop.Name );
			}

			Database.Execute( string.Format(
				CultureInfo.InvariantCulture, "DROP TABLE `{0}`", tableName ) );

			Database.EndSchemaLoad();
		}

		/// <summary>
		/// Each query takes one parameter, the deleted element's ID, and is executed in turn on the
		/// current transaction.
		/// </summary>
		private void UnReferenceRelatedRecords( int elementID,
			DaoQueryDef[] unReferenceRelatedRecordsQueryDefs )
		{
			for ( int i = 0; i < unReferenceRelatedRecordsQueryDefs.Length; i++ )
			{
				unReferenceRelatedRecordsQueryDefs[ i ].SetParameterValue(
					"[@ElementID]", elementID );
				unReferenceRelatedRecordsQueryDefs[ i ].Execute();
			}
		}

		/// <summary>
		/// Finds the one non-support-element table that relates to an HMISupportElement table, has
		/// SupportElementID as its only primary key, and holds a row for this element. Its outgoing
		/// relations then give the unreference queries. No match returns null, and more than one
		/// throws ApplicationException.
		/// </summary>
		private DaoQueryDef[] GetReferenceSupportElementRelatedRecordsQueryDefs(
			int supportElementID, int supportElementTypeID )
		{
			List<string> primaryTables = new List<string>( 1 );
			foreach ( DaoRelation relation in Database.Relations )
			{
				if ( relation.PrimaryTableName.StartsWith(
					"HMISupportElement" ) &&
					!relation.ForeignTableName.StartsWith(
					"HMISupportElement" ) &&
					DaoDataBrokerBase.FieldExists(
					Database, relation.ForeignTableName,
					"SupportElementID" ) )
				{
					string[] primaryKeyFieldNames = Database.GetPrimaryKeyFieldNames(
						relation.ForeignTableName );
					if ( primaryKeyFieldNames.Length == 1 &&
						primaryKeyFieldNames[ 0 ] == "SupportElementID" )
					{
						using ( DaoRecordset recordset = Database.OpenTable(
							relation.ForeignTableName ) )
						{
							recordset.Seek( supportElementID );
							if ( recordset.NoMatch )
							{
								continue;
							}
						}

						primaryTables.Add( relation.ForeignTableName );
					}
				}
			}

			if ( primaryTables.Count == 0 ) return null;
			if ( primaryTables.Count > 1 )
			{
				throw new ApplicationException();
			}

			return GetReferenceRelatedRecordsQueryDefs( primaryTables[ 0 ] );
		}

		/// <summary>
		/// Builds one UPDATE per relation whose primary table is refPrimaryTableName. Foreign
		/// tables named after the primary table plus "_" are left out. Relations whose foreign
		/// field is part of the foreign table's primary key are skipped, because a key column
		/// cannot be set to NULL. Only the first field of each relation is used.
		/// </summary>
		private DaoQueryDef[] GetReferenceRelatedRecordsQueryDefs(
			string refPrimaryTableName )
		{
			ArrayList queryDefs = new ArrayList();

			foreach ( DaoRelation relation in Database.Relations )
			{
				if ( relation.PrimaryTableName == refPrimaryTableName &&
					!relation.ForeignTableName.StartsWith(
					relation.PrimaryTableName + "_" ) )
				{
					string[] primaryKeyFieldNames = Database.GetPrimaryKeyFieldNames(
						relation.ForeignTableName );

					DaoField fieldRelation = relation.Fields[ 0 ];

					bool skip = false;
					for ( int i = 0; i < primaryKeyFieldNames.Length; i++ )
					{
						if ( primaryKeyFieldNames[ i ] == fieldRelation.ForeignName )
						{
							skip = true;
							break;
						}
					}

					if ( !skip )
					{
						queryDefs.Add( Database.CreateQueryDef(
							UnReferenceRelatedRecordsQueryText( relation ) ) );
					}
				}
			}

			return (DaoQueryDef[])queryDefs.ToArray( typeof( DaoQueryDef ) );
		}

		/// <summary>
		/// For a self-relation, the foreign column is cleared in the element's own row, selected by
		/// the primary field. For any other relation, the foreign column is cleared in every row of
		/// the foreign table that points at the element.
		/// </summary>
		private static string UnReferenceRelatedRecordsQueryText( DaoRelation relation )
		{
			DaoField fieldRelation = relation.Fields[ 0 ];

			if ( relation.PrimaryTableName == relation.ForeignTableName )
			{
				return string.Format( CultureInfo.InvariantCulture,
					"PARAMETERS [@ElementID] Long; " +
					"UPDATE {0} SET {0}.{2} = NULL " +
					"WHERE {0}.{1} = [@ElementID];",
					relation.PrimaryTableName,
					fieldRelation.Name,
					fieldRelation.ForeignName );
			}

			return string.Format( CultureInfo.InvariantCulture,
				"PARAMETERS [@ElementID] Long; " +
				"UPDATE {0} SET {0}.{1} = NULL " +
				"WHERE {0}.{1} = [@ElementID];",
				relation.ForeignTableName, fieldRelation.ForeignName );
		}

		/// <summary>
		/// The first data set type ID becomes active, or 0 when there are none.
		/// </summary>
		private void InitializeActiveDomainDataSetTypeID()
		{
			HmIDCollection ids = DomainDataSetTypeDataBroker.DomainDataSetTypeIDs();
			if ( ids.Count == 0 )
			{
				ActiveDataSetTypeID = 0;
				return;
			}
			ActiveDataSetTypeID = ids[ 0 ];
		}

		/// <summary>
		/// Validates the file, updates an old core schema and compacts after an unclean close, then
		/// opens in shared mode. The successful-close flag is captured before the schema update,
		/// because the update reopens and closes the file.
		/// </summary>
		protected override void OpenImpl(bool checkSchemaVersion,
			bool initializeActiveDomainDataSetTypeId)
		{
			if ( !File.Exists( FileName ) )
			{
				throw new FileNotFoundException();
			}

			// An unrecognised format closes the connection the check may have opened, then throws
			// FileLoadException.
			if ( !IsDataSourceImpl( false ) )
			{
				CloseConnectionBasic();
				throw new FileLoadException( TextManager.Current[
					"domainDatabaseFormatNotRecognized" ] );
			}

			bool successfulClose = true;
			if ( checkSchemaVersion && IsPreviousSchemaVersionImpl() )
			{
				if ( DaoDataBrokerBase.PropertyExists( Database, "HMISuccessfulClose" ) )
				{
					successfulClose = (bool)Database.GetPropertyValue( "HMISuccessfulClose" );
				}

				UpdateCoreSchema();
				CloseConnectionBasic();
			}
			else if ( checkSchemaVersion )
			{
				successfulClose = (bool)Database.GetPropertyValue( "HMISuccessfulClose" );
			}

			// An unclean last close triggers a basic compaction, but only when the file can be
			// opened exclusively and no test unit is running.
			if ( CheckSuccessfulCloseFlag && !successfulClose &&
				!TestUnitPermission.IsTestUnitRunning() )
			{
				if ( Database.IsOpen ) CloseConnectionBasic();

				if ( CanOpenConnectionExclusively() )
				{
					TraceLibrary.WriteLine( HmTraceLevel.Release,
						"SuccessfulCloseFlag is False. Compacting..." );
					Compact( CompactOperationContext.BasicOperations );
				}
			}

			OpenConnection( false );

			// Marks the session as not closed cleanly; the check above reads this same property on
			// the next open.
			Database.SetPropertyValue( "HMISuccessfulClose", false );

			if ( initializeActiveDomainDataSetTypeId )
			{
				InitializeActiveDomainDataSetTypeID();
			}
		}

		/// <summary>
		/// Compacts into a temporary file. Without errors the original is deleted. With errors they
		/// are logged and the original is renamed to a backup. In both cases the compacted copy is
		/// moved to the original name, and only then is PossibleCorruptedDatabaseException thrown
		/// with the backup name.
		/// </summary>
		private void BasicCompact()
		{
			// implemented using DAO CompactDatabase()..

			string tempName = Path.GetTempFileName();
			// the compacted database must not exist yet, so delete the file created for the temp name
			if ( File.Exists( tempName ) ) File.Delete( tempName );

			// compact, then move it over the original
			DaoError[] errors = DaoDatabase.CompactDatabase( FileName, tempName );

			string corruptedFileName = null;

			if ( errors.Length == 0 )
			{
				File.Delete( FileName );
			}
			else
			{
				LogDbErrors( errors );
				corruptedFileName = BackupCorruptedFile( FileName );
			}

			try
			{
				File.Move( tempName, FileName );
			}
			catch ( Exception exc )
			{
				throw new ApplicationException( TextManager.Current[
					"ex_MovingCompactedDBFailed", tempName, exc.Message ], exc );
			}

			if ( corruptedFileName != null )
				throw new PossibleCorruptedDatabaseException( TextManager.Current[
					"ex_PossibleCorruptedDatabase", corruptedFileName], corruptedFileName);
		}

		/// <summary>
		/// Each DAO error is traced with its index, number, description and source. A failure while
		/// tracing is itself traced, so this method does not throw.
		/// </summary>
		private void LogDbErrors(DaoError[] errors)
		{
			try
			{
				for ( int i = 0; i < errors.Length; i++ )
				{
					DaoError error = errors[ i ];
					TraceLibrary.WriteLine( HmTraceLevel.Release, string.Format(
						CultureInfo.InvariantCulture,
						"Error {0}: Number = {1}; Description = {2}; Source = {3}",
						i, error.Number, error.Description, error.Source ) );
				}
			}
			catch (Exception exception)
			{
				TraceLibrary.WriteLine( HmTraceLevel.Release, string.Format(
						CultureInfo.InvariantCulture,
						"Error reporting corruption messages. Description: {0}; Stack: {1}",
						exception.Message, exception.StackTrace) );
			}
		}

		/// <summary>
		/// Builds backup names from a localized pattern with a counter starting at 0, increasing it
		/// until the name is unused. The file is then moved there.
		/// </summary>
		private string BackupCorruptedFile(string fileName)
		{
			string baseFileName = Path.GetFileNameWithoutExtension( fileName );

			int counter = 0;
			string corruptedFileName = TextManager.Current[
					"ex_CorruptedFileName", baseFileName, counter.ToString(CultureInfo.InvariantCulture)];
			while ( File.Exists( corruptedFileName ) )
			{
				++counter;
				corruptedFileName = TextManager.Current[
					"ex_CorruptedFileName", baseFileName, counter.ToString( CultureInfo.InvariantCulture ) ];
			}

			File.Move( fileName, corruptedFileName );

			return corruptedFileName;
		}

		private void ClearNumberOfOpensSinceLastCompact()
		{
			Database.SetPropertyValue(
				"HMINumberOfOpensSinceLastCompact", 0 );
		}

		/// <summary>
		/// The old version is copied before the update, because CoreSchemaVersion is changed in
		/// place to the expected version. AfterUpdateCoreSchema receives a new SchemaVersion built
		/// from the old value.
		/// </summary>
		private void UpdateCoreSchema()
		{
			SchemaVersion oldCoreSchemaVersion = CoreSchemaVersion;
			Version oldCoreVersion = oldCoreSchemaVersion.ToVersion();

			BeginSchemaEdit();

			ProgressIndicator.AddTask( TextManager.Current[
				"domainUpdateCoreSchema" ] );
			ProgressIndicator.IncrementTask();
			ProgressIndicator.BeginTask( 1 ); // 1 step

			// pass in current schemaVersion to override...
			UpdateCoreSchemaImpl( oldCoreSchemaVersion );

			// finally, update it, now that the model has been resolved...
			Version version = GetExpectedCoreSchemaVersion();
			CoreSchemaVersion.Major = version.Major;
			CoreSchemaVersion.Minor = version.Minor;
			CoreSchemaVersion.Build = version.Build;
			CoreSchemaVersion.Revision = version.Revision;

			UpdateSchemaVersion();

			EndSchemaEdit();

			AfterUpdateCoreSchema( new SchemaVersion( oldCoreVersion ) );

			ProgressIndicator.EndTask();
		}

		/// <summary>
		/// Gives every data set whose Guid is DBNull a new persistable GUID; rows that already have
		/// one are left alone.
		/// </summary>
		private void UpdateHMIDomainDataSetGuids()
		{
			using ( DaoRecordset recordset = Database.OpenTable( "HMIDomainDataSet" ) )
			{
				if ( !recordset.BOF && !recordset.EOF )
				{
					recordset.MoveFirst();
				}

				while ( !recordset.EOF )
				{
					if ( recordset.GetFieldValue( "Guid" ) == DBNull.Value )
					{
						recordset.Edit();
						recordset.SetFieldValue( "Guid",
							DaoLibrary.GetPersistableGuid( Guid.NewGuid() ) );
						recordset.Update();
					}

					recordset.MoveNext();
				}
			}
		}

		/// <summary>
		/// Each statement flags as deleted, in both tables, the direct children of any deleted
		/// scenario or alternative that were not yet flagged.
		/// </summary>
		private void CascadeDeletedParentAlternativesScenarios()
		{
			// This update query cascades deleted flags for 
			// Scenarios and Alternatives missed during the 
			// destroy routines

			string queryText = "UPDATE HMIModelingElement INNER JOIN HMIScenario " +
				"ON HMIModelingElement.ElementID = HMIScenario.ScenarioID " +
				"SET HMIModelingElement.IsDeleted = True, HMIScenario.IsDeleted = True " +
				"WHERE ElementID IN " +
				"(SELECT ScenarioID FROM HMIModelingElement INNER JOIN HMIScenario " +
				"ON HMIModelingElement.ElementID = HMIScenario.ParentID " +
				"WHERE HMIModelingElement.IsDeleted = True AND HMIScenario.IsDeleted = False);";

			Database.Execute( queryText );

			queryText = "UPDATE HMIModelingElement INNER JOIN HMIAlternative " +
				"ON HMIModelingElement.ElementID = HMIAlternative.AlternativeID " +
				"SET HMIModelingElement.IsDeleted = True, HMIAlternative.IsDeleted = True " +
				"WHERE ElementID IN " +
				"(SELECT AlternativeID FROM HMIModelingElement INNER JOIN HMIAlternative " +
				"ON HMIModelingElement.ElementID = HMIAlternative.ParentID " +
				"WHERE HMIModelingElement.IsDeleted = True AND HMIAlternative.IsDeleted = False);";

			Database.Execute( queryText );
		}

		/// <summary>
		/// Joins the idColumnName values of rows accepted by the delegate into a comma-separated
		/// list without a trailing comma. It returns an empty builder when no row is accepted.
		/// </summary>
		private StringBuilder GetStringListWithTypeIDs(DataTable table, string idColumnName,
			ValidateDataRow addToList)
		{
			StringBuilder sb = new StringBuilder();

			foreach ( DataRow row in table.Rows )
			{
				if ( addToList( row ) )
				{
					sb.Append( row[ idColumnName ].ToString() );
					sb.Append( "," );
				}
			}

			if ( sb.Length > 0 )
			{
				sb.Remove( sb.Length - 1, 1 );
			}

			return sb;
		}

		private delegate bool ValidateDataRow(DataRow row);
		#endregion Private methods and properties

		#region Static methods

		/// <summary>
		/// Compares the live database with the reference database table by table. It creates
		/// missing tables, adds missing columns using the reference field's DDL, adds a primary key
		/// only where the table has none, and creates missing HMI...IDX indexes.
		/// </summary>
		private static void VerifyTablesAndFields(
			DaoDatabase currentDb, DaoDatabase expectedDb )
		{
			string[] expectedTableNames = expectedDb.GetTableNames();
			string[] currentTableNames = currentDb.GetTableNames();
			IDictionary currentTables = new Hashtable( currentTableNames.Length );
			for ( int i = 0; i < currentTableNames.Length; i++ )
			{
				currentTables[ currentTableNames[ i ] ] = true;
			}

			for ( int i = 0; i < expectedTableNames.Length; i++ )
			{
				// The table is created with no columns; the column pass below fills it from the
				// reference definition.
				if ( !currentTables.Contains( expectedTableNames[ i ] ) )
				{
					currentDb.Execute( string.Format( CultureInfo.InvariantCulture,
						"CREATE TABLE `{0}`;", expectedTableNames[ i ] ) );
				}

				// iterate through each field, making sure it eists

				string[] expectedFieldNames = expectedDb.GetTableFieldNames( expectedTableNames[ i ] );
				string[] currentFieldNames = currentDb.GetTableFieldNames( expectedTableNames[ i ] );
				IDictionary currentFields = new Hashtable( currentFieldNames.Length );
				for ( int fieldCounter = 0; fieldCounter < currentFieldNames.Length; fieldCounter++ )
				{
					currentFields[ currentFieldNames[ fieldCounter ] ] = true;
				}

				using ( DaoRecordset recordset = expectedDb.OpenTable( expectedTableNames[ i ] ) )
				{
					for ( int fieldCounter = 0; fieldCounter < expectedFieldNames.Length; fieldCounter++ )
					{
						DaoField field = recordset.get_Fields( expectedFieldNames[ fieldCounter ] );
						if ( !currentFields.Contains( expectedFieldNames[ fieldCounter ] ) )
						{
							currentDb.Execute( string.Format( CultureInfo.InvariantCulture,
								"ALTER TABLE `{0}` ADD COLUMN `{1}` {2};",
								expectedTableNames[ i ],
								expectedFieldNames[ fieldCounter ],
								DaoLibrary.GetDdlText( field ) ) );
						}
					}
				}

				// make sure the primary key section is created correctly

				string[] primaryKeyFieldNamesExpected =
					expectedDb.GetPrimaryKeyFieldNames( expectedTableNames[ i ] );
				string[] primaryKeyFieldNamesCurrent =
					currentDb.GetPrimaryKeyFieldNames( expectedTableNames[ i ] );

				// Only the number of key fields is compared. A table with no key gets the expected
				// one, and a different non-empty key throws NotImplementedException.
				if ( primaryKeyFieldNamesCurrent.Length != primaryKeyFieldNamesExpected.Length )
				{
					if ( primaryKeyFieldNamesCurrent.Length != 0 )
					{
						throw new NotImplementedException();
					}

					StringBuilder fieldNamesList = new StringBuilder();
					for ( int j = 0; j < primaryKeyFieldNamesExpected.Length; j++ )
					{
						fieldNamesList.Append( string.Format(
							CultureInfo.InvariantCulture, "`{0}`, ",
							primaryKeyFieldNamesExpected[ j ] ) );
					}

					if ( fieldNamesList.Length > 0 )
					{
						// Removes the final ", ", so "`A`, `B`, " becomes "`A`, `B`".
						fieldNamesList.Remove( fieldNamesList.Length - 2, 2 );
					}

					currentDb.Execute( string.Format( CultureInfo.InvariantCulture,
						"ALTER TABLE `{0}` add constraint `{0}_PK` primary key ({1})",
						expectedTableNames[ i ], fieldNamesList.ToString() ) );
				}

				string[] indexNamesExpected =
					expectedDb.GetTableIndexNames( expectedTableNames[ i ] );
				string[] indexNamesCurrent =
					currentDb.GetTableIndexNames( expectedTableNames[ i ] );

				IDictionary indexNameDictionary = new Hashtable( indexNamesCurrent.Length );
				for ( int j = 0; j < indexNamesCurrent.Length; j++ )
				{
					indexNameDictionary[ indexNamesCurrent[ j ] ] = true;
				}

				using ( DaoRecordset recordset = expectedDb.OpenTable( expectedTableNames[ i ] ) )
				{
					// The index at position i in the name list is assumed to be the index at
					// position i in the recordset. Only indexes whose names start with HMI and end
					// with IDX are recreated.
					for ( short indexIndex = 0; indexIndex < indexNamesExpected.Length; indexIndex++ )
					{
						DaoIndex index = recordset.get_Indexes( indexIndex );
						if ( !indexNameDictionary.Contains( indexNamesExpected[ indexIndex ] ) &&
							index.Name.StartsWith( "HMI" ) &&
							index.Name.EndsWith( "IDX" ) )
						{
							string fieldNamesList =
								StringLibrary.ToCsv( index.GetFieldNames() );
							currentDb.Execute( string.Format(
								CultureInfo.InvariantCulture,
								"CREATE INDEX `{0}` ON `{1}` ({2} ASC);",
								indexNamesExpected[ indexIndex ],
								expectedTableNames[ i ],
								fieldNamesList ) );
						}
					}
				}
			}
		}

		/// <summary>
		/// Relations are matched by name only; a missing one is created from its first field pair.
		/// </summary>
		private static void VerifyRelations(
			DaoDatabase currentDb, DaoDatabase expectedDb )
		{
			DaoRelation[] expectedRelations = expectedDb.Relations;
			DaoRelation[] currentRelations = currentDb.Relations;
			IDictionary currentRelationNames = new Hashtable( currentRelations.Length );
			for ( int i = 0; i < currentRelations.Length; i++ )
			{
				currentRelationNames[ currentRelations[ i ].Name ] = true;
			}

			for ( int i = 0; i < expectedRelations.Length; i++ )
			{
				if ( !currentRelationNames.Contains( expectedRelations[ i ].Name ) )
				{
					DaoRelation relationExpected = expectedRelations[ i ];
					currentDb.CreateForeignKey( relationExpected.Name,
						relationExpected.PrimaryTableName,
						relationExpected.Fields[ 0 ].Name,
						relationExpected.ForeignTableName,
						relationExpected.Fields[ 0 ].ForeignName );
				}
			}
		}

		/// <summary>
		/// Properties are matched by name; missing ones are created with the reference type and
		/// value, and existing values are not changed.
		/// </summary>
		private static void VerifyProperties(
			DaoDatabase currentDb, DaoDatabase expectedDb )
		{
			DaoProperty[] expectedProperties = expectedDb.Properties;
			DaoProperty[] currentProperties = currentDb.Properties;
			IDictionary currentPropertyIDs = new Hashtable( currentProperties.Length );
			for ( int i = 0; i < currentProperties.Length; i++ )
			{
				currentPropertyIDs[ currentProperties[ i ].Name ] = true;
			}

			for ( int i = 0; i < expectedProperties.Length; i++ )
			{
				if ( !currentPropertyIDs.Contains( expectedProperties[ i ].Name ) )
				{
					DaoProperty propertyExpected = expectedProperties[ i ];
					currentDb.CreateProperty( propertyExpected.Name,
						propertyExpected.Type,
						propertyExpected.Value );
				}
			}
		}

		/// <summary>
		/// Parses the DDL resource from the assembly holding this class. On any parse error it
		/// throws before running a statement. Otherwise it runs the table statements first, so the
		/// tables exist when the foreign keys are created, and then sets the empty-string and zero
		/// field defaults.
		/// </summary>
		public static void CreateCoreSchemaTables( DaoDatabase database, string ddlScriptResourcePath )
		{
			ArrayList sqlText = new ArrayList();
			ArrayList foreignKeyDefinitions = new ArrayList();
			ArrayList errorMessages = new ArrayList();
			OleDbLibrary.ParseDdlScriptResource( ddlScriptResourcePath,
				Assembly.GetExecutingAssembly(),
				sqlText, foreignKeyDefinitions, errorMessages );
			if ( errorMessages.Count > 0 )
			{
				throw new ApplicationException( TextManager.Current[
					"hdd.error.ApplicationExceptionErrorsParsingDDLScriptResourcePath",
					ddlScriptResourcePath ] );
			}

			foreach ( string sqlTextIter in sqlText )
			{
				database.Execute( sqlTextIter );
			}

			foreach ( ForeignKeyDefinition fkDefinitionIter in foreignKeyDefinitions )
			{
				database.CreateForeignKey( fkDefinitionIter.Name,
					fkDefinitionIter.PrimaryTable, fkDefinitionIter.PrimaryField,
					fkDefinitionIter.ForeignTable, fkDefinitionIter.ForeignField );
			}

			database.ChangeFieldDefaultValue(
				"HMIEmbeddedStickyObject",
				"HMIEmbeddedStickyObjectRelativePath",
				string.Empty );
			database.ChangeFieldDefaultValue(
				"HMIEmbeddedStickyObject",
				"HMIEmbeddedStickyObjectFullPath",
				string.Empty );
			database.ChangeFieldDefaultValue(
				"HMIEmbeddedStickyObject",
				"HMIEmbeddedStickyObjectFileName",
				string.Empty );

			database.ChangeFieldDefaultValue(
				"HMIEmbeddedStickyObjectBLOB",
				"HMIEmbeddedStickyObjectFileSize",
				0 );
		}
		#endregion Static methods
    }
	#endregion class DaoDataConnectionBase
}
