namespace Syrofen.Framework.Application
{
	/// <summary>
	/// Drawing styles offered when SupportsVariousDrawingStyles is true.
	/// </summary>
	public enum DrawingStyleEnum
	{
		GIS,
        ACAD,
        // Other names the drawing domain (142) uses; Other is a style of its own.
        Other = 2
	}
}
