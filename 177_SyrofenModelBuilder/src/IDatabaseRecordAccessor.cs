namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// Cursor-style read access over the records of one linked external table.
	/// </summary>
	public interface IDatabaseRecordAccessor
	{
		/// <summary>
		/// If nothing changed with the exdblink or table link, this function will have no effect on the accessor
		/// </summary>
		void InitializeTableRecords(IExternalTableLink tableLink, IExternalDatabaseLink aexdblink, SyncDirection direction);
		void ResetRecordPointer();
		int GetCurrentRecordIndex();
		bool IsCurrentRecordNew { get; }
		/// <summary>
		/// Advances the cursor; the return value tells whether another record was reached.
		/// </summary>
		bool MoveNext();
		bool MoveTo(int index);
		/// <summary>
		/// Looks up a record by its key value and reports whether it was found.
		/// </summary>
		bool Find(object keyValue);
		
		void AddSortOrder(string fieldname, bool sortAscending);
		
		int GetNumRecords();

		/// <summary>
		/// Returns the value of the field from the current record being accessed.
        /// If you're using a DataTable/DataSet connection it will return DbNull.Value
        /// if the value is null. If you're not using DataTables, it can null.
		/// </summary>
		object GetFieldValue(string fieldname);
	}
}
