/*
 * A menu command that starts the Darwin calibrator tool through the base ExecuteCommand. Its icon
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
		[ProgId("Syrofen.Idaho.ArcGIS.UI.DarwinCalibratorCommand")]
		[Guid("754C1E8B-00F9-4a73-9596-4E14D6F84D34")]
	public class DarwinCalibratorCommand : ParentCommandBase
	{
		#region Constructors (1) 

		public DarwinCalibratorCommand() : base()
		{
			SetBitmap(Bitmap.DARWINCALIBRATOR);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_CALIBRATOR);
	        // RequiresProject is set once here and never changed by this class.
	        RequiresProject = true;
		}

		#endregion Constructors 

		#region Public methods (1) 

		public override void OnClick()
		{
			// Only the menu id is passed, and the result of ExecuteCommand is not used.
			base.ExecuteCommand((int)ElementMenuItemGUIDs.ANALYSIS_DARWINCALIBRATOR);
		}

		#endregion Public methods 
	}
}
