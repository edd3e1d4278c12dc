/*
 * Describes one external database kind. It joins record reading and writing with connection,
 * table, geometry and persistence operations, and is cloneable and disposable. Most members take
 * the IExternalDatabaseLink they act for, which supplies the data source.
 * SetDatabaseTypeProperties sets the id, label, extension and connection string that the read-only
 * properties expose. IExternalDatabaseLink has members with matching names, such as
 * GetSynchronizer, TestConnection and the geometry maps, but without the link argument.
 */
using System;
using System.Collections;
using System.Data;
using Syrofen.ModelBuilder.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.User;

namespace Syrofen.ModelBuilder
{
	public interface IExternalDatabaseType : IDatabaseRecordAccessor, IDatabaseRecordMutator, ICloneable, IDisposable
	{
		/// <summary>
		/// Returns the synchronizer for one sync direction of the given link.
		/// </summary>
		IDataSynchronizer GetSynchronizer(IExternalDatabaseLink aexdblink, SyncDirection syncDirection);
		bool SupportsImplicitNodeGeometry(IExternalDatabaseLink databaseLink);

		string Name { get; }
		string Label { get; }
		string FileExtension { get; }
		string ConnectionString { get; }
		bool SupportsImplicitPipeTopology { get; }
		bool IsTypeWritable { get; }
		bool CanDeleteExternalRecords { get; }
        HmEnumExternalDatabaseTypes ID { get; }
		bool SupportsProgressDuringSyncOutCommit { get; }
		bool ShouldCompareFieldnamesInsensitively { get; }
			
		GeometryPointDictionary GetNodeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink);
        GeometryPolylineDictionary GetPipeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink);
		IDictionary GetPolygonGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink);
		
		void SetDatabaseTypeProperties(HmEnumExternalDatabaseTypes enumid, string label, string extension, string connectionString);

		string DatabaseNameFor(IExternalDatabaseLink aexdblink);
		string ConnectionStringFor(IExternalDatabaseLink aexdblink);
		
		bool TestConnection(IExternalDatabaseLink aexdblink);
		void HandleFixUpTableLinks(IExternalDatabaseLink aexdblink);

		bool BrowseForDataSource(IExternalDatabaseLink aexdblink, bool hasPolygonElementTypes);

		string SourceTableKeyFor(IExternalTableLink atablelink);

		ArrayList GetTableLinks(IExternalDatabaseLink aexdblink);
		
		/// <summary>
		/// This overload returns success as a bool and hands the list back through tableLinks; the
		/// other overload returns the list directly.
		/// </summary>
		bool GetTableLinks(IExternalDatabaseLink aexdblink, out ArrayList tableLinks);		
		DataTable GetDataTable(IExternalTableLink atablelink, IExternalDatabaseLink aexdblink);
		/// <summary>
		/// The overload without getAllColumns takes the same link and table arguments.
		/// </summary>
		DataTable GetDataTable(IExternalTableLink atablelink, IExternalDatabaseLink aexdblink, bool getAllColumns);
		void WriteDataTable(IExternalTableLink tableLink, IExternalDatabaseLink aexdblink, IStatusResultTracker statusManager, IProgressIndicator progress);
		/// <summary>
		/// This overload writes a caller-supplied DataTable; the other one has no table argument.
		/// </summary>
		void WriteDataTable(IExternalTableLink tableLink, IExternalDatabaseLink aexdblink, DataTable newTable, IStatusResultTracker statusManager, IProgressIndicator progress);
		bool IsTableWritable(string tableName, IExternalDatabaseLink exdblink);

		/// <summary>
		/// aiVersion tells Read which stored format version to expect.
		/// </summary>
		void Read(IStorageReadStream astream, int aiVersion);
		void Write(IStorageWriteStream astream);

		bool CanSynchronizeOut(IExternalDatabaseLink aexdblink, StatusManager astatusmgr);
	}
}
