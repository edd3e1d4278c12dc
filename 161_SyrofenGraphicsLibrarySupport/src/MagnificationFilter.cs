/*
 * Zero, the default of an unset field, matches no member.
 */
namespace Syrofen.GraphicsLibrary.Support
{
	public enum MagnificationFilter
	{
		Nearest = 0x2600,	// GL_NEAREST
		Linear = 0x2601,	// GL_LINEAR
	}
}
