using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using ECObjects;
    using ECObjects.Instance;
    using Bentley.Exceptions;

    /// <summary>
    /// This interface manages storage versions
    /// </summary>
    public interface IECVersionedStorageSession : IECRelationalStorageSession, IECDump
    {
        /// <summary>
        /// Query or set the current storage version
        /// </summary>
        string Version { get; set; }

        /// <summary>
        /// The list of table names that will be versioned
        /// </summary>
        StringCollection VersionEnabledTables { get; }

        /// <summary>
        /// Initialize the merge process
        /// </summary>
        /// <param name="version">
        /// The mergeable ancestor
        /// </param>
        void BeginResolveConflicts(IECVersion version);

        /// <summary>
        /// Locks the entire extent of a specific table and column
        /// </summary>
        /// <param name="tableName">
        /// The table name to lock
        /// </param>
        /// <param name="columnName">
        /// The column name to lock
        /// </param>
        IDictionary ConstructLockedExtents(string tableName, string columnName);
        
        /// <summary>
        /// Internal compilation of version information
        /// </summary>
        /// <param name="version">
        /// The collection of version information
        /// </param>
        /// <param name="commit">
        /// Whether to commit changes to the tables for the current version (and extend locks to the merge target) or not
        /// </param>
        void EndResolveConflicts(IECVersion version, bool commit);

        /// <summary>
        /// Execute a database query for conflicts
        /// </summary>
        /// <param name="table">
        /// The table name in the database to query for inserted/updated/deleted records
        /// </param>
        /// <param name="columns">
        /// List of updated columns to include in the result set
        /// </param>
        IECDataRowCursor ExecuteConflictQuery(string table, IList columns);
        
        /// <summary>
        /// Query the database for table names of updated tables
        /// </summary>
        /// <returns>
        /// List of conflicting tables
        /// </returns>
        StringCollection GetConflictingTables();

        /// <summary>
        /// Query whether the current version has uncommitted locks
        /// </summary>
        bool OnlyTemporaryLocks { get; }

        /// <summary>
        /// Query the lock information for a table and property
        /// </summary>
        /// <param name="tableName">
        /// The table name to query for lock info
        /// </param>
        /// <param name="columnNames">
        /// Array of updated columns to include in the result set
        /// </param>
        IDictionary QueryLockInfo(string tableName, string[] columnNames);
        
        /// <summary>
        /// Resolve conflicting records in a particular table
        /// </summary>
        /// <param name="version">
        /// The collection of version information
        /// </param>
        /// <param name="table">
        /// The table name to resolve conflicts for
        /// </param>
        /// <param name="whereClause">
        /// The SQL WHERE clause used to locate the conflicting instance
        /// </param>
        /// <param name="retain">
        /// Which record (target or current) to keep after the merge
        /// </param>
        void ResolveConflicts(IECVersion version, string table, string whereClause, ECConflictRetain retain);

        /// <summary>
        /// Query for version information based on the session definition
        /// </summary>
        IECVersion RetrieveVersions();

        /// <summary>
        /// Query for version information based on the session definition
        /// </summary>
        /// <param name="versionName">
        /// A particular version name in session definition to query for version information
        /// </param>
        IECVersion RetrieveVersions(string versionName);
        
        /// <summary>
        /// Attach the secondary version database if necessary
        /// </summary>
        void UseVersionBase();
        
        /// <summary>
        /// Create the specified version name
        /// </summary>
        /// <param name="versionName">
        /// The version name to be created in the version database
        /// </param>
        /// <param name="versionDescription">
        /// The version description
        /// </param>
        /// <param name="parentVersionName">
        /// The parent version name (ancestor)
        /// </param>
        /// <returns>Success or failure</returns>
        bool VersionCreate(string versionName, string versionDescription, string parentVersionName);

        /// <summary>
        /// Refresh the specified version name
        /// </summary>
        /// <param name="versionName">
        /// The version name to refresh in the version database
        /// </param>
        /// <returns>Success or failure</returns>
        bool VersionRefresh(string versionName);

        /// <summary>
        /// Delete the specified version name
        /// </summary>
        /// <param name="versionName">
        /// The version name to be deleted
        /// </param>
        /// <returns>Success or failure</returns>
        bool VersionDelete(string versionName);

        /// <summary>
        /// Commit the temporary locks to the specified version name
        /// </summary>
        /// <param name="versionName">
        /// The version name to commit locks to the version database
        /// </param>
        /// <returns>Success or failure</returns>
        bool VersionCommit(string versionName);
    }
}
