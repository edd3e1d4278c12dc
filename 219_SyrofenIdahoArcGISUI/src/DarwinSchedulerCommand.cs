/*
 * A menu command that starts the Darwin scheduler tool through the base ExecuteCommand. Its icon
 * comes from the Bitmap alias for the resources bitmaps class.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.Idaho.ArcGIS.UI.resources;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using Bitmap = Syrofen.Idaho.ArcGIS.UI.resources.Bitmaps;

namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.DarwinSchedulerCommand")]
		[Guid("6BDA5E90-5D06-40f2-82F1-78E6A150FC1D")]
	public class DarwinSchedulerCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public DarwinSchedulerCommand() : base()
		{
			SetBitmap(Bitmap.DARWINSCHEDULER);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_SCHEDULER);
	        // RequiresProject is set once here and never changed by this class.
	        RequiresProject = true;
		}

		#endregion Constructors 

		#region Public methods (1) 

		public override void OnClick()
		{
			// Only the menu id is passed, and the result of ExecuteCommand is not used.
			base.ExecuteCommand((int)ElementMenuItemGUIDs.ANALYSIS_DARWINSCHEDULER);
		}

		#endregion Public methods 
	}
}
