using Syrofen.Maps.Domain;

namespace Syrofen.Maps
{
    public partial class VirtualMaps
    {
        /// <summary>
        /// Each worker takes a queued tile request and hands it to the provider's job, which
        /// downloads the tile and raises AddTileToCacheHandler; a job that answers false is queued
        /// again.
        /// </summary>
        private void InitializeThreadPool()
        {
            ThreadPool.Initialize(NUMBER_OF_WORKER_THREADS, VirtualMapsProvider.VirtualMapJob.DoJob);
            ThreadPool.StartWorkers();
        }
    }
}
