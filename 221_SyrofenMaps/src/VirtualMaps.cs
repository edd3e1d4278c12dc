/*
 * Fetches map tiles for a camera view. Initialize builds the collections, the thread pool, the
 * control points and a refresh thread, and subscribes to tiles finished by the provider's job.
 * QueryForTiles asks the provider which tiles cover the view. RequestForTiles then serves the
 * cached ones at once and queues the rest for worker threads. Each finished tile goes into the
 * cache and, if it belongs to the current request, into AvailableTiles; it then wakes the refresh
 * thread, which raises RefreshVirtualMapHandler, and a synchronous waiter. Calls must run in the
 * order Initialize, QueryForTiles, RequestForTiles. Dispose stops the workers and the refresh
 * thread, clears the cache and unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using Syrofen.Maps.Domain;
using Syrofen.Maps.Domain.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.ThreadPool.Application;
using Syrofen.ThreadPool.Domain;
using Syrofen.Maps.Application;

namespace Syrofen.Maps
{
    public partial class VirtualMaps : IVirtualMaps, IDisposable
    {
        #region Fields

        /// <summary>
        /// Holds three control points; QueryForTiles passes the provider only the count set in
        /// m_numberOfControlPoints.
        /// </summary>
        private IList<IVirtualMapControlPoint> m_controlPoints;
        private int m_numberOfControlPoints;
        private Unit m_imageUnit;
        /// <summary>
        /// The tiles found by the last QueryForTiles; it stays null until the first query.
        /// </summary>
        private IList<IVirtualTileInformation> m_listVirtualTileInformation;
        /// <summary>
        /// Tiles queued for the current request whose results have not yet arrived.
        /// </summary>
        private ConcurrentList<IVirtualTileInformation> m_requestedTilesNotInCache;
        /// <summary>
        /// Tiles ready for the current request, taken either from the cache or from finished
        /// workers.
        /// </summary>
        private ConcurrentDictionary<IVirtualTileInformation, IVirtualTile> m_availableTiles;

        private IVirtualMapsTileCacheManager m_virtualMapsTileCacheManager;
        private ThreadPool<IThreadPoolStorageItem<IVirtualTileInformation>, IVirtualTileInformation> m_threadPool;
        private readonly IVirtualMapsProvider m_virtualMapsProvider;
        private VirtualMapRefreshThread m_virtualMapRefreshThread;
        private Thread m_refreshThread;
        private readonly int NUMBER_OF_WORKER_THREADS = 10;
        private readonly int NUMBER_OF_CONTROLPOINTS = 3;
        private bool m_isInitialized;
        private int m_cacheManagerCapacity;
        private AutoResetEvent m_syncTileRequestEvent;
        /// <summary>
        /// Cleared during a synchronous request, so arriving tiles do not wake the refresh thread.
        /// </summary>
        private bool m_shouldSignalRefreshThread;
        /// <summary>
        /// Ticks at which the current RequestForTiles began; the tile handler uses them to tell
        /// current tiles from stale ones.
        /// </summary>
        private long m_requestStartTicks;
        /// <summary>
        /// Makes resetting the request and attributing an arriving tile to it exclusive, so a tile
        /// cannot be filed under a request that is being reset.
        /// </summary>
        private readonly object m_requestLock = new object();

        #endregion

        #region Events

        public event RefreshVirtualMapDelegate RefreshVirtualMapHandler;

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores its arguments; the collections, thread pool and refresh thread do not exist
        /// until Initialize runs.
        /// </summary>
        public VirtualMaps(IVirtualMapsProvider virtualMapProvider, int cacheManagerCapacity, Unit imageUnit)
        {
            m_virtualMapsProvider = virtualMapProvider;
            m_cacheManagerCapacity = cacheManagerCapacity;
            m_imageUnit = imageUnit;
            m_isInitialized = false;

        }

        #endregion

        public void Initialize()
        {
            InitializeVirtualMaps();
        }

        public bool QueryForTiles(GeometryRectangle cameraExtents, Size deviceSize, GeometryPoint drawingOffset)
        {
            // Replaces the tile list from any earlier query, and reports whether at least one tile
            // covers the view.
            VirtualTileInformations = VirtualMapsProvider.QueryForTiles(cameraExtents, deviceSize, drawingOffset, ImageUnit, ControlPoints, NumberOfControlPoints);

            return VirtualTileInformations.Count > 0;
        }


        public IVirtualTileRequest RequestForTiles()
        {
            int numTilesRequested = 0;
            int numTilesReceived = 0;
           
            // Example: request 1 starts at tick 100 and queues tile T at tick 150; request 2
            // starts at tick 200; when T arrives it is cached but not added to request 2's
            // results, because 150 is less than 200.
            lock (m_requestLock)
            {
                m_requestStartTicks = Support.VirtualMapsCacheLibrary.GetNumberOfTicksForCache();
                AvailableTiles.Clear();
                RequestedTilesNotInCache.Clear();
            }

            IList<IThreadPoolStorageItem<IVirtualTileInformation>> listOfStorageItems =
                new List<IThreadPoolStorageItem<IVirtualTileInformation>>(64);
            
            if (VirtualTileInformations.Count > 0)
            {
                foreach (IVirtualTileInformation virtualTileInformation in VirtualTileInformations)
                {
                    // A cache hit also becomes the most recently used entry, because GetTile
                    // updates its recency.
                    if (VirtualMapsTileCacheManager.Exists(virtualTileInformation.TileMetadata))
                    {
                        AvailableTiles.Add(virtualTileInformation,
                                           VirtualMapsTileCacheManager.GetTile(virtualTileInformation.TileMetadata));
                    }
                    else
                    {
                        // The stamp is taken after m_requestStartTicks was set, so this tile
                        // counts as part of the current request when it arrives.
                        IVirtualMapsThreadPoolStorageItem<IVirtualTileInformation> storageItem =
                            new VirtualMapsThreadPoolStorageItem<IVirtualTileInformation>(virtualTileInformation,
                                                                                          Support.
                                                                                              VirtualMapsCacheLibrary.
                                                                                              GetNumberOfTicksForCache
                                                                                              ());

                        RequestedTilesNotInCache.Add(virtualTileInformation);
                        listOfStorageItems.Add(storageItem);
                    }
                }

                // Both counts are read before the jobs are queued, so they equal the cache hits
                // and the misses; for example, 12 tiles with 9 cached give VirtualTileRequest(9,
                // 3).
                numTilesRequested = RequestedTilesNotInCache.Count;
                numTilesReceived = AvailableTiles.Count;

                ThreadPool.AddJobItems(listOfStorageItems);
            }

            // An empty tile list returns a request of zero received and zero requested tiles.
            return new VirtualTileRequest(numTilesReceived, numTilesRequested);
        }

        public IDictionary<IVirtualTileInformation, IVirtualTile> GetAvailableTiles()
        {
            // Returns a snapshot, so the caller can enumerate it while workers keep adding tiles.
            return AvailableTiles.GetValues();
        }

        public void RequestForTilesSynchronous()
        {
            ShouldSignalRefreshThread = false;

            try
            {
                RequestForTiles();

                // Each arriving tile sets the event, and the loop checks the count again after
                // every wake-up; with no misses it never waits.
                while (RequestedTilesNotInCache.Count > 0)
                {
                    SyncTileRequestEvent.WaitOne();
                }
            }
            finally
            {
                // Runs even when RequestForTiles throws, so the refresh thread is never left
                // silenced.
                ShouldSignalRefreshThread = true;
            }
        }

        public void Clear()
        {
            // Empties only the tile cache, and stamps the clear time so that tiles requested
            // before it are not cached; the current request's AvailableTiles is left untouched.
            VirtualMapsTileCacheManager.Clear();
        }

        public void Dispose()
        {
            // An instance that was never initialized has no threads or subscriptions to release.
            if (IsInitialized == false)
            {
                return;
            }

            ThreadPool.StopWorkers();

            // Dispose VirtualMapRefreshThread first to prevent AutoResetEvent related exception
            UnInitializeVirtualMapRefreshThread();

            VirtualMapsTileCacheManager.Dispose();
            UninitializeProvider();
        }

        public void UpdateControlPoint(int index, double longitude, double latitude, double X, double Y)
        {
            // The index selects one of the three control points; an index outside 0 to 2 throws
            // ArgumentOutOfRangeException.
            UpdateControlPoint(ControlPoints[index], longitude, latitude, X, Y);
        }

        public void SetNumberOfControlPoints (int numberOfControlPoints)
        {
            // No range check is made; the value reaches the provider on the next QueryForTiles.
            m_numberOfControlPoints = numberOfControlPoints;
        }

        #region Properties

        public bool IsInitialized
        {
            get { return m_isInitialized; }
        }
        public Unit ImageUnit
        {
            get { return m_imageUnit; }
            set { m_imageUnit = value; }
        }

        public IVirtualMapsTileCacheManager VirtualMapsTileCacheManager
        {
            get
            {
                if (m_virtualMapsTileCacheManager == null)
                {
                    // Created on first use, with the capacity given to the constructor.
                    m_virtualMapsTileCacheManager = new VirtualMapsTileCacheManager(CacheManagerCapacity);
                }

                return m_virtualMapsTileCacheManager;
            }
        }

        public ConcurrentDictionary<IVirtualTileInformation, IVirtualTile> AvailableTiles
        {
            get { return m_availableTiles; }
        }

        public IVirtualMapsProvider VirtualMapsProvider
        {
            get { return m_virtualMapsProvider; }
        }

        #endregion

        #region Private

        private void InitializeVirtualMaps()
        {
            // Repeated calls do nothing once initialization has finished.
            if (IsInitialized)
            {
                return;
            }

            m_availableTiles = new ConcurrentDictionary<IVirtualTileInformation, IVirtualTile>(64);
            m_requestedTilesNotInCache = new ConcurrentList<IVirtualTileInformation>(64);
            
            m_threadPool = new ThreadPool<IThreadPoolStorageItem<IVirtualTileInformation>, IVirtualTileInformation>();
            m_virtualMapRefreshThread = new VirtualMapRefreshThread();
            m_syncTileRequestEvent = new AutoResetEvent(false);

            // The collections, the event and the refresh-thread object are created before the
            // handler is subscribed and the thread starts, so neither finds them null.
            InitializeControlPoints();
            InitializeProvider();
            InitializeThreadPool();
            InitializeVirtualMapRefreshThread();

            m_isInitialized = true;
        }

        private void InitializeControlPoints()
        {
            // Only the first of the three control points is in use until SetNumberOfControlPoints
            // changes the count.
            m_numberOfControlPoints = 1;

            m_controlPoints = new List<IVirtualMapControlPoint>(NUMBER_OF_CONTROLPOINTS);

            for (int i = 0; i < NUMBER_OF_CONTROLPOINTS; i++)
            {
                ControlPoints.Add(new VirtualMapControlPoint());
            }
        }

        private void InitializeProvider()
        {
            VirtualMapsProvider.Initialize();

            // Finished tiles reach this instance only through this subscription; the handler runs
            // on whatever thread the job raises it on.
            VirtualMapsProvider.VirtualMapJob.AddTileToCacheHandler += VirtualMapWorker_AddTileToCacheHandler;
        }

        private void UninitializeProvider()
        {
            VirtualMapsProvider.VirtualMapJob.AddTileToCacheHandler -= VirtualMapWorker_AddTileToCacheHandler;
        }

        private void InitializeVirtualMapRefreshThread()
        {
            // Signalling is enabled before the thread starts, so tiles that arrive at once can
            // already trigger refreshes.
            ShouldSignalRefreshThread = true;
            m_virtualMapRefreshThread.RefreshVirtualMapHandler += OnRefreshVirtualMap;
            m_refreshThread = new Thread(m_virtualMapRefreshThread.DoRefresh)
            {
                Name = "Virtual Maps Refresh Thread"
            };

            m_refreshThread.Start();
        }

        private void UnInitializeVirtualMapRefreshThread()
        {
            // The flag is set before the event is set, so the woken loop runs one last refresh and
            // then exits; the caller polls every 100 ms until the thread has ended.
            VirtualMapRefreshThread.ShouldAbort = true;
            VirtualMapRefreshThread.AutoResetEvent.Set();

            while (RefreshThread.IsAlive)
            {
                Thread.Sleep(100);
            }

            // The handler is removed only after the thread has ended, so the last refresh still
            // reaches subscribers.
            VirtualMapRefreshThread.RefreshVirtualMapHandler -= OnRefreshVirtualMap;
        }

        private void OnRefreshVirtualMap()
        {
            // Runs on the refresh thread, so RefreshVirtualMapHandler subscribers are called on
            // that thread.
            if (RefreshVirtualMapHandler != null)
            {
                RefreshVirtualMapHandler();
            }
        }

        private void UpdateControlPoint(IVirtualMapControlPoint controlPoint, double longitude, double latitude, double X, double Y)
        {
            controlPoint.Longitude = longitude;
            controlPoint.Latitude = latitude;
            controlPoint.GeometryPoint = new GeometryPoint(X, Y);
        }

        // Do nothing at the moment
        private void VirtualMapWorker_DoPostProcessingHandler(IVirtualTileInformation virtualTileInformation,
                                                              IVirtualTile tile)
        {
        }

        private void VirtualMapWorker_AddTileToCacheHandler(IVirtualTileInformation virtualTileInformation, long requestTimeTicks, IVirtualTile tile)
        {
            // Every arriving tile is offered to the cache, which still refuses tiles requested
            // before its last Clear.
            VirtualMapsTileCacheManager.AddTile(virtualTileInformation.TileMetadata, requestTimeTicks, tile);
            lock (m_requestLock)
            {
                // A tile asked for before the current request began belongs to an earlier view: it
                // stays in the cache only, and leaves the current request's lists alone.
                if (requestTimeTicks >= m_requestStartTicks)
                {
                    AvailableTiles.Add(virtualTileInformation, tile);
                    RequestedTilesNotInCache.Remove(virtualTileInformation);
                }
            }

            // Outside a synchronous request, every arriving tile wakes the refresh thread; bursts
            // of tiles are merged there into fewer refreshes.
            if (ShouldSignalRefreshThread == true)
            {
                VirtualMapRefreshThread.AutoResetEvent.Set();
            }

            // Set for every tile; a set that no one is waiting on leaves the event signalled, and
            // the synchronous loop then checks the count again and either waits more or ends.
            SyncTileRequestEvent.Set();
        }

        #endregion

        #region Private Properties

        private IList<IVirtualTileInformation> VirtualTileInformations
        {
            get { return m_listVirtualTileInformation; }
            set { m_listVirtualTileInformation = value; }
        }

        private ConcurrentList<IVirtualTileInformation> RequestedTilesNotInCache
        {
            get { return m_requestedTilesNotInCache; }
        }

        private ThreadPool<IThreadPoolStorageItem<IVirtualTileInformation>, IVirtualTileInformation> ThreadPool
        {
            get { return m_threadPool; }
        }

        private VirtualMapRefreshThread VirtualMapRefreshThread
        {
            get { return m_virtualMapRefreshThread; }
        }

        private bool ShouldSignalRefreshThread
        {
            get { return m_shouldSignalRefreshThread; }
            set { m_shouldSignalRefreshThread = value; }
        }

        private Thread RefreshThread
        {
            get { return m_refreshThread; }
        }

        #endregion



        private int CacheManagerCapacity
        {
            get { return m_cacheManagerCapacity; }
        }
        private IList<IVirtualMapControlPoint> ControlPoints
        {
            get { return m_controlPoints; }
        }

        private int NumberOfControlPoints
        {
            get { return m_numberOfControlPoints; }
        }

        private AutoResetEvent SyncTileRequestEvent
        {
            get { return m_syncTileRequestEvent; }
        }
    }
}
