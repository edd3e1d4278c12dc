// The water model's own core commands that its GIS host commands hand the application manager by number
// (namespace Syrofen.WaterGEMS.ArcGIS.UI), with only the names they use. Each name is pointed at the
// core's command (146's CommandType) that does the same (the copy commands by their captions: copying
// calculation files to and from the project directory).
using Syrofen.Framework.Application;

namespace Syrofen.WaterGEMS.ArcGIS.UI
{
	public static class GisIdaho
	{
		public enum Command
		{
			BatchAssignIsolationValves = CommandType.IsolationValvesAssignNearestPipeTool,
			BatchMorph = CommandType.BatchMorphNodes,
			BatchSplitPipeTool = CommandType.BatchSplitPipeTool,
			CompactDatabase = CommandType.CompactDatabase,
			CopyResultsToCustomDirectory = CommandType.CopyCalculationFilesFromProjectDirectory,
			CopyResultsToProjectDirectory = CommandType.CopyCalculationFilesToProjectDirectory,
			DemandControlCenter = CommandType.DemandControlCenter,
			ExternalTools = CommandType.ExternalTools,
		}
	}
}
