/*
 * A menu command that opens the flushing results browser docking window. After the base click
 * handling, it asks the shared docking window manager for it.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using WaterResources = Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.FlushingResultsCommand")]
		[Guid("FE88FE85-A110-4f5a-914A-5B7BE6F44486")]
	public class FlushingResultsCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public FlushingResultsCommand() : base()
		{
			SetBitmap(resources.Bitmaps.FLUSHINGRESULTSBROWSER);
			// No RequiresProject flag is set here.
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_FLUSHING_RESULTS_NAVIGATOR);
		}

		#endregion Constructors 

		#region Public methods (1) 

		public override void OnClick()
		{
			base.OnClick();

			DockingWindowManager manager = DockingWindowManager.GetInstance();

			if (manager != null)
			{
				// The window is identified by the flushing results browser tracking id and the
				// FlushingNavigator docking type. Nothing opens when no manager is returned.
				manager.ShowDockingWindow( FeatureTrackingGUIDs.AnalysisFlushingResultsBrowser, DockingManagerType.FlushingNavigator);
			}
		}

		#endregion Public methods 
	}
}
