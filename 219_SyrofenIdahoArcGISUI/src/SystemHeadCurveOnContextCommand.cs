/*
 * Context-menu command that requires a project. On click it wraps the element id of the single
 * selected feature in CurvePlotRequestedEventArgs and passes it to ExecuteCommand with command id
 * 71.
 */
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Water.Forms.Support.Components.Curves;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("C9A5983B-BEAA-4524-AD3F-EC775F61458F")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.SystemHeadCurveOnContextCommand")]
	[ComVisible(true)]
	public class SystemHeadCurveOnContextCommand : ParentCommandBase
	{
		public SystemHeadCurveOnContextCommand()
		{
			SetCaptionKey("NewSystemHeadCurve");
			RequiresProject = true;
		}

		public override void OnClick()
		{
			IApplicationManager appManager = null;
			appManager = ApplicationManagerBase.GetInstance();
			IArcGISSelection selection = appManager.CurrentProject.Selection;
			int elementId = selection.GetSingleSelectedFeature().ElementId;
			CurvePlotRequestedEventArgs args = new CurvePlotRequestedEventArgs(elementId);
			// Here 71 is a command id for ExecuteCommand, not the element type id that the node
			// tools compare against.
			ExecuteCommand(71, args);
		}
	}
}
