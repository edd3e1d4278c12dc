/*
 * Context-menu command that requires a project. On click it takes the element id of the single
 * selected feature in the current project's selection, wraps it in CurvePlotRequestedEventArgs and
 * passes it to ExecuteCommand with command id 66.
 */
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Water.Forms.Support.Components.Curves;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("6C95B02D-A626-4356-A8BF-3F66475F010D")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.PumpCurveOnContextCommand")]
	[ComVisible(true)]
	public class PumpCurveOnContextCommand : ParentCommandBase
	{
		public PumpCurveOnContextCommand()
		{
			SetCaptionKey("idahoPumpCurveMenuItem");
			RequiresProject = true;
		}

		public override void OnClick()
		{
			IApplicationManager appManager = null;
			appManager = ApplicationManagerBase.GetInstance();
			IArcGISSelection selection = appManager.CurrentProject.Selection;
			int elementId = selection.GetSingleSelectedFeature().ElementId;
			CurvePlotRequestedEventArgs args = new CurvePlotRequestedEventArgs(elementId);
			ExecuteCommand(66, args);
		}
	}
}
