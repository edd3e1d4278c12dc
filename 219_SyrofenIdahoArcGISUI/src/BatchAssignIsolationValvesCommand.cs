using System.Runtime.InteropServices;
using ESRI.ArcGIS.SystemUI;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;
using Syrofen.WaterGEMS.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// COM-visible with a fixed ProgId and Guid so the host can register and find this command;
	/// changing either breaks existing registrations and toolbar customizations.
	/// </summary>
	[ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.BatchAssignIsolationValvesCommand")]
	[Guid("D20B4374-5A88-4caf-B19A-3EF36812D130")]
	public class BatchAssignIsolationValvesCommand : ParentCommandBase
	{
        #region Constructor
        /// <summary>This constructor sets the caption and toolbar bitmap for this tool.</summary>
        public BatchAssignIsolationValvesCommand()
		{
			SetBitmap("isovalvetopipe");
            // The caption is looked up by this text key, and the bitmap by name, so both must
            // match existing resources.
            SetCaptionKey("ToolsAssignIsolationValvesToPipes");
            RequiresProject = true;
		}
        #endregion

        #region Methods
        /// <summary>Called when the user activates this tool. This indicates that the user wishes to execute its function.</summary>
        public override void OnClick()
        {
            // Hands the work to the shared command dispatcher by enum value; the batch job itself
            // is not run here.
            ExecuteCommand((int)GisIdaho.Command.BatchAssignIsolationValves);
        }
        #endregion
    }
}
