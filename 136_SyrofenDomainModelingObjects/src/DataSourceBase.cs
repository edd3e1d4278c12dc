/*
 * Wraps a lazily created data connection and adds open/close state, connection properties, schema
 * editing, schema version checks and migration, transaction forwarding, and compact and cache
 * upkeep on top of it. Subclasses supply the connection, the data set type wrappers and the data
 * set manager through three abstract factory methods, and may override hooks for expected schema
 * versions, standard types and migration steps. The connection, the data set manager and the
 * expected-version cache are built on first access and dropped by Dispose, so a source can be
 * closed and opened again with fresh objects while its connection properties survive. When the
 * connection raises ActiveDataSetTypeIDChanged and schema updates are enabled, VerifySchemaVersion
 * compares the expected and stored versions and then accepts the schema, migrates it inside a
 * schema-edit bracket, or throws. Methods that configure or maintain the store require the source
 * to be closed.
 */
using System;
using System.Collections;
using System.Data;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Log;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

using GeometryAPI = Syrofen.Support.Library.GeometryLibrary;

namespace Syrofen.Domain.ModelingObjects
{
	public abstract class DataSourceBase : IDataSource, IDataSourceConnection, ITransactionalConnection, IDataSourceMessaging, IDisposable
	{
		#region Fields

		/// <summary>
		/// Stays null until the DataConnection getter calls NewDataConnection; IsOpen treats null
		/// as closed, and ResetConnection sets it back to null.
		/// </summary>
		private IDataConnection dataConnection = null;
		/// <summary>
		/// Maps each ConnectionProperty to its value; Dispose leaves it alone, so settings made
		/// while closed still apply after Close and a later Open.
		/// </summary>
		private IDictionary connectionPropertyDictionary = null;
		/// <summary>
		/// Built by NewDomainDataSetManager on first use of DomainDataSetManager; Dispose clears
		/// it, and so does Compact's bounding-box step.
		/// </summary>
		private IDomainDataSetManager domainDataSetManager = null;

		// Map keys are DomainDataSetTypeNames, value is Version
		private IDictionary expectedSchemaVersionCache = null;
		/// <summary>
		/// True between a successful BeginSchemaEdit and the next EndSchemaEdit.
		/// </summary>
		private bool isSchemaEditing = false;
		/// <summary>
		/// Re-entrancy guard for VerifySchemaVersion, set and cleared through the internal
		/// SchemaVerificationExecuting property.
		/// </summary>
		private bool schemaVerificationExecuting = false;

		#endregion

		#region Constructor

		public DataSourceBase()
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// When the source is already open, Close disposes and drops the connection, so the
		/// DataConnection access below creates and wires a new connection before opening it.
		/// </summary>
		public virtual void Open()
		{
			if (IsOpen())
				Close();

			DataConnection.Open();
		}

		/// <summary>
		/// Close is a full Dispose: it also clears the data set manager and the cached expected
		/// versions, and the source can be opened again afterwards because each getter rebuilds
		/// what it needs.
		/// </summary>
		public virtual void Close()
		{
			Dispose();
		}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Reads the field rather than the property, so asking whether the source is open never
		/// creates a connection.
		/// </summary>
		public virtual bool IsOpen()
		{
			if (dataConnection == null) return false;
			// A connection in schema-edit mode always reports closed here, whatever its own state.
			if (DataConnection.ConnectionMode == ConnectionMode.SchemaEdit) return false;

			return DataConnection.IsOpen();
		}

		/// <summary>
		/// Allowed only while closed, which includes a connection in schema-edit mode, since IsOpen
		/// reports that as closed.
		/// </summary>
		public virtual bool IsDataSource()
		{
			if (IsOpen())
				throw new Exception(TextManager.Current["hdm.error.DataSourceBase.ManagerIsAlreadyOpen"]);

			return DataConnection.IsDataSource();
		}

		public virtual bool IsSchemaVersionCurrent()
		{
			if (IsOpen())
				throw new Exception(TextManager.Current["hdm.error.DataSourceBase.ManagerIsAlreadyOpen"]);

			return DataConnection.IsDataSource();
		}

		/// <summary>
		/// The connection must implement IFileDataConnection; any other connection makes the cast
		/// throw InvalidCastException.
		/// </summary>
		public virtual void Create()
		{
			if (IsOpen())
				throw new Exception(TextManager.Current["hdm.error.DataSourceBase.ManagerIsAlreadyOpen"]);

			((IFileDataConnection)this.DataConnection).NewDataSource();
		}

		public virtual void LoadSchema()
		{
			if (IsOpen())
				throw new Exception(TextManager.Current["hdm.error.DataSourceBase.ManagerIsAlreadyOpen"]);

			DataConnection.LoadSchema();
		}

		/// <summary>
		/// Runs only while closed. Each optional step opens the connection itself and closes it in
		/// a finally block, and exceptions from a step are traced and swallowed, so the remaining
		/// steps and the final DataConnection.Compact still run. For example, a context holding
		/// RefreshCachedGeometryProperties but not RefreshBoundingBox takes the else branch and
		/// refreshes scaled values alone.
		/// </summary>
		public void Compact(CompactOperationContext context)
		{	
			if (IsOpen())
				throw new Exception(TextManager.Current["hdm.error.DataSourceBase.ManagerIsAlreadyOpen"]);

			// Cancellation is switched off for the whole compaction.
			ProgressIndicator.CanCancel = false;

			// When bounding boxes are recomputed, this flag makes that same pass refresh scaled
			// geometry values, so no separate refresh is needed.
			bool refreshScaleValuesWhenRecomputeBox = context.Contains(CompactOperationTask.RefreshCachedGeometryProperties);

			if (context.Contains(CompactOperationTask.RefreshBoundingBox))
			{
				ProgressIndicator.AddTask(TextManager.Current["domainComputingBoundingBoxEyeCandy"]);
				ProgressIndicator.IncrementTask();
				ProgressIndicator.BeginTask(1);
				ProgressIndicator.IncrementStep();

				DataConnection.Open();
				try
				{
					ComputeBoundingBoxImpl(refreshScaleValuesWhenRecomputeBox);
				}
				catch (Exception x)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Release, this, "ComputeBoundingBoxImpl", x, "");
				}
				finally
				{
					DataConnection.Close();
					// Drops the manager that was built while the connection was open here, so the
					// next DomainDataSetManager access builds a new one instead of reusing it
					// after the close.
					domainDataSetManager = null;
				}

				ProgressIndicator.EndTask();
			}
			else if (refreshScaleValuesWhenRecomputeBox)
			{
				// Unlike the other steps, this path does not open and close the connection around
				// its work.
				RefreshScaledGeometryValues();
			}

