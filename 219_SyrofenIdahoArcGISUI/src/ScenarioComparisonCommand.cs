using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.SystemUI;
using Syrofen.Support.Support;
using Syrofen.Idaho.ArcGIS.UI;
using Syrofen.ArcGIS.UI;
using Syrofen.ArcGIS.ArcGISCommands;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Class definition for the Scenario Comparison Command.
    /// </summary>
    [Guid("A69D51DD-6CED-4881-A45B-C06F9372988A")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ScenarioComparisonCommand")]
    [ComVisible(true)]
    public class ScenarioComparisonCommand : ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.ScenarioComparisonCommand"/> class.
        /// </summary>
        public ScenarioComparisonCommand()
        {
            // Icon and caption keys; the caption lives under a Tools key though the command sits
            // in the review menu.
            SetBitmap("scenariocomparison");
            SetCaptionKey("ToolsScenarioComparison");
            // Comparison needs an open project with scenarios, so it stays disabled otherwise.
            this.RequiresProject = true; 
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Calls <see cref="ParentCommandBase.ExecuteCommand"/> for this command.
        /// </summary>
        public override void OnClick()
        {           
            // Opens the comparison view through the shared sub command entry point.
            ExecuteCommand(ArcSubCommand.PresentationComparison);
        }

        #endregion
    }
}
