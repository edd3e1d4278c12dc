using System.Collections;
using System.Data;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.ModelBuilder.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// Persisted connection from a model to one external data source, holding its table links, sync
	/// settings and spatial options.
	/// </summary>
	public interface IExternalDatabaseLink : IManagedElement
	{
		/// <summary>
		/// Path of the model database file this link belongs to.
		/// </summary>
		string GEMSDatabaseFilename { get; set; }
		
		string ExternalDataSource { get; set; }
		string FriendlyExternalDataSourcePath();
		object FileProxyObject { get; set; }
		IExternalDatabaseType ExternalDatabaseType { get; set; }
		/// <summary>
		/// The database type used when writing out, which may differ from the one used for reading.
		/// </summary>
		IExternalDatabaseType ExternalDatabaseTypeForSyncOut { get; }

		ArrayList ExternalTableLinks { get; set; }
		/// <summary>
		/// The subset of ExternalTableLinks marked IsSelected.
		/// </summary>
		ArrayList ExternalTableLinksSelected { get; }

		SyncDirection SyncDirection { get; set; }

		string Name { get; }
		
		bool ShouldCreateSelectionSetWithAdded { get; set; }
		bool ShouldCreateSelectionSetWithModified { get; set; }
		bool ShouldLimitSynchronizationMessages { get; set; }
		HmEnumForgeOperation ForgeOperation { get; set; }

		HmExternalDatabaseSpatialOptions SpatialOptions { get; }
		HmSyncOptions SyncOptions { get; }
		HmSyncJournal SyncJournal { get; }
		void ResetSyncJournal();

		string ArcGisWorkspaceFactoryProgID { get; set; }
		string ArcGisFeatureDatasetName { get; set; }
		string ArcGisDatasetName { get; set; }
		HmGeodatabaseExternalDatabaseConnectionProperties ArcGisConnectionProperties { get; set; }

		/// <summary>
		/// used by Spatial Database Link. Same purpose as ActiveUserName is used for 
		/// the ProjectWise data link. designed to replace Alt data source with Workspace
		/// and band aid until a better set of use cases can be determined.
		/// </summary>
		string UserName { get; set; }
		/// <summary>
		/// used by Spatial Database Link. Same purpose as ActiveUserName is used for 
		/// the ProjectWise data link. designed to replace Alt data source with Workspace
		/// and band aid until a better set of use cases can be determined.
		/// </summary>
		string Password { get; set; }

		string ServiceName { get; set; }
		bool RetrieveOnlyUserTables { get; set; }

		/// <summary>
		/// Set while a data source repair runs, so other code can tell that a fix-up is in
		/// progress.
		/// </summary>
		bool IsDoingDatasourceFixUp { get; set; }

		/// <summary>
		/// Returns the synchronizer for the requested direction.
		/// </summary>
		IDataSynchronizer GetSynchronizer(SyncDirection syncDirection);
		DataView GetDataView(IExternalTableLink atablelink);
		ArrayList GetGroupedExternalTableLinksSelected();
		void FixUpFieldLinkAttributes(IDomainDataSet domainDataSet);
		GeometryPointDictionary GetNodeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor);
		IDictionary GetPolygonGeometryMap(IExternalTableLink atablelink,	IDatabaseRecordAccessor databaseAccessor);		
		GeometryPolylineDictionary GetPipeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor);
		/// <summary>
		/// Repairs table links against the current source; the result reports removed links, a
		/// missing manager, or cancellation.
		/// </summary>
		FixupResult FixUpTableLinks(IStatusManager statusManager, ConnectionOperation connectionOperation);
		/// <summary>
		/// Carries field mappings over from earlier table links, for instance after the data source
		/// changes.
		/// </summary>
		void InitializeTableLinkMappingsFrom(ArrayList aoldtablelinks);
		void UpdateExternalDataSourceFromFileProxyObject();
		
		bool TestConnection();
		bool IsConnectionSupportedInStandalone();
		IExternalTableLink GetTableLink(string externalTableName);
		/// <summary>
		/// hasDupeReference tells whether another table link still refers to the same table.
		/// </summary>
		void RemoveTableLink(string tableLinkName, bool hasDupeReference);

		/// <summary>
		/// Tells whether node and link connectivity should be worked out from geometry for this
		/// source.
		/// </summary>
		bool DoesSpatialConnectivityApply();
		bool DoesSpatialMissingNodeCreationApply();

		/// <summary>
		/// The version number from the stream selects which stored layout is read.
		/// </summary>
		void Read(IStorageReadStream astream, int aiVersion);
		void Write(IStorageWriteStream astream);
	}
}
