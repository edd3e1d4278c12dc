/*
 * Declares the change-tracking log: an on/off switch, a smart-tracking switch, Write methods for
 * alternative, domain element, collection and tracking events, and archiving of log rows to
 * SQLite. Archiving has two forms. One is a single call that takes a DataTable, ordered and
 * filtered IDs, a filename and a where clause. The other is a sequence: BeginArchive returns the
 * SQLiteConnection that the second Archive overload and EndArchive take as their first argument.
 * CommitSQLTransaction is its own call, separate from the writes.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.SQLite;

namespace Syrofen.Domain {
	public interface IChangeLog {
		IChangeLogDatabase Database { get; }

		bool Enabled { get; set; }

		bool SmartChangeTrackingEnabled { get; set; }

		/// <summary>
		/// A call that omits append passes false. The default is compiled into each caller, so
		/// changing it here has no effect on callers already built.
		/// </summary>
		void Archive(IProcessInProgressEx process, System.Data.DataTable changeLogDataTable, int[] orderedIDs,
						HmIDCollection filteredIDs, string filename, string whereClause, bool append = false);

		SQLiteConnection BeginArchive(string filename);
		void Archive(SQLiteConnection archiveConnection, System.Data.DataTable changeLogDataTable, int[] orderedIDs);
		void EndArchive(SQLiteConnection archiveConnection);

		void CommitSQLTransaction();

		void WriteAlternativeAdd(int alternativeID, int parentAlternativeID, int alternativeTypeID, bool isChildAlternative);

		void WriteAlternativeDelete(int alternativeID, int alternativeTypeID);

		void WriteAlternativeDuplicated(int alternativeID, int alternativeTypeID, int parentID);

		void WriteAlternativeMerge(int alternativeID, int alternativeTypeID, int parentID);

		void WriteAlternativeModified(int alternativeID, int alternativeTypeID, string fieldTypeLabel, object newValue);

		/// <summary>
		/// Named WriteAlternativeParentChanged here, while IChangeLogWriter declares the same
		/// parameters under WriteAlternativeParentIDChanged.
		/// </summary>
		void WriteAlternativeParentChanged(int alternativeID, int alternativeTypeID, int parentID);
		
		void WriteAlternativeRestore(int alternativeID, int alternativeTypeID);

		void WriteChangeLogArchived();

		/// <summary>
		/// Applies one shared value to a list of element IDs, unlike WriteDomainElementGlobalEdit,
		/// which takes a separate value for each element.
		/// </summary>
		void WriteCollectionFieldGlobalEdit(int alternativeID, int alternativeTypeID, IDomainElementFieldType domainElementCollectionFieldType,
											string fieldType, System.Collections.Generic.IList<int> elementIDs, object value);

		void WriteCollectionValueAdd(int domainElementID, int alternativeID, int alternativeTypeID,
																	IDomainElementFieldType domainElementCollectionFieldType);

		void WriteCollectionValueDelete(int domainElementID, int alternativeID, int alternativeTypeID,
																	IDomainElementFieldType domainElementCollectionFieldType);

		void WriteDomainElementAdd(int elementID, int domainElementTypeID);

		void WriteDomainElementDelete(int elementID, int domainElementTypeID);

		void WriteDomainElementEdit(int domainElementID, int alternativeID, int alternativeTypeID, string fieldTypeLabel, object newValue);

		void WriteDomainElementEditCollection(int domainElementID, int alternativeID, int alternativeTypeID, IDomainElementFieldType domainElementCollectionFieldType,
																					string fieldTypeLabel);

		/// <summary>
		/// The domain element type ID is nullable here, unlike the other domain element writes, so
		/// an edit can be logged without one.
		/// </summary>
		void WriteDomainElementEditNoAlternative(int domainElementID, int? domainElementTypeID, string fieldTypeLabel, object newValue);

		void WriteDomainElementGlobalEdit(int alternativeID, int alternativeTypeID, string fieldType,
											System.Collections.Generic.Dictionary<int, object> elementIDNewValueDictionary);

		void WriteDomainElementRestore(HmIDCollection elementIDs, int domainElementTypeID);

		void WriteDomainElementRestore(int elementID, int domainElementTypeID);

		void WriteDomainElementTypeLogContext(int elementID, int elementTypeID);

		void WriteTrackingTurnedOff();

		void WriteTrackingTurnedOn();
		void WriteTrackingViewed();
	}
}
