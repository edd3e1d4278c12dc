/*
 * A menu command that starts the Darwin designer tool through the base ExecuteCommand. Its icon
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
		[ProgId("Syrofen.Idaho.ArcGIS.UI.DarwinDesignerCommand")]
		[Guid("636FAB08-08EC-4e57-B75F-FFE4379EB365")]
	public class DarwinDesignerCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public DarwinDesignerCommand() : base()
		{
			SetBitmap(Bitmap.DARWINDESIGNER);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_DESIGNER);
	        // RequiresProject is set once here and never changed by this class.
	        RequiresProject = true;
		}

		#endregion Constructors 

		#region Public methods (1) 

		public override void OnClick()
		{
			// Only the menu id is passed, and the result of ExecuteCommand is not used.
			base.ExecuteCommand((int)ElementMenuItemGUIDs.ANALYSIS_DARWINDESIGNER);
		}

		#endregion Public methods 
	}
}
