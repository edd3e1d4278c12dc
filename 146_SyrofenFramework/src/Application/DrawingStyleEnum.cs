namespace Syrofen.Framework.Application
{
	/// <summary>
	/// Drawing styles offered when SupportsVariousDrawingStyles is true.
	/// </summary>
	public enum DrawingStyleEnum
	{
		GIS,
        ACAD,
        // Other names the mapping part (173) uses.
        Vector = GIS, Metric = ACAD
	}
}
