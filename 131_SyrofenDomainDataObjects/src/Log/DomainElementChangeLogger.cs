#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.SQLite;
using OOPData = Syrofen.Support.OOP.Data;
using Syrofen.Support.User;
using Syrofen.Support.OOP.Data.Database;

#endregion

namespace Syrofen.Domain.DataObjects.Log
{
	/// <summary>
	/// Wraps the DomainElementChangeLogWriter to be a clean
	/// simple place to log changes for the application
	/// </summary>
	public static class DomainElementChangeLogger
	{		
		#region private Variables

		/// <summary>
		/// These backing fields keep the settings while no writer exists, so InitializeLogDatabase
		/// can hand them to the writer it creates later.
		/// </summary>
		private static bool _enabled;
		private static string _user;
		private static Guid? _context;
		private static DomainElementChangeLogDatabase _database;
		#endregion

		#region public Properties
		/// <summary>
		/// Get / Set the user to associate with the edits.
		/// </summary>
		public static string User {
			get {
				// While a writer exists it holds the value; the backing field only answers before
				// the first InitializeLogDatabase or when no context was set.
				if (ChangeLogWriter != null) return ChangeLogWriter.User;
				return _user;
			}
			set {
				// The backing field is always written, even when a writer exists, so a writer
				// created later starts with the latest user.
				_user = value;
				if (ChangeLogWriter != null) ChangeLogWriter.User = value;
			}
		}

		/// <summary>
		/// Gets or sets whether logging is enabled or not.
		/// </summary>
		public static bool Enabled {
			get {
				if (ChangeLogWriter != null) return ChangeLogWriter.Enabled;
				return _enabled;
			}
			set {
				// The flag is kept even when no writer exists yet, so enabling logging before the
				// database is initialized still takes effect once it is.
				_enabled = value;
				if (ChangeLogWriter != null) ChangeLogWriter.Enabled = value;
			}
		}

		/// <summary>
		/// The working context ID.
		/// </summary>
		public static Guid? CurrentContext {
			get {
				if (ChangeLogWriter != null) return ChangeLogWriter.CurrentContext;
				return _context;
			}
			set {
				// The backing field is always written, even when a writer exists, so a writer
				// created later starts with the latest context.
				_context = value;
				if (ChangeLogWriter != null) ChangeLogWriter.CurrentContext = value;
			}
		}

		/// <summary>
		/// Context to acquire the connection to the database.
		/// </summary>
		public static IDomainDatabaseContext DomainDatabaseContext { private get; set; }

		/// <summary>
		/// The change log database.
		/// </summary>
		public static DomainElementChangeLogDatabase Database {
			get { return _database; }
			private set { _database = value; }
		}
		#endregion

		#region private Properties

		private static DomainElementChangeLogWriter ChangeLogWriter { get; set; }

		#endregion

