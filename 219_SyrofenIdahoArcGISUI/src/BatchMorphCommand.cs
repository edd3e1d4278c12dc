using System.Runtime.InteropServices;
using ESRI.ArcGIS.SystemUI;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;
using Syrofen.WaterGEMS.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId and Guid identify this command to the host through COM registration, so they must
    /// stay stable.
    /// </summary>
    [ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.BatchMorphCommand")]
    [Guid("C8C31AB5-6963-4ada-BB8E-3465A7044BF3")]
    public class BatchMorphCommand : ParentCommandBase
    {
        #region Constructors

        /// <summary>This constructor sets the caption and toolbar bitmap for this tool.</summary>
        public BatchMorphCommand()
        {
            SetBitmap("batchmorph");
            SetCaptionKey("ToolsBatchMorph");
            RequiresProject = true;
            // Unlike the isolation valve command, this one also requires an active edit session,
            // because morphing changes network geometry.
            RequiresEdit = true;
        }
        #endregion

        #region Methods

        /// <summary>Called when the user activates this tool. This indicates that the user wishes to execute its function.</summary>
        public override void OnClick()
        {
            // Delegates to the shared dispatcher by enum value; no morph logic lives in this
            // class.
            ExecuteCommand((int)GisIdaho.Command.BatchMorph);
        }

        #endregion

    }
}
