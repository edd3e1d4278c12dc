namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
	using System;
	
	/// <summary>
	/// Object that manages an enumeration of list of IECDataRow objects.
	/// </summary>
	/// <remarks>
	/// A cursor is the result of an IECQueryDefinition based query. A cusror encapsulates an IDataReader.
	/// A cursor is very efficient in that it provides a record by record access to a query result set.
	/// However, a cursor employs an exclusive lock on the database connection that is established onCreate
	/// of the cursor. As such, the life of a cursor should be very small lest an exclusive lock be held
	/// on the database for a frivolous amount of time.
	/// </remarks>
	/// <seealso cref="Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECQueryDefinition">IECQueryDefinition</seealso>
	/// <seealso cref="Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECDataRow">IECDataRow</seealso>
	public interface IECDataRowCursor : IDisposable
	{
        /// <summary>
        /// Gets the result definition of the cursor.
        /// </summary>
        IECDataRowDefinition RowDefinition { get; }

        /// <summary>
        /// Gets the lock information about the query.
        /// </summary>
        IECLockInfo LockInfo { get; }

        /// <summary>
        /// Reads and returns the next row from the cursor.
        /// </summary>
        /// <returns>IECDataRow</returns>
        IECDataRow Read();

        /// <summary>
        /// Closes the underlying datareader.
        /// </summary>
        void Close();

        /// <summary>
        /// Given from what ever database and table(s) constructed the cursor
        /// how many rows were returned.
        /// </summary>
        /// <remarks>
        /// Useful for zero row checking and statistics on large selects.
        ///
        /// This field is designed for optimizing the querying of possibly
        /// expensive recordsets.  Although this number might come from
        /// sql statements otherwise part of the actual query,
        /// it does not represent an ADO.Recordset style RecordCount
        /// </remarks>
        /// <returns>The count </returns>
        int ResultCount { get; }
	}
}
