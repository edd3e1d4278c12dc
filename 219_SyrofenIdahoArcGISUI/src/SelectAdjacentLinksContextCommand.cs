/*
 * Context-menu command that requires an open project and, when clicked, passes command id 213 to
 * ExecuteCommand without arguments.
 */
using Syrofen.ArcGIS.UI;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("79F9EE68-8EA3-4962-9F7E-72FE06520974")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.SelectAdjacentLinksContextCommand")]
	[ComVisible(true)]
	public class SelectAdjacentLinksContextCommand : ParentCommandBase
	{
		public SelectAdjacentLinksContextCommand()
		{
			SetCaptionKey("SelectAdjacentLinks");
			RequiresProject = true;
		}

		public override void OnClick()
		{
			ExecuteCommand(213);
		}
	}
}
