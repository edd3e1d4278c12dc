/*
 * Declares 2D matrix operations, with PushMatrix and PopMatrix used in pairs.
 */
namespace Syrofen.GraphicsLibrary.Support
{
	public interface ITransform
	{
		void Identity();
		void Translate( double x, double y );
		void Scale( double x, double y );
		void PushMatrix();
		void PopMatrix();
	}
}
