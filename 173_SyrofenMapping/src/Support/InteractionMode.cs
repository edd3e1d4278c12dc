namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Suspended pauses the interaction without ending it.
	/// </summary>
	public enum InteractionMode {Active, Suspended}
}
