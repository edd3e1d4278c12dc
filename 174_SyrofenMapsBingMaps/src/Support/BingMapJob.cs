using System;
using Syrofen.Maps.Domain;
using Syrofen.Support.Library;
using Syrofen.ThreadPool.Domain;

namespace Syrofen.Maps.BingMaps.Support
{
	/// <summary>
	/// BingMapJob is responsible to request a virtual tile.
	/// </summary>
	public class BingMapJob : IVirtualMapJob
	{
		#region Fields

		/// <summary>
		/// The provider that responses to request data for this job
		/// </summary>
		private BingMapsProvider m_provider;

		#endregion

		#region Constructors

		/// <summary>
		/// Create an instance of BingMapJob.
		/// </summary>
		/// <param name="provider"></param>
		public BingMapJob(BingMapsProvider provider)
		{
			m_provider = provider;
		}
		#endregion

		#region Events
		/// <summary>
		/// Raised when requires to add tile in a cache storage.
		/// </summary>
		public event AddTileToCacheDelegate AddTileToCacheHandler;

		/// <summary>
		/// Raised when requires to do post-processing.
		/// </summary>
		public event DoPostProcessingDelegate DoPostProcessingHandler;
		#endregion

		#region Methods

		#region IVirtualMapJob members
		/// <summary>
		/// Start to do a job
		/// </summary>
		/// <param name="storageItem"></param>
		/// <returns></returns>
		public bool DoJob(IThreadPoolStorageItem<IVirtualTileInformation> storageItem)
		{
			try
			{
				// The as-cast can produce null, and that item's RequestTimeTicks is read further
				// down.
				IVirtualMapsThreadPoolStorageItem<IVirtualTileInformation> virtualMapStorageItem =
						storageItem as IVirtualMapsThreadPoolStorageItem<IVirtualTileInformation>;
				IVirtualTileInformation virtualTileInfo = storageItem.Item;
				byte[] virtualTileData = Provider.GetTileImageFromTileInformation(virtualTileInfo);
				// An empty or missing image counts as a failed job. Nothing is cached and no event
				// is raised.
				if (virtualTileData == null || virtualTileData.Length == 0)
				{
					return false;
				}
				IVirtualTile virtualTile = new VirtualTile(virtualTileData);
				// The tile is added to the cache before post-processing runs, and the
				// DoPostProcessingDelegate handlers expect it to be there already.
				OnAddTileToCache(virtualTileInfo, virtualMapStorageItem.RequestTimeTicks, virtualTile);
				OnDoPostProcessing(virtualTileInfo, virtualTile);
			}
			catch (Exception ex)
			{
				// Exceptions are swallowed here. That includes a failed cast or an error thrown by
				// a handler.
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "DoJob()", ex, string.Format("exception occurred while doing the job."));
			}
			// The job reports true after an exception, even though the tile may not have been
			// cached. False is returned only for an empty download.
			return true;
		}
		#endregion

		#region Events members
		/// <summary>
		/// Called when add tiles to a cache.
		/// </summary>
		/// <param name="virtualTileInfo"></param>
		/// <param name="requestTimeTicks"></param>
		/// <param name="virtualTile"></param>
		private void OnAddTileToCache(
			IVirtualTileInformation virtualTileInfo,
			long requestTimeTicks,
			IVirtualTile virtualTile)
		{
			// Without subscribers the downloaded tile is silently dropped.
			if (AddTileToCacheHandler != null)
			{
				AddTileToCacheHandler(virtualTileInfo, requestTimeTicks, virtualTile);
			}
		}

		/// <summary>
		/// Called when the app need to do post - processing after adding tile to a cache.
		/// </summary>
		/// <param name="virtualTileInfo"></param>
		/// <param name="virtualTile"></param>
		private void OnDoPostProcessing(IVirtualTileInformation virtualTileInfo, IVirtualTile virtualTile)
		{
			if (DoPostProcessingHandler != null)
			{
				DoPostProcessingHandler(virtualTileInfo, virtualTile);
			}
		}

		#endregion

		#endregion

		#region Properties

		/// <summary>
		/// Get the instance of BingMapsProvider.
		/// </summary>
		private BingMapsProvider Provider
		{
			get { return m_provider; }
		}

		#endregion
	}
}
