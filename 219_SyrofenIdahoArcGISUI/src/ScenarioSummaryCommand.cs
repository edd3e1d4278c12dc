/*
 * When clicked, sends ArcReportMenu.ReportScenarioSummary to the base ExecuteCommand, together
 * with the application's parent-form surrogate. The manager and surrogate are looked up on every
 * click instead of being kept on the command, and the command requires an open project. ReportMenu
 * shows it at position 2, where its Group flag starts a new group.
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
    /// <summary>
    /// Class definition for the Scenario Summary Command.
    /// </summary>
    [Guid("84510F69-62E4-4bb0-A9A9-E0A339ABD940")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ScenarioSummaryCommand")]
    [ComVisible(true)]
    public class ScenarioSummaryCommand : ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.ScenarioSummaryCommand"/> class.
        /// </summary>
        public ScenarioSummaryCommand()
        {
            SetBitmap("summary");
            SetCaptionKey("ReportScenarioSummary");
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
            // The call shape matches the inventory and page setup commands; only the report value
            // differs.
            base.ExecuteCommand(ArcReportMenu.ReportScenarioSummary, winSurrogate);
        }

        #endregion
    }
}
