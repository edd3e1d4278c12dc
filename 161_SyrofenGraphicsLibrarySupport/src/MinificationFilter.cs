/*
 * Nearest and Linear carry the same values as in MagnificationFilter, so a cast converts between
 * them; the four mipmap members have no magnification counterpart.
 */
namespace Syrofen.GraphicsLibrary.Support
{
	public enum MinificationFilter
	{
		Nearest = 0x2600,	// GL_NEAREST
		Linear = 0x2601,	// GL_LINEAR
		NearestNearest = 0x2700,	// GL_NEAREST_MIPMAP_NEAREST
		LinearNearest = 0x2701,		// GL_LINEAR_MIPMAP_NEAREST
		NearestLinear = 0x2702,		// GL_NEAREST_MIPMAP_LINEAR
		LinearLinear = 0x2703		// GL_LINEAR_MIPMAP_LINEAR
	}
}
