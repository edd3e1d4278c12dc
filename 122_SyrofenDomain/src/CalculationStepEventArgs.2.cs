namespace Syrofen.Domain
{
	/// <summary>
	/// Kind of bulk operation in progress; None is the default zero value.
	/// </summary>
	public enum BulkOperationType
	{
		None = 0,
		// A state in which the water model's minor loss lists (138) leave their cached coefficient
		// for a later bulk recompute.
		FastForward = 3,
		Insert = 1,
		Load = 2,
		// Other names the engine input base (106) uses: it reads in the load state.
		NotInBulkOperationMode = None, AfterBulkOperationMode = Load
	}

	/// <summary>
	/// Callback handler for specific calcuation steps during calculation.  This returns the calcuation start and end only.
	/// </summary>
	/// <param name="sender">The sender will always be the DomainDataSet that is performing the calculation.</param>
	/// <param name="e">Informative argument on the type of step in calculation this event is referring to.</param>
	public delegate void CalculationStepEventHandler(object sender, CalculationStepEventArgs e);

    /// <summary>
    /// Callback handler event for specific calcuation steps during calculation.  This includes all of ther steps in the calculation with the percent done on each step.  There are also progress events for many steps as well.
    /// </summary>
    /// <param name="sender">The sender will always be the DomainDataSet that is performing the calculation.</param>
    /// <param name="e">Informative argument on the type of step in calculation and progress information this event is referring to.</param>
    public delegate void CalculationStepProgressEventHandler(object sender, CalculationStepProgressEventArgs e);

	/// <summary>
	/// Maintenance tasks run on compaction; All, at zero, requests every task.
	/// </summary>
	public enum CompactOperationTask
	{
		All = 0,
		PurgeDeletedRows = 1,
		RefreshBoundingBox = 2,//this is used when you need to recalculate the extents, this can be expensive and should only be invoked if needed
		RefreshCachedManagerCounts = 3,
		RefreshCachedGeometryProperties = 4,
		RefreshReferenceNodeCachesOnly = 5,
		RefreshCachedCollectionCounts = 6,//Thisis used when you need to repopulate the collection counts cached in the database.  This is basically a count all
		RefreshCachedSmartLabels = 7,
		VerifyVisualLinkConnectivity = 8,
		PurgeDeletedGISIDs = 9,
		PurgeDataRowsFromGISIDsMarkedAsDeleted = 10,
		VerifySelectionSetsThoroughly = 11,
		RefreshCachedAlternativeLevels = 12,
		WaterRefreshCachedUnitDemandBaseFlow = 13,
		WaterRefreshCachedMinorlosses = 14,
		UpdateCachedIsDeleted = 15,
		CompileRelationalSchema = 16,

		// The names the data connections and data sources ask for.
		RecomputeDataSetGeometryBoundingBox = RefreshBoundingBox,
		BoundingBoxCompact = RefreshBoundingBox,
		Features = RefreshBoundingBox,
		RefreshAlternativeGeometryScaledCache = RefreshCachedGeometryProperties,
		AddReferenceNodeCache = RefreshReferenceNodeCachesOnly,
		UpdateCachedManagerCounts = RefreshCachedManagerCounts,
		CacheManagerCounts = RefreshCachedManagerCounts,
		UpdateCachedCollectionCounts = RefreshCachedCollectionCounts,
		UpdateSmartLabels = RefreshCachedSmartLabels,
		CacheSmartLabels = RefreshCachedSmartLabels,
		DeleteGISIDOrphans = PurgeDeletedGISIDs,
		MarkDeletedAndPurge = PurgeDeletedGISIDs,
		PurgeDataWithInvalidGISIDs = PurgeDataRowsFromGISIDsMarkedAsDeleted,
		VerifySelectionSetThoroughly = VerifySelectionSetsThoroughly,
		UpdateCachedAlternativeLevels = RefreshCachedAlternativeLevels,
		ResynchronizePipeDemands = WaterRefreshCachedUnitDemandBaseFlow,
		UpdateMinorLosses = WaterRefreshCachedMinorlosses,
		UpdateBaseValveCachedMinorLossesValues = WaterRefreshCachedMinorlosses
	}

	/// <summary>
	/// Keys for connection settings; values start at 1, so zero is not a valid property.
	/// </summary>
	public enum ConnectionProperty 
	{
		FileName = 1, 
		ConnectionType = 2, 
		DatabasePassword = 3,
		JetWorkspaceUserName = 4,
		JetWorkspacePassword = 5,
		EnableSchemaUpdate = 6,
		ShouldUpdateCounters = 7,
		EnableCoreSchemaUpdate = 8,
        CheckSuccessfulCloseFlag = 9,
        DaoWorkspaceUserName = JetWorkspaceUserName, DaoWorkspacePassword = JetWorkspacePassword, // the water data source (138)
        IsGeospatialEnabled = 14, DBConversionEnabled = 15, EngineeringLibraryConnection = 16, // set by the converter (196)
        IsBinaryFormat = 17, // set by the user-data-extension editor (214)
        Name = FileName, DataSourcePath = FileName, HDX_FILENAME = FileName, Type = ConnectionType, ReadOnlyFlag = 10, OwnershipFlag = 11, TransactionFailure = 12, CloseNotClean = 13,
        ConnectionString = FileName, SchemaUpdate = EnableSchemaUpdate, // the hydraulic calculator (067)
        DatabaseName = FileName, // the storm-sewer output files (139)
		CacheConnection = 18,
		Location = 19,
		RequireMetaDataPreCheck = 20,
	}

	/// <summary>
	/// Storage engines for a data set connection.
	/// </summary>
	public enum ConnectionType
	{
		Jet4pt0 = 1,
        Sqlite = 2,
        SQLCatalogFile = 3, SQLCompactLocalMDB = 4, Enterprise = 5,
        MicrosoftAccess = Jet4pt0, // the water data source (138)

        // A local data source, which no storage engine above stands for.
        Local = 100,
        // Other names the mapping part (173) uses.
        SQLite = Sqlite,
        // Other names the hydraulic calculator (067) uses.
        SqlCe = SQLCompactLocalMDB, GenericJetEngine = Jet4pt0,
        // Another name the storm-sewer output files (139) use.
        SqlServerDirect = Enterprise
	}
}
