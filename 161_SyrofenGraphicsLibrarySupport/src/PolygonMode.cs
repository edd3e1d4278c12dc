namespace Syrofen.GraphicsLibrary.Support
{
	public enum PolygonMode
	{
		Point = 0x1b00,		// GL_POINT
		Line = 0x1b01,		// GL_LINE
		Fill = 0x1b02,		// GL_FILL
	}
}
