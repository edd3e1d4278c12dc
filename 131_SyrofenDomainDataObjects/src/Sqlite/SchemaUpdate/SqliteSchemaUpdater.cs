/*
 * Runs a full schema update for one domain dataset type by handing the same schema version to each
 * category updater in a fixed sequence, with the data connection flushed before the first and
 * after the last. Each updater is created by a protected factory method that passes on this
 * instance's connection and domain dataset type ID. This lets a subclass substitute a different
 * updater for any category while keeping the sequence.
 */
namespace Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate
{
	#region Class SqliteSchemaUpdater

	public class SqliteSchemaUpdater : SqliteSchemaUpdaterBase
	{
		#region Construction And Initialization

		public SqliteSchemaUpdater(ISqliteDataConnection connection, int domainDataSetTypeID) : base(connection, domainDataSetTypeID) { }

		#endregion

		#region Public Methods

		public void ApplyChanges(SchemaVersion schemaVersion)
		{
			
			DataConnection.Flush(true);
			
			// Each updater applies its own category's changes from the same schemaVersion. Field
			// types and dataset types are processed before numerical engine, support element,
			// alternative, domain element and selection set types.
			NewModelingElementFieldTypeSchemaUpdate().ApplyChanges(schemaVersion);
			NewDomainDataSetTypeSchemaUpdate().ApplyChanges(schemaVersion);
			NewNumericalEngineTypeSchemaUpdater().ApplyChanges(schemaVersion);
			NewSupportElementTypeSchemaUpdater().ApplyChanges(schemaVersion);
			NewAlternativeTypeSchemaUpdater().ApplyChanges(schemaVersion);
			NewDomainElementTypeSchemaUpdater().ApplyChanges(schemaVersion);
			NewSelectionSetSchemaUpdater().ApplyChanges(schemaVersion);

			DataConnection.Flush(true);
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Each factory call builds a new updater. ApplyChanges creates and uses each one exactly
		/// once, so no updater keeps state between categories.
		/// </summary>
		protected SqliteModelingElementFieldTypeSchemaUpdater NewModelingElementFieldTypeSchemaUpdate()
		{
			return new SqliteModelingElementFieldTypeSchemaUpdater(DataConnection, DomainDataSetTypeID);
		}

		protected SqliteDomainDataSetTypeSchemaUpdate NewDomainDataSetTypeSchemaUpdate()
		{
			return new SqliteDomainDataSetTypeSchemaUpdate(DataConnection, DomainDataSetTypeID);
		}

		protected SqliteAlternativeTypeSchemaUpdater NewAlternativeTypeSchemaUpdater()
		{
			return new SqliteAlternativeTypeSchemaUpdater(DataConnection, DomainDataSetTypeID);
		}

		protected SqliteSupportElementTypeSchemaUpdater NewSupportElementTypeSchemaUpdater()
		{
			return new SqliteSupportElementTypeSchemaUpdater(DataConnection, DomainDataSetTypeID);
		}

		protected SqliteNumericalEngineTypeSchemaUpdater NewNumericalEngineTypeSchemaUpdater()
		{
			return new SqliteNumericalEngineTypeSchemaUpdater(DataConnection, DomainDataSetTypeID);
		}

		protected SqliteDomainElementTypeSchemaUpdater NewDomainElementTypeSchemaUpdater()
		{
			return new SqliteDomainElementTypeSchemaUpdater(DataConnection, DomainDataSetTypeID);
		}

		protected SqliteSelectionSetSchemaUpdater NewSelectionSetSchemaUpdater()
		{
			return new SqliteSelectionSetSchemaUpdater(DataConnection, DomainDataSetTypeID);
		}

		#endregion

	}

	#endregion
}
