namespace Syrofen.StormSewer.Support.StormEvents
{
	/// <summary>
	/// The depth type that the storm events tree (IDFStormEventsTreeViewEditorModel) gives a new
	/// depth storm event. Written from its caller, which names only rs_24h.
	/// </summary>
	public enum StormDepthType
	{
		rs_24h
	}
}
