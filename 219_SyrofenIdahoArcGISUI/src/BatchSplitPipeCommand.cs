using System.Runtime.InteropServices;
using ESRI.ArcGIS.SystemUI;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;
using Syrofen.WaterGEMS.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Registered through COM by this ProgId and Guid; keep them unchanged so saved toolbars still
	/// resolve the command.
	/// </summary>
	[ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.BatchSplitPipeCommand")]
	[Guid("E363A207-E11E-4f16-8EDD-9040DC7B8A6B")]
	public class BatchSplitPipeCommand : ParentCommandBase
	{
        #region Constructor

        /// <summary>This constructor sets the caption and toolbar bitmap for this tool.</summary>
        public BatchSplitPipeCommand()
		{
            SetBitmap("pipesplit");
            SetCaptionKey("ToolsBatchSplitPipeTool");
            RequiresProject = true;
            // Requires an edit session as well as a project, since splitting pipes writes new
            // features.
            RequiresEdit = true;
		}
        #endregion

        #region Methods
        /// <summary>Called when the user activates this tool. This indicates that the user wishes to execute its function.</summary>
        public override void OnClick()
        {
            // The split itself runs in the dispatched command identified by this enum value.
            ExecuteCommand((int)GisIdaho.Command.BatchSplitPipeTool);
        }
        #endregion
    }
}
