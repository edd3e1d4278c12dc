/*
 * On click, forwards ArcReportMenu.ReportPressurePipeSummary to the base ExecuteCommand, along
 * with the parent-form surrogate window. ReportMenu lists it at position 4.
 * ProjectInventoryCommand and ScenarioSummaryCommand follow the same pattern and differ only in
 * report value, caption key and bitmap.
 */
using System;

using Syrofen.Support.Support;

using Syrofen.Idaho.ArcGIS.UI;
using Syrofen.ArcGIS.UI;
using Syrofen.ArcGIS;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.ArcGISCommands;
using ESRI.ArcGIS.ADF.CATIDs;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Class definition for the Pressure Pipe Inventory command.
    /// </summary>
    [Guid("D4DC68B3-7E54-4ff4-AE8D-CDF549552742")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.PressurePipeInventoryCommand")]
    [ComVisible(true)]
    public class PressurePipeInventoryCommand : ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.PressurePipeInventoryCommand"/> class.
        /// </summary>
        public PressurePipeInventoryCommand()
        {
            SetBitmap("pressurepipeinventory");
            SetCaptionKey("ReportPressurePipeInventory");
            this.RequiresProject = true;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Executes the command.
        /// </summary>
        public override void OnClick()
        {
            IApplicationManager appManager = ApplicationManagerBase.GetInstance();
            System.Windows.Forms.IWin32Window winSurrogate = appManager.ParentFormSurrogate;
            // The base prefix calls ParentCommandBase's overload that takes a window. The
            // surrogate passed to it is fetched fresh on each click.
            base.ExecuteCommand(ArcReportMenu.ReportPressurePipeSummary, winSurrogate);
        }

        #endregion
    }
}
