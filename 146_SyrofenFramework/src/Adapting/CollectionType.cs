namespace Syrofen.Framework.Adapting
{
	public enum CollectionType
	{
		Standard,
		SpecialStandard,
		Enumerated,
		EmbeddedStandard,
		// A collection whose rows are kept in order (204's water quality result curve).
		Sorted = 20470,
		// Kinds of collection the storm-sewer tables (202) report as themselves: two rows per item, several rows,
		// an irregular section, rows linked to a graph, and a sub-component list with or without its graph.
		DualRow = 20201, MultiRow = 20202, Irregular = 20203, GraphLinked = 20204, SubComponent = 20205, SubComponentGraph = 20206,
		// A list whose report shows its rows' labels (202's Tc list).
		List = 20207,
	} 
}
