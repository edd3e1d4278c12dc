/*
 * Context-menu command that opens the combination pump curve plot for the selected element.
 * OnClick takes the element ID of the single selected feature from the current project's
 * selection. It wraps that ID in curve-plot arguments and passes them to ExecuteCommand under the
 * combination pump curve command type. RequiresProject ties the command to an open project.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.WaterGEMS;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Water.Forms.Support.Components.Curves;

namespace Syrofen.Idaho.ArcGIS.UI
{

	[Guid("848AA9D3-3298-4c0e-AF54-3870BE71FDAD")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.CombinationPumpCurveOnContextCommand")]
	[ComVisible(true)]
    public class CombinationPumpCurveOnContextCommand : ParentCommandBase
	{
        public CombinationPumpCurveOnContextCommand()
        {
            // Set the caption
            SetCaptionKey( "combinationPumpCurve" );

            //Only works with a valid project
            RequiresProject = true;
        }

		public override void OnClick()
		{
			// Get the application manager
			IApplicationManager m_appManger = null;

			m_appManger = ApplicationManagerBase.GetInstance();
			
			//Get the selected element
			IArcGISSelection m_selection = null;
			m_selection = m_appManger.CurrentProject.Selection;
			int pumpID = m_selection.GetSingleSelectedFeature().ElementId; 

			// Launch the pump curve form
			CurvePlotRequestedEventArgs e = new CurvePlotRequestedEventArgs(pumpID);
			ExecuteCommand((int)CommandType.CombinationPumpCurvePlot, e);
		}
    }
}
