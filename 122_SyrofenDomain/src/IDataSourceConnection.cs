/*
 * Declares a data source connection's lifecycle. It opens and closes, edits the schema between
 * BeginSchemaEdit and EndSchemaEdit with IsSchemaEditing reporting that state, and runs upkeep
 * through Compact and UpdateCaches. It also reads and writes extended and connection properties.
 */
namespace Syrofen.Domain
{
	public interface IDataSourceConnection {
		void Open();

		void Close();

		bool IsOpen();

		bool IsDataSource();

		void BeginSchemaEdit();

		void LoadSchema();

		void EndSchemaEdit();

		void Compact(CompactOperationContext context);
		
		void UpdateCaches(CompactOperationContext context);

		/// <summary>
		/// Marked Obsolete, so the compiler warns at each call; UpdateCaches takes its place.
		/// </summary>
		[System.Obsolete("This method is obsolete. Please use UpdateCaches instead.")]
		void ComputeBoundingBox();

		void ExecuteSchemaUpdate(int domainDataSetTypeID);

		void Flush();

		void ClearConnectionCaches();

		void Deactivate();

		void CreateExtendedProperty(string propertyName, Support.Support.FieldDataType type, object defaultValue);

		object GetExtendedPropertyValue(string propertyName);

		void SetExtendedPropertyValue(string propertyName, object propertyValue);

		void SetConnectionProperty(ConnectionProperty key, object val);

		object GetConnectionProperty(ConnectionProperty key);

		bool IsSchemaEditing { get; }
	}
}
