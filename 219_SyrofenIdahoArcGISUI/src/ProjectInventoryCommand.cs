/*
 * On click, forwards ArcReportMenu.ReportProjectSummary with the parent-form surrogate to the base
 * ExecuteCommand, and it requires an open project. ReportMenu places it at position 3, directly
 * above the pressure pipe inventory.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;

using Syrofen.Idaho.ArcGIS.UI;
using Syrofen.ArcGIS.UI;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.ArcGISCommands;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("1DF8E4F2-5E4D-4f4f-9237-26A9606A592F")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ProjectInventoryCommand")]
    [ComVisible(true)]
    public class ProjectInventoryCommand : ParentCommandBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ProjectInventoryCommand()
        {
            SetBitmap("projectinventory");
            SetCaptionKey("ReportProjectInventory");
            this.RequiresProject = true;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public override void OnClick()
        {
            IApplicationManager appManager = ApplicationManagerBase.GetInstance();
            System.Windows.Forms.IWin32Window winSurrogate = appManager.ParentFormSurrogate;
            // The surrogate window is read from the application manager per click, not stored on
            // the command.
            base.ExecuteCommand(ArcReportMenu.ReportProjectSummary, winSurrogate);
        }
    }
}
