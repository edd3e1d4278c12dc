/*
 * Exposes a metadata cache to SQLite brokers: either the one passed to the second constructor or,
 * when none was stored, the cache of the connection's current schema version, reached by casting
 * DataConnection to SqliteDataConnectionBase.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Domain.DataObjects.Sqlite
{
	public abstract class SqliteMetaDataBrokerBase : SqliteDataBrokerBase, IMetaDataBroker
	{
		#region Fields

		private MetaDataCache _metaDataCache = null;

		#endregion

        #region Constructors

		public SqliteMetaDataBrokerBase( ISqliteDataConnection dataConnection )
            : base( dataConnection )
		{
		}

		/// <summary>
		/// Builds a broker with no data connection; with a non-null cache, the MetaDataCache
		/// property returns it without touching a connection.
		/// </summary>
		public SqliteMetaDataBrokerBase( MetaDataCache metaDataCache )
            : base( null )
		{
			this._metaDataCache = metaDataCache;
		}

        #endregion

		#region Properties

		/// <summary>
		/// Gets the meta-data cache.
		/// </summary>
		/// <value>The meta-data cache.</value>
		public MetaDataCache MetaDataCache
		{
			get
			{
				if ( _metaDataCache == null )
				{
					return ( ( SqliteDataConnectionBase )DataConnection ).CurrentSchemaVersion.MetaDataCache;
				}
				return _metaDataCache;
			}
		}

		#endregion
	}
}
