namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// None lets picks go by without adding or removing.
	/// </summary>
	public enum MultiPickSelectionMode{Add, Remove, None,
		// 199's pick and select objects of the CAD host.
		AreaSelection = 199001, AnyElementType = 199002, SameElementType = 199003,
		// The GIS host's add and remove menu commands (219) name Add and Remove so.
		AddSelection = Add, RemoveSelection = Remove }
}
