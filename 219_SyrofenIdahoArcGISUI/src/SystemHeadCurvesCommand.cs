/*
 * A menu command that opens the system head curve docking window. After the base click handling,
 * it asks the shared docking window manager for it.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.SystemHeadCurvesCommand")]
		[Guid("60E3867D-BE0B-4eaf-A4B5-2A03A54A723E")]
	public class SystemHeadCurvesCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public SystemHeadCurvesCommand() : base()
		{
			SetBitmap(resources.Bitmaps.SYSTEMHEADCURVE);
			// No RequiresProject flag is set for this command.
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_SYSTEM_HEAD_CURVE);
		}

		#endregion Constructors 

		#region Public methods (1) 

		public override void OnClick()
		{
			base.OnClick();

			DockingWindowManager manager = DockingWindowManager.GetInstance();

			if (manager != null)
			{
				// The window is identified by the system head curves tracking id and the
				// SystemHeadCurve docking type. Nothing opens if the manager is null.
				manager.ShowDockingWindow( FeatureTrackingGUIDs.AnalysisSystemHeadCurves, DockingManagerType.SystemHeadCurve);
			}
		}

		#endregion Public methods 
	}
}
