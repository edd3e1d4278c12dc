using Syrofen.Support.Support;

namespace Syrofen.Maps.Domain
{
	/// <summary>
	/// Information about which tiles to request from a virtual map.  
	/// Defines the fundamental components of a VirtualTile
	/// </summary>
	public interface IVirtualTileInformation
	{
		#region Properties (3)

		/// <summary>
		/// Gets the image vertices.
		/// </summary>
		GeometryPoint[] ImageVertices { get; }

		/// <summary>
		/// Gets the information about the tile level, tile x and tile y
		/// </summary>
		IVirtualTileMetadata TileMetadata { get; }
		
		/// <summary>
		/// Gets the ground vertices.
		/// </summary>
		GeometryPoint[] TileVertices { get; }

		#endregion Properties
	}
}
