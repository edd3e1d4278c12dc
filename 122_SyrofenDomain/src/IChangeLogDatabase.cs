/*
 * Declares the storage behind the change log, reached through a SQLiteConnection. It counts,
 * lists, deletes and reads entries and hands out an IChangeLogWriter.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.SQLite;
using System.Data;

namespace Syrofen.Domain {
	public interface IChangeLogDatabase {
		SQLiteConnection LogConnection { get; }

		void DeleteFromChangeLog(IProcessInProgressEx process, HmIDCollection elementIDs);

		int DeleteAllChangeTracking();

		/// <summary>
		/// Deletes the entries between a start ID and an end ID and returns an int.
		/// </summary>
		int DeleteChangeTrackingByRange(int startID, int endID);

		IChangeLogWriter GetChangeLogWriter();

		int GetTotalCountWithLimit(int limit);

		int GetTotalCount();

		HmIDCollection GetIds(int numberIds);

		bool IsInitialized();

		/// <summary>
		/// This overload takes an existing DataSet to fill. The others take none, and
		/// ReadChangeLogByIds is narrowed to the given element IDs.
		/// </summary>
		DataSet ReadChangeLog(DataSet dataSet, IDomainDataSet domainDataSet, IProcessInProgress process, IChangeLogDataRowLoader dataRowLoader);

		DataSet ReadChangeLog(IDomainDataSet domainDataSet, IProcessInProgress process, IChangeLogDataRowLoader dataRowLoader);

		DataSet ReadChangeLogByIds(IDomainDataSet domainDataSet, IProcessInProgress process, IChangeLogDataRowLoader dataRowLoader, HmIDCollection elementIDs);
	}
}
