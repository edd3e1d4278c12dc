/*
 * A menu command that opens the totalizing flow meters docking window. After the base click
 * handling, it asks the shared docking window manager for it.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using WaterResources= Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.TotalizingFlowMetersCommand")]
		[Guid("084A0FD6-E6E2-4f22-ABCD-950C0A7D8372")]
	public class TotalizingFlowMetersCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public TotalizingFlowMetersCommand() : base()
		{
			SetBitmap(resources.Bitmaps.TOTALIZINGFLOWMETER);
			// No RequiresProject flag is set, so this command sets no project requirement of its
			// own.
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_TOTALIZING_FLOW_METERS);
		}

		#endregion Constructors 

		#region Public methods (1) 

		public override void OnClick()
		{
			base.OnClick();

			DockingWindowManager manager = DockingWindowManager.GetInstance();

			if (manager != null)
			{
				// The window is shown under the TotalizingFlowMeter docking type with its tracking
				// id. If GetInstance returns null, the click ends after the base handling.
				manager.ShowDockingWindow( FeatureTrackingGUIDs.AnalysisTotalizingFlowMeters, DockingManagerType.TotalizingFlowMeter);
			}
		}

		#endregion Public methods 
	}
}
