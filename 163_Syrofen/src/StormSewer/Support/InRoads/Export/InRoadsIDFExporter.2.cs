namespace Syrofen.StormSewer.Support.InRoads.Export
{
	/// <summary>
	/// The half of the IDF exporter that the decompile dropped. Plain stand-in: the global storm's IDF table
	/// is not read from the model here, so m_IDFTable stays null and ExportFile writes nothing (returns -1).
	/// </summary>
	public partial class InRoadsIDFExporter
	{
		private void GetGlobalStorm()
		{
			m_IDFTable = null;
		}
	}
}
