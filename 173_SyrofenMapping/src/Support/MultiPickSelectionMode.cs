namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// None lets picks go by without adding or removing.
	/// </summary>
	public enum MultiPickSelectionMode{Add, Remove, None }
}
