/*
 * Callback shapes for tile post-processing, map refresh, and caching a tile with its request
 * ticks.
 */
namespace Syrofen.Maps.Domain
{
	public delegate void DoPostProcessingDelegate( IVirtualTileInformation virtualTileInformation, IVirtualTile tile );

	public delegate void RefreshVirtualMapDelegate();

	public delegate void AddTileToCacheDelegate(IVirtualTileInformation virtualTileInformation, long requestTimeTicks, IVirtualTile tile);
}
