using System.Runtime.InteropServices;
using ESRI.ArcGIS.SystemUI;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;
using Syrofen.WaterGEMS.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// This ProgId and Guid must stay fixed; the database utilities menu lists the command by its
    /// type name.
    /// </summary>
    [ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.CopyResultsToProjectDirectoryCommand")]
    [Guid("D2325168-80F5-4c35-8F0F-ACCF0438381E")]
    public class CopyResultsToProjectDirectoryCommand : ParentCommandBase
    {
        #region Constructors

        /// <summary>This constructor sets the caption and toolbar bitmap for this tool.</summary>
        public CopyResultsToProjectDirectoryCommand()
        {
            SetBitmap("resultfileout");
            // This is the counterpart of the custom-directory copy; the caption key describes
            // copying calculation files into the project directory.
            SetCaptionKey("ToolsCopyCalculationFilesToProjectDirectory");
            RequiresProject = true;
        }
        #endregion

        #region Methods
        /// <summary>Called when the user activates this tool. This indicates that the user wishes to execute its function.</summary>
        public override void OnClick()
        {
            // Runs through the shared dispatcher like the other copy command; no edit session is
            // required.
            base.ExecuteCommand((int)GisIdaho.Command.CopyResultsToProjectDirectory);
        }

        #endregion
    }
}
