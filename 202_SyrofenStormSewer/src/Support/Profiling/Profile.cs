namespace Syrofen.StormSewer.Support.Profiling
{
	/// <summary>
	/// The ids of the profile canvas's layers, as the profile canvas manager creates them
	/// (GetOrCreateLayer in ProfileCanvasManager.EventsAndCanvasLayers.cs) and looks them up again.
	/// </summary>
	public static class Profile
	{
		public enum CanvasLayer
		{
			Grid = 1,
			Structures = 2,
			Inverts = 3,
			TapSides = 4,
			HydraulicLineObjects = 5,
			EnergyLineObjects = 6,
			LinePrimitives = 7,
			BorderPrimitives = 8,
			TextPrimitives = 9,
			GroundObjects = 10,
			// The leader lines of the annotations.
			Layer11 = 11,
			HorizontalAxisLabels = 13,
			VerticalAxisLabels = 14,
			Crowns = 15,
			Taps = 16,
			AnnotationTable = 17,
			// The first of the annotation layers (one a kind of annotated element).
			Layer1000 = 1000
		}
	}
}