		#region Static Constructor
		/// <summary>
		/// Logging starts switched off and tied to the operating-system user name until a caller
		/// changes either.
		/// </summary>
		static DomainElementChangeLogger() {
			Enabled = false;
			User = Environment.UserName;
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Every Write method goes through this check, so any call made while disabled,
		/// uninitialized or without a writer is dropped without an error.
		/// </summary>
		private static bool CanWriteToLog() {
			if (Enabled && Database != null && Database.IsInitialized() && ChangeLogWriter != null)
				return true;
			return false;
		}
		#endregion

		#region Logging Helper methods

		/// <summary>
		/// Writes a log entry for the deletion of a collection value.
		/// </summary>
		public static void WriteCollectionValueDelete(int domainElementID, int alternativeID, int alternativeTypeID, IDomainElementFieldType domainElementCollectionFieldType) {
			if (CanWriteToLog()) 
				ChangeLogWriter.WriteCollectionValueDelete(domainElementID, alternativeID, alternativeTypeID, domainElementCollectionFieldType);
		}

		/// <summary>
		/// Writes a log entry for the addition of a collection value.
		/// </summary>
		public static void WriteCollectionValueAdd(int domainElementID, int alternativeID, int alternativeTypeID, IDomainElementFieldType domainElementCollectionFieldType) {
			if (CanWriteToLog())
				ChangeLogWriter.WriteCollectionValueAdd(domainElementID, alternativeID, alternativeTypeID, domainElementCollectionFieldType);
		}

		/// <summary>
		/// Log the deletion of a domain element.
		/// </summary>
		public static void WriteDomainElementDelete(int elementID, int domainElementTypeID) {
			if (CanWriteToLog())
				ChangeLogWriter.WriteDomainElementDelete(elementID, domainElementTypeID);
		}

		/// <summary>
		/// Log the addition of a domain element.
		/// </summary>
		public static void WriteDomainElementAdd(int elementID, int domainElementTypeID) {
			if (CanWriteToLog())
				ChangeLogWriter.WriteDomainElementAdd(elementID, domainElementTypeID);
		}

		/// <summary>
		/// Log the addition of an alternative.
		/// </summary>
		public static void WriteAlternativeAdd(int alternativeID, int parentAlternativeID, int alternativeTypeID, bool isChildAlternative) {
			if (CanWriteToLog())
				ChangeLogWriter.WriteAlternativeAdd(alternativeID, parentAlternativeID, alternativeTypeID, isChildAlternative);
		}

		/// <summary>
		/// Log the duplication of an alternative. NOTE: Duplicate's don't take parent ids and therefore we log the source parent id
		/// in the parent to know to whom the parent belongs.
		/// </summary>
		public static void WriteAlternativeDuplicated(int alternativeID, int alternativeTypeID, int parentID) {
			if (CanWriteToLog())
				ChangeLogWriter.WriteAlternativeDuplicated(alternativeID, alternativeTypeID, parentID);
		}

		/// <summary>
		/// Log the deletion of an alternative.
		/// </summary>
		public static void WriteAlternativeDelete(int alternativeID, int alternativeTypeID) {
			if (CanWriteToLog())
				ChangeLogWriter.WriteAlternativeDelete(alternativeID, alternativeTypeID);
		}

		/// <summary>
		/// Log the restoration of an alternative.
		/// </summary>
		public static void WriteAlternativeRestore(int alternativeID, int alternativeTypeID) {
			if (CanWriteToLog())
				ChangeLogWriter.WriteAlternativeRestore(alternativeID, alternativeTypeID);
		}

		/// <summary>
		/// Log the merging of an alternative.
		/// </summary>
		public static void WriteAlternativeMerge(int alternativeID, int alternativeTypeID, int parentID) {
			if (CanWriteToLog())
				ChangeLogWriter.WriteAlternativeMerge(alternativeID, alternativeTypeID, parentID);
		}

		/// <summary>
		/// Log the changing of the parent of an alternative.
		/// </summary>
		public static void WriteAlternativeParentChanged (int alternativeID, int alternativeTypeID, int parentID) {
			if (CanWriteToLog())
				ChangeLogWriter.WriteAlternativeParentIDChanged( alternativeID, alternativeTypeID,  parentID);
		}

		/// <summary>
		/// Log a modification to an alternative.
		/// </summary>
		public static void WriteAlternativeModified(int alternativeID, int alternativeTypeID, string fieldTypeLabel, object newValue) {
			if (CanWriteToLog()) 
				ChangeLogWriter.WriteAlternativeModified(alternativeID, alternativeTypeID, fieldTypeLabel, newValue);
		}

		/// <summary>
		/// Logs the restore of a domain element.
		/// </summary>
		public static void WriteDomainElementRestore(int elementID, int domainElementTypeID) {
			if (CanWriteToLog()) 
				ChangeLogWriter.WriteDomainElementRestore(elementID, domainElementTypeID);
		}

		/// <summary>
		/// Logs that change tracking is turned off.
		/// </summary>
		public static void WriteTrackingTurnedOff() {
			if (CanWriteToLog())
				ChangeLogWriter.WriteTrackingTurnedOff();
		}

		/// <summary>
		/// Logs the restore of a domain elements.
		/// </summary>
		public static void WriteDomainElementRestore(HmIDCollection elementIDs, int domainElementTypeID) {
			if (CanWriteToLog()) 
				ChangeLogWriter.WriteDomainElementRestore(elementIDs, domainElementTypeID);
		}

		/// <summary>
		/// Logs the edit of a domain element.
		/// </summary>
		public static void WriteDomainElementEdit(int domainElementID, int alternativeID, int alternativeTypeID, string fieldTypeLabel, object newValue) {
			if (CanWriteToLog())
				ChangeLogWriter.WriteDomainElementEdit(domainElementID, alternativeID, alternativeTypeID, fieldTypeLabel, newValue);
		}

		/// <summary>
		/// Logs the edit of a domain element.  The alternative will be 0.
		/// </summary>
		public static void WriteDomainElementEditNoAlternative(int domainElementID, int? domainElementTypeID, string fieldTypeLabel, object newValue) {
			if (CanWriteToLog())
				ChangeLogWriter.WriteDomainElementEditNoAlternative(domainElementID, domainElementTypeID, fieldTypeLabel, newValue);
		}

		/// <summary>
		/// Write an edit to the change log.  This method is for Domain Element Collection Fields.
		/// </summary>
		public static void WriteDomainElementEditCollection(int domainElementID, int alternativeID, int alternativeTypeID, IDomainElementFieldType domainElementCollectionFieldType, string fieldTypeLabel) {
			if (CanWriteToLog())
				ChangeLogWriter.WriteDomainElementEditCollection(domainElementID, alternativeID, alternativeTypeID, domainElementCollectionFieldType, fieldTypeLabel);
		}

		/// <summary>
		/// Log a global edit.
		/// </summary>
		public static void WriteDomainElementGlobalEdit(int alternativeID, int alternativeTypeID, string fieldType,
			Dictionary<int, object> elementIDNewValueDictionary) {
			if (CanWriteToLog()) {
				ChangeLogWriter.WriteDomainElementGlobalEdit(alternativeID, alternativeTypeID, fieldType, elementIDNewValueDictionary);
			}
		}

		/// <summary>
		/// Log a collection global edit.
		/// </summary>
		public static void WriteCollectionFieldGlobalEdit(int alternativeID, int alternativeTypeID, IDomainElementFieldType domainElementCollectionFieldType, string fieldType,
			IList<int> elementIDs, object value) {
			if (CanWriteToLog()) {
				ChangeLogWriter.WriteCollectionFieldGlobalEdit(alternativeID, alternativeTypeID, domainElementCollectionFieldType, fieldType, elementIDs, value);
			}
		}

		/// <summary>
		/// Commits the edits that have been grouped in a SQL Transaction to the log database.
		/// </summary>
		public static void CommitSQLTransaction() {
			if (CanWriteToLog())
				ChangeLogWriter.CommitSQLTransaction();
		}

		/// <summary>
		/// This method is gated by CanWriteToLog like the others and does nothing when logging is
		/// off.
		/// </summary>
		public static void WriteDomainElementTypeLogContext(int elementID, int elementTypeID) {
			if (CanWriteToLog())
				ChangeLogWriter.WriteDomainElementTypeLogContext(elementID,elementTypeID);
		}
		#endregion

		#region Database Helpers

		/// <summary>
		/// Makes sure the change log database is connected with the domain database context.
		/// </summary>
		public static void ReopenLogDatabase() {
			// This only reconnects an existing database that has lost its initialization; an
			// initialized one and a null one are both left alone.
			if (Database != null && !Database.IsInitialized()) {
                Database.SetDatabaseContext(DomainDatabaseContext);
			}
		}

		/// <summary>
		/// Initialize the ChangeLogDatabase, and the ChangeLogWriter.
		/// </summary>
		public static void InitializeLogDatabase(DomainElementChangeLogDatabase database) {
			// The old writer is disposed only when the previous database is still initialized;
			// otherwise the reference is replaced without disposing it.
			if (Database != null && Database.IsInitialized()) {
				if (ChangeLogWriter != null) ChangeLogWriter.Dispose();
				ChangeLogWriter = null;
			}
			Database = database;
			// Passing null, or having no DomainDatabaseContext, leaves Database set but no new
			// writer, which turns logging into no-ops.
			if (Database != null && DomainDatabaseContext != null) {
                database.SetDatabaseContext(DomainDatabaseContext);
				ChangeLogWriter = Database.GetChangeLogWriter(DomainDatabaseContext);
				// The new writer takes the values kept in the backing fields, so settings made
				// earlier still apply.
				ChangeLogWriter.Enabled = _enabled;
				ChangeLogWriter.User = _user;
				ChangeLogWriter.CurrentContext = _context;
			}
		}
		#endregion

	}
}
