/*
 * Fetches map tiles for a camera view, serving cached tiles at once and retrieving the rest in the
 * background. QueryForTiles asks the provider which tiles cover the view. RequestForTiles splits
 * them into cache hits, placed in AvailableTiles, and misses, queued as thread-pool jobs. Each
 * tile that arrives through the provider job's callback is cached, added to AvailableTiles,
 * removed from the pending list, and signalled to the refresh thread (which raises
 * RefreshVirtualMapHandler) and to any synchronous waiter. Initialize must run before querying,
 * and Dispose undoes it in reverse.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using Syrofen.Maps.Domain.Generic;
using Syrofen.Maps.Domain.Interfaces;
using Syrofen.Maps.Domain.Domain;
using Syrofen.Support.Support;
using Syrofen.ThreadPool.Domain.Interfaces;
using Syrofen.Support.Units;
using Syrofen.ThreadPool.Domain.Domain;
using Syrofen.Maps.Support;
using Syrofen.Maps.Domain;
using Syrofen.ThreadPool.Application;

namespace Syrofen.Maps.Application
{
    public partial class VirtualMaps : IVirtualMaps, IDisposable
    {
        #region Private Data Members

        /// <summary>
        /// Three points are created at initialization, but only the first NumberOfControlPoints are
        /// passed to the provider.
        /// </summary>
        private IList<IVirtualMapControlPoint>               m_controlPoints                     = null;
        /// <summary>
        /// This is set to 1 by InitializeControlPoints and can be changed through
        /// SetNumberOfControlPoints.
        /// </summary>
        private int                                          m_numberOfControlPoints             = 0;
        private Unit                                         m_imageUnit                         = null;
        private IList<IVirtualTileInformation>               m_listVirtualTileInformation        = null;
        /// <summary>
        /// Holds tiles handed to the thread pool that have not yet come back through the
        /// add-to-cache callback.
        /// </summary>
        private ConcurrentList<IVirtualTileInformation>      m_requestedTilesNotInCache          = null;
        /// <summary>
        /// Holds tiles ready to draw for the current request, whether found in the cache or
        /// delivered later.
        /// </summary>
        private ConcurrentDictionary<IVirtualTileInformation, IVirtualTile> m_availableTiles     = null;
        /// <summary>
        /// Created on first use by the VirtualMapsTileCacheManager property.
        /// </summary>
        private IVirtualMapsTileCacheManager                 m_virtualMapsTileCacheManager       = null;
        private ThreadPool<IThreadPoolStorageItem<IVirtualTileInformation>, IVirtualTileInformation>  m_threadPool  = null;
        private readonly IVirtualMapsProvider                m_virtualMapsProvider               = null;
        private VirtualMapRefreshThread                      m_virtualMapRefreshThread           = null;
        private Thread                                       m_refreshThread                     = null;
        private bool                                         m_isInitialized                     = false;
        /// <summary>
        /// Passed to the cache manager when it is lazily created.
        /// </summary>
        private int                                          m_cacheManagerCapacity              = 0;
        /// <summary>
        /// Set after every delivered tile so RequestForTilesSynchronous can re-check how many tiles
        /// are still pending.
        /// </summary>
        private AutoResetEvent                               m_syncTileRequestEvent              = null;
        /// <summary>
        /// When false, delivered tiles do not wake the refresh thread; it is held false while a
        /// synchronous request runs.
        /// </summary>
        private bool                                         m_shouldSignalRefreshThread         = false;

        private readonly int                                 NUMBER_OF_WORKER_THREADS            = 10;
        private readonly int                                 NUMBER_OF_CONTROLPOINTS             = 3;

        #endregion

        #region Public Event Members

        public event RefreshVirtualMapDelegate RefreshVirtualMapHandler;

        #endregion

        #region Public Properties

        /// <summary>
        /// Only stores its arguments; no collections, threads or provider setup exist until
        /// Initialize is called.
        /// </summary>
        public VirtualMaps(IVirtualMapsProvider virtualMapProvider, int cacheManagerCapacity, Unit imageUnit)
        {
            m_virtualMapsProvider   = virtualMapProvider;
            m_cacheManagerCapacity  = cacheManagerCapacity;
            m_imageUnit             = imageUnit;
            m_isInitialized         = false;
        }

        public bool IsInitialized
        {
            get
            {
                return m_isInitialized;
            }
        }

        public Unit ImageUnit
        {
            get
            {
                return m_imageUnit;
            }
            set
            {
                m_imageUnit = value;
            }
        }

        /// <summary>
        /// Clear and Dispose also go through this getter, so calling either creates the manager if
        /// it does not exist yet.
        /// </summary>
        public IVirtualMapsTileCacheManager VirtualMapsTileCacheManager
        {
            get
            {
                if (m_virtualMapsTileCacheManager == null)
                {
                    m_virtualMapsTileCacheManager = new VirtualMapsTileCacheManager(CacheManagerCapacity);
                }

                return m_virtualMapsTileCacheManager;
            }
        }

        public ConcurrentDictionary<IVirtualTileInformation, IVirtualTile> AvailableTiles
        {
            get 
            { 
                return m_availableTiles; 
            }
        }

        public IVirtualMapsProvider VirtualMapsProvider
        {
            get
            {
                return m_virtualMapsProvider;
            }
        }

        #endregion

        #region Public Methods

        public void Initialize()
        {
            InitializeVirtualMaps();
        }

        /// <summary>
        /// Replaces the previous tile list and returns true only when the provider returned at
        /// least one tile. Control points exist only after Initialize.
        /// </summary>
        public bool QueryForTiles(GeometryRectangle cameraExtents, Size deviceSize, GeometryPoint drawingOffset)
        {
            VirtualTileInformations = VirtualMapsProvider.QueryForTiles(cameraExtents, deviceSize, drawingOffset, ImageUnit, ControlPoints, NumberOfControlPoints);

            return VirtualTileInformations.Count > 0;
        }

        /// <summary>
        /// Both collections are cleared first, so tiles from an earlier request are dropped.
        /// Example: 6 tiles with 4 cached gives 4 available and 2 queued, and returns (4, 2).
        /// QueryForTiles must have run first, because the tile list is null until then.
        /// </summary>
        public IVirtualTileRequest RequestForTiles()
        {
            int numberOfTilesAvailable      = 0;
            int numberOfTilesNotInCache     = 0;

            AvailableTiles.Clear();
            RequestedTilesNotInCache.Clear();

            IList<IThreadPoolStorageItem<IVirtualTileInformation>> tilesToBeRetrieved = new List<IThreadPoolStorageItem<IVirtualTileInformation>>(64);

            // With no tiles, no jobs are queued and the result is (0, 0).
            if (VirtualTileInformations.Count > 0)
            {
                foreach (IVirtualTileInformation virtualTileInfo in VirtualTileInformations)
                {
                    if (VirtualMapsTileCacheManager.Exists(virtualTileInfo.TileMetadata))
                    {
                        AvailableTiles.Add(virtualTileInfo, VirtualMapsTileCacheManager.GetTile(virtualTileInfo.TileMetadata));
                    }
                    else
                    {
                        // Each job records a cache tick value from VirtualMapsCacheLibrary, which
                        // the callback later passes to AddTile.
                        IVirtualMapsThreadPoolStorageItem<IVirtualTileInformation> virtualMapsThreadPoolStorageItem = new VirtualMapsThreadPoolStorageItem<IVirtualTileInformation>(virtualTileInfo, VirtualMapsCacheLibrary.GetNumberOfTicksForCache());
                        RequestedTilesNotInCache.Add(virtualTileInfo);
                        tilesToBeRetrieved.Add(virtualMapsThreadPoolStorageItem);
                    }
                }

                // These counts are read before the jobs are queued, so they describe the split at
                // request time.
                numberOfTilesNotInCache = RequestedTilesNotInCache.Count;
                numberOfTilesAvailable  = AvailableTiles.Count;

                ThreadPool.AddJobItems(tilesToBeRetrieved);
            }

            return new VirtualTileRequest(numberOfTilesAvailable, numberOfTilesNotInCache);
        }

        public IDictionary<IVirtualTileInformation, IVirtualTile> GetAvailableTiles()
        {
            return AvailableTiles.GetValues();
        }

        /// <summary>
        /// Blocks until every tile queued by this request has been delivered. Refresh signalling is
        /// turned off for the duration and restored in finally, even if the request throws.
        /// </summary>
        public void RequestForTilesSynchronous()
        {
            this.ShouldSignalRefreshThread = false;

            try
            {
                RequestForTiles();

                // The count is checked again after each wake. An AutoResetEvent left set by an
                // earlier delivery releases one wait without a new tile arriving.
                while (RequestedTilesNotInCache.Count > 0)
                {
                    SyncTileRequestEvent.WaitOne();
                }
            }
            finally
            {
                this.ShouldSignalRefreshThread = true;
            }
        }

        public void Clear()
        {
            VirtualMapsTileCacheManager.Clear();
        }

        /// <summary>
        /// Does nothing if Initialize never ran. Otherwise it stops the pool's workers, then the
        /// refresh thread, then disposes the cache, and last detaches the tile callback.
        /// </summary>
        public void Dispose()
        {
            if (!IsInitialized)
            {
                return;
            }

            ThreadPool.StopWorkers();

            UnInitializeVirtualMapRefreshThread();

            ((IDisposable)VirtualMapsTileCacheManager).Dispose();

            UninitializeProvider();
        }

        /// <summary>
        /// Valid indexes are 0 to 2, the three points made by InitializeControlPoints.
        /// </summary>
        public void UpdateControlPoint(int index, double longitude, double latitude, double X, double Y)
        {
            UpdateControlPoint(ControlPoints[index], longitude, latitude, X, Y);
        }

        /// <summary>
        /// The value is not checked against the three points that exist.
        /// </summary>
        public void SetNumberOfControlPoints(int numberOfControlPoints)
        {
            m_numberOfControlPoints = numberOfControlPoints;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The collections and the event are created before the provider callback is attached and
        /// the threads are started, because the callback uses all of them.
        /// </summary>
        private void InitializeVirtualMaps()
        {
            if (IsInitialized)
            {
                return;
            }

            m_availableTiles        = new ConcurrentDictionary<IVirtualTileInformation, IVirtualTile>(64);
            m_requestedTilesNotInCache = new ConcurrentList<IVirtualTileInformation>(64);
            m_threadPool            = new ThreadPool<IThreadPoolStorageItem<IVirtualTileInformation>, IVirtualTileInformation>();
            m_virtualMapRefreshThread = new VirtualMapRefreshThread();
            m_syncTileRequestEvent  = new AutoResetEvent(false);

            InitializeControlPoints();
            InitializeProvider();
            InitializeThreadPool();
            InitializeVirtualMapRefreshThread();

            m_isInitialized = true;
        }

        /// <summary>
        /// Always creates three points but marks only one as in use until SetNumberOfControlPoints
        /// changes it.
        /// </summary>
        private void InitializeControlPoints()
        {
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
            VirtualMapsProvider.VirtualMapJob.AddTileToCacheHandler += new AddTileToCacheDelegate(VirtualMapWorker_AddTileToCacheHandler);
        }

        private void UninitializeProvider()
        {
            // A new delegate instance removes the earlier subscription, because delegates compare
            // equal by target and method.
            VirtualMapsProvider.VirtualMapJob.AddTileToCacheHandler -= new AddTileToCacheDelegate(VirtualMapWorker_AddTileToCacheHandler);
        }

        /// <summary>
        /// The signal flag is set before the thread starts, so tiles delivered early already wake
        /// it.
        /// </summary>
        private void InitializeVirtualMapRefreshThread()
        {
            ShouldSignalRefreshThread = true;

            m_virtualMapRefreshThread.RefreshVirtualMapHandler += new RefreshVirtualMapDelegate(this.OnRefreshVirtualMap);
            m_refreshThread = new Thread(new ThreadStart(m_virtualMapRefreshThread.DoRefresh));
            m_refreshThread.Name = "Virtual Maps Refresh Thread";
            m_refreshThread.Start();
        }

        private void UnInitializeVirtualMapRefreshThread() 
        {
            // Sets the abort flag and wakes the thread so it can see the flag. It then polls every
            // 100 ms until the thread has exited before detaching the handler.
            VirtualMapRefreshThread.ShouldAbort  = true;
            VirtualMapRefreshThread.AutoResetEvent.Set();

            while (RefreshThread.IsAlive)
            {
                Thread.Sleep(100);
            }

            VirtualMapRefreshThread.RefreshVirtualMapHandler -= new RefreshVirtualMapDelegate(this.OnRefreshVirtualMap);
        }

        /// <summary>
        /// Forwards the refresh thread's event to this object's subscribers and does nothing when
        /// there are none.
        /// </summary>
        private void OnRefreshVirtualMap()
        {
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

        private void VirtualMapWorker_DoPostProcessingHandler(IVirtualTileInformation virtualTileInformation, IVirtualTile tile)
        {
        }

        /// <summary>
        /// Caches the tile with its request ticks, exposes it in AvailableTiles and removes it from
        /// the pending list. The refresh thread is woken only outside synchronous requests, while
        /// the sync event is always set.
        /// </summary>
        private void VirtualMapWorker_AddTileToCacheHandler(IVirtualTileInformation virtualTileInformation, long requestTimeTicks, IVirtualTile tile)
        {
            VirtualMapsTileCacheManager.AddTile(virtualTileInformation.TileMetadata, requestTimeTicks, tile);
            AvailableTiles.Add(virtualTileInformation, tile);
            RequestedTilesNotInCache.Remove(virtualTileInformation);

            if (ShouldSignalRefreshThread)
            {
                VirtualMapRefreshThread.AutoResetEvent.Set();
            }

            SyncTileRequestEvent.Set();
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Set by QueryForTiles and read by RequestForTiles.
        /// </summary>
        private IList<IVirtualTileInformation> VirtualTileInformations
        {
            get
            {
                return m_listVirtualTileInformation;
            }
            set
            {
                m_listVirtualTileInformation = value;
            }
        }

        private ConcurrentList<IVirtualTileInformation> RequestedTilesNotInCache
        {
            get 
            { 
                return m_requestedTilesNotInCache; 
            }
        }

        private ThreadPool<IThreadPoolStorageItem<IVirtualTileInformation>, IVirtualTileInformation> ThreadPool
        {
            get 
            { 
                return m_threadPool; 
            }
        }

        private VirtualMapRefreshThread VirtualMapRefreshThread
        {
            get 
            { 
                return m_virtualMapRefreshThread; 
            }
        }

        /// <summary>
        /// Is false while RequestForTilesSynchronous runs and true otherwise after initialization.
        /// </summary>
        private bool ShouldSignalRefreshThread
        {
            get 
            { 
                return m_shouldSignalRefreshThread; 
            }
            set 
            { 
                m_shouldSignalRefreshThread = value; 
            }
        }

        private Thread RefreshThread
        {
            get 
            { 
                return m_refreshThread;
            }
        }

        private int CacheManagerCapacity
        {
            get 
            { 
                return m_cacheManagerCapacity; 
            }
        }

        private IList<IVirtualMapControlPoint> ControlPoints
        {
            get 
            { 
                return m_controlPoints; 
            }
        }

        /// <summary>
        /// Passed to the provider with ControlPoints to say how many of the points to use.
        /// </summary>
        private int NumberOfControlPoints
        {
            get 
            { 
                return m_numberOfControlPoints; 
            }
        }

        private AutoResetEvent SyncTileRequestEvent
        {
            get 
            { 
                return m_syncTileRequestEvent; 
            }
        }

        #endregion
    }
}
