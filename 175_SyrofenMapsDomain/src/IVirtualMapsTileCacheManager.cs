using System;

namespace Syrofen.Maps.Domain
{
	public interface IVirtualMapsTileCacheManager : IDisposable
	{
		#region Methods (4)

		// Public methods (4)

        ///<summary>Add a tile along with its metadata to the cache</summary>
        void AddTile(IVirtualTileMetadata virtualTileMetadata, long requestTimeTicks, IVirtualTile virtualTile);
		
        ///<summary>Query cache for a tile using its metadata</summary>
        bool Exists(IVirtualTileMetadata virtualTileMetadata);
		
        /// <summary>
        /// Pair this with Exists, since the result for a tile that is not cached is left to the
        /// implementation.
        /// </summary>
        IVirtualTile GetTile(IVirtualTileMetadata virtualTileMetadata);
		
		void Clear();

		#endregion Methods
	}
}
