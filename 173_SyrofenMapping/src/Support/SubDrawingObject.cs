namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Values are set explicitly, so changing them changes what stored numbers mean.
	/// </summary>
	public enum SubDrawingObject 
	{ 
		FlowArrows = 0, 
		AllDecorations = 1, 
		Annotation = 2
	}
}
