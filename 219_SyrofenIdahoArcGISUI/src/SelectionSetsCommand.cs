/*
 * COM-visible command that opens the selection sets docking window, running the base click
 * handling first and then asking the docking window manager to show it.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI 
{
	[ComVisible(true)]
	[Guid("F752B9BD-5628-44cb-87EE-95BB8D9B44ED")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.SelectionSetsCommand")]
	public class SelectionSetsCommand : ParentCommandBase
	{
		public SelectionSetsCommand()
		{
			SetBitmap("selectionsets");
			SetCaptionKey("ViewSelectionSets");
		}	

		public override void OnClick()
		{
			base.OnClick();

			DockingWindowManager manager = DockingWindowManager.GetInstance();
			if (manager != null)
			{
				// The tracking GUID and manager type passed together pick the selection sets
				// window.
				manager.ShowDockingWindow(FeatureTrackingGUIDs.ViewSelectionSets, DockingManagerType.SelectionSets);
			}
		}
	}
}