			if (context.Contains(CompactOperationTask.VerifyVisualLinkConnectivity))
			{
				ProgressIndicator.AddTask(TextManager.Current["domainVerifyingVisualConnectivityEyeCandy"]);
				ProgressIndicator.IncrementTask();
				ProgressIndicator.BeginTask(1);
				ProgressIndicator.IncrementStep();

				DataConnection.Open();
				try
				{
					VerifyVisualLinkConnectivityImpl();
				}
				catch (Exception x)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Release, this, "VerifyVisualLinkConnectivityImpl", x, "");
				}
				finally
				{
					DataConnection.Close();
				}

				ProgressIndicator.EndTask();
			}

			// The connection's own compaction runs last, after the optional steps have closed the
			// connection again.
			DataConnection.Compact(context);
		}

		/// <summary>
		/// Has no open-state check. For example, a context with only
		/// RefreshCachedGeometryProperties runs ComputeBoundingBoxImpl(true), while one with only
		/// RefreshBoundingBox runs ComputeBoundingBoxImpl(false). The reference-node-only branch is
		/// skipped whenever either geometry flag is present, and the connection's caches are
		/// updated in every case.
		/// </summary>
		public void UpdateCaches(CompactOperationContext context)
		{
			if (context.Contains(CompactOperationTask.RefreshBoundingBox) || context.Contains(CompactOperationTask.RefreshCachedGeometryProperties))
			{
				ComputeBoundingBoxImpl(context.Contains(CompactOperationTask.RefreshCachedGeometryProperties));
			}
			else if (context.Contains(CompactOperationTask.RefreshReferenceNodeCachesOnly))
			{
				// Walks every supported type and each of its data sets, updating their reference
				// node caches.
				foreach (IDomainDataSetType rootType in SupportedDataSetTypes())
				{
					foreach (IDomainDataSet rootSet in DomainDataSetManager.DomainDataSets(rootType.Id))
					{
						GeometryLibraryEx.UpdateReferenceNodeCaches(rootSet);
					}
				}
			}

			DataConnection.UpdateCaches(context);
		}

		/// <summary>
		/// Any connection that is not an IFileDataConnection is rejected with
		/// InvalidOperationException.
		/// </summary>
		public void ClearConnectionCaches()
		{
			if ((this.DataConnection is IFileDataConnection) == false) throw new InvalidOperationException();

			((IFileDataConnection)this.DataConnection).DisconnectBrokers();
		}

		/// <summary>
		/// Computes bounding boxes without refreshing scaled values and without the open/close
		/// handling that Compact adds.
		/// </summary>
		public void ComputeBoundingBox()
		{
			ComputeBoundingBoxImpl(false);
		}

		/// <summary>
		/// Runs verification whatever the EnableSchemaUpdate property says; it returns quietly if a
		/// verification is already running.
		/// </summary>
		public void ExecuteSchemaUpdate(int domainDataSetTypeID)
		{
			IDomainDataSetType domainDataSetType = DomainDataSetType(domainDataSetTypeID);
			VerifySchemaVersion(domainDataSetType);
		}

		/// <summary>
		/// Unlike the configuration methods, this one requires the source to be open, and the
		/// connection must be an IFileDataConnection.
		/// </summary>
		public void Flush()
		{
			if (IsOpen() == false)
				throw new Exception(TextManager.Current["hdm.error.DataSourceBase.ManagerIsAlreadyOpen"]);

			((IFileDataConnection)this.DataConnection).Flush();
		}

		public void Deactivate()
		{
			DataConnection.Deactivate();
		}

		// Configuration Properties
		public virtual void SetConnectionProperty(ConnectionProperty key, object val)
		{
			// Connection properties may change only while the source reports closed.
			if (IsOpen())
				throw new Exception(TextManager.Current["hdm.error.DataSourceBase.ManagerIsAlreadyOpen"]);

			// Drops the connection object so that the next DataConnection access calls
			// NewDataConnection again after the property has changed.
			ResetConnection();

			// Hashtable.Add throws ArgumentException for a key that is already present, so an
			// existing key is overwritten through the indexer instead.
			if (IsConnectionPropertySet(key))
				ConnectionPropertyDictionary[key] = val;
			else
				ConnectionPropertyDictionary.Add(key, val);
		}

		public virtual bool IsConnectionPropertySet(ConnectionProperty key)
		{
			return ConnectionPropertyDictionary.Contains(key);
		}

		/// <summary>
		/// Reading an unset property stores its default value, so afterwards
		/// IsConnectionPropertySet reports true for that key.
		/// </summary>
		public virtual object GetConnectionProperty(ConnectionProperty key)
		{
			if (IsConnectionPropertySet(key) == false)
				ConnectionPropertyDictionary.Add(key, ConnectionPropertyHelper.DefaultValue(key));

			return ConnectionPropertyDictionary[key];
		}

		/// <summary>
		/// The expected-version cache is cleared before the edit starts. The flag and the event
		/// follow the connection call, so a failure in DataConnection.BeginSchemaEdit leaves
		/// IsSchemaEditing false and raises no event.
		/// </summary>
		public void BeginSchemaEdit()
		{
			expectedSchemaVersionCache = null;
			DataConnection.BeginSchemaEdit();
			isSchemaEditing = true;
			OnSchemaEditChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Clears the expected-version cache again, so versions read during the edit are not reused
		/// afterwards.
		/// </summary>
		public void EndSchemaEdit()
		{
			DataConnection.EndSchemaEdit();
			expectedSchemaVersionCache = null;
			isSchemaEditing = false;
			OnSchemaEditChanged(EventArgs.Empty);
		}

		public bool IsSchemaEditing
		{
			get { return isSchemaEditing; }
		}

		public void CreateExtendedProperty(string propertyName, FieldDataType type, object defaultValue)
		{
			DataConnection.CreateExtendedProperty(propertyName, type, defaultValue);
		}

		public object GetExtendedPropertyValue(string propertyName)
		{
			return DataConnection.GetExtendedPropertyValue(propertyName);
		}

		public void SetExtendedPropertyValue(string propertyName, object propertyValue)
		{
			DataConnection.SetExtendedPropertyValue(propertyName, propertyValue);
		}

		public event EventHandler SchemaEditChanged;

		/// <summary>
		/// Each hidden name is resolved to its id through the broker and then wrapped by
		/// NewDomainDataSetType; the collection is sized to the number of names returned.
		/// </summary>
		public DomainDataSetTypeCollection GetCurrentlyHiddenDomainDataSetTypes()
		{
			string[] hiddenTypeNames = DataConnection.GetCurrentlyHiddenDomainDataSetTypeNames();
			DomainDataSetTypeCollection decoratedTypeCollection = new DomainDataSetTypeCollection(hiddenTypeNames.Length);
			foreach (string hiddenTypeName in hiddenTypeNames)
			{
				decoratedTypeCollection.Add(DomainDataSetType(hiddenTypeName));
			}

			return decoratedTypeCollection;
		}

		/// <summary>
		/// Acts only on top-level types (parent id 0) that have the HMIActiveTopology alternative
		/// type. For each data set and each element type that supports the IsActive field and has
		/// prototypes, every prototype whose value is true is set to false. The field must also
		/// implement IEditField, or the cast throws.
		/// </summary>
		public void CheckDomainElementPrototypesIsActive(IDomainDataSetType domainDataSetType)
		{
			if (domainDataSetType.ParentDomainDataSetTypeID != 0)
				return;

			if (!domainDataSetType.AlternativeTypeExists("HMIActiveTopology"))
				return;

			IFieldType isActiveFieldType = domainDataSetType.AlternativeType("HMIActiveTopology").FieldType("HMIActiveTopologyIsActive");

			DomainDataSetCollection domainDataSetList = DomainDataSetManager.DomainDataSets(domainDataSetType.Id);
			foreach (IDomainDataSet domainDataSet in domainDataSetList)
			{
				foreach (IDomainElementType domainElementType in domainDataSetType.DomainElementTypes())
				{
					if (!domainElementType.SupportsFieldType(isActiveFieldType.Id, true))
						continue;

					IPrototypeDomainElementManager prototypeManager = domainDataSet.PrototypeDomainElementManager(domainElementType.Id);
					if (prototypeManager.Count == 0)
						continue;

					IField isActiveField = prototypeManager.PrototypeDomainElementField(isActiveFieldType.Name, "HMIActiveTopology");
					foreach (int prototypeId in prototypeManager.ElementIDs())
					{
						if ((bool)isActiveField.GetValue(prototypeId) == false)
							continue;

						((IEditField)isActiveField).SetValue(prototypeId, false);
					}
				}
			}
		}

		/// <summary>
		/// The three transaction methods require the connection to implement
		/// ITransactionalDataConnection, or the cast throws InvalidCastException.
		/// </summary>
		public void BeginTransaction()
		{
			((ITransactionalDataConnection)this.DataConnection).BeginTransaction();
		}

		public void CommitTransaction()
		{
			((ITransactionalDataConnection)this.DataConnection).CommitTransaction();
		}

		public void RollbackTransaction()
		{
			((ITransactionalDataConnection)this.DataConnection).RollbackTransaction();
		}

		#endregion

		#region Domain Data Methods

		/// <summary>
		/// Reads and writes go straight to the connection; when the connection raises
		/// ActiveDataSetTypeIDChanged, HandleActiveDataSetTypeIDChanged may run a schema check.
		/// </summary>
		public int ActiveDataSetTypeID
		{
			get { return DataConnection.ActiveDataSetTypeID; }
			set { DataConnection.ActiveDataSetTypeID = value; }
		}

		// Domain Data Types
		public virtual IDomainDataSetType AddDomainDataSetType(string name)
		{
			// The data set type's own fields (ID, Label, Notes, GIS-IDs) are standard types, whose labels are
			// text keys (131's string table): they are added under the permission that marks them so.
			bool granted = StandardElementTypePermission.IsGranted();
			// The permission is asserted only when it is not already granted, so the RevertAssert
			// in the finally block undoes only an assert made here.
			if (!granted)
				StandardElementTypePermission.Assert();
			int id;
			try
			{
				// The broker creates the type row and returns its new id.
				id = DataConnection.DomainDataSetTypeDataBroker.Add(name);
			}
			finally
			{
				if (!granted)
					StandardElementTypePermission.RevertAssert();
			}

			// Standard result records and the subclass's standard types are added to the new type
			// before it is returned.
			IDomainDataSetType domainDataSetType = NewDomainDataSetType(id);
			AddStandardTypes(domainDataSetType);

			return domainDataSetType;
		}

		/// <summary>
		/// In this base implementation nothing is cached: each call builds a new wrapper through
		/// the factory.
		/// </summary>
		public virtual IDomainDataSetType DomainDataSetType(int id)
		{
			return NewDomainDataSetType(id);
		}

		/// <summary>
		/// The name is resolved to an id through the broker, then handled by the id overload.
		/// </summary>
		public IDomainDataSetType DomainDataSetType(string name)
		{
			return DomainDataSetType(DataConnection.DomainDataSetTypeDataBroker.GetId(name));
		}

		public int GetDomainDataSetTypeID(string name)
		{
			return DataConnection.DomainDataSetTypeDataBroker.GetId(name);
		}

		/// <summary>
		/// Builds a new wrapper for each id the broker lists, in the order the broker returns them.
		/// </summary>
		public virtual DomainDataSetTypeCollection SupportedDataSetTypes()
		{
			DomainDataSetTypeCollection retVal = new DomainDataSetTypeCollection();

			HmIDCollection domainDataSetTypeIDs = DataConnection.DomainDataSetTypeDataBroker.DomainDataSetTypeIDs();
			foreach (int domainDataSetTypeID in domainDataSetTypeIDs)
			{
				retVal.Add(NewDomainDataSetType(domainDataSetTypeID));
			}

			return retVal;
		}

		/// <summary>
		/// Built on first access and rebuilt after Dispose or Compact has cleared it.
		/// </summary>
		public virtual IDomainDataSetManager DomainDataSetManager
		{
			get 
			{
				if (domainDataSetManager == null)
					domainDataSetManager = NewDomainDataSetManager();

				return domainDataSetManager;
			}
		}

		// SubDomains
		public IDomainDataSetType AddSubDomainDataSetType(string name, int parentDomainDataSetTypeID)
		{
			// Unlike AddDomainDataSetType, this asserts no permission and adds no standard types
			// to the new sub-type.
			return NewDomainDataSetType(DataConnection.DomainDataSetTypeDataBroker.Add(name, parentDomainDataSetTypeID));		
		}

		public bool SubDomainDataSetTypeExists(int parentDomainDataSetTypeID, string childDomainDataSetTypeName)
		{
			return DataConnection.DomainDataSetTypeDataBroker.Exists(parentDomainDataSetTypeID, childDomainDataSetTypeName);
		}

		/// <summary>
		/// Lists only the children of the given parent, each wrapped through NewDomainDataSetType.
		/// </summary>
		public DomainDataSetTypeCollection SupportedSubDataSetTypes(int parentDomainDataSetTypeID)
		{
			DomainDataSetTypeCollection retVal = new DomainDataSetTypeCollection();
			
			HmIDCollection domainDataSetTypeIDs = DataConnection.DomainDataSetTypeDataBroker.DomainDataSetTypeIDs(parentDomainDataSetTypeID);
			foreach (int domainDataSetTypeID in domainDataSetTypeIDs)
			{
				retVal.Add(NewDomainDataSetType(domainDataSetTypeID));
			}

			return retVal;
		}

		#endregion

		#region DataConnectionMessaging

		/// <summary>
		/// Read from the connection, which must implement IDataConnectionMessaging; reading it
		/// creates the connection if none exists yet.
		/// </summary>
		public IProgressIndicator ProgressIndicator
		{
			get
			{
				return ((IDataConnectionMessaging)DataConnection).ProgressIndicator;
			}
		}

		/// <summary>
		/// The link demand allows direct callers only from assemblies signed with the strong-name
		/// key given in the attribute; the method returns the connection itself, creating it if
		/// needed.
		/// </summary>
		[StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey = "0x002400000480000094000000060200000024000052534131000400000100010025B2F82C49924527A7853779CF30993D30CF63F0DEA189775DDB4D071BE50D54E5F910B20CAB403F08C5343A38A41DDFB8452CACE2996428F4FBF666E622DC3D0F982BC347FE94309E5448D6D22675D8655ABEE82627104632ECF481097C91571411BB1D224F8FE9227638DFCF844E47F78FCE62332C705B3C0FEA0ED4BD46BD")]
		public IDataConnection GetDataConnection()
		{
			return this.DataConnection;
		}

		/// <summary>
		/// Whatever is set here is what ProgressIndicator and MessageQuestionHandler later read
		/// back from the connection, and Compact, schema updates and scenario checks rely on those
		/// two.
		/// </summary>
		public void Initialize(IMessageQuestionHandler questionHandler, IProgressIndicator progressIndicator)
		{
			((IDataConnectionMessaging)DataConnection).Initialize(questionHandler, progressIndicator);
		}

		#endregion

		#region Protected Methods/Properties

		/// <summary>
		/// Event handlers are attached only when a new connection is created, so each connection
		/// object is wired once. NewDataConnection's result must implement IDataConnectionEvents,
		/// or the cast throws.
		/// </summary>
		protected virtual IDataConnection DataConnection
		{
			get
			{
				if (dataConnection == null)
				{
					dataConnection = NewDataConnection();
					((IDataConnectionEvents)dataConnection).ActiveDataSetTypeIDChanged += new EventHandler(HandleActiveDataSetTypeIDChanged);
					((IDataConnectionEvents)dataConnection).BeforeSubDomainDataSetTypeMerge += new SubDomainDataSetTypeMergeEventHandler(HandleBeforeSubDomainDataSetTypeMerge);
					((IDataConnectionEvents)dataConnection).ReloadingCurrentSchemaVersion += new EventHandler(HandleReloadingCurrentSchemaVersion);
				}
				return dataConnection;
			}
		}

		/// <summary>
		/// Created on first access as a Hashtable; Dispose does not clear it.
		/// </summary>
		protected virtual IDictionary ConnectionPropertyDictionary
		{
			get
			{
				if (connectionPropertyDictionary == null)
					connectionPropertyDictionary = new Hashtable();

				return connectionPropertyDictionary;
			}
		}

		/// <summary>
		/// Called on every DomainDataSetType lookup, every supported-type listing and every type
		/// creation in this class.
		/// </summary>
		protected abstract IDomainDataSetType NewDomainDataSetType(int id);

		/// <summary>
		/// Called by the DataConnection getter each time the connection field is null, including
		/// after Dispose or ResetConnection.
		/// </summary>
		protected abstract IDataConnection NewDataConnection();

		protected abstract IDomainDataSetManager NewDomainDataSetManager();

		protected IMessageQuestionHandler MessageQuestionHandler
		{
			get { return ((IDataConnectionMessaging)DataConnection).MessageQuestionHandler; }
		}

		protected virtual void AddStandardTypesImpl(IDomainDataSetType domainDataSetType)
		{
		}

		/// <summary>
		/// Only drops the reference; Dispose closes the connection before calling this.
		/// </summary>
		protected virtual void ResetConnection()
		{
			dataConnection = null;
		}

		/// <summary>
		/// The connection is closed only if one was created, and the field check means no
		/// connection is built just to close it. Connection properties are kept.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (dataConnection != null)
			{
				DataConnection.Close();
				ResetConnection();
			}

			domainDataSetManager = null;

			expectedSchemaVersionCache = null;
		}

		/// <summary>
		/// Override this to provide special expected schema information. Returns null if the specified DomainDataSetTypeName 
		/// doesn't have an expected schema.
		/// </summary>
		/// <param name="domainDataSetTypeName">Name of the DomainDataSetType from which the SchemaVersion is requested.</param>
		/// <returns>A SchemaVersion defining the Schema Version for the specified DomainDataSetType, or null if no special version 
		/// is neccesssary.</returns>
		protected virtual SchemaVersion GetExpectedSchema(string domainDataSetTypeName)
		{
			return null;
		}

		/// <summary>
		/// Runs a schema check for the new active type only when EnableSchemaUpdate is true; if
		/// that property was never set, its default is stored and used.
		/// </summary>
		protected virtual void HandleActiveDataSetTypeIDChanged(object sender, EventArgs e)
		{
			if ((bool)GetConnectionProperty(ConnectionProperty.EnableSchemaUpdate))
			{
				IDomainDataSetType domainDataSetType = DomainDataSetType(ActiveDataSetTypeID);
				VerifySchemaVersion(domainDataSetType);
			}
		}

		protected virtual void HandleReloadingCurrentSchemaVersion(object sender, EventArgs e)
		{
		}

		protected virtual void HandleBeforeSubDomainDataSetTypeMerge(object sender, SubDomainDataSetTypeMergeEventArgs e)
		{
		}

		/// <summary>
		/// Ends the task that UpdateDataSetTypeSchema began, runs the basic migration with
		/// ShouldRemoveAlternativeFieldType for all three callbacks, and then opens a new one-step
		/// task that AfterUpdateDataSetTypeSchema ends. An override must keep that begin/end
		/// pairing.
		/// </summary>
		protected virtual void UpdateDataSetTypeSchemaImpl(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema, SchemaVersion expectedSchema)
		{
			ProgressIndicator.IncrementStep();
			ProgressIndicator.EndTask();

			DataSetTypeSchemaMigrationLibrary.MigrateBasic(domainDataSetType, currentSchema, expectedSchema, 
				new DataSetTypeSchemaMigrationLibrary.FieldTypeEventHandler(ShouldRemoveAlternativeFieldType),
				new DataSetTypeSchemaMigrationLibrary.FieldTypeEventHandler(ShouldRemoveAlternativeFieldType),
				new DataSetTypeSchemaMigrationLibrary.FieldTypeEventHandler(ShouldRemoveAlternativeFieldType), ProgressIndicator);

			ProgressIndicator.AddTask(TextManager.Current["domainUpdateCustomUpdates"]);
			ProgressIndicator.IncrementTask();
			ProgressIndicator.BeginTask(1);
		}

		/// <summary>
		/// By default the migration removes every alternative field type it asks about.
		/// </summary>
		protected virtual bool ShouldRemoveAlternativeFieldType(IFieldType fieldType)
		{
			return true;
		}

		/// <summary>
		/// Override this to return the expected schema version (assembly version) for the specified DomainDataSetTypeName. This value 
		/// may be cached for the duration of this data source, so dynamic schema shifts during operations are not supported.
		/// </summary>
		/// <param name="domainDataSetTypeName">Name of the DomainDataSetType from which the Schema Text is requested.</param>
		/// <returns>A version specifier consisting of 4 values: major.minor.build.revision</returns>
		protected virtual Version GetExpectedSchemaVersionImpl(string domainDataSetTypeName)
		{
			return new Version(1, 0, 0, 0);
		}

		/// <summary>
		/// Before migration, compares the stored schema version with five fixed versions. For the
		/// matching ones it marks three named field types as standard, with no UUID, in the stored
		/// metadata cache.
		/// </summary>
		protected virtual void BeforeUpdateDataSetTypeSchema()
		{
			SchemaVersion SchemaHydrometCONNECT08111 = new SchemaVersion(08, 11, 05, 072);
			SchemaVersion SchemaHydrometCONNECT08112 = new SchemaVersion(08, 11, 05, 102);
			SchemaVersion SchemaHydrometCONNECT08113 = new SchemaVersion(08, 11, 07, 009);
			SchemaVersion SchemaHydrometCONNECT08114 = new SchemaVersion(08, 11, 06, 091);
			SchemaVersion SchemaHydrometCONNECT08115 = new SchemaVersion(08, 11, 09, 003);

			// The fixes edit this version object's MetaDataCache, which is the one the migration
			// reads afterwards.
			SchemaVersion mSchemaVersion = DataConnection.CurrentSchemaVersion;
			if (mSchemaVersion == SchemaHydrometCONNECT08111 || mSchemaVersion == SchemaHydrometCONNECT08112)
			{
				UpdateCONNECTFieldTypeRow(mSchemaVersion.MetaDataCache, "HmiHasCONNECTProject");
				UpdateCONNECTFieldTypeRow(mSchemaVersion.MetaDataCache, "HmiCONNECTProjectGUID");
				UpdateCONNECTFieldTypeRow(mSchemaVersion.MetaDataCache, "HmiCONNECTProjectName");
			}
			if (mSchemaVersion <= SchemaHydrometCONNECT08113 || mSchemaVersion <= SchemaHydrometCONNECT08114 || mSchemaVersion == SchemaHydrometCONNECT08115)
			{
				UpdateCONNECTFieldTypeRow(mSchemaVersion.MetaDataCache, "HmiHasCONNECTProject");
				UpdateCONNECTFieldTypeRow(mSchemaVersion.MetaDataCache, "HmiCONNECTProjectGUID");
				UpdateCONNECTFieldTypeRow(mSchemaVersion.MetaDataCache, "HmiCONNECTProjectName");
			}
		}

		/// <summary>
		/// Overwrites the four parts of the connection's current version in place, so later checks
		/// compare against the new version. It then copies the non-standard types into that
		/// metadata and records the schema for the active data set type id.
		/// </summary>
		protected virtual void AfterUpdateDataSetTypeSchema(SchemaVersion expectedSchema)
		{
			DataConnection.CurrentSchemaVersion.Major = expectedSchema.Major;
			DataConnection.CurrentSchemaVersion.Minor = expectedSchema.Minor;
			DataConnection.CurrentSchemaVersion.Build = expectedSchema.Build;
			DataConnection.CurrentSchemaVersion.Revision = expectedSchema.Revision;
			DataSetTypeSchemaMigrationLibrary.CopyNonStandardTypesToMetaData(DataConnection.CurrentSchemaVersion, expectedSchema);

			DataConnection.DomainDataSetTypeDataBroker.UpdateDataSetTypeSchema(this.ActiveDataSetTypeID, expectedSchema);

			ProgressIndicator.IncrementStep();
			ProgressIndicator.EndTask();
		}

		/// <summary>
		/// Makes sure the data set has a scenario to use. With no scenarios it adds a base one. If
		/// the manager counts scenarios but returns none, it warns, runs a complete compaction and
		/// then adds one. If no scenario is active, the first one becomes active. Otherwise the
		/// active scenario is used. Calculation options and engines are checked only when an engine
		/// type name is given.
		/// </summary>
		protected virtual void VerifyInitializedDataSet(IDomainDataSet domainDataSet, string defaultEngineTypeName)
		{
			IScenario defaultScenario = null;
			if (domainDataSet.ScenarioManager.Count == 0)
			{
				defaultScenario = AddDefaultScenario(domainDataSet);
			}
			else
			{
				ModelingElementCollection scenarios = domainDataSet.ScenarioManager.Elements();
				if (scenarios.Count == 0)
				{
					// data source has lost elements but scenario table indicates...
					MessageQuestionHandler.ShowWarning(TextManager.Current["CorruptDataSourceNeedsCompacting"]);
					Compact(CompactOperationContext.CompleteOperations);
					
					defaultScenario = AddDefaultScenario(domainDataSet);
				}
				else if (domainDataSet.ScenarioManager.ActiveScenarioID == 0)
				{
					defaultScenario = (IScenario)scenarios[0];
					domainDataSet.ScenarioManager.ActiveScenarioID = defaultScenario.Id;
				}
				else
				{
					defaultScenario = (IScenario) domainDataSet.ScenarioManager.Element(domainDataSet.ScenarioManager.ActiveScenarioID);
				}
			}

			VerifyDefaultAlternatives(domainDataSet, defaultScenario);

			if (!string.IsNullOrEmpty(defaultEngineTypeName))
			{
				VerifyDefaultCalculationOptions(domainDataSet, defaultScenario, defaultEngineTypeName);
				VerifyActiveNumericalEngine(domainDataSet, defaultEngineTypeName);
			}
		}

		/// <summary>
		/// By default, any older version may be updated from.
		/// </summary>
		protected virtual bool IsVersionTooOldToUpdateFrom(Version schemaVersion)
		{
			return false;
		}

		protected void OnSchemaEditChanged(EventArgs e)
		{
			if (SchemaEditChanged != null)
				SchemaEditChanged(this, e);
		}

		protected virtual void OnSchemaVersionVerified(IDomainDataSetType domainDataSetType)
		{
		}

		/// <summary>
		/// Returning true makes VerifySchemaVersion run a migration even when the stored and
		/// expected versions are equal.
		/// </summary>
		protected virtual bool RequiresGhostSchemaUpdate(IDomainDataSetType domainDataSetType)
		{
			return false;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Looks the name up in the DomainDataSetFieldType table. With exactly one match, the
		/// linked FieldType row is marked standard and its UUID is cleared. With two matches, the
		/// second link row is removed, and if two FieldType rows share the first match's id, the
		/// second of those is removed too. Zero matches or more than two do nothing.
		/// </summary>
		private void UpdateCONNECTFieldTypeRow(MetaDataCache metaDataCache, string fieldName)
		{
			DataRow[] hydrometCONNECTFieldTypeRows = metaDataCache.DomainDataSetFieldType.Select("Name='" + fieldName + "'");
			if (hydrometCONNECTFieldTypeRows.Length == 1)
			{
				int fieldTypeID = (int)hydrometCONNECTFieldTypeRows[0]["FieldTypeID"];
				MetaDataCache.FieldTypeRow[] fieldTypeRows = (MetaDataCache.FieldTypeRow[])metaDataCache.FieldType.Select("FieldTypeID=" + fieldTypeID.ToString());
				if (fieldTypeRows.Length == 1)
				{
					MetaDataCache.FieldTypeRow fieldTypeRow = fieldTypeRows[0];
					fieldTypeRow.IsStandardType = true;
					fieldTypeRow.SetUuidNull();

					TraceLibrary.WriteLine(HmTraceLevel.Release, this, "UpdateCONNECTFieldTypeRow", fieldName + " :  Updated to be a standard field with no assigned UUID");
				}
			}
			else if (hydrometCONNECTFieldTypeRows.Length == 2)
			{
				metaDataCache.DomainDataSetFieldType.RemoveDomainDataSetFieldTypeRow((MetaDataCache.DomainDataSetFieldTypeRow)hydrometCONNECTFieldTypeRows[1]);

				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "UpdateCONNECTFieldTypeRow", "Removed duplicate DomainDataSet field:  " + fieldName);

				// it's possible that this row has already been modified and therefore the one that was just removed could have been the same one found in this search
				int fieldTypeID = (int)hydrometCONNECTFieldTypeRows[0]["FieldTypeID"];
				MetaDataCache.FieldTypeRow[] fieldTypeRows = (MetaDataCache.FieldTypeRow[])metaDataCache.FieldType.Select("FieldTypeID=" + fieldTypeID.ToString());
				if (fieldTypeRows.Length == 2)
					metaDataCache.FieldType.RemoveFieldTypeRow(fieldTypeRows[1]);
			}
		}

		/// <summary>
		/// For each type with the HmiDataSetGeometry alternative type, each of its data sets, and
		/// each polyline, lateral or polygon element type, the geometry field is switched to every
		/// alternative of alternative manager 1 in turn. Lengths or areas are then recomputed from
		/// that alternative's current values. Other shape types are skipped, and, unlike
		/// ComputeBoundingBoxImpl, sub-types are not filtered out.
		/// </summary>
		void RefreshScaledGeometryValues()
		{
			HmIDCollection domainDataSetTypeIDs = DataConnection.DomainDataSetTypeDataBroker.DomainDataSetTypeIDs();

			for (int i = 0; i < domainDataSetTypeIDs.Count; i++)
			{
				if (!DomainDataSetType(domainDataSetTypeIDs[i]).AlternativeTypeExists("HmiDataSetGeometry"))
				{
					continue;
				}

				DomainElementTypeCollection domainElementTypes = DomainDataSetType(domainDataSetTypeIDs[i]).DomainElementTypes(false);

				DomainDataSetCollection domainDataSetList = DomainDataSetManager.DomainDataSets(domainDataSetTypeIDs[i]);
				for (int ii = 0; ii < domainDataSetList.Count; ii++)
				{
					HmIDCollection geometryAlternativeIDs = domainDataSetList[ii].AlternativeManager(1).ElementIDs();
					for (int iii = 0; iii < domainElementTypes.Count; iii++)
					{
						switch (domainElementTypes[iii].DomainElementShapeType())
						{
							case DomainElementShapeType.Polyline:
							case DomainElementShapeType.Lateral:
								IGeometryPolylineField linearAlternativeField = (IGeometryPolylineField)domainDataSetList[ii]
									.FieldManager.AlternativeField("HMIGeometry", 1, domainElementTypes[iii].Id, 0);

								for (int iiii = 0; iiii < geometryAlternativeIDs.Count; iiii++)
								{
									((IAlternativeField)linearAlternativeField).ActiveAlternativeID = geometryAlternativeIDs[iiii];
									linearAlternativeField.RefreshScaledLengths((IHmIDToObjectDictionary)linearAlternativeField.GetValues());
								}
								break;
							case DomainElementShapeType.Polygon:
								IGeometryPolygonField polygonAlternativeField = (IGeometryPolygonField)domainDataSetList[ii]
									.FieldManager.AlternativeField("HMIGeometry", 1, domainElementTypes[iii].Id, 0);

								for (int iiii = 0; iiii < geometryAlternativeIDs.Count; iiii++)
								{
									((IAlternativeField)polygonAlternativeField).ActiveAlternativeID = geometryAlternativeIDs[iiii];
									polygonAlternativeField.RefreshScaledAreas((IHmIDToObjectDictionary)polygonAlternativeField.GetValues());
								}
								break;
							default:
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Only top-level types that have the HmiDataSetGeometry alternative type and a
		/// HMIGeometryBoundingBox system record field are handled. For each data set and each of
		/// its geometry alternatives, the box is computed, serialized with WritePoints and stored
		/// through the system record broker. The flag is passed on to GetBoundingBox so it can
		/// refresh scaled values during the same pass.
		/// </summary>
		private void ComputeBoundingBoxImpl(bool refreshGeometryScaledValues)
		{
			HmIDCollection domainDataSetTypeIDs = DataConnection.DomainDataSetTypeDataBroker.DomainDataSetTypeIDs();
			for (int i = 0; i < domainDataSetTypeIDs.Count; i++)
			{
				IDomainDataSetType domainDataSetType = DomainDataSetType(domainDataSetTypeIDs[i]);
				if (domainDataSetType.ParentDomainDataSetTypeID != 0 ||
					domainDataSetType.AlternativeTypeExists("HmiDataSetGeometry") == false)
				{
					continue;
				}

				DomainDataSetCollection domainDataSetList = DomainDataSetManager.DomainDataSets(domainDataSetTypeIDs[i]);
				ISystemAlternativeRecordDataBroker broker = DataConnection.SystemAlternativeRecordDataBroker(1);
				if (DomainDataSetType(domainDataSetTypeIDs[i]).AlternativeType("HmiDataSetGeometry").SystemRecordFieldTypeExists("HMIGeometryBoundingBox"))
				{
					int systemRecordFieldTypeId = DomainDataSetType(domainDataSetTypeIDs[i]).AlternativeType("HmiDataSetGeometry")
						.SystemRecordFieldType("HMIGeometryBoundingBox").Id;

					for (int ii = 0; ii < domainDataSetList.Count; ii++)
					{
						HmIDCollection geometryAlternativeIDs = domainDataSetList[ii].AlternativeManager(1).ElementIDs();
						for (int iii = 0; iii < geometryAlternativeIDs.Count; iii++)
						{
							broker.SetValue(geometryAlternativeIDs[iii], systemRecordFieldTypeId,
								GeometryLibraryEx.WritePoints(GeometryLibraryEx.GetBoundingBox(domainDataSetList[ii], geometryAlternativeIDs[iii], refreshGeometryScaledValues)));
						}
					}
				}
			}
		}

		/// <summary>
		/// For types that have both the topology and the geometry alternative types, it moves link
		/// end points onto the points of the nodes they connect to. Only the first topology
		/// alternative and the first geometry alternative of each data set are used.
		/// </summary>
		private void VerifyVisualLinkConnectivityImpl()
		{
			DomainDataSetTypeCollection domainDataSetTypes = this.SupportedDataSetTypes();

			foreach (IDomainDataSetType domainDataSetType in domainDataSetTypes)
			{
				if (domainDataSetType.AlternativeTypeExists("HMIDataSetTopology") &&
					domainDataSetType.AlternativeTypeExists("HmiDataSetGeometry"))
				{
					DomainDataSetCollection domainDataSets = this.DomainDataSetManager.DomainDataSets(domainDataSetType.Id);
					foreach (IDomainDataSet domainDataSet in domainDataSets)
					{
						IDomainDataSetSearch domainDataSetSearch = (IDomainDataSetSearch)domainDataSet;

						HmIDCollection topologyAlternativeIds = 
							domainDataSet.AlternativeManager("HMIDataSetTopology").ElementIDs();
						if (topologyAlternativeIds.Count == 0)
						{
							// no data in the set.
							return;
						}

						int topologyAlternativeId = topologyAlternativeIds[0];
						HmIDCollection dataSetGeometryAlternativeIDs =
							domainDataSet.AlternativeManager("HmiDataSetGeometry").ElementIDs();
						if (dataSetGeometryAlternativeIDs.Count == 0)
						{
							// no data in the set.
							return;
						}

						int setGeometryAlternativeId = dataSetGeometryAlternativeIDs[0];
						// Only polyline element types count as links in the incoming and outgoing
						// searches below.
						HmIDCollection lineShapeTypeIDs = new HmIDCollection();
						DomainElementTypeCollection domainElementTypeCollection = domainDataSetType.DomainElementTypes(false);
						for (int i = 0; i < domainElementTypeCollection.Count; ++i)
						{
							if (domainElementTypeCollection[i].DomainElementShapeType() == DomainElementShapeType.Polyline)
								lineShapeTypeIDs.Add(domainElementTypeCollection[i].Id);
						}

						// for each non link domain element, get incoming and outgoing links and give it the node's distance
						for (int i = 0; i < domainElementTypeCollection.Count; ++i)
						{
							if (domainElementTypeCollection[i].DomainElementShapeType() == DomainElementShapeType.Point ||
								domainElementTypeCollection[i].DomainElementShapeType() == DomainElementShapeType.Point)
							{
								IGeometryPointField pointField = (IGeometryPointField)
									domainDataSet.FieldManager.AlternativeField("HMIGeometry",
									"HmiDataSetGeometry", domainElementTypeCollection[i].Name,
									setGeometryAlternativeId);

								HmIDCollection nodeIds = domainDataSet.DomainElementManager(domainElementTypeCollection[i].Name).ElementIDs();
								if (nodeIds.Count == 0)
									continue;

								for (int j = 0; j < nodeIds.Count; ++j)
								{
									int nonLinkDomainElementId = nodeIds[j];
									GeometryPoint nonLinkGeometryPoint = pointField.GetPoint(nonLinkDomainElementId);

									HmIDCollection incomingLinks = domainDataSetSearch.GetIncomingLinkIDsToNode(
										nonLinkDomainElementId, topologyAlternativeId, lineShapeTypeIDs);
									VerifyGeometricalConnectivityBasic(domainDataSet, nonLinkGeometryPoint, incomingLinks, setGeometryAlternativeId, false);

									HmIDCollection outgoingLinks = domainDataSetSearch.GetOutcomingLinkIDsFromNode(
										nonLinkDomainElementId, topologyAlternativeId, lineShapeTypeIDs);
									VerifyGeometricalConnectivityBasic(domainDataSet, nonLinkGeometryPoint, outgoingLinks, setGeometryAlternativeId, true);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// For each link, its points are read from the geometry field. The first point is checked
		/// for outgoing links and the last for incoming ones. For example, with a node at (10, 5)
		/// and a link ending at (10, 5.001), the distance 0.001 exceeds double.Epsilon, so that end
		/// is replaced by the node point and written back. Each link needs at least one point.
		/// </summary>
		private void VerifyGeometricalConnectivityBasic(IDomainDataSet ds, GeometryPoint nodePoint, 
			HmIDCollection linkIDs, int geometryAlternativeID, bool isStartPoint)
		{
			IDomainDataSetType ddst = ds.DomainDataSetType();
			for (int i = 0; i < linkIDs.Count; ++i)
			{
				int linkId = linkIDs[i];
				IDomainElementType linkDet = ddst.DomainElementType(ds.DomainElementTypeID(linkId));
				IGeometryPolylineField linkField = (IGeometryPolylineField)ds.FieldManager.AlternativeField(
					"HMIGeometry", "HmiDataSetGeometry", linkDet.Name, geometryAlternativeID);

				GeometryPoint[] primitivePoints = linkField.GetPoints(linkId);
				int nodeIndex = isStartPoint ? 0 : primitivePoints.Length - 1;
				if (GeometryAPI.GetDistance(nodePoint.X, nodePoint.Y, 
					primitivePoints[nodeIndex].X, primitivePoints[nodeIndex].Y) > double.Epsilon)
				{
					primitivePoints[nodeIndex] = nodePoint;
					linkField.SetPoints(linkId, primitivePoints);
				}
			}
		}

		/// <summary>
		/// Values are cached by type name. A null from GetExpectedSchemaVersionImpl is not kept, so
		/// that name is asked for again on every call. The cache is cleared by BeginSchemaEdit,
		/// EndSchemaEdit and Dispose.
		/// </summary>
		private Version GetExpectedSchemaVersion(string domainDataSetTypeName)
		{
			if (ExpectedSchemaVersionCache[domainDataSetTypeName] == null)
				ExpectedSchemaVersionCache[domainDataSetTypeName] = GetExpectedSchemaVersionImpl(domainDataSetTypeName);

			return (Version) ExpectedSchemaVersionCache[domainDataSetTypeName];
		}

		private IDictionary ExpectedSchemaVersionCache
		{
			get 
			{
				if (expectedSchemaVersionCache == null)
					expectedSchemaVersionCache = new Hashtable();

				return expectedSchemaVersionCache;
			}
		}

		/// <summary>
		/// Clears the type's product filter, asserts the standard-type permission and runs the
		/// migration inside a schema-edit bracket. A migration exception is held so that
		/// EndSchemaEdit and the data set checks still run. An error from those steps is thrown
		/// only if the migration succeeded; otherwise the migration's exception is rethrown. The
		/// permission and the product filter are restored in the outer finally block.
		/// </summary>
		private void UpdateDataSetTypeSchema(IDomainDataSetType domainDataSetType, SchemaVersion expectedSchema)
		{
			string productFilter = domainDataSetType.ActiveProductFilter;
			if (string.IsNullOrEmpty(productFilter) == false)
			{
				domainDataSetType.ActiveProductFilter = null;
			}

			StandardElementTypePermission.Assert();
			try
			{
				BeginSchemaEdit();

				Exception ex = null;
				try
				{
					SchemaVersion currentSchema = DataConnection.CurrentSchemaVersion;
					ProgressIndicator.CanCancel = false;
					ProgressIndicator.AddTask(TextManager.Current["domainUpdateCustomUpdates"]);
					ProgressIndicator.IncrementTask();
					ProgressIndicator.BeginTask(1);

					((IDataConnectionSchemaUpdate)DataConnection).BeforeSchemaUpdate(currentSchema, expectedSchema);

					UpdateDataSetTypeSchemaImpl(domainDataSetType, currentSchema, expectedSchema);
					AfterUpdateDataSetTypeSchema(expectedSchema);

					ProgressIndicator.IncrementStep();
					ProgressIndicator.EndTask();
				}
				catch (Exception e)
				{
					ex = e;
				}
				finally
				{
					try
					{
						EndSchemaEdit();

						// After the edit ends, each data set of the migrated type is checked for a
						// scenario, alternatives and, given the type's main engine name,
						// calculation options.
						DomainDataSetCollection domainDataSetList = DomainDataSetManager.DomainDataSets(domainDataSetType.Id);
						foreach (IDomainDataSet domainDataSet in domainDataSetList)
						{
							VerifyInitializedDataSet(domainDataSet, domainDataSetType.GetMainNumericalEngineTypeName());
						}
					}
					catch (Exception initEx)
					{
						if (ex == null) throw initEx;
					}

					if (ex != null)
						throw ex;
				}
			}
			finally
			{
				StandardElementTypePermission.RevertAssert();

				if (string.IsNullOrEmpty(productFilter) == false)
				{
					domainDataSetType.ActiveProductFilter = productFilter;
				}
			}
		}

		private void AddStandardTypes(IDomainDataSetType domainDataSetType)
		{
			// The standard result records come first: a product's types (AddStandardTypesImpl) give the
			// scenario results' fields of their engines.
			AddStandardResultRecordType(domainDataSetType);
			AddHMIScenarioResultRecordType(domainDataSetType);
			AddStandardTypesImpl(domainDataSetType);
		}

		private void AddStandardResultRecordType(IDomainDataSetType domainDataSetType)
		{
			// Each new data set type gets a standard result record with a Time field stored in
			// hours and a LandaVioion enumeration.
			IResultRecordType resultRecordType = domainDataSetType.AddResultRecordType("HMIStandardResultRecord");
			IFieldType fieldType = resultRecordType.AddFieldType("Time", FieldDataType.Real);
			fieldType.Label = "domainTimeResultFieldLabel";
			fieldType.StorageUnit(UnitConversionManager.UnitIndex.Hours);
			// The time of each step: the graphs read it as their time axis (146's DomainGraphModel.NewTimeField).
			((IResultFieldType)fieldType).IsTimeVariant = true;

			fieldType = resultRecordType.AddFieldType("LandaVioion", FieldDataType.Enumerated);
			// Member names come from the enum's ToString and values from its integers, both in the
			// order Positive, NoFlow, Negative, so each label matches the value at the same index.
			fieldType.SetEnumeratedTypeMembers(new String[]{LandaVioion.Positive.ToString(), LandaVioion.NoFlow.ToString(), LandaVioion.Negative.ToString()}, new int[]{(int)LandaVioion.Positive, (int)LandaVioion.NoFlow, (int)LandaVioion.Negative});		
			fieldType.Label = "domainLandaVioionResultFieldLabel";
			// One value per time step: the drawing's flow arrows read it at the scenario's time step.
			((IResultFieldType)fieldType).IsTimeVariant = true;
		}

		private void AddHMIScenarioResultRecordType(IDomainDataSetType domainDataSetType)
		{
			// This record type is added with no fields.
			domainDataSetType.AddResultRecordType("HmiScenarioResultRecord");
		}

		private void VerifySchemaVersion(IDomainDataSetType domainDataSetType)
		{
			// Nested calls, for example from events raised while a migration is running, return
			// without checking anything.
			if (SchemaVerificationExecuting == true)
			{
				return;
			}
			this.SchemaVerificationExecuting = true;

			// Suppress logging if it is on, most likely not, but just in case....
			bool changesAreLoggedCache = DomainElementChangeLogger.Enabled;
			// Change logging is turned off for the check and any migration, and the earlier
			// setting is restored in the finally block.
			DomainElementChangeLogger.Enabled = false;

			try
			{
				Version expectedSchemaVersion = GetExpectedSchemaVersion(domainDataSetType.Name);

				SchemaVersion currentSchemaVersion = DataConnection.CurrentSchemaVersion;
				Version connectionVersion = new Version(currentSchemaVersion.Major, currentSchemaVersion.Minor, currentSchemaVersion.Build, currentSchemaVersion.Revision);

				Version blankVersion = new Version(0, 0, 0, 0);

				// Ghost Schema Updates
				if (expectedSchemaVersion == connectionVersion && RequiresGhostSchemaUpdate(domainDataSetType))
				{
					// The target schema comes from the GetExpectedSchema override for this type's
					// name.
					SchemaVersion schemaVersion = GetExpectedSchema(domainDataSetType.Name);
					BeforeUpdateDataSetTypeSchema();

					UpdateDataSetTypeSchema(domainDataSetType, schemaVersion);
				}
				else if (expectedSchemaVersion == connectionVersion || expectedSchemaVersion == blankVersion)
				{
					// This return is inside the try block, so the logger setting and the guard are
					// still restored.
					OnSchemaVersionVerified(domainDataSetType);
					return;
				}
				// Versioned Schema Updates
				else if (connectionVersion < expectedSchemaVersion)
				{
					if (IsVersionTooOldToUpdateFrom(connectionVersion))
					{
						throw new COMException(TextManager.Current["dataSetTypeSchemaIsTooOldToUpdateFrom"]);
					}

					SchemaVersion schemaVersion = GetExpectedSchema(domainDataSetType.Name);
					BeforeUpdateDataSetTypeSchema();
					UpdateDataSetTypeSchema(domainDataSetType, schemaVersion);
				}
				else if (connectionVersion > expectedSchemaVersion)
				{
					throw new ApplicationException(TextManager.Current["domainUnsupportedDataSetTypeSchema"]);
				}

				// Reached after a migration; the verified hook runs once the schema has been
				// updated.
				OnSchemaVersionVerified(domainDataSetType);
			}
			finally
			{
				DomainElementChangeLogger.Enabled = changesAreLoggedCache;
				this.SchemaVerificationExecuting = false;
			}
		}

		/// <summary>
		/// The manager's Add returns the new scenario's id, and that element is fetched and given
		/// the base scenario label.
		/// </summary>
		private IScenario AddDefaultScenario(IDomainDataSet domainDataSet)
		{
			IScenario defaultScenario = (IScenario)domainDataSet.ScenarioManager.Element(domainDataSet.ScenarioManager.Add());
			defaultScenario.Label = TextManager.Current["hdm.info.baseScenarioLabel"];

			return defaultScenario;
		}

		/// <summary>
		/// Works in two passes. The first handles the given scenario: for each alternative type it
		/// creates a base alternative if none exist and assigns it, or assigns the first existing
		/// one if the scenario has none. The second pass gives every scenario an alternative for
		/// every alternative type, using the manager's first base element or a newly created base
		/// alternative.
		/// </summary>
		private void VerifyDefaultAlternatives(IDomainDataSet domainDataSet, IScenario ascenario)
		{
			// need to insure all scenarios reference an alternative and all alterantives
			// have at least one member
			AlternativeTypeCollection alternativeTypes = domainDataSet.DomainDataSetType().AlternativeTypes();
			for (int i = 0; i < alternativeTypes.Count; i++)
			{
				IAlternativeType alternativeType = alternativeTypes[i];
				if (domainDataSet.AlternativeManager(alternativeType.Id).Count == 0)
				{
					IAlternative alternative = (IAlternative) domainDataSet.AlternativeManager(alternativeType.Id).Element(domainDataSet.AlternativeManager(alternativeType.Id).Add());
					alternative.Label = TextManager.Current["hdm.info.baseAlternativeLabel", alternativeType.Label];

					ascenario.AlternativeID(alternativeType.Id, alternative.Id);
				}
				else if (ascenario.AlternativeID(alternativeType.Id) == 0)
				{
					ascenario.AlternativeID(alternativeType.Id, 
						(domainDataSet.AlternativeManager(alternativeType.Id).Elements())[0].Id);
				}
			}

			// now look for scenarios with no alternative
			ModelingElementCollection scenarios = domainDataSet.ScenarioManager.Elements();
			AlternativeTypeCollection alternativeTypeCollection = domainDataSet.DomainDataSetType().AlternativeTypes();

			foreach (IScenario scenario in scenarios)
			{
				foreach (IAlternativeType alternativeType in alternativeTypeCollection)
				{
					int alternativeID = scenario.AlternativeID(alternativeType.Id);
					if (alternativeID == 0)
					{
						// scenario has no alternative for this alternativeType
						IAlternativeManager manager = domainDataSet.AlternativeManager(alternativeType.Id);
						if (manager.Count == 0)
						{
							// there are no alternatives for this alternative type
							// create one and assign it to the scenario
							int newAlternativeID = manager.Add();
							IAlternative defaultAlternative = (IAlternative)manager.Element(newAlternativeID);
							defaultAlternative.Label = TextManager.Current["hdm.info.baseAlternativeLabel", alternativeType.Label];

							alternativeID = newAlternativeID;
						}
						else
						{
							// there are alternatives for this alternative type
							// just assign any alternative to the scenario
							alternativeID = manager.BaseElements()[0].Id;
						}

						// assign the alternative id we have determined to the scenario
						scenario.AlternativeID(alternativeType.Id, alternativeID);
					}
				}
			}
		}

		/// <summary>
		/// Uses the first existing calculation options, or creates labelled base options if there
		/// are none. They are assigned only when the scenario has no options for that engine (id
		/// 0).
		/// </summary>
		private void VerifyDefaultCalculationOptions(IDomainDataSet domainDataSet, IScenario ascenario, string defaultEngineTypeName)
		{
			// need to insure the default scenario has a current option
			int alteranativeID = 0;
			ICalculationOptionsManager coManager = domainDataSet.ScenarioManager.CalculationOptionsManager(defaultEngineTypeName);
			ICalculationOptions calculationOption = null;
			if (coManager.Count == 0)
			{
				alteranativeID = coManager.Add();
				calculationOption = (ICalculationOptions)coManager.Element(alteranativeID);
				calculationOption.Label = TextManager.Current["hdm.info.baseCalcOptionLabel"];
			}
			else
			{
				calculationOption = (ICalculationOptions)(coManager.Elements())[0];
				alteranativeID = calculationOption.Id;
			}

			if (ascenario.CalculationOptionsID(defaultEngineTypeName) == 0)
				ascenario.CalculationOptionsID(defaultEngineTypeName, alteranativeID);
		}

		/// <summary>
		/// Sets the given engine on each scenario unconditionally, replacing any engine chosen
		/// earlier.
		/// </summary>
		private void VerifyActiveNumericalEngine(IDomainDataSet domainDataSet, string defaultEngineTypeName)
		{
			HmIDCollection scenarioIDCollection = domainDataSet.ScenarioManager.ElementIDs();
			for (int i = 0; i < scenarioIDCollection.Count; i++)
			{
				IScenario adhScenario = (IScenario)domainDataSet.ScenarioManager.Element(scenarioIDCollection[i]);
				adhScenario.SetActiveNumericalEngineTypeName(defaultEngineTypeName);
			}
		}

		/// <summary>
		/// Internal so that other code in the same assembly can read or set the re-entrancy guard
		/// used by VerifySchemaVersion.
		/// </summary>
		internal bool SchemaVerificationExecuting
		{
			get { return schemaVerificationExecuting; }
			set { schemaVerificationExecuting = value; }
		}

		#endregion
	}
}
