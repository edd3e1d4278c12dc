/*
 * A menu command that starts the water quality batch run tool through the base ExecuteCommand. The
 * COM attributes are written with their full System.Runtime.InteropServices names, because this
 * file has no using directive for that namespace.
 */
using System;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

using System.Windows.Forms;

namespace Syrofen.Idaho.ArcGIS.UI
{
		[System.Runtime.InteropServices.ComVisible(true)]
		[System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.WaterQualityBatchRunCommand")]
		[System.Runtime.InteropServices.Guid("DA460FB6-7726-4de8-BCF9-1C1827215AA4")]
  public class WaterQualityBatchRunCommand : ParentCommandBase
  {
    #region Constructors

		public WaterQualityBatchRunCommand() : base()
		{
			SetBitmap(resources.Bitmaps.WATERQUALITYBATCHRUN);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_WATER_QUALITY_BATCH_RUN);
            // RequiresProject is set once here and never changed by this class.
            RequiresProject = true;
		}
    #endregion

    #region Public methods 
    /// <summary>
    /// Summary description for WaterQualityBatchRunCommand
    /// </summary>
    public override void OnClick()
    {
        // Only the menu id is passed, with no owner window, and the tool's return value is
        // discarded.
        base.ExecuteCommand((int)ElementMenuItemGUIDs.ANALYSIS_WATERQUALITYBATCHRUN);
    }
    #endregion
  }
}
