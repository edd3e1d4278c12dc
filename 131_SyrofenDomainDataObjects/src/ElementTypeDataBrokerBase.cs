namespace Syrofen.Domain.DataObjects
{
	#region Class - ElementTypeDataBrokerBase
	/// <summary>
	/// Base of the type brokers that work on the cached metadata alone (domain element, support
	/// element and numerical engine types, numeric formatters), whatever the back end.
	/// </summary>
	public abstract class ElementTypeDataBrokerBase : IMetaDataBroker, System.IDisposable
	{
		#region Fields

		/// <summary>
		/// The ID that stands for no type, as a parent ID of a root type.
		/// </summary>
		public const int Null = 0;

		private readonly IDataConnection dataConnection;

		#endregion

		#region Constructors

		protected ElementTypeDataBrokerBase(IDataConnection dataConnection)
		{
			this.dataConnection = dataConnection;
		}

		#endregion

		#region Properties

		protected IDataConnection DataConnection
		{
			get { return dataConnection; }
		}

		#endregion

		#region IMetaDataBroker Members

		/// <summary>
		/// Read from the connection on every access, so a reloaded schema version shows at once.
		/// </summary>
		public MetaDataCache MetaDataCache
		{
			get { return dataConnection.CurrentSchemaVersion.MetaDataCache; }
		}

		public IDataConnection Connection
		{
			get { return dataConnection; }
		}

		public void Close()
		{
			Dispose(true);
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Derived brokers drop their caches here.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}

		#endregion
	}
	#endregion
}
