using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.ArcGISCommands;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Class definition for the Active Topology Selection Command.
    /// </summary>
    [Guid("E96C440B-3AE7-4c7a-945E-1C01AE8EDCDE")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ActiveTopologySelectionCommand")]
    [ComVisible(true)]
    public class ActiveTopologySelectionCommand : ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.ActiveTopologySelectionCommand"/> class.
        /// </summary>
        public ActiveTopologySelectionCommand()
        {
            SetBitmap("activetopologyselection");
            SetCaptionKey("ToolsActiveTopologySelection");
            // Disabled unless a project is open and editing has started, since the topology tool
            // works on editable data.
            this.RequiresProject = true;
            this.RequiresEdit = true;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Calls <see cref="ParentCommandBase.ExecuteCommand"/> for this command.
        /// </summary>
        public override void OnClick()
        {            
            // Runs the topology investigation tool through the shared sub command entry point.
            ExecuteCommand(ArcSubCommand.TopologyInvestigateTool);
        }

        #endregion
    }
}
