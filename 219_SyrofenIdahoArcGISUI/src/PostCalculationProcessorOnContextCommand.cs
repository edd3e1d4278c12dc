/*
 * Context-menu command that requires an open project and, when clicked, passes command id 114 to
 * ExecuteCommand without arguments.
 */
using Syrofen.ArcGIS.UI;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("FDED8535-C30F-4ac8-9792-E6E9C509C249")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.PostCalculationProcessorOnContextCommand")]
	[ComVisible(true)]
	public class PostCalculationProcessorOnContextCommand : ParentCommandBase
	{
		public PostCalculationProcessorOnContextCommand()
		{
			SetCaptionKey("AnalysisPostCalculationProcessor");
			RequiresProject = true;
		}

		public override void OnClick()
		{
			ExecuteCommand(114);
		}
	}
}
