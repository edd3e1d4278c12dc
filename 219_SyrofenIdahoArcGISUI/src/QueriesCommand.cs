/*
 * COM-visible command that, when clicked, asks the docking window manager to show the queries
 * window, picked by its tracking GUID and manager type.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI 
{
	[ComVisible(true)]
	[Guid("7F3B0010-611F-44e8-9A6B-A4410C55CACB")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.QueriesCommand")]
	public class QueriesCommand : ParentCommandBase
	{
		public QueriesCommand()
		{
			SetBitmap("query");
			SetCaptionKey("ViewQueries");
		}	

		public override void OnClick()
		{
			base.OnClick();

			DockingWindowManager manager = DockingWindowManager.GetInstance();
			// A null manager skips the show call, leaving only the base click handling.
			if (manager != null)
			{
				manager.ShowDockingWindow(FeatureTrackingGUIDs.ViewQueries, DockingManagerType.Queries);
			}
		}
	}
}
