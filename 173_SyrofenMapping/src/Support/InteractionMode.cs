namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Suspended pauses the interaction without ending it.
	/// </summary>
	public enum InteractionMode {Active, Suspended,
		// 199's pick and select objects of the CAD host.
		RubberBand = 199001, Adjustment = 199002, SingleProjectOnly = 199003, CrossProject = 199004}
}
