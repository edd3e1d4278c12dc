/*
 * A menu command that starts the pipe asset planner tool through the base ExecuteCommand, using
 * its analysis menu id. It is flagged as requiring a project.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

using System.Windows.Forms;

namespace Syrofen.Idaho.ArcGIS.UI
{
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.PipeAssetPlannerCommand")]
		[Guid("852A0719-DCA0-4edf-B05E-EFF8D237FC96")]
  public class PipeAssetPlannerCommand : ParentCommandBase
  {
    #region Constructors

		public PipeAssetPlannerCommand() : base()
		{
			SetBitmap(resources.Bitmaps.PIPEASSET);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_PIPE_ASSET_PLANNER);
            // RequiresProject is set once at construction.
            RequiresProject = true;
		}
    #endregion

    #region Public methods 
    /// <summary>
    /// Summary description for PipeAssetPlannerCommand
    /// </summary>
    public override void OnClick()
    {
        // The menu id is cast from the enum to int. No owner window or helper is passed, and the
        // result is not used.
        base.ExecuteCommand((int)ElementMenuItemGUIDs.ANALYSIS_PIPEASSETPLANNER);
    }
    #endregion
  }
}
