/*
 * Toolbar command, exposed to COM under a fixed GUID and ProgId, that opens the prototypes docking
 * window through the shared docking window manager when clicked.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI 
{
	[ComVisible(true)]
	[Guid("B3BB9E6C-B0C2-410c-886B-76FF632B20EB")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.PrototypesCommand")]
	public class PrototypesCommand : ParentCommandBase
	{
		public PrototypesCommand()
		{
			SetBitmap("prototype");
			SetCaptionKey("ViewPrototypes");
		}	

		public override void OnClick()
		{
			base.OnClick();

			DockingWindowManager manager = DockingWindowManager.GetInstance();
			// If no manager instance is returned, the click does nothing beyond the base handling.
			if (manager != null)
			{
				manager.ShowDockingWindow(FeatureTrackingGUIDs.ViewPrototypes, DockingManagerType.Prototypes);
			}
		}
	}
}
