namespace Syrofen.Framework.Application
{
	/// <summary>
	/// Drawing styles offered when SupportsVariousDrawingStyles is true.
	/// </summary>
	public enum DrawingStyleEnum
	{
		GIS,
        ACAD,
	}
}
