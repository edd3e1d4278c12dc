namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
	/// <summary>
	/// Table types of the storm sewer product's own tool tables. They are stored as the
	/// DomainElementTypeID of a flex table definition row, so they stay away from the domain element
	/// types (204's SegmentationFlexTable is -204001) (used by the critical summary node table element and
	/// its column picker).
	/// </summary>
	public enum StormSewerProductTools
	{
		CriticalSummaryNodeTable = -204401,
	}
}
