using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

using System.Windows.Forms;
using Syrofen.Support.Package;

namespace Syrofen.Idaho.ArcGIS.UI
{
		/// <summary>
		/// Launches pipe break analysis; disabled until a project is open.
		/// </summary>
		[ComVisible(true)]
		[ProgId("Syrofen.Idaho.ArcGIS.UI.PipeBreakCommand")]
		[Guid("D7A2EB74-E65C-4177-8E4A-6429EC75B6AB")]
  public class PipeBreakCommand : ParentCommandBase
  {
    #region Constructors

		public PipeBreakCommand() : base()
		{
			SetBitmap(resources.Bitmaps.PIPEBREAK);
			SetCaptionKey(UIText.PRODUCT_WATERGEMS_ANALYSIS_PIPE_BREAK);
            RequiresProject = true;
		}
    #endregion

    #region Public methods 
    /// <summary>
    /// Summary description for PipeBreakCommand
    /// </summary>
    public override void OnClick()
    {
        // A new SyrofenArcGisHelper is passed on every click, giving the tool access to
        // ArcGIS-side operations.
        base.ExecuteCommand((int)ElementMenuItemGUIDs.ANALYSIS_PIPEBREAK, new SyrofenArcGisHelper());
    }
    #endregion
  }
}
