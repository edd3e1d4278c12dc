/*
 * Gives access to a domain element change log kept in a SQLite database reached through a domain
 * database context. SetDatabaseContext must be called before reading, because LogConnection
 * dereferences the context and throws while it is unset. Each read method first commits the
 * logger's SQL transaction and then hands the connection and schema definition to a new reader.
 * IsInitialized reports whether a context exists and its connection is open.
 */
using System.Data;
using Syrofen.Domain.Log;
using Syrofen.SQLite;
using Syrofen.Support.OOP;
using Syrofen.Support.OOP.Data;
using Syrofen.Support.User;

using IDbCommand = System.Data.IDbCommand;
using IDbConnection = System.Data.IDbConnection;

namespace Syrofen.Domain.DataObjects.Log
{
	public class DomainElementChangeLogDatabase
	{
		public DomainElementChangeLogDatabase(
			DomainElementChangeLogSchemaDefinition schemaDefinition)
		{
			SchemaDefinition = schemaDefinition;
		}

		public void SetDatabaseContext(IDomainDatabaseContext databaseContext)
		{
			SetDatabaseContextImpl(databaseContext);
		}

		/// <summary>
		/// Determines if the database has been properly initialized.
		/// </summary>
		public bool IsInitialized()
		{
			// The connection is fetched up to twice, so the context must return the same
			// connection on each call for this check to be consistent.
			return DomainDatabaseContext != null 
				&& DomainDatabaseContext.CurrentDbConnection() != null
				&& DomainDatabaseContext.CurrentDbConnection().State == ConnectionState.Open;
		}

		public DataTable GetEditsDataTable()
		{
			// Committing first means the reader sees only changes already committed to the log.
			DomainElementChangeLogger.CommitSQLTransaction();

			DomainElementChangeLogSimpleReader changeReader =
				new DomainElementChangeLogSimpleReader(LogConnection, SchemaDefinition);
			return changeReader.GetEditTableAsDataTable();
		}

		public DataSet ReadChangeLog(IDomainDataSet domainDataSet, IProcessInProgress process, 
			IDomainElementChangeLogDataRowLoader dataRowLoader)
		{
			DomainElementChangeLogger.CommitSQLTransaction();

			DomainElementChangeLogReader reader =
				new DomainElementChangeLogReader(LogConnection, SchemaDefinition);

			return reader.ReadChangeLog(domainDataSet, process, dataRowLoader);
		}

		/// <summary>
		/// Reads log data into specified DataSet, which can then be merged with Revisions DataSet.
		/// </summary>
		public DataSet ReadChangeLog(DataSet dataSet, IDomainDataSet domainDataSet,
			IProcessInProgress process, IDomainElementChangeLogDataRowLoader dataRowLoader)
		{
			DomainElementChangeLogger.CommitSQLTransaction();

			DomainElementChangeLogReader reader =
				new DomainElementChangeLogReader(LogConnection, SchemaDefinition);

			return reader.ReadChangeLog(dataSet, domainDataSet, process, dataRowLoader);
		}

		public DomainElementChangeLogWriter GetChangeLogWriter(IDomainDatabaseContext domainDataSetContext)
		{
			return new DomainElementChangeLogWriter(domainDataSetContext);
		}

		public SQLiteConnection LogConnection
		{
			get
			{
				// The as cast yields null when the context's connection is not a SQLiteConnection.
				return DomainDatabaseContext.CurrentDbConnection() as SQLiteConnection;
			}
		}

		private IDomainDatabaseContext DomainDatabaseContext { get; set; }

		private void SetDatabaseContextImpl(IDomainDatabaseContext databaseContext)
		{
			// Replaces any earlier context; later reads use the new context's connection.
			DomainDatabaseContext  = databaseContext;
		}

		private void UpdateSchema()
		{
			DomainElementChangeLogSchemaUpdater schemaUpdater =
				new DomainElementChangeLogSchemaUpdater(LogConnection);

			schemaUpdater.GetSchemaUpdateSQLStatements(SchemaDefinition);
		}

		private DomainElementChangeLogSchemaDefinition SchemaDefinition { get; set; }
	}
}
