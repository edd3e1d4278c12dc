/*
 * Reports how many tiles were requested and how many are available.
 */
namespace Syrofen.Maps.Domain
{
	public interface IVirtualTileRequest
	{
		int RequestedTiles { get; }

		int AvailableTiles { get; }
	}
}
