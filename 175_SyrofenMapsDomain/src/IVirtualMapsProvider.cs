/*
 * Contract for the source behind a virtual map: it is initialized, lists the tiles a viewport
 * needs, fetches each tile's image bytes and converts world coordinates to latitude and longitude.
 */
using System.Collections.Generic;
using System.Drawing;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Maps.Domain
{
	public interface IVirtualMapsProvider
	{
		#region Properties (2)

		bool IsInitialized { get; }

		IVirtualMapJob VirtualMapJob { get; }

		#endregion Properties

		#region Methods (4)
		/// <summary>
		/// Query for new images that are not already in cache
		/// </summary>
		IList<IVirtualTileInformation> QueryForTiles(GeometryRectangle viewportExtents, Size deviceSize, GeometryPoint drawingOffset, Unit imageUnit, IList<IVirtualMapControlPoint> controlPoints, int numberOfControlPoints);

		/// <summary>
		/// Returns the raw image bytes for the one tile that the given information describes.
		/// </summary>
		byte[] GetTileImageFromTileInformation(IVirtualTileInformation virtualTileInformation);

		void GetLatLongFromWorldCoordinate( GeometryPoint coordinate, out double latitude, out double longitude );

		/// <summary>
		/// Called by IVirtualMaps.Initialize.
		/// </summary>
		void Initialize();

		#endregion Methods
	}
}
