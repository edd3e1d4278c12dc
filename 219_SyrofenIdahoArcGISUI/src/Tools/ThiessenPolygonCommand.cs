/*
 * Opens the Thiessen polygon form through ExecuteCommand, passing it a new EsriDataTools instance.
 * Once that call returns, it resets the undo history of the current project if one is open.
 */
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.LoadBuilder.Calculations.Data.Esri;
using Syrofen.Support.User;

namespace Syrofen.Idaho.ArcGIS.UI.Tools
{
    [System.Runtime.InteropServices.Guid("1E75AEEC-C37A-42cb-BB65-A3E5F37604A1")]
    [System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.ThiessenPolygonCommand")]
    [System.Runtime.InteropServices.ComVisible(true)]

    /// <summary>
    /// Command to create Thiessen polygons.
    /// </summary>
    public class ThiessenPolygonCommand : ParentCommandBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ThiessenPolygonCommand() : base()
        {
            SetBitmap("thiessenpolygon");
            SetCaptionKey("ToolsThiessenPolygon");
            RequiresProject = true;
        }

        /// <summary>
        /// Execute when user clicks menu item.
        /// </summary>
        public override void OnClick()
        {
            IApplicationManager applicationManager = ApplicationManagerBase.GetInstance();

            EsriDataTools dataTools = new EsriDataTools();

            // A fresh data tools object is built on every click and handed to the form as its
            // argument.
            ExecuteCommand((int)SyrofenUserInterfaceCommandDefinitions.ShowThiessenPolyForm, dataTools);

            if (applicationManager.CurrentProject != null)
            {
                // Reset runs only after ExecuteCommand has returned. The cast assumes the project
                // object also implements IArcGISUndoManager, and a project that did not would
                // throw InvalidCastException.
                IArcGISUndoManager undoManager = (IArcGISUndoManager)applicationManager.CurrentProject;
                undoManager.Reset();
            }
        }
    }
}
