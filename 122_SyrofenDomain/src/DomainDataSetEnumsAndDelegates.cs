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
		// The states the drainage import (163) enters: small edits (its IDF and library imports) and a
		// whole model import.
		MinorEditing = 4,
		Import = 5,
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
        IsGeospatialEnabled = 14, DBConversionEnabled = 15, EngineeringLibraryConnection = 16, // set by the converter (196)
        IsBinaryFormat = 17, // set by the user-data-extension editor (214)
        CreateOnFailedLoad = 21, FixDataAsNeeded = 22, // set by the dynamic products' schema updaters (137) when they open an older model
        ReadOnlyFlag = 10, OwnershipFlag = 11, TransactionFailure = 12, CloseNotClean = 13,
		CacheConnection = 18,
		Location = 19,
		RequireMetaDataPreCheck = 20,
		AccessType = 23, // set by the UDX extender (213) to open a model for schema editing
		LongFileNames = 193, ParseOutShortFileNames = 194, // set by the i-model plug-in (130) before it opens the model
        // The project file 077's CSD result connection names its result files after.
        ConnectionString = FileName,
	}

	/// <summary>
	/// Storage engines for a data set connection.
	/// </summary>
	public enum ConnectionType
	{
		Jet4pt0 = 1,
        Sqlite = 2,
        SQLCatalogFile = 3, SQLCompactLocalMDB = 4, SqlServerDirect = 5,
        // A model kept in an XML file (the water results (092) name their files without its extension).
        XML = 6,

        // A local data source, which no storage engine above stands for.
        Local = 100,

        // The access type (ConnectionProperty.AccessType) of a connection that edits the schema (213).
        Schema = 101,

        // An ODBC data source, whose open-file filter the storm-sewer products (204) offer with the current
        // database extension only.
        Odbc = 20401,
        // A connection straight to the model file, which 202's parent form model opens to compact it.
        DirectConnection,
        // An Access database (the kind whose extension 077's CSD result connection strips): the Jet 4.0 store.
        Access = Jet4pt0,
        // A model kept in the GIS host's geodatabase (219's database import falls back to the Access file of a .wtg
        // project whose geodatabase file is missing).
        Geodatabase = 21901
	}
}
