/*
 * A menu command that opens the hydrant flow curve docking window. After the base click handling,
 * it asks the shared docking window manager for it.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using WaterResources= Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.HydrantFlowCurvesCommand")]
		[Guid("33ACF765-33F0-403a-8FE9-C653CA272D96")]
	public class HydrantFlowCurvesCommand : ParentCommandBase 
	{
		#region Constructors (1) 

		public HydrantFlowCurvesCommand() : base()
		{
			SetBitmap(resources.Bitmaps.HYDRANTFLOWCURVE);
			// No RequiresProject flag is set for this command.
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_HYDRANT_FLOW_CURVE);
		}

		#endregion Constructors 

		#region Public methods (1) 

		public override void OnClick()
		{
			base.OnClick();

			DockingWindowManager manager = DockingWindowManager.GetInstance();

			if (manager != null)
			{
				// The window is shown under the HydrantFlowCurve docking type with its own
				// tracking id. If the manager is null, the click ends after the base handling.
				manager.ShowDockingWindow( FeatureTrackingGUIDs.AnalysisHydrantFlowCurves, DockingManagerType.HydrantFlowCurve);
			}
		}

		#endregion Public methods 
	}
}
