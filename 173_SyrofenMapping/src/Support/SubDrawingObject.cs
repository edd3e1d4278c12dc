namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Values are set explicitly, so changing them changes what stored numbers mean.
	/// </summary>
	public enum SubDrawingObject 
	{ 
		FlowArrows = 0, 
		AllDecorations = 1, 
		Annotation = 2,
		// Other names the drawing domain (142) uses; custom symbols are a kind of their own.
		CustomSymbols = 3
	}
}
