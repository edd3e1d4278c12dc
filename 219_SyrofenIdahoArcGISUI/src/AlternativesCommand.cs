/*
 * A menu command that opens the alternatives docking window. The constructor sets only the icon
 * and the caption key; OnClick runs the base click handling and then asks the shared docking
 * window manager to show the window.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using WaterResources= Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.AlternativesCommand")]
		[Guid("F5AD371A-6EB0-407f-9BFD-6CB65E682FBE")]
	public class AlternativesCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public AlternativesCommand() : base()
		{
			SetBitmap(Syrofen.Idaho.ArcGIS.UI.resources.Bitmaps.ALTERNATIVES);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_ALTERNATIVES);
		}

		#endregion Constructors 

		#region Public methods (1) 

		public override void OnClick()
		{
			// Base click handling runs before the window is shown.
			base.OnClick();

			DockingWindowManager manager = DockingWindowManager.GetInstance();

			// If GetInstance returns no manager, the click ends after the base handling and no
			// window opens.
			if (manager != null)
			{
				manager.ShowDockingWindow( FeatureTrackingGUIDs.AnalysisAlternatives, DockingManagerType.Alternative );
			}
		}

		#endregion Public methods 
	}
}
