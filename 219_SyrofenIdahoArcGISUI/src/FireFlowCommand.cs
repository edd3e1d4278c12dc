/*
 * A menu command that opens the fire flow navigator docking window. After the base click handling,
 * it asks the shared docking window manager for it.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using WaterResources = Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.FireFlowCommand")]
		[Guid("30AE9E7A-3FA3-482e-B0D7-C3813DB61E77")]
	public class FireFlowCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public FireFlowCommand() : base()
		{
			SetBitmap(resources.Bitmaps.FIREFLOW);
			// No RequiresProject flag is set for this command.
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_FIRE_FLOW_NAVIGATOR);
		}

		#endregion Constructors 

		#region Public methods (1) 

		public override void OnClick()
		{
			base.OnClick();
			
			DockingWindowManager manager = DockingWindowManager.GetInstance();

			if (manager != null)
			{
				// The results browser tracking id is paired with the FireFlowNavigator docking
				// type. If the manager is null, nothing opens.
				manager.ShowDockingWindow( FeatureTrackingGUIDs.AnalysisFFResultsBrowser, DockingManagerType.FireFlowNavigator);
			}
		}

		#endregion Public methods 
	}
}
