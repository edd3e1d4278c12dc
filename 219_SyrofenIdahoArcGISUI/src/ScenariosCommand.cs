/*
 * A menu command that opens the scenarios docking window. After the base click handling, it asks
 * the shared docking window manager for it.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.ScenariosCommand")]
		[Guid("162CEF98-D546-4101-85D3-D045BE06A206")]
	public class ScenariosCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public ScenariosCommand() : base()
		{
			// base constructor MUST be called first
			SetBitmap(resources.Bitmaps.SCENARIOS16);
			// The caption is stored as a text key rather than as literal text.
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_SCENARIOS);
		}

		#endregion Constructors 


		#region Public methods (1) 

		public override void OnClick()
		{
			base.OnClick();

			DockingWindowManager manager = DockingWindowManager.GetInstance();

			if (manager != null)
			{
                // The window is shown under the Scenario docking type with the scenarios tracking
                // id. If GetInstance returns null, the window is skipped.
                manager.ShowDockingWindow(FeatureTrackingGUIDs.AnalysisScenarios, DockingManagerType.Scenario);
			}
		}

		#endregion Public methods 
	}
}
