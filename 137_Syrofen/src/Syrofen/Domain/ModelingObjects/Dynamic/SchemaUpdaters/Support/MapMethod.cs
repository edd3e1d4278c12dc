namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
	/// <summary>
	/// Values are pinned to 0 and 1, so reordering members leaves stored values unchanged.
	/// </summary>
	public enum MapMethod
	{
		OverrideElement = 0,
		CreateAndCopy = 1,
		/// <summary>
		/// Keeps each element's ID (source and target share their element IDs).
		/// </summary>
		Match = 2
	}
}
