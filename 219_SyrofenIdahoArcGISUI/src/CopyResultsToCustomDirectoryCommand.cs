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
    /// This ProgId and Guid must stay fixed; DatabaseUtilitiesMenu refers to this class by its full
    /// type name.
    /// </summary>
    [ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.CopyResultsToCustomDirectoryCommand")]
    [Guid("99C50B1C-C90E-40a8-81DC-6BB188DE7AE8")]
    public class CopyResultsToCustomDirectoryCommand : ParentCommandBase
    {
        #region Constructors

        /// <summary>This constructor sets the caption and toolbar bitmap for this tool.</summary>
        public CopyResultsToCustomDirectoryCommand()
        {
            SetBitmap("resultfilein");
            // Despite the class name, the caption key and the resultfilein bitmap describe copying
            // files from the project directory.
            SetCaptionKey("ToolsCopyCalculationFilesFromProjectDirectory");
            RequiresProject = true;
        }
        #endregion

        #region Methods
        /// <summary>Called when the user activates this tool. This indicates that the user wishes to execute its function.</summary>
        public override void OnClick()
        {
            // Only RequiresProject is set, so this command does not need an edit session.
            base.ExecuteCommand((int)GisIdaho.Command.CopyResultsToCustomDirectory);
        }

        #endregion
    }
}
