/*
 * Supplies the shared lifecycle and broker caching for a file-backed data connection, leaving
 * storage work (open, close, create, extended properties, schema load and update) and broker
 * construction to abstract members that a subclass implements. Public workflows call those
 * primitives in a fixed order: create then schema-edit then open for a new source; open then bump
 * counters; set the successful-close flag then close. Brokers are built on first request and kept
 * in fields and dictionaries until a disposing close drops them. The active data set type ID
 * selects the current schema, which is rebuilt and merged with child schemas whenever that ID
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Reflection;
using System.Diagnostics;
using System.Text;
using System.Data;

namespace Syrofen.Domain.DataObjects
{
	/// <summary>
	/// Every workflow in this class depends on the abstract storage and factory members below. A
	/// subclass must make IsOpen reflect OpenConnection and CloseConnectionBasic, because several
	/// setters and checks branch on it.
	/// </summary>
	public abstract class FileDataConnectionBase : IDataConnection, IDataConnectionEvents, IDataConnectionMessaging, IFileDataConnection, IDataConnectionSchemaUpdate
	{
		/// <summary>
		/// Storage-specific public operations. Nothing in this class calls Compact or UpdateCaches,
		/// so their sequencing belongs to the subclass and its callers.
		/// </summary>
		public abstract void Flush();
		public abstract bool IsOpen();
		public abstract object GetExtendedPropertyValue(string name);
		public abstract void SetExtendedPropertyValue(string name, object value);
		public abstract void Compact(CompactOperationContext context);
		public abstract void UpdateCaches(CompactOperationContext context);

		/// <summary>
		/// Storage primitives used by the workflows. OpenConnection and CloseConnectionBasic open
		/// and close only the underlying store and never touch cached brokers. CloseConnection
		/// layers broker handling on top of them.
		/// </summary>
		protected abstract string DdlScriptResourcePath { get; }
		protected abstract string SchemaInfoTableName { get; }
		protected abstract bool IsDataSourceBasic();
		protected abstract bool IsSourceReadOnly();
		/// <summary>
		/// openExclusive is true only from BeginSchemaEdit. The probe paths
		/// (IsPreviousSchemaVersion and IsDataSourceImpl) open non-exclusively.
		/// </summary>
		protected abstract void OpenConnection(bool openExclusive);
		protected abstract void CloseConnectionBasic();
		protected abstract void CreateDataSource(string fileName);
		protected abstract Version GetExpectedCoreSchemaVersion();
		/// <summary>
		/// AddStandardExtendedProperty creates a property on a store that has not yet been
		/// initialised and takes an initial value. The Get and Set pair read and overwrite an
		/// existing property by name and data type.
		/// </summary>
		protected abstract void AddStandardExtendedProperty(object connection, string name, Support.Support.FieldDataType dataType, object value);
		protected abstract object GetStandardExtendedProperty(string name, Support.Support.FieldDataType dataType);
		protected abstract void SetStandardExtendedProperty(string name, Support.Support.FieldDataType dataType, object value);
		protected abstract void UpdateSchemaBasic();
		protected abstract object GetConnectionObject();
		protected abstract SchemaVersion GetCoreSchemaVersionImpl();

		/// <summary>
		/// Broker factories. Most are called only when the matching cache lookup misses, so each
		/// key normally gets one instance until a disposing close clears the caches. The
		/// cross-element and field-collection factories are called on every request.
		/// </summary>
		protected abstract IAlternativeManagerDataBroker NewAlternativeManagerDataBroker(int alternativeTypeID);
		protected abstract IDomainDataSetTypeDataBroker NewDomainDataSetTypeDataBroker();
		protected abstract IAlternativeTypeDataBroker NewAlternativeTypeDataBroker();
		protected abstract IDomainElementTypeDataBroker NewDomainElementTypeDataBroker();
		protected abstract ISupportElementTypeDataBroker NewSupportElementTypeDataBroker();
		protected abstract IDomainDataSetFieldTypeDataBroker NewDomainDataSetFieldTypeDataBroker();
		protected abstract IDomainElementFieldTypeDataBroker NewDomainElementFieldTypeDataBroker();
		protected abstract ISupportElementFieldTypeDataBroker NewSupportElementFieldTypeDataBroker();
		protected abstract ISystemRecordFieldTypeDataBroker NewSystemRecordFieldTypeDataBroker();
		protected abstract IModelingElementFieldTypeDataBroker NewModelingElementFieldTypeDataBroker(ModelingElementType type);
		protected abstract IEnumeratedTypeMemberDataBroker NewModelingElementEnumeratedTypeMemberDataBroker(ModelingElementType type);
		protected abstract IEnumeratedTypeMemberDataBroker NewDomainElementEnumeratedTypeMemberDataBroker();
		protected abstract IEnumeratedTypeMemberDataBroker NewSupportElementEnumeratedTypeMemberDataBroker();
		protected abstract IEnumeratedTypeMemberDataBroker NewSystemRecordEnumeratedTypeMemberDataBroker();
		protected abstract IResultRecordTypeDataBroker NewResultRecordTypeDataBroker();
		protected abstract IStoredQueryDataBroker NewStoredQueryDataBroker();
		protected abstract INumericalEngineFieldTypeDataBroker NewNumericalEngineFieldTypeDataBroker();
		protected abstract INumericalEngineTypeDataBroker NewNumericalEngineTypeDataBroker();
		protected abstract INumericFormatterDataBroker NewNumericFormatterDataBroker();
		protected abstract IDomainDataSetDataBroker NewDomainDataSetDataBroker();
		protected abstract IScenarioManagerDataBroker NewScenarioManagerDataBroker();
		protected abstract IModelingElementManagerDataBroker NewSelectionSetManagerDataBroker(SelectionSetType selectionSetType);
		protected abstract ISupportElementManagerDataBroker NewSupportElementManagerDataBroker(int supportElementTypeID);
		protected abstract IModelingElementManagerDataBroker NewModelingElementManagerDataBroker(ModelingElementType type, int elementTypeID);
		protected abstract IPrototypeManagerDataBroker NewPrototypeSupportElementManagerDataBroker(int supportElementTypeID);
		protected abstract IPrototypeManagerDataBroker NewPrototypeDomainElementManagerDataBroker(int domainElementTypeID);
		protected abstract IAlternativeRecordDataBroker NewAlternativeRecordDataBroker(int alternativeTypeID, int domainElementTypeID);
		protected abstract ISystemAlternativeRecordDataBroker NewSystemAlternativeRecordDataBroker(int alternativeTypeID);
		protected abstract IDomainElementManagerDataBroker NewDomainElementManagerDataBroker(int domainElementTypeID);
		protected abstract IModelingElementDataBroker NewModelingElementDataBroker();

		protected abstract ICrossElementFieldListManagerDataBroker NewAlternativeCrossElementFieldListManagerDataBroker(int domainElementTypeID, IDomainElementFieldType fieldType);
		protected abstract ICrossElementFieldListManagerDataBroker NewSupportCrossElementFieldListManagerDataBroker(int supportElementTypeID, ISupportElementFieldType fieldType);
		protected abstract IFieldCollectionDataReaderBroker NewDomainElementFieldCollectionDataReaderBroker(string queryName, int domainElementTypeID, int domainDataSetID, FieldTypeCollection expectedFieldTypes, IDictionary parametersMap);

		/// <summary>
		/// Checked before the exclusive open in BeginSchemaEdit, so a refusal raises the
		/// schema-edit error instead of a failure inside OpenConnection.
		/// </summary>
		protected abstract bool CanOpenConnectionExclusively();

		/// <summary>
		/// Both values are stored as given and may be null. A null progress indicator is replaced
		/// lazily by the ProgressIndicator getter.
		/// </summary>
		public void Initialize(Support.User.IMessageQuestionHandler messageQuestionHandler, Support.User.IProgressIndicator progressIndicator)
		{
			this.messageQuestionHandler = messageQuestionHandler;
			this.progressIndicator = progressIndicator;
		}

		public Support.User.IMessageQuestionHandler MessageQuestionHandler { get { return this.messageQuestionHandler; } }

		public Support.User.IProgressIndicator ProgressIndicator
		{
			get
			{
				// Substitutes a no-op indicator and keeps it, so callers such as
				// UpdateGISIDsDelimited can report progress without checking for null.
				if (this.progressIndicator == null)
				{
					this.progressIndicator = new Support.User.NullProgressIndicator();
				}
				return this.progressIndicator;
			}
		}
		private Support.User.IProgressIndicator progressIndicator;
		private Support.User.IMessageQuestionHandler messageQuestionHandler;

		/// <summary>
		/// Applies the three field-type row repairs only when currentSchema equals one of two exact
		/// versions. Every other version passes through unchanged, and the outcome depends on
		/// currentSchema alone. FixCONNECTSchema handles a different set of versions when a schema
		/// edit begins.
		/// </summary>
		public virtual void BeforeSchemaUpdate(SchemaVersion currentSchema, SchemaVersion expectedSchema)
		{
            SchemaVersion version85572 = new SchemaVersion(8, 11, 5, 72);
			SchemaVersion version85102 = new SchemaVersion(8, 11, 5, 102);

            if (currentSchema == version85572 || currentSchema == version85102)
            {
                UpdateCONNECTFieldTypeRow(currentSchema.MetaDataCache, "HmiHasCONNECTProject");
                UpdateCONNECTFieldTypeRow(currentSchema.MetaDataCache, "HmiCONNECTProjectGUID");
                UpdateCONNECTFieldTypeRow(currentSchema.MetaDataCache, "HmiCONNECTProjectName");
            }
        }

		/// <summary>
		/// The FileName setter throws while the connection is open, so this overload fails before
		/// anything is created when a source is already open.
		/// </summary>
		public void NewDataSource(string fileName)
		{
			this.FileName = fileName;
			this.NewDataSource();
		}

		/// <summary>
		/// Order matters: the empty store is created first, the schema is loaded into it inside an
		/// exclusive schema-edit bracket, and only then is it opened normally. On a fresh file
		/// BeginSchemaEdit sees a closed connection, so EndSchemaEdit closes with full broker
		/// disposal and Open starts from a clean state.
		/// </summary>
		public virtual void NewDataSource()
		{
			if (this.IsOpen())
				throw new ApplicationException(Support.Support.TextManager.Current["ex_ConnectionAlreadyOpen"]);

			// A null or empty name raises an IOException with no message before anything is
			// touched on disk.
			if (string.IsNullOrEmpty(this.FileName))
				throw new System.IO.IOException();

			this.CreateDataSource(this.FileName);

			this.BeginSchemaEdit();
			this.LoadSchema();
			this.EndSchemaEdit();
			this.Open();
		}

		/// <summary>
		/// Raised synchronously on the calling thread from the On* helpers below.
		/// ActiveDataSetTypeIDChanged fires only through the public ActiveDataSetTypeID setter,
		/// never from the internal switches.
		/// </summary>
		public event EventHandler ActiveDataSetTypeIDChanged;
		public event SubDomainDataSetTypeMergeEventHandler BeforeSubDomainDataSetTypeMerge;
		public event EventHandler ReloadingCurrentSchemaVersion;
		public event SchemaVersionEventHandler BeforeSubSchemaMerge;

		public ConnectionMode ConnectionMode { get { return this.connectionMode; } }

		/// <summary>
		/// Returns false while the connection is open. Otherwise the file must be a data source,
		/// and its stored core version is compared with the expected one; the file is opened for
		/// that read and closed again.
		/// </summary>
		public virtual bool IsPreviousSchemaVersion()
		{
			if (this.IsOpen())
				return false;

			// IsDataSource opens and closes the store by itself when it is closed. A false result
			// here raises a bare Exception rather than returning a value.
			if (!this.IsDataSource())
				throw new Exception();

			// The probe uses a non-exclusive open and closes in finally even if reading the
			// version throws. Cached brokers are not touched. IsPreviousSchemaVersionImpl leaves
			// the stored version in CoreSchemaVersion after the close.
			this.OpenConnection(false);
			try
			{
				return this.IsPreviousSchemaVersionImpl();
			}
			finally
			{
				this.CloseConnectionBasic();
			}
		}

		public bool IsDataSource()
		{
			// Passing true makes a probe that opens the store close it again. A connection that
			// was already open stays open.
			return this.IsDataSourceImpl(true);
		}

		public virtual void Open()
		{
			// EnableCoreSchemaUpdate becomes OpenImpl's checkSchemaVersion argument, and the
			// active data set type is initialised. The base OpenImpl is empty, so the real opening
			// happens in the subclass override.
			this.OpenImpl(this.EnableCoreSchemaUpdate, true);

			// Counters are written after the open succeeds, and only to a writable store when
			// counting is enabled. For example, stored counts of 3 and 40 become 4 and 41.
			if (this.ShouldUpdateCounters && !this.IsSourceReadOnly())
			{
				this.UpdateDataSourceCounters();
			}
		}

		public virtual void Close()
		{
			// The flag is written before the store closes. A failure to write it is only traced,
			// so the connection still closes.
			try
			{
				this.SetStandardExtendedProperty("HMISuccessfulClose", Support.Support.FieldDataType.Boolean, true);
			}
			catch (Exception ex)
			{
				Support.Library.TraceLibrary.WriteLine(Support.Library.TraceLibrary.CurrentTraceLevel, this, "Close", ex.Message);
			}
			finally
			{
				// Passing true disposes and drops every cached broker and resets the current
				// schema and the active ID to 0. If this call throws, the line below that clears
				// the core schema does not run.
				this.CloseConnection(true);
			}

			this.coreSchemaVersion = null;
		}

		/// <summary>
		/// Brokers are only closed, not disposed, so they stay cached and are reused by the next
		/// request with the same key.
		/// </summary>
		public void Deactivate() { this.DisconnectBrokers(); }

		public void CreateExtendedProperty(string name, Support.Support.FieldDataType type, object defaultValue)
		{
			// Uses the live connection object, so the store must be open for the property to be
			// created.
			this.AddStandardExtendedProperty(this.GetConnectionObject(), name, type, defaultValue);
		}

		public void UpdateCoreSchemaVersion()
		{
			// Rewrites only the stored HMICoreSchemaVersion text with the expected version. The
			// in-memory CoreSchemaVersion object is left unchanged.
			this.UpdateSchemaVersion();
		}

		public void BeginSchemaEdit()
		{
			if (this.ConnectionMode == ConnectionMode.SchemaEdit)
				throw new ApplicationException(Support.Support.TextManager.Current["ex_SchemaEditAlreadySet"]);

			// Both values are recorded so that EndSchemaEdit can reopen normally and restore the
			// same active data set type afterwards.
			this.ShouldOpenAfterEndSchemaEdit = this.IsOpen();
			this.ActiveDataSetTypeIDBeforeBeginSchemaEdit = this.ActiveDataSetTypeID;

			// The normal connection is closed without disposal, so its brokers stay cached. If the
			// exclusive check below then throws, the connection remains closed.
			if (this.ShouldOpenAfterEndSchemaEdit)
				this.CloseConnection(false);

			if (!this.CanOpenConnectionExclusively())
				throw new ApplicationException(Support.Support.TextManager.Current["ex_CouldntOpenDatabaseExclusively"]);

			this.OpenConnection(true);
			// The mode is set before the reload, so ReloadCurrentSchemaVersion skips merging child
			// data set types. The schema being edited contains only the active type's own schema.
			this.SetConnectionMode(ConnectionMode.SchemaEdit);
			this.ReloadCurrentSchemaVersion();

			try
			{
				// Repairs run before EnforceConstraints is turned on, so duplicate rows removed by
				// UpdateCONNECTFieldTypeRow no longer exist when the DataSet validates its
				// constraints.
				FixCONNECTSchema(this.CurrentSchemaVersion, null);
				FixProductSpecificMetaData();

				// Setting EnforceConstraints to true on a DataSet checks the rows already present
				// and throws a ConstraintException if any constraint is violated.
				this.CurrentSchemaVersion.MetaDataCache.EnforceConstraints = true;
			}
			catch (Exception ex)
			{
				// The integrity check runs before the exception is rethrown. The exclusive
				// connection and SchemaEdit mode are left as they are, so the caller still has to
				// finish the bracket.
				this.CurrentSchemaVersion.CheckDataIntegrity();
				throw ex;
			}
		}

		/// <summary>
		/// Subclass hook that runs inside BeginSchemaEdit after the CONNECT-field repair and before
		/// constraints are enforced. Anything it throws goes through the same integrity-check path.
		/// </summary>
		protected virtual void FixProductSpecificMetaData()
		{ }

		public void EndSchemaEdit()
		{
			if (this.ConnectionMode != ConnectionMode.SchemaEdit)
				throw new ApplicationException(Support.Support.TextManager.Current["ex_SchemaEditModeRequired"]);

			// The edited schema is written back under the active ID while the exclusive connection
			// is still open.
			this.DomainDataSetTypeDataBroker.UpdateDataSetTypeSchema(this.ActiveDataSetTypeID, this.CurrentSchemaVersion);

			this.SetConnectionMode(ConnectionMode.Default);
			// A connection that was closed before the edit is closed with full broker disposal. A
			// connection that was open is closed without disposal, which keeps the current schema
			// and active ID for the reopen below.
			this.CloseConnection(!this.ShouldOpenAfterEndSchemaEdit);

			if (this.ShouldOpenAfterEndSchemaEdit)
			{
				// The reopen skips the schema-version check and skips initialising the active ID,
				// so the ID stays as it was before unless the subclass's OpenImpl changes it.
				this.OpenImpl(false, false);

				if (this.ActiveDataSetTypeIDBeforeBeginSchemaEdit != 0)
				{
					// When the ID is unchanged, the reload now runs in Default mode and merges the
					// child schemas that the edit left out. Otherwise the public setter switches
					// back to the saved ID and raises ActiveDataSetTypeIDChanged. A saved ID of 0
					// triggers neither path.
					if (this.ActiveDataSetTypeID == this.ActiveDataSetTypeIDBeforeBeginSchemaEdit)
					{
						this.ReloadCurrentSchemaVersion();
					}
					else
					{
						this.ActiveDataSetTypeID = this.ActiveDataSetTypeIDBeforeBeginSchemaEdit;
					}
				}
			}
		}

		public bool EnableCoreSchemaUpdate
		{
			get
			{
				return this.enableCoreSchemaUpdate;
			}
			set
			{
				// Changeable only while closed, because Open reads it to decide whether OpenImpl
				// checks the schema version. The default is true.
				if (this.IsOpen())
					throw new ApplicationException();
				this.enableCoreSchemaUpdate = value;
			}
		}

		public bool ShouldUpdateCounters
		{
			get
			{
				return this.shouldUpdateCounters;
			}
			set
			{
				// Changeable only while closed, because Open reads it once right after opening.
				// The default is true.
				if (this.IsOpen())
					throw new ApplicationException();
				this.shouldUpdateCounters = value;
			}
		}

		/// <summary>
		/// Only closes brokers and keeps them cached. SetActiveDataSetTypeIDBasic calls this on
		/// every switch of the active ID.
		/// </summary>
		public void DisconnectBrokers() { this.DisconnectBrokersImpl(false); }

		public string[] GetCurrentlyHiddenDomainDataSetTypeNames()
		{
			// Before the first schema reload the list does not exist, so an empty array is
			// returned. Otherwise the caller gets a copy and cannot change the stored list.
			if (this.currentHiddenDomainDataSetTypeNames == null)
				return new string[0];

			return this.currentHiddenDomainDataSetTypeNames.ToArray();
		}

		public void ReloadCurrentSchemaVersion()
		{
			// Replaces the current schema outright with the active type's own schema, so any
			// earlier merges are discarded. The event fires after that replacement but before any
			// child is merged, and the hidden list is reset on every reload.
			this.currentSchemaVersion = this.DomainDataSetTypeDataBroker.GetDataSetTypeSchema(this.ActiveDataSetTypeID);
			this.OnReloadingCurrentSchemaVersion();
			this.currentHiddenDomainDataSetTypeNames = new List<string>();

			// Add currentSchemaVersion with the schema from all child domain data set types
			if (this.ConnectionMode == ConnectionMode.Default)
			{
				// Child types are merged only in Default mode, so a schema being edited never
				// contains child fields.
				Support.Support.HmIDCollection subDomainDataSetTypeIDs = this.DomainDataSetTypeDataBroker.DomainDataSetTypeIDs(this.ActiveDataSetTypeID);

				if (subDomainDataSetTypeIDs.Count > 0)
				{
					for (int i = 0; i < subDomainDataSetTypeIDs.Count; i++)
					{
						int subDomainDataSetTypeID = subDomainDataSetTypeIDs[i];
						string name = this.DomainDataSetTypeDataBroker.GetName(subDomainDataSetTypeID);
						bool canBeHidden = this.DomainDataSetTypeDataBroker.GetCanBeHidden(subDomainDataSetTypeID);
						// One event args object is raised per child, and a handler opts that child
						// out by setting Hide. canBeHidden is passed along, but the code below
						// follows Hide alone.
						SubDomainDataSetTypeMergeEventArgs e = new SubDomainDataSetTypeMergeEventArgs(this.ActiveDataSetTypeID, subDomainDataSetTypeID, name, canBeHidden);
						this.OnBeforeSubDomainDataSetTypeMerge(e);

						// For example, with children 5 and 7 and a handler that hides 7, the
						// current schema ends up as the active schema plus 5, and the hidden list
						// holds the name of 7.
						if (e.Hide)
						{
							this.currentHiddenDomainDataSetTypeNames.Add(name);
						}
						else
						{
							SchemaVersion subSchemaVersion = this.DomainDataSetTypeDataBroker.GetDataSetTypeSchema(subDomainDataSetTypeID);
							this.OnBeforeSubSchemaMerge(new SchemaVersionEventArgs(subSchemaVersion));
							// Children are merged in the order the broker returns their IDs, and
							// each merge is tagged with its child ID. The child's text resource
							// assembly is loaded after its schema is merged.
							this.currentSchemaVersion.Merge(subSchemaVersion, subDomainDataSetTypeID);
							this.LoadTextResourceAssembly(subDomainDataSetTypeID);
						}
					}
				}
			}
		}

		public void LoadSchema()
		{
			if (this.ConnectionMode != ConnectionMode.SchemaEdit)
				throw new ApplicationException(Support.Support.TextManager.Current["ex_InvalidModeForOperation"]);

			// A fresh core schema object replaces any earlier one and takes its four version parts
			// from the expected version. The current schema is not touched.
			this.coreSchemaVersion = this.NewSchemaVersion();

			Version coreSchemaVersion = this.GetExpectedCoreSchemaVersion();
			this.CoreSchemaVersion.Major = coreSchemaVersion.Major;
			this.CoreSchemaVersion.Minor = coreSchemaVersion.Minor;
			this.CoreSchemaVersion.Build = coreSchemaVersion.Build;
			this.CoreSchemaVersion.Revision = coreSchemaVersion.Revision;

			// The subclass builds the store's schema first. The standard extended properties are
			// added afterwards with their initial values, and UpdateSchema then runs the subclass
			// update and records the version.
			this.LoadSchemaImpl(this.GetConnectionObject());

			this.AddStandardExtendedProperties(this.GetConnectionObject());

			this.UpdateSchema();
		}

		public void UpdateSchema()
		{
			if (this.ConnectionMode != ConnectionMode.SchemaEdit)
				throw new ApplicationException(Support.Support.TextManager.Current["ex_SchemaEditModeRequired"]);

			// The version property is rewritten only after UpdateSchemaBasic returns, so a failed
			// update leaves the stored version as it was.
			this.UpdateSchemaBasic();
			this.UpdateSchemaVersion();
		}

		/// <summary>
		/// The following methods return Data Brokers.
		/// </summary>
		public virtual IAlternativeManagerDataBroker AlternativeManagerDataBroker(int alternativeTypeID)
		{
			// Cached per alternative type ID. Repeated calls with the same ID return the same
			// instance until a disposing close clears the caches. The typed wrappers below follow
			// this pattern, except the two cross-element methods and the field-collection method.
			return this.AlternativeManagerDataBrokerImpl(alternativeTypeID);
		}
		public virtual ISupportElementManagerDataBroker SupportElementManagerDataBroker(int supportElementTypeID)
		{
			return this.SupportElementManagerDataBrokerImpl(supportElementTypeID);
		}
		public virtual IModelingElementManagerDataBroker ModelingElementManagerDataBroker(ModelingElementType type, int elementTypeID)
		{
			return this.ModelingElementManagerDataBrokerImpl(type, elementTypeID);
		}
		public virtual IAlternativeRecordDataBroker AlternativeRecordDataBroker(int alternativeTypeID, int domainElementTypeID)
		{
			return this.AlternativeRecordDataBrokerImpl(alternativeTypeID, domainElementTypeID);
		}
		public virtual ISystemAlternativeRecordDataBroker SystemAlternativeRecordDataBroker(int alternativeTypeID)
		{
			return this.SystemAlternativeRecordDataBrokerImpl(alternativeTypeID);
		}
		public IDomainElementManagerDataBroker DomainElementManagerDataBroker(int domainElementTypeID)
		{
			return this.DomainElementManagerDataBrokerImpl(domainElementTypeID);
		}
		public IPrototypeManagerDataBroker PrototypeDomainElementManagerDataBroker(int domainElementTypeID)
		{
			return this.PrototypeDomainElementManagerDataBrokerImpl(domainElementTypeID);
		}
		public IPrototypeManagerDataBroker PrototypeSupportElementManagerDataBroker(int supportElementTypeID)
		{
			return this.PrototypeSupportElementManagerDataBrokerImpl(supportElementTypeID);
		}
		public ICrossElementFieldListManagerDataBroker AlternativeCrossElementFieldListManagerDataBroker(int domainElementTypeID, IDomainElementFieldType fieldType, int alternativeID)
		{
			// Unlike the other wrappers, every call builds a new broker and disposes the one
			// previously cached for the same key. See
			// AlternativeCrossElementFieldListManagerDataBrokerImpl.
			return this.AlternativeCrossElementFieldListManagerDataBrokerImpl(domainElementTypeID, fieldType, alternativeID);
		}
		public ICrossElementFieldListManagerDataBroker SupportCrossElementFieldListManagerDataBroker(int supportElementTypeID, ISupportElementFieldType fieldType)
		{
			return this.SupportCrossElementFieldListManagerDataBrokerImpl(supportElementTypeID, fieldType);
		}
		public IFieldCollectionDataReaderBroker DomainElementFieldCollectionDataReaderBroker(string queryName, int domainElementTypeID, int domainDataSetID, FieldTypeCollection expectedFieldTypes, IDictionary parametersMap)
		{
			// Not cached: each call returns a new reader broker straight from the factory.
			return this.DomainElementFieldCollectionDataReaderBrokerImpl(queryName, domainElementTypeID, domainDataSetID, expectedFieldTypes, parametersMap);
		}

		/// <summary>
		/// Method to logically switch domain data sets
		/// </summary>
		public int ActiveDataSetTypeID
		{
			get
			{
				return this.activeDataSetTypeID;
			}
			set
			{
				// Assigning the current value does nothing and raises no event. A change closes
				// the cached brokers, reloads the schema for a nonzero ID, and then raises
				// ActiveDataSetTypeIDChanged. Assigning 0 leaves the current schema as it was.
				if (this.activeDataSetTypeID != value)
				{
					this.SetActiveDataSetTypeIDBasic(value);
					this.OnActiveDataSetTypeIDChanged(EventArgs.Empty);
				}
			}
		}
		private int activeDataSetTypeID;

		/// <summary>
		/// Schema information.
		/// </summary>
		public SchemaVersion CoreSchemaVersion { get { return this.coreSchemaVersion; } }

		public SchemaVersion CurrentSchemaVersion
		{
			get
			{
				// After a disposing close sets the schema to null, reading this returns a new
				// empty SchemaVersion rather than null.
				if (this.currentSchemaVersion == null)
					this.currentSchemaVersion = this.NewSchemaVersion();

				return this.currentSchemaVersion;
			}
		}

		/// <summary>
		/// Method to push and retrieve the FileName.
		/// </summary>
		public string FileName
		{
			get
			{
				return this.fileName;
			}
			set
			{
				// The name cannot change while a store is open, which keeps FileName matched to
				// the connection that is open.
				if (this.IsOpen())
					throw new ApplicationException();

				this.fileName = value;
			}
		}
		private string fileName;

		public bool CheckSuccessfulCloseFlag
		{
			get
			{
				return this.checkSuccessfulCloseFlag;
			}
			set
			{
				// Settable only while closed. The default is true.
				if (this.IsOpen())
					throw new ApplicationException();

				this.checkSuccessfulCloseFlag = value;
			}
		}
		private bool checkSuccessfulCloseFlag = true;

		internal void SetCurrentSchemaVersion(SchemaVersion schemaVersion)
		{
			// Replaces the schema directly, without raising events or merging children.
			// CloseConnection uses it to clear the schema with null.
			this.currentSchemaVersion = schemaVersion;
		}

		internal void FixCONNECTSchema(SchemaVersion currentSchema, SchemaVersion expectedSchema)
		{
			SchemaVersion version85572 = new SchemaVersion(8, 11, 5, 72);
			SchemaVersion version85102 = new SchemaVersion(8, 11, 5, 102);
			SchemaVersion version8117 = new SchemaVersion(8, 11, 7, 9);
			SchemaVersion version8116 = new SchemaVersion(8, 11, 6, 91);
			SchemaVersion version8119 = new SchemaVersion(8, 11, 9, 3);

			if ((currentSchema > version85102 && currentSchema <= version8117) || (currentSchema > version85572 && currentSchema <= version8116) || currentSchema == version8119)
			{
				UpdateCONNECTFieldTypeRow(currentSchema.MetaDataCache, "HmiHasCONNECTProject");
				UpdateCONNECTFieldTypeRow(currentSchema.MetaDataCache, "HmiCONNECTProjectGUID");
				UpdateCONNECTFieldTypeRow(currentSchema.MetaDataCache, "HmiCONNECTProjectName");
			}
		}

		private static string GetPreferredPath()
		{
			// Returns the directory of this library's assembly file. LoadTextResourceAssembly
			// looks for text resource assemblies there.
			return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
		}

		/// <summary>
		/// The following methods return Data Brokers.
		/// </summary>
		public IDomainDataSetTypeDataBroker DomainDataSetTypeDataBroker
		{
			get
			{
				// Created on first access and kept until DisposeBrokers drops the reference. The
				// next access then builds a new broker. ReloadCurrentSchemaVersion, EndSchemaEdit
				// and the maintenance passes all go through this property. The single-broker
				// properties that follow use the same lazy pattern.
				if (this.domainDataSetTypeDataBroker == null)
					this.domainDataSetTypeDataBroker = this.NewDomainDataSetTypeDataBroker();

				return this.domainDataSetTypeDataBroker;
			}
		}

		public IAlternativeTypeDataBroker AlternativeTypeDataBroker
		{
			get
			{
				if (this.alternativeTypeDataBroker == null)
					this.alternativeTypeDataBroker = this.NewAlternativeTypeDataBroker();

				return this.alternativeTypeDataBroker;
			}
		}

		public IDomainElementTypeDataBroker DomainElementTypeDataBroker
		{
			get
			{
				if (this.domainElementTypeDataBroker == null)
					this.domainElementTypeDataBroker = this.NewDomainElementTypeDataBroker();

				return this.domainElementTypeDataBroker;
			}
		}

		public ISupportElementTypeDataBroker SupportElementTypeDataBroker
		{
			get
			{
				if (this.supportElementTypeDataBroker == null)
					this.supportElementTypeDataBroker = this.NewSupportElementTypeDataBroker();

				return this.supportElementTypeDataBroker;
			}
		}

		public IDomainDataSetFieldTypeDataBroker DomainDataSetFieldTypeDataBroker
		{
			get
			{
				if (this.domainDataSetFieldTypeDataBroker == null)
					this.domainDataSetFieldTypeDataBroker = this.NewDomainDataSetFieldTypeDataBroker();

				return this.domainDataSetFieldTypeDataBroker;
			}
		}

		public IDomainElementFieldTypeDataBroker DomainElementFieldTypeDataBroker
		{
			get
			{
				if (this.domainElementFieldTypeDataBroker == null)
					this.domainElementFieldTypeDataBroker = this.NewDomainElementFieldTypeDataBroker();

				return this.domainElementFieldTypeDataBroker;
			}
		}

		public ISupportElementFieldTypeDataBroker SupportElementFieldTypeDataBroker
		{
			get
			{
				if (this.supportElementFieldTypeDataBroker == null)
					this.supportElementFieldTypeDataBroker = this.NewSupportElementFieldTypeDataBroker();

				return this.supportElementFieldTypeDataBroker;
			}
		}

		public ISystemRecordFieldTypeDataBroker SystemRecordFieldTypeDataBroker
		{
			get
			{
				if (this.systemRecordFieldTypeDataBroker == null)
					this.systemRecordFieldTypeDataBroker = this.NewSystemRecordFieldTypeDataBroker();

				return this.systemRecordFieldTypeDataBroker;
			}
		}

		public IModelingElementFieldTypeDataBroker ModelingElementFieldTypeDataBroker(ModelingElementType type)
		{
			IModelingElementFieldTypeDataBroker dataBroker = null;
			// One broker per ModelingElementType, and the backing dictionary is itself created on
			// demand. The TryGetValue guard keeps Add from ever seeing a duplicate key.
			if (!this.ModelingElementFieldTypeDataBrokers.TryGetValue(type, out dataBroker))
			{
				dataBroker = this.NewModelingElementFieldTypeDataBroker(type);
				this.ModelingElementFieldTypeDataBrokers.Add(type, dataBroker);
			}
			return dataBroker;
		}

		public IEnumeratedTypeMemberDataBroker SupportElementEnumeratedTypeMemberDataBroker
		{
			get
			{
				if (this.supportElementEnumeratedTypeMemberDataBroker == null)
					this.supportElementEnumeratedTypeMemberDataBroker = this.NewSupportElementEnumeratedTypeMemberDataBroker();

				return this.supportElementEnumeratedTypeMemberDataBroker;
			}
		}

		public IEnumeratedTypeMemberDataBroker SystemRecordEnumeratedTypeMemberDataBroker
		{
			get
			{
				if (this.systemRecordEnumeratedTypeMemberDataBroker == null)
					this.systemRecordEnumeratedTypeMemberDataBroker = this.NewSystemRecordEnumeratedTypeMemberDataBroker();

				return this.systemRecordEnumeratedTypeMemberDataBroker;
			}
		}

		public IEnumeratedTypeMemberDataBroker DomainElementEnumeratedTypeMemberDataBroker
		{
			get
			{
				if (this.domainElementEnumeratedTypeMemberDataBroker == null)
					this.domainElementEnumeratedTypeMemberDataBroker = this.NewDomainElementEnumeratedTypeMemberDataBroker();

				return this.domainElementEnumeratedTypeMemberDataBroker;
			}
		}

		public IEnumeratedTypeMemberDataBroker ModelingElementEnumeratedTypeMemberDataBroker(ModelingElementType type)
		{
			IEnumeratedTypeMemberDataBroker dataBroker = null;
			// One broker per ModelingElementType, with the same lazy caching and duplicate-free
			// Add as the field-type brokers above.
			if (!this.ModelingElementEnumeratedTypeMemberDataBrokers.TryGetValue(type, out dataBroker))
			{
				dataBroker = this.NewModelingElementEnumeratedTypeMemberDataBroker(type);
				this.ModelingElementEnumeratedTypeMemberDataBrokers.Add(type, dataBroker);
			}
			return dataBroker;
		}

		public IStoredQueryDataBroker StoredQueryDataBroker
		{
			get
			{
				if (this.storedQueryDataBroker == null)
					this.storedQueryDataBroker = this.NewStoredQueryDataBroker();

				return this.storedQueryDataBroker;
			}
		}

		public INumericalEngineTypeDataBroker NumericalEngineTypeDataBroker
		{
			get
			{
				if (this.numericalEngineTypeDataBroker == null)
					this.numericalEngineTypeDataBroker = this.NewNumericalEngineTypeDataBroker();

				return this.numericalEngineTypeDataBroker;
			}
		}

		public IResultRecordTypeDataBroker ResultRecordTypeDataBroker
		{
			get
			{
				if (this.resultRecordTypeDataBroker == null)
					this.resultRecordTypeDataBroker = this.NewResultRecordTypeDataBroker();

				return this.resultRecordTypeDataBroker;
			}
		}

		public INumericalEngineFieldTypeDataBroker NumericalEngineFieldTypeDataBroker
		{
			get
			{
				if (this.numericalEngineFieldTypeDataBroker == null)
					this.numericalEngineFieldTypeDataBroker = this.NewNumericalEngineFieldTypeDataBroker();

				return this.numericalEngineFieldTypeDataBroker;
			}
		}

		public IDomainDataSetDataBroker DomainDataSetDataBroker
		{
			get
			{
				if (this.domainDataSetDataBroker == null)
					this.domainDataSetDataBroker = this.NewDomainDataSetDataBroker();

				return this.domainDataSetDataBroker;
			}
		}

		public IScenarioManagerDataBroker ScenarioManagerDataBroker
		{
			get
			{
				if (this.scenarioManagerDataBroker == null)
					this.scenarioManagerDataBroker = this.NewScenarioManagerDataBroker();

				return this.scenarioManagerDataBroker;
			}
		}

		public INumericFormatterDataBroker NumericFormatterDataBroker
		{
			get
			{
				if (this.numericFormatterDataBroker == null)
					this.numericFormatterDataBroker = this.NewNumericFormatterDataBroker();

				return this.numericFormatterDataBroker;
			}
		}

		public ISelectionSetManagerDataBroker SelectionSetManagerDataBroker(SelectionSetType selectionSetType)
		{
			ISelectionSetManagerDataBroker dataBroker = null;
			if (!this.SelectionSetManagerDataBrokers.TryGetValue(selectionSetType, out dataBroker))
			{
				// The factory's result is cast to the selection-set interface, so an
				// implementation lacking it throws InvalidCastException here. This cache is
				// separate from ModelingElementManagerDataBrokers.
				dataBroker = (ISelectionSetManagerDataBroker)this.NewSelectionSetManagerDataBroker(selectionSetType);
				this.SelectionSetManagerDataBrokers.Add(selectionSetType, dataBroker);
			}
			return dataBroker;
		}

		public virtual IModelingElementDataBroker ModelingElementDataBroker
		{
			get
			{
				if (this.modelingElementDataBroker == null)
					this.modelingElementDataBroker = this.NewModelingElementDataBroker();
				return this.modelingElementDataBroker;
			}
		}

		protected IDictionary<ModelingElementType, IModelingElementFieldTypeDataBroker> ModelingElementFieldTypeDataBrokers
		{
			get
			{
				// The cache dictionaries are created on first use and set to null by
				// DisposeBrokers. Dispose(IDictionary) has already emptied them by that point.
				if (this.modelingElementFieldTypeDataBrokers == null)
					this.modelingElementFieldTypeDataBrokers = new Dictionary<ModelingElementType, IModelingElementFieldTypeDataBroker>();
				return this.modelingElementFieldTypeDataBrokers;
			}
		}

		protected IDictionary<SelectionSetType, ISelectionSetManagerDataBroker> SelectionSetManagerDataBrokers
		{
			get
			{
				if (this.selectionSetManagerDataBrokers == null)
					this.selectionSetManagerDataBrokers = new Dictionary<SelectionSetType, ISelectionSetManagerDataBroker>();
				return this.selectionSetManagerDataBrokers;
			}

		}

		protected IDictionary<ModelingElementType, IEnumeratedTypeMemberDataBroker> ModelingElementEnumeratedTypeMemberDataBrokers
		{
			get
			{
				if (this.modelingElementEnumeratedTypeMemberDataBrokers == null)
					this.modelingElementEnumeratedTypeMemberDataBrokers = new Dictionary<ModelingElementType, IEnumeratedTypeMemberDataBroker>();
				return this.modelingElementEnumeratedTypeMemberDataBrokers;
			}
		}

		protected IDictionary<int, IDomainElementManagerDataBroker> DomainElementManagerDataBrokers
		{
			get
			{
				if (this.domainElementManagerDataBrokers == null)
					this.domainElementManagerDataBrokers = new Dictionary<int, IDomainElementManagerDataBroker>();
				return this.domainElementManagerDataBrokers;
			}
		}

		protected IDictionary<int, IAlternativeManagerDataBroker> AlternativeManagerDataBrokers
		{
			get
			{
				if (this.alternativeManagerDataBrokers == null)
					this.alternativeManagerDataBrokers = new Dictionary<int, IAlternativeManagerDataBroker>();
				return this.alternativeManagerDataBrokers;
			}
		}

		protected IDictionary<int, ISupportElementManagerDataBroker> SupportElementManagerDataBrokers
		{
			get
			{
				if (this.supportElementManagerDataBrokers == null)
					this.supportElementManagerDataBrokers = new Dictionary<int, ISupportElementManagerDataBroker>();

				return this.supportElementManagerDataBrokers;
			}
		}

		protected IDictionary<ModelingElementType, Dictionary<int, IModelingElementManagerDataBroker>> ModelingElementManagerDataBrokers
		{
			get
			{
				// Two levels: modeling element type, then element type ID. Close and Dispose reach
				// the inner brokers by recursing into the nested dictionaries.
				if (this.modelingElementManagerDataBrokers == null)
					this.modelingElementManagerDataBrokers = new Dictionary<ModelingElementType, Dictionary<int, IModelingElementManagerDataBroker>>();

				return this.modelingElementManagerDataBrokers;
			}
		}

		protected IDictionary<int, IPrototypeManagerDataBroker> PrototypeSupportElementManagerDataBrokers
		{
			get
			{
				if (this.prototypeSupportElementManagerDataBrokers == null)
					this.prototypeSupportElementManagerDataBrokers = new Dictionary<int, IPrototypeManagerDataBroker>();

				return this.prototypeSupportElementManagerDataBrokers;
			}
		}

		protected IDictionary<int, IPrototypeManagerDataBroker> PrototypeDomainElementManagerDataBrokers
		{
			get
			{
				if (this.prototypeDomainElementManagerDataBrokers == null)
					this.prototypeDomainElementManagerDataBrokers = new Dictionary<int, IPrototypeManagerDataBroker>();

				return this.prototypeDomainElementManagerDataBrokers;
			}
		}

		protected IDictionary<int, Dictionary<int, IAlternativeRecordDataBroker>> AlternativeRecordDataBrokers
		{
			get
			{
				// Two levels: alternative type ID, then domain element type ID.
				if (this.alternativeRecordDataBrokers == null)
					this.alternativeRecordDataBrokers = new Dictionary<int, Dictionary<int, IAlternativeRecordDataBroker>>();

				return this.alternativeRecordDataBrokers;
			}
		}

		protected IDictionary<int, ISystemAlternativeRecordDataBroker> SystemAlternativeRecordDataBrokers
		{
			get
			{
				if (this.systemAlternativeRecordDataBrokers == null)
					this.systemAlternativeRecordDataBrokers = new Dictionary<int, ISystemAlternativeRecordDataBroker>();

				return this.systemAlternativeRecordDataBrokers;
			}
		}

		/// <summary>
		/// Limits how many distinct field-type and alternative pairs the alternative cross-element
		/// cache holds. Adding the sixteenth pair pushes the queue to 16, and the oldest pair's
		/// brokers are disposed.
		/// </summary>
		private const int MAXCACHEDCROSSELEMENTMANAGERS = 15;

		protected virtual void DisposeBrokers()
		{
			// Only drops references. CloseConnection disposes the objects first through
			// DisconnectBrokersImpl(true), so swapping those two calls would lose the references
			// before disposal. Subclasses can override this to drop their own caches as well.
			this.domainDataSetTypeDataBroker = null;
			this.alternativeTypeDataBroker = null;
			this.domainElementTypeDataBroker = null;
			this.supportElementTypeDataBroker = null;
			this.domainDataSetFieldTypeDataBroker = null;
			this.domainElementFieldTypeDataBroker = null;
			this.supportElementFieldTypeDataBroker = null;
			this.systemRecordFieldTypeDataBroker = null;
			this.customFieldTypeDataBroker = null;
			this.numericalEngineFieldTypeDataBroker = null;
			this.numericalEngineTypeDataBroker = null;
			this.resultRecordTypeDataBroker = null;
			this.storedQueryDataBroker = null;
			this.domainDataSetDataBroker = null;
			this.scenarioManagerDataBroker = null;
			this.modelingElementDataBroker = null;

			this.selectionSetManagerDataBrokers = null;
			this.modelingElementFieldTypeDataBrokers = null;
			this.modelingElementEnumeratedTypeMemberDataBrokers = null;
			this.supportElementEnumeratedTypeMemberDataBroker = null;
			this.domainElementEnumeratedTypeMemberDataBroker = null;
			this.systemRecordEnumeratedTypeMemberDataBroker = null;
			this.numericFormatterDataBroker = null;

			this.domainElementManagerDataBrokers = null;
			this.prototypeDomainElementManagerDataBrokers = null;
			this.prototypeSupportElementManagerDataBrokers = null;
			this.alternativeManagerDataBrokers = null;
			this.supportElementManagerDataBrokers = null;
			this.modelingElementManagerDataBrokers = null;
			this.alternativeRecordDataBrokers = null;
			this.systemAlternativeRecordDataBrokers = null;
			this.alternativeCrossElementFieldListManagerDataBrokers = null;
			this.supportCrossElementFieldListManagerDataBrokers = null;
		}

		protected virtual void DisconnectBrokersImpl(bool dispose)
		{
			// True disposes every cached broker and empties the cache dictionaries. False calls
			// IDataBroker.Close on each broker and leaves them cached. Dictionary-typed fields
			// bind to the IDictionary overloads, which also walk the nested two-level caches, and
			// a null field is skipped.
			if (dispose)
			{
				this.Dispose(this.domainDataSetTypeDataBroker);
				this.Dispose(this.alternativeTypeDataBroker);
				this.Dispose(this.domainElementTypeDataBroker);
				this.Dispose(this.supportElementTypeDataBroker);
				this.Dispose(this.domainDataSetFieldTypeDataBroker);
				this.Dispose(this.domainElementFieldTypeDataBroker);
				this.Dispose(this.supportElementFieldTypeDataBroker);
				this.Dispose(this.systemRecordFieldTypeDataBroker);
				this.Dispose(this.customFieldTypeDataBroker);
				this.Dispose(this.numericalEngineFieldTypeDataBroker);
				this.Dispose(this.numericalEngineTypeDataBroker);
				this.Dispose(this.resultRecordTypeDataBroker);
				this.Dispose(this.storedQueryDataBroker);
				this.Dispose(this.domainDataSetDataBroker);
				this.Dispose(this.scenarioManagerDataBroker);
				this.Dispose(this.modelingElementDataBroker);

				this.Dispose(this.selectionSetManagerDataBrokers);
				this.Dispose(this.modelingElementFieldTypeDataBrokers);
				this.Dispose(this.modelingElementEnumeratedTypeMemberDataBrokers);
				this.Dispose(this.supportElementEnumeratedTypeMemberDataBroker);
				this.Dispose(this.domainElementEnumeratedTypeMemberDataBroker);
				this.Dispose(this.systemRecordEnumeratedTypeMemberDataBroker);
				this.Dispose(this.numericFormatterDataBroker);

				this.Dispose(this.domainElementManagerDataBrokers);
				this.Dispose(this.prototypeDomainElementManagerDataBrokers);
				this.Dispose(this.prototypeSupportElementManagerDataBrokers);
				this.Dispose(this.alternativeManagerDataBrokers);
				this.Dispose(this.supportElementManagerDataBrokers);
				this.Dispose(this.modelingElementManagerDataBrokers);
				this.Dispose(this.alternativeRecordDataBrokers);
				this.Dispose(this.systemAlternativeRecordDataBrokers);
				this.Dispose(this.alternativeCrossElementFieldListManagerDataBrokers);
				this.Dispose(this.supportCrossElementFieldListManagerDataBrokers);
			}
			else
			{
				this.Close(this.domainDataSetTypeDataBroker);
				this.Close(this.alternativeTypeDataBroker);
				this.Close(this.domainElementTypeDataBroker);
				this.Close(this.supportElementTypeDataBroker);
				this.Close(this.domainDataSetFieldTypeDataBroker);
				this.Close(this.domainElementFieldTypeDataBroker);
				this.Close(this.supportElementFieldTypeDataBroker);
				this.Close(this.systemRecordFieldTypeDataBroker);
				this.Close(this.customFieldTypeDataBroker);
				this.Close(this.numericalEngineFieldTypeDataBroker);
				this.Close(this.numericalEngineTypeDataBroker);
				this.Close(this.resultRecordTypeDataBroker);
				this.Close(this.storedQueryDataBroker);
				this.Close(this.domainDataSetDataBroker);
				this.Close(this.scenarioManagerDataBroker);
				this.Close(this.modelingElementDataBroker);

				this.Close(this.selectionSetManagerDataBrokers);
				this.Close(this.modelingElementFieldTypeDataBrokers);
				this.Close(this.modelingElementEnumeratedTypeMemberDataBrokers);
				this.Close(this.supportElementEnumeratedTypeMemberDataBroker);
				this.Close(this.domainElementEnumeratedTypeMemberDataBroker);
				this.Close(this.systemRecordEnumeratedTypeMemberDataBroker);
				this.Close(this.numericFormatterDataBroker);

				this.Close(this.domainElementManagerDataBrokers);
				this.Close(this.prototypeDomainElementManagerDataBrokers);
				this.Close(this.prototypeSupportElementManagerDataBrokers);
				this.Close(this.alternativeManagerDataBrokers);
				this.Close(this.supportElementManagerDataBrokers);
				this.Close(this.modelingElementManagerDataBrokers);
				this.Close(this.alternativeRecordDataBrokers);
				this.Close(this.systemAlternativeRecordDataBrokers);
				this.Close(this.alternativeCrossElementFieldListManagerDataBrokers);
				this.Close(this.supportCrossElementFieldListManagerDataBrokers);
			}
		}

		protected void SetConnectionMode(ConnectionMode value)
		{
			// Raw assignment with no validation. Callers such as BeginSchemaEdit and EndSchemaEdit
			// check the current mode before calling it.
			this.connectionMode = value;
		}

		protected void CloseConnection(bool disposeBrokers)
		{
			if (disposeBrokers)
			{
				// Brokers are handled before the store closes, so they can still reach it while
				// being closed or disposed.
				this.DisconnectBrokersImpl(true);
				this.DisposeBrokers();
			}
			else
			{
				this.DisconnectBrokersImpl(false);
			}

			this.CloseConnectionBasic();

			if (disposeBrokers)
			{
				this.SetCurrentSchemaVersion(null);
				// After disposal the basic setter's DisconnectBrokers finds only null caches, and
				// an ID of 0 skips the schema reload. No ActiveDataSetTypeIDChanged event is
				// raised on this path.
				this.SetActiveDataSetTypeIDBasic(0);
			}
		}

		protected void SetActiveDataSetTypeIDBasic(int newValue)
		{
			// Brokers are closed but not recreated, so the same cached instances serve the new ID.
			// No change event is raised, which lets UpdateCachedManagerCounts switch temporarily
			// without notifying listeners.
			this.activeDataSetTypeID = newValue;
			this.DisconnectBrokers();

			if (newValue != 0)
			{
				this.ReloadCurrentSchemaVersion();
			}
		}

		/// <summary>
		/// Events
		/// </summary>
		protected void OnActiveDataSetTypeIDChanged(EventArgs e)
		{
			// With no subscribers nothing happens. The same null check guards each event raiser
			// below.
			if (this.ActiveDataSetTypeIDChanged != null)
				this.ActiveDataSetTypeIDChanged(this, e);
		}

		protected void OnBeforeSubDomainDataSetTypeMerge(SubDomainDataSetTypeMergeEventArgs e)
		{
			if (this.BeforeSubDomainDataSetTypeMerge != null)
				this.BeforeSubDomainDataSetTypeMerge(this, e);
		}

		/// <summary>
		/// New schema object.
		/// </summary>
		protected SchemaVersion NewSchemaVersion() { return new SchemaVersion(); }

		protected void Close(object broker)
		{
			// The object is cast to IDataBroker, so a non-null value that does not implement it
			// throws InvalidCastException.
			if (broker != null)
				((IDataBroker)broker).Close();
		}
		/// <summary>
		/// Closes broker values and recurses into nested dictionaries. Any other value is skipped,
		/// and the dictionary keeps its entries.
		/// </summary>
		protected void Close(IDictionary disposabledic)
		{
			if (disposabledic != null)
			{
				IDictionaryEnumerator e = disposabledic.GetEnumerator();
				while (e.MoveNext())
				{
					if (e.Value is IDataBroker)
					{
						((IDataBroker)e.Value).Close();
					}
					else
					{
						if (e.Value is IDictionary)
						{
							this.Close((IDictionary)e.Value);
						}
					}
				}
			}
		}
		protected void Dispose(object disposable)
		{
			// The object is cast to IDisposable, so a non-null value that does not implement it
			// throws InvalidCastException.
			if (disposable != null)
				((IDisposable)disposable).Dispose();
		}
		/// <summary>
		/// Disposes disposable values and recurses into nested dictionaries, then clears each
		/// dictionary it visits. Evicting a cross-element group therefore disposes its brokers and
		/// leaves the inner dictionary empty.
		/// </summary>
		protected void Dispose(IDictionary disposabledic)
		{
			if (disposabledic != null)
			{
				IDictionaryEnumerator e = disposabledic.GetEnumerator();
				while (e.MoveNext())
				{
					if (e.Value is IDisposable)
					{
						((IDisposable)e.Value).Dispose();
					}
					else
					{
						if (e.Value is IDictionary)
						{
							this.Dispose((IDictionary)e.Value);
						}
					}
				}
				disposabledic.Clear();
			}
		}
		/// <summary>
		/// Each element is cast to IDisposable and passed on, so null elements are skipped by the
		/// object overload.
		/// </summary>
		protected void Dispose(IList disposeList)
		{
			if (disposeList != null)
			{
				for (int i = 0; i < disposeList.Count; i++)
					this.Dispose((IDisposable)disposeList[i]);
			}
		}

		protected void AddStandardExtendedProperties(object connection)
		{
			// Initial values: the expected version as text, today's date formatted with the
			// current culture, both open counters at 0, and the successful-close flag set to true.
			this.AddStandardExtendedProperty(connection, "HMICoreSchemaVersion", Support.Support.FieldDataType.Text, this.GetExpectedCoreSchemaVersion().ToString());
			this.AddStandardExtendedProperty(connection, "HMICoreSchemaCreationDate", Support.Support.FieldDataType.Text, DateTime.Today.ToString());
			this.AddStandardExtendedProperty(connection, "HMINumberOfOpensSinceLastCompact", Support.Support.FieldDataType.Integer, 0);
			this.AddStandardExtendedProperty(connection, "HMITotalNumberOfOpens", Support.Support.FieldDataType.Integer, 0);
			this.AddStandardExtendedProperty(connection, "HMISuccessfulClose", Support.Support.FieldDataType.Boolean, true);
		}

		protected void UpdateSchemaVersion()
		{
			this.SetStandardExtendedProperty("HMICoreSchemaVersion", Support.Support.FieldDataType.Text, this.GetExpectedCoreSchemaVersion().ToString());
		}

		protected void SetCoreSchemaVersion(SchemaVersion value)
		{
			this.coreSchemaVersion = value;
		}

		protected bool IsDataSourceImpl(bool closeConnection)
		{
			// A store that is already open is checked directly. A closed store is opened
			// non-exclusively, and an open failure is traced and reported as false.
			bool opened = this.IsOpen();

			if (!opened)
			{
				try
				{
					this.OpenConnection(false);
				}
				catch (Exception ex)
				{
					Support.Library.TraceLibrary.WriteLine(Support.Library.HmTraceLevel.Release, this, "IsDataSourceImpl", ex);
					return false;
				}
			}

			bool isDataSource;
			try
			{
				// Any exception from the subclass check counts as "not a data source" rather than
				// propagating.
				isDataSource = this.IsDataSourceBasic();
			}
			catch
			{
				isDataSource = false;
			}

			// The probe closes only a connection it opened itself. With closeConnection false on a
			// closed store, the store is left open after the call returns.
			if (closeConnection && !opened)
				this.CloseConnectionBasic();

			return isDataSource;
		}

		protected void UpdateDataSourceCounters()
		{
			// Both counters are read before either is written, and each is unboxed as an int. A
			// stored value of another type throws InvalidCastException.
			int numberOfOpensSinceLastCompact = (int)this.GetStandardExtendedProperty("HMINumberOfOpensSinceLastCompact", Support.Support.FieldDataType.Integer);
			int totalNumberOfOpens = (int)this.GetStandardExtendedProperty("HMITotalNumberOfOpens", Support.Support.FieldDataType.Integer);

			this.SetStandardExtendedProperty("HMINumberOfOpensSinceLastCompact", Support.Support.FieldDataType.Integer, ++numberOfOpensSinceLastCompact);
			this.SetStandardExtendedProperty("HMITotalNumberOfOpens", Support.Support.FieldDataType.Integer, ++totalNumberOfOpens);
		}

		private Dictionary<ModelingElementType, IModelingElementFieldTypeDataBroker> modelingElementFieldTypeDataBrokers;
		private Dictionary<SelectionSetType, ISelectionSetManagerDataBroker> selectionSetManagerDataBrokers;
		private Dictionary<ModelingElementType, IEnumeratedTypeMemberDataBroker> modelingElementEnumeratedTypeMemberDataBrokers;

		/// <summary>
		/// Lookup-or-create per domain element type ID. The guard keeps Add from meeting a
		/// duplicate, and the other single-key Impl methods below follow the same pattern.
		/// </summary>
		protected IDomainElementManagerDataBroker DomainElementManagerDataBrokerImpl(int domainElementTypeID)
		{
			IDomainElementManagerDataBroker dataBroker = null;
			if (!this.DomainElementManagerDataBrokers.TryGetValue(domainElementTypeID, out dataBroker))
			{
				dataBroker = this.NewDomainElementManagerDataBroker(domainElementTypeID);
				this.DomainElementManagerDataBrokers.Add(domainElementTypeID, dataBroker);
			}
			return dataBroker;
		}

		protected IPrototypeManagerDataBroker PrototypeDomainElementManagerDataBrokerImpl(int domainElementTypeID)
		{
			IPrototypeManagerDataBroker dataBroker = null;
			if (!this.PrototypeDomainElementManagerDataBrokers.TryGetValue(domainElementTypeID, out dataBroker))
			{
				dataBroker = this.NewPrototypeDomainElementManagerDataBroker(domainElementTypeID);
				this.PrototypeDomainElementManagerDataBrokers.Add(domainElementTypeID, dataBroker);
			}
			return dataBroker;
		}

		protected IAlternativeManagerDataBroker AlternativeManagerDataBrokerImpl(int alternativeTypeID)
		{
			IAlternativeManagerDataBroker dataBroker = null;
			if (!this.AlternativeManagerDataBrokers.TryGetValue(alternativeTypeID, out dataBroker))
			{
				dataBroker = this.NewAlternativeManagerDataBroker(alternativeTypeID);
				this.AlternativeManagerDataBrokers.Add(alternativeTypeID, dataBroker);
			}
			return dataBroker;
		}

		protected ISupportElementManagerDataBroker SupportElementManagerDataBrokerImpl(int supportElementTypeID)
		{
			ISupportElementManagerDataBroker dataBroker = null;
			if (!this.SupportElementManagerDataBrokers.TryGetValue(supportElementTypeID, out dataBroker))
			{
				dataBroker = this.NewSupportElementManagerDataBroker(supportElementTypeID);
				this.SupportElementManagerDataBrokers.Add(supportElementTypeID, dataBroker);
			}
			return dataBroker;
		}

		protected IModelingElementManagerDataBroker ModelingElementManagerDataBrokerImpl(ModelingElementType type, int elementTypeID)
		{
			Dictionary<int, IModelingElementManagerDataBroker> schemaSpecificCalculationOptionsManagers;
			// The inner dictionary for a type is created on its first request. The broker is then
			// looked up or created under elementTypeID inside it.
			if (!this.ModelingElementManagerDataBrokers.TryGetValue(type, out schemaSpecificCalculationOptionsManagers))
			{
				schemaSpecificCalculationOptionsManagers = new Dictionary<int, IModelingElementManagerDataBroker>();
				this.ModelingElementManagerDataBrokers.Add(type, schemaSpecificCalculationOptionsManagers);
			}
			IModelingElementManagerDataBroker dataBroker;
			if (!schemaSpecificCalculationOptionsManagers.TryGetValue(elementTypeID, out dataBroker))
			{
				dataBroker = this.NewModelingElementManagerDataBroker(type, elementTypeID);
				schemaSpecificCalculationOptionsManagers.Add(elementTypeID, dataBroker);
			}

			return dataBroker;
		}

		protected IPrototypeManagerDataBroker PrototypeSupportElementManagerDataBrokerImpl(int supportElementTypeID)
		{
			IPrototypeManagerDataBroker dataBroker = null;
			if (!this.PrototypeSupportElementManagerDataBrokers.TryGetValue(supportElementTypeID, out dataBroker))
			{
				dataBroker = this.NewPrototypeSupportElementManagerDataBroker(supportElementTypeID);
				this.PrototypeSupportElementManagerDataBrokers.Add(supportElementTypeID, dataBroker);
			}
			return dataBroker;
		}

		protected IAlternativeRecordDataBroker AlternativeRecordDataBrokerImpl(int alternativeTypeID, int domainElementTypeID)
		{
			Dictionary<int, IAlternativeRecordDataBroker> alternativeRecordDataBrokers;
			// The inner dictionary for an alternative type is created on first use and then keyed
			// by domain element type ID.
			if (!this.AlternativeRecordDataBrokers.TryGetValue(alternativeTypeID, out alternativeRecordDataBrokers))
			{
				alternativeRecordDataBrokers = new Dictionary<int, IAlternativeRecordDataBroker>();
				this.AlternativeRecordDataBrokers.Add(alternativeTypeID, alternativeRecordDataBrokers);
			}
			IAlternativeRecordDataBroker dataBroker;
			if (!alternativeRecordDataBrokers.TryGetValue(domainElementTypeID, out dataBroker))
			{
				dataBroker = this.NewAlternativeRecordDataBroker(alternativeTypeID, domainElementTypeID);
				alternativeRecordDataBrokers.Add(domainElementTypeID, dataBroker);
			}

			return dataBroker;
		}

		protected ISystemAlternativeRecordDataBroker SystemAlternativeRecordDataBrokerImpl(int alternativeTypeID)
		{
			ISystemAlternativeRecordDataBroker dataBroker;
			if (!this.SystemAlternativeRecordDataBrokers.TryGetValue(alternativeTypeID, out dataBroker))
			{
				dataBroker = this.NewSystemAlternativeRecordDataBroker(alternativeTypeID);
				this.SystemAlternativeRecordDataBrokers.Add(alternativeTypeID, dataBroker);
			}

			return dataBroker;
		}

		protected ICrossElementFieldListManagerDataBroker AlternativeCrossElementFieldListManagerDataBrokerImpl(int domainElementTypeID, IDomainElementFieldType fieldType, int alternativeID)
		{
			// The group key pairs fieldType.Id with alternativeID, and domainElementTypeID picks
			// the broker within a group. A null fieldType throws NullReferenceException here.
			Support.Support.Pair alternativeFieldTypeIDPair = new Support.Support.Pair(fieldType.Id, alternativeID);

			if (this.alternativeCrossElementFieldListManagerDataBrokers == null)
			{
				this.alternativeCrossElementFieldListManagerDataBrokers = new Dictionary<Support.Support.Pair, Dictionary<int, ICrossElementFieldListManagerDataBroker>>();
				// The dictionary and the order queue are created together, so they stay in step
				// from the first call.
				this.alternativeCrossElementFieldListManagerOrder = new Queue<Support.Support.Pair>();
			}

			Dictionary<int, ICrossElementFieldListManagerDataBroker> fieldTypeCache;
			if (this.alternativeCrossElementFieldListManagerDataBrokers.TryGetValue(alternativeFieldTypeIDPair, out fieldTypeCache) == false)
			{
				fieldTypeCache = new Dictionary<int, ICrossElementFieldListManagerDataBroker>();
				this.alternativeCrossElementFieldListManagerDataBrokers.Add(alternativeFieldTypeIDPair, fieldTypeCache);
				// Only a new pair is queued, and reusing a pair does not move it. Eviction is
				// therefore first-in first-out, not least recently used. The group just added is
				// never the one evicted.
				this.alternativeCrossElementFieldListManagerOrder.Enqueue(alternativeFieldTypeIDPair);

				//Fifo queue for managing size of cache
				if (this.alternativeCrossElementFieldListManagerOrder.Count > MAXCACHEDCROSSELEMENTMANAGERS)
				{
					Support.Support.Pair oldPair = this.alternativeCrossElementFieldListManagerOrder.Dequeue();
					this.Dispose(this.alternativeCrossElementFieldListManagerDataBrokers[oldPair]);
					this.alternativeCrossElementFieldListManagerDataBrokers.Remove(oldPair);
				}
			}

			ICrossElementFieldListManagerDataBroker dataBroker;
			// A broker is never reused. Any cached one for this domain element type is disposed
			// and replaced, so a caller must stop using a returned broker once the same key is
			// requested again.
			if (fieldTypeCache.TryGetValue(domainElementTypeID, out dataBroker))
			{
				fieldTypeCache.Remove(domainElementTypeID);
				this.Dispose(dataBroker);
			}

			dataBroker = this.NewAlternativeCrossElementFieldListManagerDataBroker(domainElementTypeID, fieldType);
			fieldTypeCache.Add(domainElementTypeID, dataBroker);

			return dataBroker;
		}

		protected ICrossElementFieldListManagerDataBroker SupportCrossElementFieldListManagerDataBrokerImpl(int supportElementTypeID, ISupportElementFieldType fieldType)
		{
			//Do not cache with FieldListManger DataBroker paradigm due to open DataReader issues with Clone method.
			if (this.supportCrossElementFieldListManagerDataBrokers == null)
				this.supportCrossElementFieldListManagerDataBrokers = new Dictionary<int, ICrossElementFieldListManagerDataBroker>();

			ICrossElementFieldListManagerDataBroker dataBroker;
			// Keyed by field type ID alone, so requests for different support element types with
			// the same field type replace each other's broker.
			if (this.supportCrossElementFieldListManagerDataBrokers.TryGetValue(fieldType.Id, out dataBroker))
			{
				this.supportCrossElementFieldListManagerDataBrokers.Remove(fieldType.Id);
				this.Dispose(dataBroker);
			}
			dataBroker = this.NewSupportCrossElementFieldListManagerDataBroker(supportElementTypeID, fieldType);
			this.supportCrossElementFieldListManagerDataBrokers.Add(fieldType.Id, dataBroker);
			return dataBroker;
		}

		protected IFieldCollectionDataReaderBroker DomainElementFieldCollectionDataReaderBrokerImpl(string queryName, int domainElementTypeID, int domainDataSetID, FieldTypeCollection expectedFieldTypes, IDictionary parametersMap)
		{
			return this.NewDomainElementFieldCollectionDataReaderBroker(queryName, domainElementTypeID, domainDataSetID, expectedFieldTypes, parametersMap);
		}

		protected bool IsPreviousSchemaVersionImpl()
		{
			// The stored version is copied into CoreSchemaVersion as a side effect before the
			// comparison.
			this.SetCoreSchemaVersion(this.GetCoreSchemaVersionImpl());

			Version schemaVersion = new Version(
				this.CoreSchemaVersion.Major,
				this.CoreSchemaVersion.Minor,
				this.CoreSchemaVersion.Build,
				this.CoreSchemaVersion.Revision);
			return schemaVersion < this.GetExpectedCoreSchemaVersion();
		}

		protected void UpdateCachedManagerCounts()
		{
			// IDs are collected once up front. Only types whose parent ID is 0 are processed, and
			// each one becomes active in turn.
			Support.Support.HmIDCollection domainDataSetTypeIDs = this.DomainDataSetTypeDataBroker.DomainDataSetTypeIDs();
			int activeID = this.ActiveDataSetTypeID;
			try
			{
				for (int index = 0; index < domainDataSetTypeIDs.Count; index++)
				{
					int domainDataSetTypeID = domainDataSetTypeIDs[index];
					if (this.DomainDataSetTypeDataBroker.GetParentID(domainDataSetTypeID) == 0)
					{
						// The switch closes brokers and reloads the schema, so the element,
						// support and alternative type IDs read next reflect this root type.
						this.SetActiveDataSetTypeIDBasic(domainDataSetTypeID);
						Support.Support.HmIDCollection domainElementTypeIDs = this.DomainElementTypeDataBroker.DomainElementTypeIDs();
						Support.Support.HmIDCollection supportElementTypeIDs = this.SupportElementTypeDataBroker.SupportElementTypeIDs();
						Support.Support.HmIDCollection alternativeTypeIDs = this.AlternativeTypeDataBroker.AlternativeTypeIDs(domainDataSetTypeID);
						Support.Support.HmIDCollection calculationOptionsTypeIDs = this.NumericalEngineTypeDataBroker.NumericalEngineTypeIDs();
						Support.Support.HmIDCollection domainDataSetIDs = DomainDataSetDataBroker.DomainDataSetIDs(domainDataSetTypeID);

						for (int index2 = 0; index2 < domainDataSetIDs.Count; index2++)
						{
							int domainDataSetID = domainDataSetIDs[index2];
							// For every data set under the root type, counts are refreshed for
							// scenarios, then each alternative type, domain element type, support
							// element type and calculation-options type.
							ScenarioManagerDataBroker.RefreshCachedCount(domainDataSetID, (int)ModelingElementType.Scenario, 0);

							for (int index3 = 0; index3 < alternativeTypeIDs.Count; index3++)
							{
								int alternativeTypeID = alternativeTypeIDs[index3];
								this.AlternativeManagerDataBroker(alternativeTypeID).RefreshCachedCount(domainDataSetID, (int)ModelingElementType.Alternative, alternativeTypeID);
							}

							for (int index3 = 0; index3 < domainElementTypeIDs.Count; index3++)
							{
								int domainElementTypeID = domainElementTypeIDs[index3];
								this.DomainElementManagerDataBroker(domainElementTypeID).RefreshCachedCount(domainDataSetID, (int)ModelingElementType.DomainElement, domainElementTypeID);
							}

							for (int index3 = 0; index3 < supportElementTypeIDs.Count; index3++)
							{
								int supportElementTypeID = supportElementTypeIDs[index3];
								this.SupportElementManagerDataBroker(supportElementTypeID).RefreshCachedCount(domainDataSetID, (int)ModelingElementType.SupportElement, supportElementTypeID);
							}

							for (int index3 = 0; index3 < calculationOptionsTypeIDs.Count; index3++)
							{
								int calculationOptionsTypeID = calculationOptionsTypeIDs[index3];
								this.ModelingElementManagerDataBroker(ModelingElementType.CalculationOptions, calculationOptionsTypeID).RefreshCachedCount(domainDataSetID, (int)ModelingElementType.CalculationOptions, calculationOptionsTypeID);
							}
						}
					}
				}
			}
			finally
			{
				// The original ID is restored through the basic setter even if a refresh throws.
				// The schema is reloaded for a nonzero ID, and no change event fires.
				this.SetActiveDataSetTypeIDBasic(activeID);
			}
		}

		private bool ShouldOpenAfterEndSchemaEdit
		{
			get
			{
				// Set by BeginSchemaEdit and read by EndSchemaEdit to decide between reopening and
				// a disposing close.
				return this.shouldOpenAfterEndSchemaEdit;
			}
			set
			{
				this.shouldOpenAfterEndSchemaEdit = value;
			}
		}
		private bool shouldOpenAfterEndSchemaEdit;

		private int ActiveDataSetTypeIDBeforeBeginSchemaEdit
		{
			get
			{
				// Holds the active ID from BeginSchemaEdit. EndSchemaEdit restores it only when it
				// is nonzero.
				return this.activeDataSetTypeIDBeforeBeginSchemaEdit;
			}
			set
			{
				this.activeDataSetTypeIDBeforeBeginSchemaEdit = value;
			}
		}
		private int activeDataSetTypeIDBeforeBeginSchemaEdit;

		protected void OnReloadingCurrentSchemaVersion()
		{
			if (this.ReloadingCurrentSchemaVersion != null)
				this.ReloadingCurrentSchemaVersion(this, EventArgs.Empty);
		}

		protected void OnBeforeSubSchemaMerge(SchemaVersionEventArgs args)
		{
			if (this.BeforeSubSchemaMerge != null)
				this.BeforeSubSchemaMerge(this, args);
		}

		/// <summary>
		/// The base implementation only repairs calculation-option links. Overrides can add further
		/// repairs.
		/// </summary>
		protected virtual void CheckAndFixCoreSchema()
		{
			this.CheckAndFixCalculationOptions();
		}

		protected void UpdateNullGISIDs()
		{
			// Walks every data set of every data set type, regardless of the active ID.
			foreach (int domainDataSetTypeID in this.DomainDataSetTypeDataBroker.DomainDataSetTypeIDs())
			{
				foreach (int domainDataSetID in this.DomainDataSetDataBroker.DomainDataSetIDs(domainDataSetTypeID))
				{
					this.UpdateNullGISIDs(domainDataSetID);
				}
			}
		}

		private void UpdateNullGISIDs(int domainDataSetID)
		{
			foreach (int elementID in this.DomainDataSetDataBroker.GetAllNullGISIDs(domainDataSetID))
			{
				// An element ID of 0 ends the walk, so later entries in the sequence are not
				// processed.
				if (elementID == 0)
					break;

				// The field can be used directly because the property call in the loop header has
				// already created the broker.
				this.domainDataSetDataBroker.SetGISIDs(domainDataSetID, elementID, string.Empty);
			}
		}

		protected void UpdateGISIDs(bool isSchemaUpdating)
		{
			// Walks every data set of every type. isSchemaUpdating is passed through to control
			// progress reporting.
			foreach (int domainDataSetTypeID in this.DomainDataSetTypeDataBroker.DomainDataSetTypeIDs())
			{
				foreach (int domainDataSetID in this.DomainDataSetDataBroker.DomainDataSetIDs(domainDataSetTypeID))
				{
					this.UpdateGISIDsDelimited(isSchemaUpdating, domainDataSetID);
				}
			}
		}

		private void UpdateGISIDsDelimited(bool isSchemaUpdating, int domainDataSetID)
		{
			// Progress is reported only outside a schema update. The timing trace is written
			// either way.
			if (!isSchemaUpdating)
			{
				this.ProgressIndicator.AddTask(Support.Support.TextManager.Current["Compact_UpdateGISIDs"]);
				this.ProgressIndicator.IncrementTask();
				this.ProgressIndicator.BeginTask(1);
			}
			Stopwatch sw = Stopwatch.StartNew();

			try
			{
				int currentElementID = -1;
				string currentGISID = null;
				StringBuilder currentIDList = null;
				bool firstIteration = true;
				// Pairs with the same element ID are expected to arrive next to each other, and
				// each run is joined into one comma-separated string per element. For example,
				// (1,a),(1,b),(2,c) writes "a,b" for element 1 and "c" for element 2.
				foreach (Support.Support.GenericPair<int, string> idPair in this.DomainDataSetDataBroker.GetAllElementIdsWithGISIDs(domainDataSetID))
				{
					// A null pair or the pair (-1, null) ends the sequence early, and whatever has
					// been collected so far is still written below.
					if (idPair == null)
						break;
					if (idPair.First == -1 && idPair.Second == null)
						break;

					if (firstIteration)
					{
						currentElementID = idPair.First;
						currentGISID = idPair.Second;
						currentIDList = new StringBuilder();
						firstIteration = false;
					}
					else
					{
						currentIDList.Append(currentGISID + ",");
						// Each step appends the GIS ID held from the previous pair. When the
						// element ID changes, that element's list is complete.
						if (currentElementID != idPair.First)
						{
							currentIDList.Remove(currentIDList.Length - 1, 1); //Get rid of trailing comma.
							this.DomainDataSetDataBroker.SetGISIDs(domainDataSetID, currentElementID, currentIDList.ToString());

							currentElementID = idPair.First;
							currentGISID = idPair.Second;
							currentIDList = new StringBuilder();
						}
						else
						{
							currentGISID = idPair.Second;
						}
					}
				}
				// Still null only when the sequence yielded no usable pair, in which case nothing
				// is written.
				if (currentIDList != null)
				{
					currentIDList.Append(currentGISID);
					this.DomainDataSetDataBroker.SetGISIDs(domainDataSetID, currentElementID, currentIDList.ToString());
				}
			}
			finally
			{
				sw.Stop();
				if (!isSchemaUpdating)
				{
					this.ProgressIndicator.IncrementStep();
					this.progressIndicator.EndTask();
				}
				Support.Library.TraceLibrary.WriteLine(Support.Library.HmTraceLevel.Release, this, "UpdateGISIDsDelimited", "Iterate thru GIS-IDs:  " + (sw.Elapsed).ToString());
			}
		}

		private void LoadTextResourceAssembly(int domainDataSetTypeID)
		{
			string mainTextResourceAssemblyName = this.DomainDataSetTypeDataBroker.GetMainTextResourceAssemblyName(domainDataSetTypeID);
			// A data set type with no main text resource assembly name loads nothing.
			if (string.IsNullOrEmpty(mainTextResourceAssemblyName))
				return;

			try
			{
				AssemblyLibrary.GetAssembly(mainTextResourceAssemblyName, GetPreferredPath());
				//Add textResourceAssembly to AssemblyCache by passing the main as the preferred path.
			}
			catch (Exception ex)
			{
				// Load failures are traced and swallowed, so a missing assembly does not stop the
				// schema merge in ReloadCurrentSchemaVersion.
				Support.Library.TraceLibrary.WriteLine(Support.Library.HmTraceLevel.Release, this, "LoadTextResourceAssembly", ex);
			}
		}

		protected void CheckAndFixCalculationOptions()
		{
			// For every data set type, calculation-options type and data set, each scenario ends
			// up with a nonzero calculation-options ID.
			foreach (int domainDataSetTypeID in this.DomainDataSetTypeDataBroker.DomainDataSetTypeIDs())
			{
				foreach (int calculationOptionsTypeID in this.NumericalEngineTypeDataBroker.NumericalEngineTypeIDs())
				{
					IModelingElementManagerDataBroker dataBroker = this.ModelingElementManagerDataBroker(ModelingElementType.CalculationOptions, calculationOptionsTypeID);
					foreach (int domainDataSetID in this.DomainDataSetDataBroker.DomainDataSetIDs(domainDataSetTypeID))
					{
						// get list of available calculation options
						Support.Support.HmIDCollection calculationOptionsIDs = dataBroker.ElementIDs(domainDataSetID);
						foreach (int scenarioID in this.ScenarioManagerDataBroker.ElementIDs(domainDataSetID))
						{
							int calculationOptionsID = 0;

							bool calculationOptionsIDIsInitialized = this.ScenarioManagerDataBroker.IsCalculationOptionsIDInitialized(scenarioID, calculationOptionsTypeID);
							if (calculationOptionsIDIsInitialized)
								calculationOptionsID = this.ScenarioManagerDataBroker.GetCalculationOptionsID(scenarioID, calculationOptionsTypeID);

							if (!calculationOptionsIDIsInitialized || calculationOptionsID == 0)
							{
								int tempScenarioID = scenarioID;
								bool inherited = false;
								// Walks up the parent chain until a nonzero ID is found. For
								// example, scenario 10 with parent 4 holding 22 takes 22 as
								// inherited. If 4 also holds 0, the next parent is 0, so the data
								// set's first existing options element is used, or a new one is
								// created.
								while (calculationOptionsID == 0)
								{
									tempScenarioID = this.ScenarioManagerDataBroker.GetParentID(tempScenarioID);
									if (tempScenarioID == 0)
									{
										inherited = false;
										if (calculationOptionsIDs.Count > 0)
										{
											calculationOptionsID = calculationOptionsIDs[0];
										}
										else
										{
											calculationOptionsID = dataBroker.Add(string.Empty, domainDataSetID, calculationOptionsTypeID);
											// The new ID is added to the list, so later scenarios
											// in the same data set reuse it instead of creating
											// another options element.
											calculationOptionsIDs.Add(calculationOptionsID);
										}
									}
									else
									{
										calculationOptionsID = this.ScenarioManagerDataBroker.GetCalculationOptionsID(tempScenarioID, calculationOptionsTypeID);
										inherited = true;
									}
								}

								// An uninitialised scenario gets a new entry whose flag is true
								// when the ID was not inherited. An initialised one is marked
								// inherited when needed and then has its ID overwritten.
								if (!calculationOptionsIDIsInitialized)
									this.ScenarioManagerDataBroker.InsertCalculationOptionsID(scenarioID, calculationOptionsTypeID, calculationOptionsID, !inherited);
								else
								{
									if (inherited)
									{
										this.ScenarioManagerDataBroker.MakeCalculationOptionsInherited(scenarioID, calculationOptionsTypeID);
									}
									this.ScenarioManagerDataBroker.SetCalculationOptionsID(scenarioID, calculationOptionsTypeID, calculationOptionsID);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Base implementation does nothing. Open calls it with the schema-update setting and true,
		/// and EndSchemaEdit calls it with false and false.
		/// </summary>
		protected virtual void OpenImpl(bool checkSchemaVersion, bool initializeActiveDomainDataSetTypeId)
		{ }

		/// <summary>
		/// Base implementation does nothing. LoadSchema calls it after the core version is set up
		/// and before the standard extended properties are added.
		/// </summary>
		protected virtual void LoadSchemaImpl(object connection)
		{ }

		private IDomainDataSetTypeDataBroker domainDataSetTypeDataBroker;
		private IAlternativeTypeDataBroker alternativeTypeDataBroker;
		private IDomainElementTypeDataBroker domainElementTypeDataBroker;
		private ISupportElementTypeDataBroker supportElementTypeDataBroker;
		private IDomainDataSetFieldTypeDataBroker domainDataSetFieldTypeDataBroker;
		private IDomainElementFieldTypeDataBroker domainElementFieldTypeDataBroker;
		private ISupportElementFieldTypeDataBroker supportElementFieldTypeDataBroker;
		private ISystemRecordFieldTypeDataBroker systemRecordFieldTypeDataBroker;
		private IEnumeratedTypeMemberDataBroker supportElementEnumeratedTypeMemberDataBroker;
		private IEnumeratedTypeMemberDataBroker systemRecordEnumeratedTypeMemberDataBroker;
		private IEnumeratedTypeMemberDataBroker domainElementEnumeratedTypeMemberDataBroker;
		private IModelingElementFieldTypeDataBroker customFieldTypeDataBroker;
		private IResultRecordTypeDataBroker resultRecordTypeDataBroker;
		private INumericalEngineTypeDataBroker numericalEngineTypeDataBroker;
		private INumericalEngineFieldTypeDataBroker numericalEngineFieldTypeDataBroker;
		private INumericFormatterDataBroker numericFormatterDataBroker;
		private IStoredQueryDataBroker storedQueryDataBroker;

		private Dictionary<int, IDomainElementManagerDataBroker> domainElementManagerDataBrokers;
		private Dictionary<int, IPrototypeManagerDataBroker> prototypeDomainElementManagerDataBrokers;
		private Dictionary<int, IPrototypeManagerDataBroker> prototypeSupportElementManagerDataBrokers;
		private Dictionary<int, IAlternativeManagerDataBroker> alternativeManagerDataBrokers;
		private Dictionary<int, ISupportElementManagerDataBroker> supportElementManagerDataBrokers;
		private Dictionary<ModelingElementType, Dictionary<int, IModelingElementManagerDataBroker>> modelingElementManagerDataBrokers;
		private Dictionary<int, Dictionary<int, IAlternativeRecordDataBroker>> alternativeRecordDataBrokers;
		private Dictionary<int, ISystemAlternativeRecordDataBroker> systemAlternativeRecordDataBrokers;
		private Dictionary<int, ICrossElementFieldListManagerDataBroker> supportCrossElementFieldListManagerDataBrokers;
		private Dictionary<Support.Support.Pair, Dictionary<int, ICrossElementFieldListManagerDataBroker>> alternativeCrossElementFieldListManagerDataBrokers;
		/// <summary>
		/// Holds pair keys in insertion order, alongside the keys of the alternative cross-element
		/// dictionary, for eviction.
		/// </summary>
		private Queue<Support.Support.Pair> alternativeCrossElementFieldListManagerOrder;

		private IDomainDataSetDataBroker domainDataSetDataBroker;
		private IScenarioManagerDataBroker scenarioManagerDataBroker;
		private IModelingElementDataBroker modelingElementDataBroker;

		private bool enableCoreSchemaUpdate = true;
		private bool shouldUpdateCounters = true;
		private ConnectionMode connectionMode;
		private SchemaVersion coreSchemaVersion;
		private SchemaVersion currentSchemaVersion;
		/// <summary>
		/// Stays null until the first schema reload. GetCurrentlyHiddenDomainDataSetTypeNames
		/// returns an empty array in that case.
		/// </summary>
		private List<string> currentHiddenDomainDataSetTypeNames;

		private void UpdateCONNECTFieldTypeRow(MetaDataCache metaDataCache, string fieldName)
		{
			// DataTable.Select filters DomainDataSetFieldType by exact name. When zero rows or
			// more than two rows match, nothing is changed.
			DataRow[] rows = metaDataCache.DomainDataSetFieldType.Select("Name='" + fieldName + "'");
			if (rows.Length == 1)
			{
				int fieldTypeID = (int)rows[0]["FieldTypeID"];
				MetaDataCache.FieldTypeRow[] fieldTypeRows = (MetaDataCache.FieldTypeRow[])metaDataCache.FieldType.Select("FieldTypeID=" + fieldTypeID.ToString());
				// With exactly one matching row, its FieldType row becomes a standard type and
				// loses its UUID, but only if exactly one FieldType row has that ID.
				if (fieldTypeRows.Length == 1)
				{
					MetaDataCache.FieldTypeRow fieldTypeRow = fieldTypeRows[0];
					fieldTypeRow.IsStandardType = true;
					fieldTypeRow.SetUuidNull();
					Support.Library.TraceLibrary.WriteLine(Support.Library.HmTraceLevel.Release, this, "UpdateCONNECTFieldTypeRow", fieldName + " :  Updated to be a standard field with no assigned UUID");
				}
			}
			else if (rows.Length == 2)
			{
				//Duplicate found
				metaDataCache.DomainDataSetFieldType.RemoveDomainDataSetFieldTypeRow((MetaDataCache.DomainDataSetFieldTypeRow)rows[1]);
				Support.Library.TraceLibrary.WriteLine(Support.Library.HmTraceLevel.Release, this, "UpdateCONNECTFieldTypeRow", "Removed duplicate DomainDataSet field:  " + fieldName);

				// After the second name row is removed, the first row's field type ID is looked
				// up. A duplicate FieldType row is removed only when exactly two share that ID.
				int fieldTypeID = (int)rows[0]["FieldTypeID"];
				MetaDataCache.FieldTypeRow[] fieldTypeRows = (MetaDataCache.FieldTypeRow[])metaDataCache.FieldType.Select("FieldTypeID=" + fieldTypeID.ToString());
				if (fieldTypeRows.Length == 2)
				{
					metaDataCache.FieldType.RemoveFieldTypeRow(fieldTypeRows[1]);
				}
			}
		}
	}
}
