using System.Runtime.InteropServices;
using ESRI.ArcGIS.SystemUI;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;
using Syrofen.WaterGEMS.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// COM identity for the external tools command; changing it breaks registration and saved
	/// toolbars.
	/// </summary>
	[ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.ExternalToolsCommand")]
	[Guid("DE34449C-DB91-4009-9A41-D1AA88FDF55C")]
	public class ExternalToolsCommand : ParentCommandBase
    {
        #region Constructors

        /// <summary>This constructor sets the caption and toolbar bitmap for this tool.</summary>
        public ExternalToolsCommand()
        {
            SetBitmap("externaltool");
            SetCaptionKey("ToolsExternalTools");
            RequiresProject = true;
        }
        #endregion

        #region Methods
        /// <summary>Called when the user activates this tool. This indicates that the user wishes to execute its function.</summary>
        public override void OnClick()
        {
            // Dispatched by enum value like the other commands; only an open project is required.
            base.ExecuteCommand((int)GisIdaho.Command.ExternalTools);
        }

        #endregion

    }
}
