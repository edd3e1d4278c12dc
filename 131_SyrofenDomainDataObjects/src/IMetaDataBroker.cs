namespace Syrofen.Domain.DataObjects
{
	/// <summary>
	/// Broker that exposes the shared metadata cache.
	/// </summary>
	public interface IMetaDataBroker : IDataBroker
	{
		/// <summary>
		/// Get the cache.
		/// </summary>
		MetaDataCache MetaDataCache { get; }

    }
}
