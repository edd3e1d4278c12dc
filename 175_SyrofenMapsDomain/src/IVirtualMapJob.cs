/*
 * Contract for a job that handles one queued tile request and reports results through two events.
 */
using Syrofen.ThreadPool.Domain;

namespace Syrofen.Maps.Domain
{
	public interface IVirtualMapJob
	{
        event AddTileToCacheDelegate AddTileToCacheHandler;
		event DoPostProcessingDelegate DoPostProcessingHandler;

		bool DoJob( IThreadPoolStorageItem<IVirtualTileInformation> storageItem );

	}
}
