// The GIS core's tools commands as the plug-in's own code runs them outside a command (namespace
// Syrofen.ArcGIS.UI), with only the member its caller uses (IdahoProjectCommands, after an import).
// The core runs them by their ArcGISCommandType number.
using System;

namespace Syrofen.ArcGIS.UI
{
	public class ToolsCommands
	{
		/// <summary>Has the GIS core draw the project's elements in the host's map again from the model.</summary>
		public void SynchronizeDrawing()
		{
			ApplicationManagerBase.GetInstance().ExecuteArcGISCommand((int)ArcGISCommandType.SynchronizeDrawing, IntPtr.Zero);
		}
	}
}
