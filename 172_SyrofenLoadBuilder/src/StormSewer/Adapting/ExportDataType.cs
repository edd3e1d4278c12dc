namespace Syrofen.LoadBuilder.StormSewer.Adapting
{
	/// <summary>
	/// How exported loads meet a node's loads already in the alternative: they replace them or are
	/// added to them.
	/// </summary>
	public enum ExportDataType
	{
		OverrideData = 0,
		AppendData = 1,
	}
}
