/*
 * Sets and reads back the viewport as integer x, y, width and height.
 */
namespace Syrofen.GraphicsLibrary.Support
{
	public interface IViewport
	{
		void SetViewport( int x, int y, int width, int height );
		void GetViewport( out int x, out int y, out int width, out int height );
	}
}
