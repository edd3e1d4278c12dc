namespace Syrofen.ModelBuilder.BatchImport
{
	using System.Data.Common;
	using Syrofen.Domain;
	using Syrofen.Domain.DataObjects.Sqlite;
	using Syrofen.Domain.ModelingObjects;

	/// <summary>
	/// Provides a custom DB context that can be used in batch.
	/// </summary>
	public class ModelBuilderDomainDatabaseContext : IDomainDatabaseContext
	{
		private IDataSource _dataSource;
		private IDomainDataSet _domainDataSet;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ModelBuilderDomainDatabaseContext"/> class.
		/// </summary>
		/// <param name="dataSource">The data source.</param>
		/// <param name="domainDataSet">The domain data set.</param>
		public ModelBuilderDomainDatabaseContext(IDataSource dataSource, IDomainDataSet domainDataSet)
		{
			_dataSource = dataSource;
			_domainDataSet = domainDataSet;
		}

		#region IDomainDatabaseContext members

		/// <summary>
		/// The current db connection from the data source.
		/// </summary>
		/// <returns>The DB connection.</returns>
		public DbConnection CurrentDbConnection()
		{
			// Assumes that the data source derives from DataSourceBase and that its connection is
			// SQLite. Any other kind fails the cast with InvalidCastException.
			return ((ISqliteDataConnection)((DataSourceBase)_dataSource).GetDataConnection()).Connection;
		}

		/// <summary>
		/// The current domain data set passed in.
		/// </summary>
		/// <returns>The current domain data set.</returns>
		public IDomainDataSet CurrentDomainDataSet()
		{
			// This is the data set given at construction. It does not follow later changes in the
			// data source.
			return _domainDataSet;
		}

		/// <summary>
		/// Flushes the DB connection.
		/// </summary>
		public void Flush()
		{
			((ISqliteDataConnection)((DataSourceBase)_dataSource).GetDataConnection()).Flush(true);
		}

		#endregion
	}
}
