namespace Syrofen.StormSewer.Support.StormEvents
{
	/// <summary>
	/// The depth type that the storm events tree (IDFStormEventsTreeViewEditorModel) gives a new
	/// depth storm event. Its caller names only rs_24h.
	/// </summary>
	public enum StormDepthType
	{
		rs_24h
	}
}
