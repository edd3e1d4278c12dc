using System;

using Syrofen.ArcGIS;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.ArcGIS.ArcGISCommands;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Class definition for the Assign Taps To Links command.
    /// </summary>
    [Guid("742BDAAD-1EA3-4396-AB1B-C35BE6E6AD37")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.AssignTapsToLinksCommand")]
    [ComVisible(true)]
    public class AssignTapsToLinksCommand : ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.AssignTapsToLinksCommand"/> class.
        /// </summary>
        public AssignTapsToLinksCommand()
        {
            SetBitmap("assigntapstolinks");
            SetCaptionKey("ToolsAssignTapsToLinks");
            // Needs an open project to have taps and links to assign.
            this.RequiresProject = true;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Calls <see cref="ParentCommandBase.ExecuteCommand"/> for this command.
        /// </summary>
        public override void OnClick()
        {            
            // The reconcile entry on the report menu does the assignment work.
            ExecuteCommand(ArcReportMenu.ReportReconcileTapsToLinks);
        }

        #endregion
    }
}
