/*
 * A menu command that opens the time browser docking window. After the base click handling, it
 * asks the shared docking window manager for the window registered under the AnimationControl
 * type.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using WaterResources = Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.AnimationCommand")]
		[Guid("7E3E0534-03C7-4192-B1D8-B2E10DF2DA57")]
	public class AnimationCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public AnimationCommand() : base()
		{
			SetBitmap(resources.Bitmaps.ANIMATIONCONTROL);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_EPS_RESULTS_BROWSER);
		}

		#endregion Constructors 

		#region Public methods (1) 

		public override void OnClick()
		{
			base.OnClick();

			DockingWindowManager manager = DockingWindowManager.GetInstance();

			if (manager != null)
			{
				// The first argument is the feature tracking id and the second selects which
				// docking window type to show. Nothing happens if the manager is null.
				manager.ShowDockingWindow( FeatureTrackingGUIDs.AnalysisTimeBrowser, DockingManagerType.AnimationControl);

			}
		}

		#endregion Public methods 
	}
}
