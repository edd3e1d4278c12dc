/*
 * Adds a tile-wise generator that takes an existing drawing id, a bitmap region given by tile x,
 * y, width and height, and a transparency, and returns a bool.
 */
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;


namespace Syrofen.GraphicsLibrary.Support {
	public interface ITiledRasterFileDrawingHelper : IRasterFileDrawingHelper {
		bool GenerateDrawingFromBitmapTile( uint drawingId, IBitmap bitmap, double transparency, Syrofen.Support.Support.GeometryPoint[] imgPoints, Syrofen.Support.Support.GeometryPoint[] vertPoints, int imageTileX, int imageTileY, int imageTileWidth, int imageTileHeight );
	}
}
