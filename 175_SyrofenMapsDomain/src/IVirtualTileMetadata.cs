/*
 * Identifies a tile by its level of detail and its X, Y position.
 */
namespace Syrofen.Maps.Domain
{
	public interface IVirtualTileMetadata
	{
		#region Properties (3)

		int LevelOfDetail { get; }

		int TileX { get; }

		int TileY { get; }

		#endregion Properties
	}
}
