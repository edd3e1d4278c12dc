/*
 * Sets the viewing volume: LookAt places the camera, Frustum and Perspective give perspective
 * projections and Orthographic gives a parallel one. Orthographic2D takes only the four edges.
 */
namespace Syrofen.GraphicsLibrary.Support
{
	public interface IViewVolume
	{
		void LookAt( double eyeX, double eyeY, double eyeZ, double targetX, double targetY, double targetZ, double upX, double upY, double upZ );
		void Frustum( double left, double right, double bottom, double top, double nearZ, double farZ );
		void Perspective( double fovY, double aspectRatio, double nearZ, double farZ );
		void Orthographic( double left, double right, double bottom, double top, double nearZ, double farZ );
		void Orthographic2D( double left, double right, double bottom, double top );
	}
}
