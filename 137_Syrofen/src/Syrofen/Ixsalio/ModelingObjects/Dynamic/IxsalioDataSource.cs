/*
 * Opens a model store as the product's dynamic data source and brings older schemas up to the
 * current one. The DynamicDomainDataSet getter finds the data set: either the product's own, or a
 * sister product's data set that it renames and hands to a SchemaUpdatePath.
 * UpdateDataSetTypeSchemaImpl then runs, in order, the version-gated pre-updates, the base schema
 * update and the post-updates. Values that the schema change would lose are saved first into
 * in-memory maps or a temporary binary file. They are written back later, partly in the
 * post-update phase and partly in OnSchemaVersionVerified, steered by boolean fields that the
 * update sets. AddStandardTypesImpl builds the product's types, shared fields, stored queries and
 * profile stationing collection on a new data set type.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.IO;
using Syrofen.DataObjects.Dynamic.Dao;
using Syrofen.Ixsalio.DataObjects.Dynamic.Dao;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.Domain.DataObjects.Water;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.GarvivikToIxsalio;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps;
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.DataObjects.Dynamic.Dao;
using Syrofen.Support;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.NanjingII;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.ZendadexToIxsalio;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.MelrevikToIxsalio;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.User;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.GarvivikToIxsalio;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
	/// <summary>
	/// State set while UpdateDataSetTypeSchemaImpl runs is read back by OnSchemaVersionVerified on
	/// the same instance, so both must run on one object and in that order.
	/// </summary>
	public class IxsalioDataSource: DynamicDataSource
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="IxsalioDataSource"/> class.
		/// </summary>
		public IxsalioDataSource(): this(new NullPresentationUnitsManager())
		{
		}

		/// <summary>
		/// -1 marks the data set as not yet resolved. The DynamicDomainDataSet getter sets it only
		/// when a schema update is enabled and due; otherwise detection runs again on every get.
		/// Dispose puts it back to -1.
		/// </summary>
		private int m_intDataSetId = -1;
		/// <summary>
		/// Keyed by hydrologic alternative ID, it holds the saved shallow flow types of each local
		/// catchment's TcDataList rows. StoreOldTcDataList fills it and ApplyOldTcDataListDaa
		/// consumes it.
		/// </summary>
		private IDictionary<int, IList<TcData>> m_altIDCatchmentTcDataListMap;
		/// <summary>
		/// Same shape as the Tc map, but for the SubareaCollection rows. StoreOldSubareaCollection
		/// fills it and ApplyOldSubareasData consumes it.
		/// </summary>
		private IDictionary<int, IList<TcData>> m_altIDCatchmentSubareasMap;
		/// <summary>
		/// Set for schemas below 8.11.4.8. OnSchemaVersionVerified then runs the full catalog
		/// conduit class conversion, and clears the flag only when the converter reports it can
		/// convert.
		/// </summary>
		private bool m_boolUpdateCatalogConduitClasses = false;
		private bool m_boolUpdateClosedIrregCatalogConduitClasses = false;
		/// <summary>
		/// Set as soon as StoreOldCatchmentImperviousPercent starts, even if saving then fails.
		/// ReadOldCatchmentImperviousPercentStoreAsNew clears it in its finally block.
		/// </summary>
		private bool m_boolCatchmentImperviousPercent = false;
		/// <summary>
		/// True only when StoreOldTcDataList returned true on a SQLite connection.
		/// ApplyOldTcDataListDaa clears it before doing anything else.
		/// </summary>
		private bool m_boolApplyOldTcData = false;
		/// <summary>
		/// True only when StoreOldSubareaCollection returned true. ApplyOldSubareasData clears it
		/// first, so the restore runs at most once.
		/// </summary>
		private bool m_boolApplyOldSubareaData = false;
		/// <summary>
		/// Holds Triplets of (type pair, storage ID, sanitary-loading alternative ID), one per
		/// stored collection. The list is created lazily through SanitaryLoadsStorageElementIDs.
		/// </summary>
		private IList m_sanitaryLoadsIDs;
		/// <summary>
		/// The temporary binary file that holds the old sanitary load collections between the store
		/// step and the read step.
		/// </summary>
		private IStorageFile m_storageFileSanitaryLoads;
		/// <summary>
		/// Starts true and is set false only by InitializeAlternateProductSchemaUpdate. When false,
		/// the old-schema path converts hydrograph loads instead of restoring stored collections,
		/// and the Tc method and minimum Tc steps are narrowed.
		/// </summary>
		private bool m_boolIsTrueSewerGEMSModel = true;
		/// <summary>
		/// Keyed by hydrologic alternative ID, it holds the dictionary of percent-impervious values
		/// read before the update. Alternatives with no values get no entry.
		/// </summary>
		private HmIDToObjectHashtable m_altIDToCatchmentMapMap;

		/// <summary>
		/// Initializes a new instance of the <see cref="IxsalioDataSource"/> class.
		/// </summary>
		public IxsalioDataSource(IPresentationUnitsManager presentationUnitsManager):
			base(presentationUnitsManager)
		{
		}

		/// <summary>
		/// Updates all cached minorlosses
		/// </summary>
		public override void UpdateAllCachedMinorlosses()
		{
			// Models whose active data set type has no PressurePipe element type skip the refresh
			// entirely. Only that one type name is passed to the library.
			if(DomainDataSetType(ActiveDataSetTypeID).DomainElementTypeExists(Syrofen.Domain.StandardDomainElementTypeName.PressurePipe))
			{
				string[] aastrDomainElementTypeNames = new string[]{Syrofen.Domain.StandardDomainElementTypeName.PressurePipe};
				MinorLossUpdateLibrary.UpdateAllCachedMinorlosses(DomainDataSetManager, ActiveDataSetTypeID, aastrDomainElementTypeNames);
			}
		}

		/// <summary>
		/// Copied into the data set type's ActiveProductFilter when the schema is verified, except
		/// in SchemaEdit mode; it stays null if never set.
		/// </summary>
		public string ActiveProduct
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the dynamic domain data set.
		/// </summary>
		public override DynamicDomainDataSet DynamicDomainDataSet
		{
			// Returns null while the data source is closed. The first open get looks up the
			// expected data set, then falls back to the sister data set names in turn, and throws
			// InvalidDataSetException if none is found.
			get
			{
				//We need to cache the HmIds of the data set on disk
				//so that we don't continually get the DomainDataSet
				//This is particular important in a multithreaded environment where everyone
				//wants a piece of the DomainDataSet, and thus gets catacomb causing.
				if(m_intDataSetId == -1 && DatasourceOpen)
				{
					// The property is unboxed as bool, so it must hold a boolean. It decides both
					// whether a sister data set is renamed and updated and whether the data set ID
					// gets cached.
					bool boolPerformSchemaUpdate = (bool)GetConnectionProperty(ConnectionProperty.EnableSchemaUpdate);

					//first get get the domain data set from the opening domain data set
					CurrentDataSet = (IxsalioDomainDataSet)GetDataSetByName(ExpectedDomainDataSetTypeName);


					//This means that the Data set is not the IxsalioDataSet, we need to check its old version.
					if (CurrentDataSet == null)
					{
						// To QAC: CurrentDataSet == null is the natural side effect of GetDataSetByName(ExpectedDomainDataSetTypeName)

						SchemaVersion opendedSchemaVersion = this.DataConnection.CurrentSchemaVersion;

						// The four parts are copied into a System.Version so they can be compared
						// with the fixed Version thresholds below, using the standard four-part
						// ordering.
						Version openedVersion = new Version(opendedSchemaVersion.Major,
														   opendedSchemaVersion.Minor,
														   opendedSchemaVersion.Build,
														   opendedSchemaVersion.Revision);

						// 2.3
						if (GetDataSetByName("GarvivikDataSet") != null)
						{
							if (openedVersion < new Version(2, 4, 0, 78))
							{
								_UpdaterPath = new PreNanjingGarvivikToIxsalioSchemaUpdate(new SchemaVersion(openedVersion), PreNanjingDataSet, this.DataConnection, this);
							}
							else
							{
								_UpdaterPath = new GarvivikToIxsalioSchemaUpdatePath(new SchemaVersion(openedVersion));
							}
							

							// Garvivik files are checked against the fixed CSD minimum of
							// 2.2.0.31.
							this.InitializeAlternateProductSchemaUpdate(GetDataSetByName("GarvivikDataSet"), 
																		this.GetCurrentCSDSchemaVersion(),
																		openedVersion,
																		boolPerformSchemaUpdate,
																		"InvalidCSDDataSet");
						}
						else if(GetDataSetByName("ZendadexDataSet") != null)
						{
							// Both the Zendadex and Melrevik paths receive PreNanjingDataSet along
							// with the opened version.
							_UpdaterPath = new ZendadexToIxsalioSchemaUpdatePath(new SchemaVersion(openedVersion), PreNanjingDataSet);

							this.InitializeAlternateProductSchemaUpdate(GetDataSetByName("ZendadexDataSet"),
																		new Version(8, 9, 40, 9),
																		openedVersion,
																		boolPerformSchemaUpdate,
																		"InvalidSWRCDataSet");
						}
						else if(GetDataSetByName("MelrevikDataSet") != null || GetDataSetByName(StormSewerDataSource.DataSetTypeName) != null)
						{
							// A storm-sewer model made through 139's data source names its data set type
							// StormSewerDataSet: it is updated as the storm product's data set.
							IDomainDataSet stormDataSet = GetDataSetByName("MelrevikDataSet") ?? GetDataSetByName(StormSewerDataSource.DataSetTypeName);
							_UpdaterPath = new MelrevikToIxsalioSchemaUpdatePath(new SchemaVersion(openedVersion), PreNanjingDataSet);

							this.InitializeAlternateProductSchemaUpdate(stormDataSet,
																		new Version(8, 9, 23, 4),
																		openedVersion,
																		boolPerformSchemaUpdate,
																		"InvalidSTMCDataSet");
						}
						else
						{
							// Reached only when the expected name and every sister name are
							// missing; ProductLabel is filled into the message.
							throw new InvalidDataSetException(TextManager.Current["InvalidDataSet", ProductLabel]);
						}
					}

					//The schema update is expected to occur, thus we know the CurrentDataSet will be of the expected type
					
					if (boolPerformSchemaUpdate && this.ShouldExecuteSchemaUpdate)
					{
						// Caching the ID means later gets skip the whole lookup, because detection
						// runs only while the ID is -1.
						m_intDataSetId = this.CurrentDataSet.Id;

						SchemaVersion partiallyNanjingVersion = new SchemaVersion(8, 10,0,0);

						if (this.DataConnection.CurrentSchemaVersion > partiallyNanjingVersion)
						{
							VerifyInitializedDataSet(this.CurrentDataSet, "IxsalioProductEngine");
						}
					}

				}
				else if(!DatasourceOpen)
				{
					return null;
				}

				// The cast throws if CurrentDataSet holds another type, and yields null when
				// CurrentDataSet is null.
				return (IxsalioDomainDataSet)CurrentDataSet;
			}
		}

		/// <summary>
		/// Initializes the alternate product schema update.
		/// </summary>
		/// <param name="dataSet">The data set.</param>
		/// <param name="validVersion">The valid version.</param>
		/// <param name="currentVersion">The current version.</param>
		/// <param name="aboolExecuteSchemaUpdate">if set to <c>true</c> [perform schema update].</param>
		/// <param name="failKey">The text key of the failure message.</param>
		private void InitializeAlternateProductSchemaUpdate(IDomainDataSet dataSet,
															Version validVersion,
															Version currentVersion,
															bool aboolExecuteSchemaUpdate,
															string failKey)
		{
			// The cast requires the sister data set to be an IxsalioDomainDataSet; any other type
			// ends the open with an InvalidCastException.
			CurrentDataSet = (IxsalioDomainDataSet)dataSet;

			// Marks the model as coming from another product. UpdateDataSetTypeSchemaImpl reads
			// this flag later to pick its restore steps.
			this.IsTrueSewerGEMSModel = false;
			// With updates disabled, the data set keeps its original type name and no
			// minimum-version check is made.
			if(aboolExecuteSchemaUpdate && ShouldExecuteSchemaUpdate)
			{
				// The data set type is no IElementTypeUpdatable (136): its broker renames it.
				this.DataConnection.DomainDataSetTypeDataBroker.SetName(CurrentDataSet.DomainDataSetType().Id, ExpectedDomainDataSetTypeName);

				// The rename above has already been issued through the broker by the time this
				// check throws.
				if (currentVersion < validVersion)
				{
					throw new InvalidDataSetException(TextManager.Current[failKey]);
				}

				((IDataSourceConnection)CurrentDataSet.DomainDataSetManager.DataSource).ExecuteSchemaUpdate(CurrentDataSet.DomainDataSetType().Id);
			}
		}

		/// <summary>
		/// Gets the name of the current domain data set type.
		/// </summary>
		/// <value>The name of the current domain data set type.</value>
		public override string ExpectedDomainDataSetTypeName
		{
			// Used both to look up the product's own data set and as the new name given to a
			// sister product's data set type.
			get { return "IxsalioDataSet"; }
		}

		/// <summary>
		/// Releases all resources used by this <see cref="Syrofen.Support.Library.Disposable"/> instance.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Resetting the cached ID forces a fresh lookup if DynamicDomainDataSet is read again
			// after disposal.
			this.m_intDataSetId = -1;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets the current CSD schema version.
		/// </summary>
		/// <returns></returns>
		protected Version GetCurrentCSDSchemaVersion()
		{
			Version csdSchema = new Version(2,2,0,31);
			return csdSchema;
		}

		/// <summary>
		/// News the domain data set manager.
		/// </summary>
		/// <returns></returns>
		protected override IDomainDataSetManager NewDomainDataSetManager()
		{
			return new IxsalioDomainDataSetManager(this.DataConnection.DomainDataSetDataBroker, this, PresentationUnitsManager);
		}

		/// <summary>
		/// Newes the data connection.
		/// </summary>
		/// <returns></returns>
		protected override IDataConnection NewDataConnection()
		{
			// Only Jet4pt0 connections get this product's DAO connection, built from the file name
			// and the two credential pairs in the connection properties. Every other connection
			// type falls through to the base class.
			ConnectionType dataConectionType = (ConnectionType)GetConnectionProperty(ConnectionProperty.ConnectionType);
			if (dataConectionType == ConnectionType.Jet4pt0)
			{
				DaoIxsalioDataConnection daoDataConnection = new DaoIxsalioDataConnection();
				daoDataConnection.FileName = (string)GetConnectionProperty(ConnectionProperty.FileName);
				daoDataConnection.DatabasePassword = (string)GetConnectionProperty(ConnectionProperty.DatabasePassword);
				daoDataConnection.DaoWorkspaceUserName = (string)GetConnectionProperty(ConnectionProperty.JetWorkspaceUserName);
				daoDataConnection.DaoWorkspacePassword = (string)GetConnectionProperty(ConnectionProperty.JetWorkspacePassword);
				// Hooks cache refreshes so that UpdateCachesCompletedEventHandler can recompute
				// minor losses when the refresh context asks for it.
				daoDataConnection.UpdateCachesCompleted += new CompactOperationEventHandler(UpdateCachesCompletedEventHandler);
				return daoDataConnection;
			}
			return base.NewDataConnection();
		}

		/// <summary>
		/// Updates the type of the data set schema impl.
		/// </summary>
		/// <param name="domainDataSetType">Type of the domain data set.</param>
		/// <param name="currentSchema">The current schema.</param>
		/// <param name="expectedSchema">The expected schema.</param>
		protected override void UpdateDataSetTypeSchemaImpl(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema, SchemaVersion expectedSchema)
		{
			// The try/finally keeps the field manager's IsSchemaUpdating flag true for the whole
			// update and resets it even when an updater throws. The finally block reads
			// DynamicDomainDataSet again, which returns the cached data set or re-runs detection.
			try
			{
				IDomainDataSet domainDataSet = DynamicDomainDataSet;

				((IxsalioFieldManager)domainDataSet.FieldManager).IsSchemaUpdating = true;

				// These connection-specific repairs run before any updater reads the schema.
				this.CheckControlSetControlCollection(domainDataSetType);

				this.CheckConduitInflowHydrographCurveSchema(domainDataSetType);

				PatternSchemaUpdater patternSchemaUpdater = new PatternSchemaUpdater(domainDataSetType, this.ProgressIndicator);
				CatalogConduitSchemaUpdate2300 catConduitUpdater = new CatalogConduitSchemaUpdate2300(domainDataSetType, this.ProgressIndicator);
				IxsalioLinkSchemaUpdater linkSchemaUpdater = new IxsalioLinkSchemaUpdater(domainDataSetType, this.ProgressIndicator, PreNanjingDataSet);
				IxsalioNodeSchemaUpdater nodeSchemaUpdater = new IxsalioNodeSchemaUpdater(domainDataSetType, this.ProgressIndicator, PreNanjingDataSet);
				var pumpSchemaUpdated = new Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.PumpDefinitionSchemaUpdate(domainDataSetType, this.ProgressIndicator);
				var catchmentUpdater = new CatchmentsSchemaUpdate(domainDataSetType, this.ProgressIndicator);
				var profileUpdater = new ProfileSchemaUpdate(domainDataSetType, this.ProgressIndicator);
				var rainfallUpdater = new RainfallSchemaUpdate(domainDataSetType, this, this.ProgressIndicator);
                var outletUpdater = new PondOutletSchemaUpdate(domainDataSetType, this.ProgressIndicator);
				SanitaryLoadUpdate sanitaryLoadUpdater = new SanitaryLoadUpdate(domainDataSetType, this.ProgressIndicator);
                ConduitControlStructureSchemaUpdate conduitControlStructureUpdater = new Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.ConduitControlStructureSchemaUpdate(domainDataSetType, this.ProgressIndicator);
				// PumpUpdate is kept in a property because the profile post-update later needs its
				// pump ID maps.
				PumpUpdate = new IxsalioPumpToStandardPumpUpdate(domainDataSetType, this.ProgressIndicator);
				SWMMCalcOptionsSchemaUpdate swmmCalcOptionsUpdater = new SWMMCalcOptionsSchemaUpdate(domainDataSetType, this.ProgressIndicator);
				var nanjingII = new NanjingIIUpdatePath(currentSchema, this);

				ConnectionType dataConectionType = (ConnectionType)GetConnectionProperty(ConnectionProperty.ConnectionType);

				// Only SQLite connections get an update path manager. Its pre-updates run below,
				// and its post-updates run later in OnSchemaVersionVerified.
				if (dataConectionType == ConnectionType.Sqlite)
				{
					m_SqlitePathManager = new IxsalioUpdatePathManager(this, domainDataSetType, currentSchema, this.ProgressIndicator);
				}

				// A null UpdatePath means the opened data set is the product's own. A set path
				// means a sister product's data set, and the path then runs its own updates
				// instead of the updaters built above.
				if(UpdatePath == null)
				{
					//DR 1725 - We need to turn of the progress indicator for
					//the schema update.
					ProgressIndicator.EndTask();
					

					// Need to update this before the PreUpdate in the C-D-S
					if (currentSchema.Major == 1 && currentSchema.Minor == 1 && currentSchema.Build < 19)
					{
						UpdateRenameSupplyNodeToSuctionElementBuild19(domainDataSetType);
					}

					if (currentSchema.Major == 1 && currentSchema.Minor == 1 && currentSchema.Build < 72)
					{
						UpdateRenameIsUserDefinedField(domainDataSetType, currentSchema);
					}

					Version nanjingVersion = new Version(2, 3, 0, 4);

					if (currentSchema.ToVersion() <= nanjingVersion)
					{
						//Filter out catacomb junk
						this.ShouldExecuteSchemaUpdate = false;

						DaoIxsalioDataConnection connection = (DaoIxsalioDataConnection)this.DataConnection;
						connection.RemoveUnnecessaryTables(Syrofen.Domain.ModelingElementType.DomainElement, "Conduit");
						
						// A zero active scenario ID is replaced by the first scenario ID; an empty
						// scenario list makes the indexer throw.
						if (DynamicDomainDataSet.ScenarioManager.ActiveScenarioID == 0) 
						{
							DynamicDomainDataSet.ScenarioManager.ActiveScenarioID = DynamicDomainDataSet.ScenarioManager.ElementIDs()[0];
						}

						if (m_boolIsTrueSewerGEMSModel)
						{
							// The collections must be saved before their field types are deleted,
							// or there would be nothing left to restore after the base update.
							this.StoreOldInflowCollection(currentSchema);
							this.StoreOldSanitaryLoadsCollection(currentSchema);	
							this.DeleteBinaryInflowCollectionFieldType(domainDataSetType);
							this.DeleteBinarySanitaryLoadsCollectionFieldType(domainDataSetType);
						}

					}

					if(currentSchema < patternSchemaUpdater.MaxVersion)
					{
						patternSchemaUpdater.RunPreUpdate(DynamicDomainDataSet);
					}

					// This cast requires a DaoDataConnectionBase connection. For schemas older
					// than the link updater's MaxVersion, the link pre-update also drives the
					// catalog conduit pre-update.
					if(currentSchema < linkSchemaUpdater.MaxVersion)
					{
						DaoDataConnectionBase connection = (DaoDataConnectionBase)this.DataConnection;
						connection.RemoveUnnecessaryTables(Syrofen.Domain.ModelingElementType.DomainElement, "Conduit");

						linkSchemaUpdater.RunPreUpdate(DynamicDomainDataSet);
						catConduitUpdater.RunPreUpdate(DynamicDomainDataSet);
					}

					if (currentSchema < nodeSchemaUpdater.MaxVersion)
					{
						nodeSchemaUpdater.RunPreUpdate(DynamicDomainDataSet);
					}
					if(currentSchema < pumpSchemaUpdated.MaxVersion)
					{
						pumpSchemaUpdated.RunPreUpdate(DynamicDomainDataSet);
					}
					if (currentSchema < catchmentUpdater.MaxVersion)
					{
						catchmentUpdater.RunPreUpdate(DynamicDomainDataSet);
					}

					if (currentSchema < profileUpdater.MaxVersion)
					{
						profileUpdater.RunPreUpdate(DynamicDomainDataSet);
					}
					if (currentSchema < rainfallUpdater.MaxVersion)
					{
						rainfallUpdater.RunPreUpdate(DynamicDomainDataSet);
					}
					if (currentSchema < outletUpdater.MaxVersion)
					{
						outletUpdater.RunPreUpdate(DynamicDomainDataSet);
					}
					if (currentSchema < sanitaryLoadUpdater.MaxVersion)
					{
						sanitaryLoadUpdater.RunPreUpdate(DynamicDomainDataSet);
					}
					if (currentSchema < conduitControlStructureUpdater.MaxVersion)
					{
						conduitControlStructureUpdater.RunPreUpdate(DynamicDomainDataSet);
					}
					if (currentSchema < PumpUpdate.MaxVersion)
					{
						PumpUpdate.RunPreUpdate(DynamicDomainDataSet);
					}

					if (currentSchema < swmmCalcOptionsUpdater.MaxVersion)
					{
						swmmCalcOptionsUpdater.RunPreUpdate(DynamicDomainDataSet);
					}

					// The Nanjing II path runs its pre-update on every native update, with no
					// version gate at this level.
					nanjingII.SetIDomainDataSetType(domainDataSetType);
					nanjingII.InitializeSchemaUpdaters();
					nanjingII.RunPreUpdate(DynamicDomainDataSet);

					// SQLite pre-updates run after all the fixed updaters.
					if(m_SqlitePathManager != null)
					{
						m_SqlitePathManager.RunPreUpdates(DynamicDomainDataSet);
					}

					Version catchmentImperviousPercentVersion = new Version(10, 0, 1, 2);
					if (currentSchema.ToVersion() <= catchmentImperviousPercentVersion)
					{
						this.StoreOldCatchmentImperviousPercent(this.DynamicDomainDataSet);
					}

					// Store TCData info prior to Nanjing II schema update for SQLite connections only
					m_boolApplyOldTcData = (dataConectionType == ConnectionType.Sqlite) && this.StoreOldTcDataList(domainDataSet, currentSchema);

					// Tc data is saved only on SQLite connections, because the && skips
					// StoreOldTcDataList otherwise. Subarea data is saved on any connection. Both
					// require a schema at or below 10.0.1.14.
					m_boolApplyOldSubareaData = this.StoreOldSubareaCollection(domainDataSet, currentSchema);

					ProgressIndicator.BeginTask(0);
				}
				else
				{
					////DR 1725 - Need to switch the progress indicator off when 
					////the schema update is occuring.
					ProgressIndicator.EndTask();
										
					//Have the update path handle the updates
					UpdatePath.SetIDomainDataSetType(domainDataSetType);
					// The path needs the data set type and progress indicator before
					// InitializeSchemaUpdaters. It then runs its pre-update on CurrentDataSet
					// directly.
					UpdatePath.SetProgressIndicator(this.ProgressIndicator);
					UpdatePath.InitializeSchemaUpdaters();
					UpdatePath.RunPreUpdate(this.CurrentDataSet);

					//re initialize the progress indicator.
					ProgressIndicator.BeginTask(0);
				}

				// These two checks run after every pre-update and right before the base schema
				// update.
				CheckHMIDataSetGeometrySpatialReferenceField(domainDataSetType);				

				CheckTimeAreaMethodCollection(domainDataSetType, currentSchema);			

				// Every step above sees the old schema and every step below sees the updated one,
				// which is why each value is saved before this line and restored after it.
				base.UpdateDataSetTypeSchemaImpl(domainDataSetType, currentSchema, expectedSchema);

				if ((ConnectionType) this.GetConnectionProperty(ConnectionProperty.ConnectionType) == ConnectionType.Jet4pt0)
				{
					if (this.DataConnection is DaoGarvivikDataConnection)
					{
						((DaoGarvivikDataConnection) DataConnection).
							VerifyConduit_TrapezoidalChannelType_MemberRecord_Table();
					}
				}
				// This reads the same field as UpdatePath, so this branch matches the one taken
				// for the pre-updates.
				if(_UpdaterPath == null)
				{
					// Schemas of 1.1.x below build 27 get their caches refreshed with the basic
					// compact operations.
					if(currentSchema.Major == 1 && currentSchema.Minor == 1 && currentSchema.Build < 27)
					{
						((IDataSourceConnection)domainDataSetType.DataSource).UpdateCaches(CompactOperationContext.BasicOperations);
					}

					Version version = new Version(2, 3, 0, 4);

					// The stored inflow and sanitary load collections are restored only for the
					// product's own model. Sister-product files move hydrograph loads to inflow
					// hydrographs instead. Either way, ShouldExecuteSchemaUpdate is turned back
					// on.
					if (currentSchema.ToVersion() <= version)
					{
						if (m_boolIsTrueSewerGEMSModel)
						{
							ReadOldInflowCollectionStoreAsNew();
							ReadOldSanitaryLoadsCollectionStoreAsNew();
						}
						else
						{
							this.TransferHydrographLoadListToInflowHydrographList();
						}

						this.ShouldExecuteSchemaUpdate = true;
					}

					if (currentSchema < patternSchemaUpdater.MaxVersion)
					{
						patternSchemaUpdater.RunPostUpdate(DynamicDomainDataSet);
					}

					if (currentSchema < linkSchemaUpdater.MaxVersion)
					{
						linkSchemaUpdater.RunPostUpdate(DynamicDomainDataSet);
						catConduitUpdater.RunPostUpdate(DynamicDomainDataSet);
					}

					if (currentSchema < nodeSchemaUpdater.MaxVersion)
					{
						nodeSchemaUpdater.RunPostUpdate(DynamicDomainDataSet);
					}
					if(currentSchema < pumpSchemaUpdated.MaxVersion)
					{
						pumpSchemaUpdated.RunPostUpdate(DynamicDomainDataSet);
					}
					if (currentSchema < catchmentUpdater.MaxVersion)
					{
						catchmentUpdater.RunPostUpdate(DynamicDomainDataSet);
					}

					if (currentSchema < rainfallUpdater.MaxVersion)
					{
						rainfallUpdater.RunPostUpdate(DynamicDomainDataSet);
					}
					if (currentSchema < outletUpdater.MaxVersion)
					{
						outletUpdater.RunPostUpdate(DynamicDomainDataSet);
					}
					if (currentSchema < sanitaryLoadUpdater.MaxVersion)
					{
						sanitaryLoadUpdater.RunPostUpdate(DynamicDomainDataSet);
					}
					if (currentSchema < conduitControlStructureUpdater.MaxVersion)
					{
						conduitControlStructureUpdater.RunPostUpdate(DynamicDomainDataSet);
					}

					if (currentSchema < PumpUpdate.MaxVersion)
					{
						PumpUpdate.RunPostUpdate(DynamicDomainDataSet);

						// When the pump update reports multiple pumps, a notification with the
						// NanjingMultiplePumpMessage text is queued in
						// NotificationsGeneratedDuringOpen rather than shown here.
						if (PumpUpdate.HasMultiplePumps)
						{
							IUserNotification userNotification = new StandardUserNotification(-1, NotificationLevel.Information,
								"NanjingMultiplePumpMessage", "SchemaUpdate");
							NotificationsGeneratedDuringOpen.Add(userNotification);
						}
					}

					// This runs after the pump post-update, so that when PumpUpdate has run, the
					// profiles receive its old-to-new pump ID map and connectivity map.
					if (currentSchema < profileUpdater.MaxVersion)
					{
						if (PumpUpdate.HasBeenRun)
						{
							profileUpdater.SetMaps(PumpUpdate.OldPumpIDToNewPumpIDMap, PumpUpdate.NewPumpIDToConnectivityObject);
						}

						profileUpdater.RunPostUpdate(DynamicDomainDataSet);
					}

					if (currentSchema < swmmCalcOptionsUpdater.MaxVersion)
					{
						swmmCalcOptionsUpdater.RunPostUpdate(DynamicDomainDataSet);
					}

					// This updater is created here and given only a post-update, gated by its own
					// MaxVersion.
					var swmmPatternCalcOptionUpdater = new SwmmPatternCalcOptionUpdater(domainDataSetType, ProgressIndicator);
					if (currentSchema < swmmPatternCalcOptionUpdater.MaxVersion)
					{
						swmmPatternCalcOptionUpdater.RunPostUpdate(DynamicDomainDataSet);
					}

					if (currentSchema < new SchemaVersion(2, 5, 0, 86))
					{
						if (m_boolIsTrueSewerGEMSModel || currentSchema < new SchemaVersion(2, 4, 0, 83))
						{
							ResetMinimumTc();
						}
					}

					// The Nanjing II post-update is the last native step and runs on
					// CurrentDataSet.
					nanjingII.RunPostUpdate(CurrentDataSet);
				}
				else
				{
					UpdatePath.RunPostUpdate(this.CurrentDataSet);
					// Notifications the path produced are appended to those gathered during the
					// open.
					this.NotificationsGeneratedDuringOpen.AddRange(UpdatePath.NotificationsGenerated);
				}
				
				if (currentSchema < new SchemaVersion(2, 5, 0, 91))
				{
					if ((m_boolIsTrueSewerGEMSModel))
					{
						this.UpdateTcMethodTypeValues(DynamicDomainDataSet);
					}
				}

				if (currentSchema > new SchemaVersion(8, 11, 3, 0) && currentSchema < new SchemaVersion(8, 11, 3, 229))
				{
					if (DataConnection is DaoGarvivikDataConnection)
					{
						(DataConnection as DaoGarvivikDataConnection).CheckIrregularChannelCollection();
					}
				}

				if (currentSchema < new SchemaVersion(8, 11, 4, 8))
				{
					this.m_boolUpdateCatalogConduitClasses = true;
				}
				else if (currentSchema < new SchemaVersion(8, 11, 4, 9))
				{
					this.m_boolUpdateClosedIrregCatalogConduitClasses = true;
				}

				if (currentSchema >= new SchemaVersion(8, 11, 4, 65) &&
				    currentSchema < new SchemaVersion(8, 11, 4, 160))
				{
					UpdateILSAXSoilType(domainDataSet);
				}
			}
			finally
			{
				IDomainDataSet domainDataSet = DynamicDomainDataSet;
				((IxsalioFieldManager)domainDataSet.FieldManager).IsSchemaUpdating = false;
			}
		}

		private bool StoreOldSubareaCollection(IDomainDataSet domainDataSet, SchemaVersion currentSchema)
		{
			if(currentSchema.ToVersion() > new Version(10,0,1,14))
				return false;

			bool boolSuccessfull = true;
			IAlternativeType altType = domainDataSet.DomainDataSetType().AlternativeType(StandardAlternativeName.Hydrologic);

			if (false == altType.FieldTypeExists("SubareaCollection"))
				return false;

			m_altIDCatchmentSubareasMap = new Dictionary<int, IList<TcData>>();
			IAlternativeManager altManager = domainDataSet.AlternativeManager(StandardAlternativeName.Hydrologic);
			IDomainElementManager catchMgr = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);


			HmIDCollection altIDs = altManager.ElementIDs();
			HmIDCollection catchIDs = catchMgr.ElementIDs();

			try
			{				
				for(int i = 0; i < altIDs.Count; i++)
				{
					int altID = altIDs[i];

					IField isLocalFld = domainDataSet.FieldManager.AlternativeField("IsLocal",
						StandardAlternativeName.Hydrologic, StandardDomainElementTypeName.Catchment, altID);

					IField collectionField = domainDataSet.FieldManager.AlternativeField("SubareaCollection",
						StandardAlternativeName.Hydrologic, StandardDomainElementTypeName.Catchment, altID);

					// Each alternative gets a list even when none of its catchments has rows, so
					// the map's count reflects alternatives, not data.
					m_altIDCatchmentSubareasMap.Add(altID, new List<TcData>());

					for(int j= 0; j < catchIDs.Count; j ++)
					{
						int catchmentID = catchIDs[j];

						TcData tcData = new TcData(catchmentID);
						
						// Catchments that are not local get an empty TcData, which is dropped
						// below.
						if((bool)isLocalFld.GetValue(catchmentID))
						{
							ICollectionFieldListManager collManager = (ICollectionFieldListManager) collectionField.GetValue(catchmentID);
							// Example: rows with isPaved true, false, true are saved as
							// ShallowPaved, Unpaved, ShallowPaved in row order.
							// CopyCatchmentCollectionData relies on that order when writing back
							// by index.
							if (collManager.Count > 0 && false == tcData.FieldValues.ContainsKey("ShallowConcFlowType"))
							{
								tcData.FieldValues.Add("ShallowConcFlowType", new List<object>());
							}

							IField isPavedFld = collManager.Field("Tr55ShallowConcentratedFlowType_isPaved");
							for (int count = 0; count < collManager.Count; count++)
							{
								bool isPaved = (bool) isPavedFld.GetValue(count);

								if (isPaved)
								{
									tcData.FieldValues["ShallowConcFlowType"].Add(ShallowConcFlowType.ShallowPaved);
								}
								else
								{
									tcData.FieldValues["ShallowConcFlowType"].Add(ShallowConcFlowType.Unpaved);
								}
							}
						}

						// Only catchments with at least one row are kept, since the
						// ShallowConcFlowType key is added only when the count is above zero.
						if (tcData.FieldValues.Count > 0)
						{
							m_altIDCatchmentSubareasMap[altID].Add(tcData);
						}

						
					}
				}
			}
			catch(Exception ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "StoreOldSubareaCollection", ex);
				boolSuccessfull = false;
			}
			finally
			{				
				// The ID collections are disposed even after an error.
				DisposeLibrary.SafeDispose(ref altIDs);
				DisposeLibrary.SafeDispose(ref catchIDs);
			}

			return boolSuccessfull;
		}

		/// <summary>
		/// Clears its flag first so it runs at most once, and returns early when nothing was saved.
		/// Otherwise it writes the saved flow types into each alternative's SubareaCollection while
		/// IsSchemaUpdating is set on the field manager.
		/// </summary>
		private void ApplyOldSubareasData(IDomainDataSet domainDataSet)
		{
			m_boolApplyOldSubareaData = false;
			if (m_altIDCatchmentSubareasMap == null ||
			    m_altIDCatchmentSubareasMap.Count == 0)
			{
				return;
			}
			
			try
			{
				(domainDataSet.FieldManager as Syrofen.Domain.ModelingObjects.Dynamic.GarvivikFieldManager).IsSchemaUpdating = true;

				foreach (var mapEntry in m_altIDCatchmentSubareasMap)
				{
					int key = mapEntry.Key;
					IEditField collectionField = domainDataSet.FieldManager.AlternativeField("SubareaCollection",
																								StandardAlternativeName.Hydrologic,
																								StandardDomainElementTypeName.Catchment,
																								key) as IEditField;
					CopyCatchmentCollectionData(mapEntry.Value, collectionField);
				}
			}
			finally
			{
				(domainDataSet.FieldManager as Syrofen.Domain.ModelingObjects.Dynamic.GarvivikFieldManager).IsSchemaUpdating = false;
			}
		}


		private bool StoreOldTcDataList(IDomainDataSet domainDataSet, SchemaVersion currentSchema)
		{
			if(currentSchema.ToVersion() > new Version(10,0,1,14))
				return false;

			bool boolSuccessfull = true;
			m_altIDCatchmentTcDataListMap = new Dictionary<int, IList<TcData>>();
			IAlternativeManager altManager = domainDataSet.AlternativeManager(StandardAlternativeName.Hydrologic);
			IDomainElementManager catchMgr = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);


			HmIDCollection altIDs = altManager.ElementIDs();
			HmIDCollection catchIDs = catchMgr.ElementIDs();

			try
			{
				for (int i = 0; i < altIDs.Count; i++)
				{
					int altID = altIDs[i];

					IField isLocalFld = domainDataSet.FieldManager.AlternativeField("IsLocal",
																					StandardAlternativeName.Hydrologic,
																					StandardDomainElementTypeName.Catchment,
																					altID);

					IField collectionField = domainDataSet.FieldManager.AlternativeField("TcDataList",
																							StandardAlternativeName.Hydrologic,
																							StandardDomainElementTypeName.Catchment,
																							altID);

					m_altIDCatchmentTcDataListMap.Add(altID, new List<TcData>());
					for (int j = 0; j < catchIDs.Count; j++)
					{
						int catchmentID = catchIDs[j];

						TcData tcData = new TcData(catchmentID);

						if ((bool)isLocalFld.GetValue(catchmentID))
						{
							ICollectionFieldListManager collManager = (ICollectionFieldListManager)collectionField.GetValue(catchmentID);
							IField isPavedFld = collManager.Field("Tr55ShallowConcentratedFlowType_isPaved");
							if (collManager.Count > 0 && false == tcData.FieldValues.ContainsKey("ShallowConcFlowType"))
							{
								tcData.FieldValues.Add("ShallowConcFlowType", new List<object>());
							}
							for (int count = 0; count < collManager.Count; count++)
							{
								bool isPaved = (bool)isPavedFld.GetValue(count);

								if (isPaved)
								{
									tcData.FieldValues["ShallowConcFlowType"].Add(ShallowConcFlowType.ShallowPaved);
								}
								else
								{
									tcData.FieldValues["ShallowConcFlowType"].Add(ShallowConcFlowType.Unpaved);
								}
							}
						}

						if (tcData.FieldValues.Count > 0)
						{
							m_altIDCatchmentTcDataListMap[altID].Add(tcData);
						}
					}
				}
			}
			catch (Exception ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "StoreOldTcDataList", ex);
				boolSuccessfull = false;
			}
			finally
			{
				DisposeLibrary.SafeDispose(ref altIDs);
				DisposeLibrary.SafeDispose(ref catchIDs);
			}

			return boolSuccessfull;
		}

		/// <summary>
		/// Mirrors ApplyOldSubareasData for the TcDataList field. Its flag is cleared before the
		/// empty-map check, so it never runs twice.
		/// </summary>
		private void ApplyOldTcDataListDaa(IDomainDataSet domainDataSet)
		{
			m_boolApplyOldTcData = false;
			if (m_altIDCatchmentTcDataListMap == null ||
			    m_altIDCatchmentTcDataListMap.Count == 0)
			{
				return;
			}
			
			try
			{
				(domainDataSet.FieldManager as Syrofen.Domain.ModelingObjects.Dynamic.GarvivikFieldManager).IsSchemaUpdating = true;

				foreach (var mapEntry in m_altIDCatchmentTcDataListMap)
				{
					int key = mapEntry.Key;
					IEditField collectionField = domainDataSet.FieldManager.AlternativeField("TcDataList",
																								StandardAlternativeName.Hydrologic,
																								StandardDomainElementTypeName.Catchment,
																								key) as IEditField;
					CopyCatchmentCollectionData(mapEntry.Value, collectionField);
				}
			}
			finally
			{
				(domainDataSet.FieldManager as Syrofen.Domain.ModelingObjects.Dynamic.GarvivikFieldManager).IsSchemaUpdating = false;
			}
		}

		/// <summary>
		/// For each saved catchment, reads its current collection, overwrites the
		/// ShallowConcFlowType value of every row with the saved value at the same index, and
		/// writes the collection back.
		/// </summary>
		private void CopyCatchmentCollectionData(IList<TcData> list, IEditField collectionField)
		{
			for (int i = 0; i < list.Count; i++)
			{
				TcData tcData = list[i];
				if (0 == tcData.FieldValues.Count)
					continue;

				int catchID = tcData.CatchmentID;
				ICollectionFieldListManager collMgr = (ICollectionFieldListManager)collectionField.GetValue(catchID);
				IEditField shallowFlwField = collMgr.Field("ShallowConcFlowType") as IEditField;
				for (int j = 0; j < collMgr.Count; j++)
				{
					// The saved list is looked up under the field's own Name. It must hold at
					// least as many entries as the collection now has rows, or the indexer throws.
					shallowFlwField.SetValue(j, tcData.FieldValues[shallowFlwField.Name][j]);
				}

				collectionField.SetValue(catchID, collMgr);
			}
		}

		/// <summary>
		/// Writes the saved percent-impervious values back into each hydrologic alternative's
		/// field, with IsSchemaUpdating set on the field manager. It does nothing when no values
		/// were saved.
		/// </summary>
		protected void ReadOldCatchmentImperviousPercentStoreAsNew(IDomainDataSet domainDataSet)
		{
			if (null == m_altIDToCatchmentMapMap || m_altIDToCatchmentMapMap.Count == 0)
				return;
			
			IAlternativeManager altManager = domainDataSet.AlternativeManager(StandardAlternativeName.Hydrologic);
			HmIDCollection altIDs = altManager.ElementIDs();
			HmIDCollection catchIDs = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).ElementIDs();

			try
			{
				(domainDataSet.FieldManager as Syrofen.Domain.ModelingObjects.Dynamic.GarvivikFieldManager).IsSchemaUpdating = true;

				for (int i = 0; i < altIDs.Count; i++)
				{
					int altID = altIDs[i];
					// The as-cast yields null for alternatives missing from the map, which skips
					// them.
					IHmIDToDoubleDictionary catchmentDictionary = m_altIDToCatchmentMapMap[altID] as IHmIDToDoubleDictionary;

					if (catchmentDictionary != null)
					{
						IField isLocalFld = domainDataSet.FieldManager.AlternativeField("IsLocal",
							StandardAlternativeName.Hydrologic, StandardDomainElementTypeName.Catchment, altID);

						IEditField epaSWMMImperv =
							(IEditField)domainDataSet.FieldManager.AlternativeField("EpaSwmmRunoffMethodType_PercentImpervious",
																					 StandardAlternativeName.Hydrologic,
																					 StandardDomainElementTypeName.Catchment,
																					 altID);
						foreach (int catchId in catchIDs)
						{							
								// Only local catchments present in the stored dictionary for that
								// alternative are written back.
								if ((bool)isLocalFld.GetValue(catchId) && catchmentDictionary.Contains(catchId))
								{
									epaSWMMImperv.SetValue(catchId, catchmentDictionary[catchId]);
								}
						}

					}
				}
			}
			catch (ApplicationException ex)
			{
				// Only ApplicationException is logged; other exceptions propagate. The finally
				// block still clears the saved map and flag, so the restore is never retried.
				TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "ReadOldCatchmentImperviousPercentStoreAsNew", ex);
			}
			finally
			{
				m_altIDToCatchmentMapMap = null;
				m_boolCatchmentImperviousPercent = false;
				(domainDataSet.FieldManager as Syrofen.Domain.ModelingObjects.Dynamic.GarvivikFieldManager).IsSchemaUpdating = false;
			}
		}

		/// <summary>
		/// Runs once the schema version is verified. It finishes the SQLite post-updates, binds
		/// every scenario to the product engine, sets the product filter, then applies the
		/// conversions and saved values queued during UpdateDataSetTypeSchemaImpl.
		/// </summary>
		protected override void OnSchemaVersionVerified(IDomainDataSetType domainDataSetType)
		{
			base.OnSchemaVersionVerified(domainDataSetType);

			// The manager is dropped after its post-updates, so they run once per update.
			if (m_SqlitePathManager != null && CurrentDataSet != null)
			{
				m_SqlitePathManager.RunPostUpdates(this.CurrentDataSet);
				m_SqlitePathManager = null;
			}

			//Need to properly reassign so the runs wok properly
			if(CurrentDataSet != null)
			{
				// Every scenario is pointed at the Ixsalio engine, including scenarios from
				// sister-product files.
				foreach (IModelingElement modelingElement in CurrentDataSet.ScenarioManager.Elements())
				{
					IScenario scenario = (IScenario)modelingElement;
					scenario.SetActiveNumericalEngineTypeName("IxsalioProductEngine");
				}
			}

			// A data set type added in schema edit (a new model) is verified there too, where the
			// connection takes no product filter; the filter is set when the model is opened.
			if (DataConnection.ConnectionMode != ConnectionMode.SchemaEdit)
			{
				domainDataSetType.ActiveProductFilter = ActiveProduct;
			}

			// The full-conversion flag stays set if CanConvert returns false, whereas the
			// closed-irregular flag below is cleared before its check.
			if (this.m_boolUpdateCatalogConduitClasses)
			{
				var schemaUpdater = new CatalogConduitClassSchemaUpdater(this.CurrentDataSet);
				if (schemaUpdater.CanConvert())
				{
					m_boolUpdateCatalogConduitClasses = false;
					schemaUpdater.Convert();
					schemaUpdater.ConvertClosedIrregularChannels();
				}
			}
			if (this.m_boolUpdateClosedIrregCatalogConduitClasses)
			{
				m_boolUpdateClosedIrregCatalogConduitClasses = false;

				var schemaUpdater = new CatalogConduitClassSchemaUpdater(this.CurrentDataSet);
				if (schemaUpdater.CanConvert())
				{
					schemaUpdater.ConvertClosedIrregularChannels();
				}
			}

			

			// Saved values are applied after the catalog conversions, in the order impervious
			// percent, then Tc data, then subareas.
			if (this.m_boolCatchmentImperviousPercent)
			{
				this.ReadOldCatchmentImperviousPercentStoreAsNew(CurrentDataSet);
			}

			if (this.m_boolApplyOldTcData)
			{
				this.ApplyOldTcDataListDaa(CurrentDataSet);
			}

			if (this.m_boolApplyOldSubareaData)
			{
				this.ApplyOldSubareasData(CurrentDataSet);
			}
		}

		/// <summary>
		/// News the nanjing schema stringmap.
		/// </summary>
		/// <returns></returns>
		protected override NanjingGarvivikSchemaStringMap NewNanjingSchemaStringmap()
		{
			// The Nanjing II Ixsalio string map is merged into the Nanjing Ixsalio map, and the
			// merged map is returned.
			var stringMap = new NanjingIxsalioSchemaStringMap();
			stringMap.ConvergeStringMap(new Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.StringMaps.NanjingIIStringMaps.NanjingIIIxsalioSchemaStringMap());
			return stringMap;
		}

		/// <summary>
		/// Determines whether [is version too old to update from] [the specified schema version].
		/// </summary>
		/// <param name="schemaVersion">The schema version.</param>
		/// <returns></returns>
		protected override bool IsVersionTooOldToUpdateFrom(System.Version schemaVersion)
		{
			return schemaVersion <= new System.Version(1, 2, 0, 6);
		}


		/// <summary>
		/// Set only when a message is due, so the message is offered at most once per instance, and
		/// earlier false answers do not block it.
		/// </summary>
		private bool m_hasShownTimeConsumingMessage;
		/// <summary>
		/// Determines whether [should show time consuming message] [the specified pre updated schema version].
		/// </summary>
		/// <param name="dataSetTypeName">Name of the data set type.</param>
		/// <param name="preUpdatedSchemaVersion">The pre updated schema version.</param>
		/// <returns></returns>
		protected override bool ShouldShowTimeConsumingMessage(string dataSetTypeName, System.Version preUpdatedSchemaVersion)
		{
			if (m_hasShownTimeConsumingMessage)
			{
				return false;
			}

			bool boolDisplay = false;
			// The product's own data set shows the message below 2.5.0.92. The three sister names
			// always show it, and any other name, StormSewerDataSet included, never does.
			if (dataSetTypeName == "IxsalioDataSet")
			{
				boolDisplay = preUpdatedSchemaVersion < new System.Version(2, 5, 0, 92);
			}
			else if (dataSetTypeName == "GarvivikDataSet")
			{
				boolDisplay = true;
			}
			else if (dataSetTypeName == "ZendadexDataSet")
			{
				boolDisplay = true;
			}
			else if (dataSetTypeName == "MelrevikDataSet")
			{
				boolDisplay = true;
			}
			
			m_hasShownTimeConsumingMessage = boolDisplay;
			return boolDisplay;
		}

		/// <summary>
		/// Determines whether [will perform nanjing schema update] [the specified data set type name].
		/// </summary>
		/// <param name="dataSetTypeName">Name of the data set type.</param>
		/// <param name="preUpdatedSchemaVersion">The pre updated schema version.</param>
		/// <returns></returns>
		protected override bool WillPerformNanjingSchemaUpdate(string dataSetTypeName, System.Version preUpdatedSchemaVersion)
		{
			if (dataSetTypeName == "IxsalioDataSet")
			{
				return preUpdatedSchemaVersion < new System.Version(2, 5, 0, 87);
			}
			else if (dataSetTypeName == "GarvivikDataSet")
			{
				return preUpdatedSchemaVersion < new System.Version(2, 4, 0, 83);
			}
			else if (dataSetTypeName == "ZendadexDataSet")
			{
				return preUpdatedSchemaVersion < new System.Version(8, 10, 0, 0);
			}
			else if (dataSetTypeName == "MelrevikDataSet")
			{
				return preUpdatedSchemaVersion < new System.Version(8, 10, 0, 0);
			}
			
			return false;
		}

		/// <summary>
		/// Gets the product label.
		/// </summary>
		protected override string ProductSchemaResourceName
		{
			get { return "Syrofen.Domain.ModelingObjects.Dynamic.IxsalioSchema.txt"; }
		}

		/// <summary>
		/// After the product's engine and the dynamic types, the product's types and its fields on the dynamic
		/// types (IxsalioTypesSchema.txt); and fields of the dynamic types that the product's drawing reads on
		/// more types than the dynamic types give them to: the headwall's upstream pond on the pond outlet
		/// structure and on the gravity structure (as 139 gives it; 107's SWMM pump export reads it of the pump's upstream manhole), the outfall's boundary condition type on the headwall, the headwall's boundary element
		/// on the outfall; the gravity node's invert on the property connection, which the storm product's
		/// 3-D pipe length (IxsalioPipe3DLengthResultField) reads in a GVF run; and the inflow list on the sewer
		/// subcatchment, orifice, outlet, weir and pump, whose inflow patterns 097's calculation options reader gathers.
		/// </summary>
		protected override void AddStandardTypesImpl(IDomainDataSetType domainDataSetType)
		{
			// This runs after the base types and the resource schema, so that the alternative
			// types and element types named below can be looked up.
			base.AddStandardTypesImpl(domainDataSetType);
			DomainDataSetTypeSchema.AddTypes(domainDataSetType, typeof(IxsalioDataSource).Assembly, "Syrofen.Domain.ModelingObjects.Dynamic.IxsalioTypesSchema.txt",
				DataConnection.SupportElementFieldTypeDataBroker);
			// Each AddFieldType attaches an existing alternative field type, found by name, to
			// another element type through its ID.
			foreach (string upstreamPondType in new[] { "PondOutletStructure", "GravityStructure" })
				domainDataSetType.DomainElementType(upstreamPondType).AddFieldType(domainDataSetType.AlternativeType("Physical").FieldType("Physical_UpstreamPondID").Id);
			domainDataSetType.DomainElementType("Headwall").AddFieldType(domainDataSetType.AlternativeType("BoundaryCondition").FieldType("BoundaryConditionType").Id);
			domainDataSetType.DomainElementType("Outfall").AddFieldType(domainDataSetType.AlternativeType("BoundaryCondition").FieldType("BoundaryElementType_ElementID").Id);
			domainDataSetType.DomainElementType("PropertyConnection").AddFieldType(domainDataSetType.AlternativeType("Physical").FieldType("Physical_InvertElevation").Id);
			foreach (string sewerLoadingType in new[] { "Subcatchment", "SewerOrifice", "SewerOutlet", "SewerWeir", "SewerPump" })
				domainDataSetType.DomainElementType(sewerLoadingType).AddFieldType(domainDataSetType.AlternativeType("InfiltrationAndInflow").FieldType("InflowList").Id);
			// The elements that the then (else) actions of the controls of a control set act on, of the element types given
			// (up to six; none given: of all types), which 142's controlled-element decoration and SewerControlledField run.
			domainDataSetType.AddStoredQuery("HMIIdahoControl_ThenActionElementIDsQueryDef", StoredQueryType.View, string.Format(ControlledElementIDsQuery, "IdahoControl_ControlAction"));
			// Both stored queries come from one template and differ only in which control column
			// the action join reads: the then-action column or the else-action column.
			domainDataSetType.AddStoredQuery("HMIIdahoControl_ElseActionElementIDsQueryDef", StoredQueryType.View, string.Format(ControlledElementIDsQuery, "LogicalType_ElseAction"));
			// A profile's stationing (each profiled element's station, computed or user-defined), which the profile viewer's
			// property grid and the profile builders read (202, 154).
			IFieldType stationingData = domainDataSetType.ModelingElementType(ModelingElementType.Profile).AddModelingElementCollectionFieldType("StationingData", false);
			// The collection field type is created first because each sub-field is registered
			// against its Id.
			stationingData.Label = "StationingData";
			IModelingElementFieldTypeDataBroker profileFields = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementType.Profile);
			stationingData.CollectionFieldType(profileFields.AddFieldTypeForCollection("StationingData_ElementID", ModelingElementType.Profile, 0, FieldDataType.Integer, stationingData.Id)).Label = "StationingData_ElementID";
			stationingData.CollectionFieldType(profileFields.AddFieldTypeForCollection("StationingData_UserDefinedStation", ModelingElementType.Profile, 0, FieldDataType.Boolean, stationingData.Id)).Label = "StationingData_UserDefinedStation";
			IFieldType station = stationingData.CollectionFieldType(profileFields.AddFieldTypeForCollection("StationingData_Station", ModelingElementType.Profile, 0, FieldDataType.Real, stationingData.Id));
			station.Label = "StationingData_Station";
			// Stations are stored in feet and shown through the length formatter.
			station.StorageUnit(UnitConversionManager.UnitIndex.Feet);
			station.NumericFormatterName = "length";
			// The manholes' and conduits' fields that 097's manhole reader and 103's conduit reader load at once in a GVF-pressure
			// run: 139's data load queries, made on this data set type.
			EngineDataLoadQueries.Add(domainDataSetType, DataConnection);
		}

		/// <summary>
		/// A template for the controlled-element views. It joins the control set's control
		/// collection to its controls, the action chosen by {0}, and the non-deleted domain
		/// elements acted on, with DISTINCT removing repeats. Bracketed names are query parameters,
		/// and a null DomainElementTypeID1 lets every type pass. Example: formatting with
		/// LogicalType_ElseAction yields a.SupportElementID = c.LogicalType_ElseAction.
		/// </summary>
		private const string ControlledElementIDsQuery = "SELECT DISTINCT e.DomainElementID AS ElementID"
			+ " FROM IdahoLogicalControlSet_LogicalControlCollection s, IdahoControl c, IdahoControlAction a, HMIDomainElement e"
			+ " WHERE s.SupportElementID = [ControlSetID] AND c.SupportElementID = s.LogicalControlCollection_IdahoLogicalControlID"
			+ " AND a.SupportElementID = c.{0} AND e.DomainElementID = a.SimpleActionType_Element AND e.IsDeleted = 0"
			+ " AND ([DomainElementTypeID1] IS NULL OR e.DomainElementTypeID IN ([DomainElementTypeID1], [DomainElementTypeID2],"
			+ " [DomainElementTypeID3], [DomainElementTypeID4], [DomainElementTypeID5], [DomainElementTypeID6]))";

		/// <summary>
		/// The newest version that this product's updates know (that of its ghost update).
		/// </summary>
		protected override System.Version NewModelSchemaVersion
		{
			get { return new System.Version(10, 2, 0, 22); }
		}

		protected override string ProductLabel
		{
			get { return TextManager.Current["stormSewerProduct"]; }
		}

		#region Sanitary Loads

		/// <summary>
		/// Created on first use, so the store and read steps share one list for the instance's
		/// lifetime.
		/// </summary>
		private IList SanitaryLoadsStorageElementIDs
		{
			get
			{
				if(m_sanitaryLoadsIDs == null)
				{
					m_sanitaryLoadsIDs = new ArrayList();
				}
				return m_sanitaryLoadsIDs;
			}
		}

		private IStorageFile SanitaryLoadsStorageFile
		{
			get { return m_storageFileSanitaryLoads; }
		}

		/// <summary>
		/// Deletes both binary sanitary load field types when the SanitaryLoading alternative type
		/// exists. It must run after StoreOldSanitaryLoadsCollection has read them.
		/// </summary>
		private void DeleteBinarySanitaryLoadsCollectionFieldType(IDomainDataSetType domainDataSetType)
		{
			if(domainDataSetType.AlternativeTypeExists(StandardAlternativeName.SanitaryLoading))
			{
				IAlternativeType sanitaryLoadingAltType = 
					domainDataSetType.AlternativeType(StandardAlternativeName.SanitaryLoading);

				IDomainElementFieldType droppedFieldType =
					sanitaryLoadingAltType.FieldType("SanitaryLoads");
				sanitaryLoadingAltType.DeleteFieldType(droppedFieldType.Id);

				droppedFieldType = sanitaryLoadingAltType.FieldType("SanitaryLoadsCount");
				sanitaryLoadingAltType.DeleteFieldType(droppedFieldType.Id);
			}
		}

		/// <summary>
		/// Stores the old sanitary loads collection.
		/// </summary>
		private void StoreOldSanitaryLoadsCollection(SchemaVersion currentSchemaVersion)
		{
			// Copies each local SanitaryLoads collection of the listed element types into a binary
			// temp file, one storage element per alternative and element, under a generated
			// storage ID. Each ID is recorded in SanitaryLoadsStorageElementIDs so
			// ReadOldSanitaryLoadsCollectionStoreAsNew can find it after the schema change.
			IDomainDataSet domainDataSet = DynamicDomainDataSet;

			try
			{
				(domainDataSet.FieldManager as IxsalioFieldManager).IsSchemaUpdating = true;

				// These element type IDs are resolved to names below; an ID whose type is missing
				// from the data set is only traced.
				HmIDCollection hmIDCollection = new HmIDCollection();
				hmIDCollection.Add(2);
				hmIDCollection.Add(1);
				hmIDCollection.Add(12);
				hmIDCollection.Add(13);
				
				// The file sits in the temp folder under a fixed name, and
				// ReadOldSanitaryLoadsCollectionStoreAsNew deletes it once read.
				String strTempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "SanitaryLoads.bin");
				m_storageFileSanitaryLoads = new BinaryStorageFileBase("OldSanitaryLoads",strTempPath);
				IStorageManager storageManager = new StorageManagerBase(SanitaryLoadsStorageFile);
				HmIDCollection hmIDCollectionComputedIds = new HmIDCollection();
				IAlternativeManager altManager = domainDataSet.AlternativeManager(StandardAlternativeName.SanitaryLoading);
				HmIDCollection sanitaryLoadIDs = altManager.ElementIDs();

				for (int i = 0; i < hmIDCollection.Count; i++)
				{
					int typeID = hmIDCollection[i];
					string typeName = StandardDomainElementTypeName.GetStandardDomainElementTypeName(typeID);

					if (domainDataSet.DomainDataSetType().DomainElementTypeExists(typeID))
					{
						for(int j = 0; j < sanitaryLoadIDs.Count; j++)
						{
							int sanLoadID = sanitaryLoadIDs[j];
							IField isLocalField = domainDataSet.FieldManager.AlternativeField("IsLocal",
										StandardAlternativeName.SanitaryLoading, typeName, sanLoadID);

							IField collField = domainDataSet.FieldManager.AlternativeField("SanitaryLoads",
										StandardAlternativeName.SanitaryLoading, typeName, sanLoadID);

							IField collCountField = domainDataSet.FieldManager.AlternativeField("SanitaryLoadsCount",
										StandardAlternativeName.SanitaryLoading, typeName, sanLoadID);			

							// Only elements whose SanitaryLoadsCount is above zero are selected,
							// so empty collections are never stored.
							FilterContextCollection filter = new FilterContextCollection();
							filter.AdditionalFilterSQL = "SanitaryLoadsCount > 0";
							filter.AdditionalFilterStringToFieldsMap[collCountField.Name] = collCountField;

							IDomainElementManager elemManager = domainDataSet.DomainElementManager(typeID);
							HmIDCollection sanIDs = (HmIDCollection)elemManager.SelectElementIDs(new SortContextCollection(), filter);
							
							// A fresh store per element type and alternative, so ID clashes are
							// detected only within that pair.
							IDictionary store = new Hashtable(sanIDs.Count);
							
							try
							{
								// The seed is the current tick count, clamped to Int32.MaxValue
								// when the count is larger.
								int maxRandomInt = Int32.MaxValue;
								long ticks = DateTime.Now.Ticks;
								int seedValue = 1;
								if (ticks > maxRandomInt)
								{
									seedValue = maxRandomInt;
								}
								else
								{
									seedValue = System.Convert.ToInt32(ticks);
								}
								Random random = new Random(seedValue);

								for(int k = 0; k < sanIDs.Count; k++)
								{
									int generationID = sanIDs[k];

									if ((bool)isLocalField.GetValue(generationID))
									{																
										Pair pair = new Pair(sanLoadID, generationID);

										// The offset is NextDouble×1000 times NextDouble×100000,
										// divided by 100, so it lies from 0 up to just under
										// 1,000,000. For example, 0.5 and 0.2 give 500×20000/100 =
										// 100000.
										double potentialRandomLongValue = System.Convert.ToInt32(random.NextDouble() * 1000 *
																														(random.NextDouble() * 100000) / 100);
										if (potentialRandomLongValue > maxRandomInt)
										{
											throw new IndexOutOfRangeException();
										}
										int randomLongValue = System.Convert.ToInt32(potentialRandomLongValue);

										// The storage ID is the absolute hash of the (alternative,
										// element) pair plus the offset. A clash with an ID
										// already in the store triggers one retry with a new seed
										// and a smaller offset range, using 10000 as the
										// multiplier.
										int hashCode = System.Math.Abs(pair.GetHashCode()) + randomLongValue;
										if (store.Contains(hashCode) == false)
										{
											store.Add(hashCode, hashCode);
										}
										else
										{
											ticks = DateTime.Now.Ticks;
											seedValue = 1;
											if (ticks > maxRandomInt)
											{
												double doubleTicks = ticks / maxRandomInt;
												int sides = System.Convert.ToInt32(System.Math.Round(doubleTicks, 0));
												seedValue = System.Convert.ToInt32(ticks / (maxRandomInt / sides) / maxRandomInt);
											}
											else
											{
												seedValue = System.Convert.ToInt32(ticks);
											}
											random = new Random(seedValue);
											potentialRandomLongValue = System.Convert.ToInt32(random.NextDouble() * 1000 * 
																							(random.NextDouble() * 10000) / 100);
											if (potentialRandomLongValue > maxRandomInt)
											{
												throw new IndexOutOfRangeException();
											}
											randomLongValue = System.Convert.ToInt32(potentialRandomLongValue);
											hashCode = System.Math.Abs(pair.GetHashCode()) + randomLongValue;
											if(store.Contains(hashCode))
											{
												// This exception is not an ApplicationException, so
												// the catch below does not trap it and it leaves the
												// method, with the finally block still resetting
												// IsSchemaUpdating.
												throw new IndexOutOfRangeException();
											}
										}
										// The computed ID just added is used for both the storage
										// element and the triplet.
										hmIDCollectionComputedIds.Add(hashCode);

										SanitaryLoadsCollectionStorageElement storageElement =
											new SanitaryLoadsCollectionStorageElement(
											hmIDCollectionComputedIds[hmIDCollectionComputedIds.Count - 1], sanLoadID, generationID, 
											collField);

										randomLongValue = System.Convert.ToInt32(random.NextDouble());
										Pair pairTypeInfo = new Pair(typeID, System.Math.Abs(randomLongValue));
										Triplet tripletIDs = new Triplet(pairTypeInfo, hmIDCollectionComputedIds[hmIDCollectionComputedIds.Count - 1],
																	sanLoadID);					
										// The triplet records the element type, the storage ID and
										// the alternative ID, which is what the read step uses to
										// rebuild the field.
										this.SanitaryLoadsStorageElementIDs.Add(tripletIDs);
										storageManager.Register(storageElement);
									}
								}
							}
							finally
							{
								((IDisposable)(object)sanIDs).Dispose();
							}
						}
					}
					else
					{
						TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "StoreOldSanitaryLoadsCollection",
							"DomainElementTypeName " + typeName + " not found.");
					}
				}
				// The file is written only when at least one element was registered.
				if (storageManager.Count > 0)
				{
					storageManager.Write(new StorageWriteContext(4,
						new Version(currentSchemaVersion.Major, currentSchemaVersion.Minor, currentSchemaVersion.Revision, currentSchemaVersion.Build),
																String.Empty));
				}

			}
			catch (ApplicationException ex)
			{
				TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "StoreOldInflowCollection", ex);
			}
			finally
			{
				(domainDataSet.FieldManager as IxsalioFieldManager).IsSchemaUpdating = false;
			}
		}

		/// <summary>
		/// Reads the old sanitary loads collection store as new.
		/// </summary>
		private void ReadOldSanitaryLoadsCollectionStoreAsNew()
		{
			// Returns without action when nothing was stored or the temp file no longer exists.
			IDomainDataSet domainDataSet = DynamicDomainDataSet;

			if (m_storageFileSanitaryLoads == null)
				return;

			if (System.IO.File.Exists(SanitaryLoadsStorageFile.FullPath) == false)
				return;

			IStorageManager storageManager = new StorageManagerBase(SanitaryLoadsStorageFile);

			try
			{
				for (int i = 0; i < SanitaryLoadsStorageElementIDs.Count; ++i)
				{

					//Storage part
					Triplet tripletStorageIDs = (Triplet) SanitaryLoadsStorageElementIDs[i];
					Pair typeInfo = (Pair) tripletStorageIDs.First;
					int typeID = (int)typeInfo.First;
					int storageID = (int) tripletStorageIDs.Second;
					// The third member holds the sanitary-loading alternative ID, which is passed
					// to AlternativeField just as on the store side.
					int generationID = (int) tripletStorageIDs.Third;

					
					string typeName = StandardDomainElementTypeName.GetStandardDomainElementTypeName(typeID);
					ISanitaryLoadsCollectionField sanCollField =
						(ISanitaryLoadsCollectionField)domainDataSet.FieldManager.AlternativeField(
							"SanitaryLoads",
							"SanitaryLoading",
							typeName, generationID);
					SanitaryLoadsCollectionStorageElement storageElement =
						new SanitaryLoadsCollectionStorageElement(storageID, sanCollField);
					storageManager.Register(storageElement);
				}


				if (storageManager.Count > 0)
				{
					// Read is called only when at least one element was registered. The manager
					// and file are closed before the temp file is deleted.
					storageManager.Read();
				}
				storageManager.Close();

				SanitaryLoadsStorageFile.Close();
				if (System.IO.File.Exists(SanitaryLoadsStorageFile.FullPath))
				{
					System.IO.File.Delete(SanitaryLoadsStorageFile.FullPath);
				}
			}
			catch (ApplicationException ex)
			{
				// On an ApplicationException the temp file is left in place.
				TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "StoreOldInflowCollection", ex);
			}
		}
		#endregion
		/// <summary>
		/// Forwards to the base rename; it is reached only for 1.1.x schemas below build 19.
		/// </summary>
		private void UpdateRenameSupplyNodeToSuctionElementBuild19(IDomainDataSetType domainDataSetType)
		{
			UpdateRenameSupplyNodeToSuctionElement(domainDataSetType);
		}

		private void UpdateSupportElementToProfileManagerBuild24(IDomainDataSetType domainDataSetType)
		{
			UpdateSupportElementToProfileManager(domainDataSetType);
		}

		/// <summary>
		/// Minor losses are refreshed only when the completed compact operation's context includes
		/// WaterRefreshCachedMinorlosses.
		/// </summary>
		private void UpdateCachesCompletedEventHandler(object sender, CompactOperationEventArgs e)
		{
			if (e.Context.Contains(CompactOperationTask.WaterRefreshCachedMinorlosses))
			{
				this.UpdateAllCachedMinorlosses();
			}
		}

		/// <summary>
		/// Checks the control set control collection. Converts the member record count field -1 back to 0
		/// Initialized in Idaho Nanjing by mistake.
		/// </summary>

		private void CheckControlSetControlCollection(IDomainDataSetType domainDataSetType)
		{
			//We only want to update DAO MDB files.
			if ((ConnectionType)this.GetConnectionProperty(ConnectionProperty.ConnectionType) != ConnectionType.Jet4pt0) { return; }
			// All three conditions must hold: a Jet4pt0 connection, a DaoIxsalioDataConnection,
			// and an existing IdahoLogicalControlSet support element type.
			if (!(this.DataConnection is DaoIxsalioDataConnection)) { return; }

			//This element no long exists. When show up, need to trigger updater. 
			if (!domainDataSetType.SupportElementTypeExists("IdahoLogicalControlSet")) { return; }
			(this.DataConnection as DaoIxsalioDataConnection).CheckControlSetControlCollection();
		}

		/// <summary>
		/// Checks the conduit inflow hydrograph curve schema.
		/// </summary>
		/// <param name="domainDataSetType">Type of the domain data set.</param>
		private void CheckConduitInflowHydrographCurveSchema(IDomainDataSetType domainDataSetType)
		{
			// The repair runs only for a Jet4pt0 connection that is a DaoGarvivikDataConnection
			// and whose InfiltrationAndInflow alternative has the infHydrographCurve field.
			if ((ConnectionType) this.GetConnectionProperty(ConnectionProperty.ConnectionType) != ConnectionType.Jet4pt0)
			{
				return;
			}
			if(domainDataSetType.AlternativeTypeExists("InfiltrationAndInflow") == false)
			{
				return;
			}

			IAlternativeType infiltrationAndInflow = domainDataSetType.
				AlternativeType("InfiltrationAndInflow");

			if (
				infiltrationAndInflow.FieldTypeExists(
					"infHydrographCurve") == false)
			{
				return;
			}

			if(this.DataConnection is DaoGarvivikDataConnection == false)
			{
				return;
			}

			(this.DataConnection as DaoGarvivikDataConnection).CheckConduitInflowHydrographCurveSchema();
		}

		/// <summary>
		/// Checks the hMI data set geometry spatial reference field.
		/// </summary>
		/// <param name="domainDataSetType">Type of the domain data set.</param>
		private void CheckHMIDataSetGeometrySpatialReferenceField(IDomainDataSetType domainDataSetType)
		{
			// The repair runs only for a Jet4pt0 DaoGarvivikDataConnection whose data set type has
			// the HMIDataSetGeometrySpatialReference field type.
			if ((ConnectionType)this.GetConnectionProperty(ConnectionProperty.ConnectionType) != ConnectionType.Jet4pt0)
			{
				return;
			}

			if (domainDataSetType.FieldTypeExists("HMIDataSetGeometrySpatialReference") == false)
			{
				return;
			}

			if(this.DataConnection is DaoGarvivikDataConnection == false)
			{
				return;
			}

			(this.DataConnection as DaoGarvivikDataConnection).CheckHMIDataSetGeometrySpatialReferenceField();
			return;
		}


		/// <summary>
		/// Removes timearea method collection from schemas within build range 134-136 (Versions 8.11.4.16-17) for SQLite connectoins only.
		/// </summary>
		/// <param name="domainDataSetType">Type of the domain data set.</param>
		/// <param name="currentSchema">The current schema.</param>
		private void CheckTimeAreaMethodCollection(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema)
		{
			// Works on the schema's metadata cache rows, not on the live data set.
			Version version = currentSchema.ToVersion();

			if (version != new Version(8, 11, 4, 16) && version != new Version(8, 11, 4, 17)) { return; }
			if ((ConnectionType)this.GetConnectionProperty(ConnectionProperty.ConnectionType) != ConnectionType.Sqlite) { return; }
			MetaDataCache.DomainElementFieldTypeRow domainElementFieldTypeRow = currentSchema.MetaDataCache.DomainElementFieldType.FindByAlternativeTypeIDName(7, "TimeAreaMethodCollection");
			if (domainElementFieldTypeRow == null) { return; }
			int fieldTypeId = domainElementFieldTypeRow.FieldTypeID;
			// The collection's child field type rows are deleted first, then the collection's own
			// row, then the count field's row. The filter uses the invariant culture so the ID
			// formats the same on every locale.
			foreach (DataRow dataRow in currentSchema.MetaDataCache.FieldType.Select(String.Format(System.Globalization.CultureInfo.InvariantCulture, "CollectionFieldTypeID = {0}", fieldTypeId)))
			{
				dataRow.Delete();
			}
			domainElementFieldTypeRow.FieldTypeRow.Delete();
			domainElementFieldTypeRow = currentSchema.MetaDataCache.DomainElementFieldType.FindByAlternativeTypeIDName(7, "TimeAreaMethodCollectionCount");
			domainElementFieldTypeRow.FieldTypeRow.Delete();
		}

		/// <summary>
		/// Saves each hydrologic alternative's percent-impervious values as returned by GetValues,
		/// keeping only non-empty dictionaries. The flag is set before any reading, so the restore
		/// step runs even if saving failed part way.
		/// </summary>
		private void StoreOldCatchmentImperviousPercent(IDomainDataSet domainDataSet)
		{
			m_boolCatchmentImperviousPercent = true;

			IAlternativeManager altManager = domainDataSet.AlternativeManager(StandardAlternativeName.Hydrologic);
			HmIDCollection altIDs = altManager.ElementIDs();

			try
			{
				(domainDataSet.FieldManager as Syrofen.Domain.ModelingObjects.Dynamic.GarvivikFieldManager).IsSchemaUpdating = true;
				m_altIDToCatchmentMapMap = new HmIDToObjectHashtable(altIDs.Count);

				for (int i = 0; i < altIDs.Count; i++)
				{
					int altID = altIDs[i];

					IField isLocalFld = domainDataSet.FieldManager.AlternativeField("IsLocal",
						StandardAlternativeName.Hydrologic, StandardDomainElementTypeName.Catchment, altID);

					IUnitizedField epaSWMMImperv = (IUnitizedField) domainDataSet.FieldManager.AlternativeField("EpaSwmmRunoffMethodType_PercentImpervious",
						StandardAlternativeName.Hydrologic, StandardDomainElementTypeName.Catchment, altID);

					IHmIDToDoubleDictionary dictionary = (IHmIDToDoubleDictionary) epaSWMMImperv.GetValues();
					if (dictionary.Count > 0)
					{
						m_altIDToCatchmentMapMap.Add(altID, dictionary);
					}
				}
			}
			catch (ApplicationException ex)
			{
				TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "StoreOldCatchmentImperviousPercent", ex);
			}
			finally
			{
				(domainDataSet.FieldManager as Syrofen.Domain.ModelingObjects.Dynamic.GarvivikFieldManager).IsSchemaUpdating = false;
			}
		}

		/// <summary>
		/// Created in UpdateDataSetTypeSchemaImpl for SQLite connections only, and cleared in
		/// OnSchemaVersionVerified after its post-updates.
		/// </summary>
		private IxsalioUpdatePathManager m_SqlitePathManager;

		protected SchemaUpdatePath UpdatePath
		{
			get { return _UpdaterPath; }
			set { _UpdaterPath = value; }
		}

		/// <summary>
		/// Set only by the DynamicDomainDataSet getter when it finds a sister product's data set;
		/// it is null for the product's own data set.
		/// </summary>
		private SchemaUpdatePath _UpdaterPath = null;

		private bool IsTrueSewerGEMSModel
		{
			get { return m_boolIsTrueSewerGEMSModel; }
			set { m_boolIsTrueSewerGEMSModel = value; }
		}

		protected override void HandleBeforeSubDomainDataSetTypeMerge(object sender, Syrofen.Domain.DataObjects.SubDomainDataSetTypeMergeEventArgs e)
		{
			// The CapitalCost sub data set type is marked hidden before the base handler processes
			// the merge.
			if (e.SubDomainDataSetTypeName == "CapitalCost")
			{
				e.Hide = true;
			}

			base.HandleBeforeSubDomainDataSetTypeMerge(sender, e);
		}
	}
}
