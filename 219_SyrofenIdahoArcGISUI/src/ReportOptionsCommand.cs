using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.ArcGISCommands;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Class definition for the Report Options Command.
    /// </summary>
    [Guid("A66AFB6B-6BAF-47aa-B5CC-C2A078FA5B31")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ReportOptionsCommand")]
    [ComVisible(true)]
    public class ReportOptionsCommand : ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.ReportOptionsCommand"/> class.
        /// </summary>
        public ReportOptionsCommand()
        {
            // Icon and caption are resolved from resources under these keys.
            SetBitmap("reportoptions");
            SetCaptionKey("ReportOptions");
            // Disabled until a project is open.
            this.RequiresProject = true; 
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Calls <see cref="ParentCommandBase.ExecuteCommand"/> for this command.
        /// </summary>
        public override void OnClick()
        {
            // No owner window is passed here, unlike the other report commands in this menu.
            ExecuteCommand(ArcReportMenu.ReportOptions);
        }

        #endregion        
    }
}
