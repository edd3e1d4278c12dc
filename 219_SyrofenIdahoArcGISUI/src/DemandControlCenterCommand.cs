using System.Runtime.InteropServices;
using ESRI.ArcGIS.SystemUI;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;
using Syrofen.WaterGEMS.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// COM identity for the demand view command; keep the ProgId and Guid stable for registration.
	/// </summary>
	[ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.DemandControlCenterCommand")]
	[Guid("FFB3DC51-44B0-4f20-88CE-ECE6D57FFD3D")]
	public class DemandControlCenterCommand : ParentCommandBase
    {
        #region Constructors

        /// <summary>This constructor sets the caption and toolbar bitmap for this tool.</summary>
        public DemandControlCenterCommand()
        {
            SetBitmap("demandcontrolcenter");
            SetCaptionKey("ToolsDemandControlCenter");
            RequiresProject = true;
        }
        #endregion

        #region Methods
        /// <summary>Called when the user activates this tool. This indicates that the user wishes to execute its function.</summary>
        public override void OnClick()
        {
            // Opens the demand view through the shared dispatcher; it needs a project but no edit
            // session.
            base.ExecuteCommand((int)GisIdaho.Command.DemandControlCenter);
        }

        #endregion

    }


}
