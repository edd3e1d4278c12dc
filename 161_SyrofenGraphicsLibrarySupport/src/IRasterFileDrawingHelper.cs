/*
 * Declares how a bitmap becomes a stored drawing. GenerateDrawingFromBitmap pairs image-space
 * points with world-space points and returns a uint id, which DrawBitmap, UpdateDrawingOffset and
 * DeleteBitmapDrawing then take.
 */
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.Support
{
	public interface IRasterFileDrawingHelper
	{
		uint GenerateDrawingFromBitmap( IBitmap bitmap, GeometryPoint[] imageSpacePoints, GeometryPoint[] worldSpacePoints );
		bool DeleteBitmapDrawing( uint drawingId );
		void DeleteAllBitmapDrawings();
		void DrawBitmap( uint drawingId );
		void UpdateDrawingOffset( uint drawingId, GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset );
	}
}
