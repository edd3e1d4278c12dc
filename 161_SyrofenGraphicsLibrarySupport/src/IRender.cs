/*
 * Declares the frame bracket: BeginRender, with a flag to clear, is paired with EndRender.
 */
namespace Syrofen.GraphicsLibrary.Support
{
	public interface IRender
	{
		void BeginRender( bool clear );
		void EndRender();
		void Clear();
	}
}
