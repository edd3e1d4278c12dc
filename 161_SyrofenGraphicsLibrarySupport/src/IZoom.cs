/*
 * Zooms to given extents, or in and out by a percentage.
 */
namespace Syrofen.GraphicsLibrary.Support
{
	public interface IZoom
	{
		void ZoomExtents( double left, double right, double bottom, double top );
		void ZoomIn( double percent );
		void ZoomOut( double percent );
	}
}
