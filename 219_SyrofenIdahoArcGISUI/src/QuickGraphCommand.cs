/*
 * COM-visible toolbar command with a quick graph bitmap and caption, whose click shows the quick
 * graph docking window through the docking window manager.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI 
{
	[ComVisible(true)]
	[Guid("DEACFE35-A02B-4CC9-B15C-C5DC1F33F060")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.QuickGraphCommand")]
	public class QuickGraphCommand : ParentCommandBase
	{
		public QuickGraphCommand()
		{
			SetBitmap("quickgraph");
			SetCaptionKey("ViewQuickGraph");
		}	

		public override void OnClick()
		{
			base.OnClick();

			DockingWindowManager manager = DockingWindowManager.GetInstance();
			// When GetInstance returns null, the quick graph window is not shown.
			if (manager != null)
			{
				manager.ShowDockingWindow(FeatureTrackingGUIDs.ViewQuickGraph, DockingManagerType.QuickGraph);
			}
		}
	}
}
