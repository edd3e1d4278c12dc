using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.SystemUI;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;
using Syrofen.WaterGEMS.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// COM registration identity for the compact command; the menu also refers to it by its full
	/// type name.
	/// </summary>
	[ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.CompactDatabaseCommand")]
	[Guid("407366DE-E3F0-498b-B5E6-0E9907D253E0")]
	public class CompactDatabaseCommand : ParentCommandBase
	{
        #region Constructors

        /// <summary>This constructor sets the caption and toolbar bitmap for this tool.</summary>
        public CompactDatabaseCommand()
        {
            SetBitmap("compactdatabase");
            SetCaptionKey("DatabaseUtilitiesCompactDatabase");
            RequiresProject = true;
        }
        #endregion

        #region Methods
        /// <summary>Called when the user activates this tool. This indicates that the user wishes to execute its function.</summary>
        public override void OnClick()
        {
            IApplicationManager apManager = ApplicationManagerBase.GetInstance();

            // The cast gives null if the manager is not an ArcGISProjectManagerBase, and the flag
            // assignment below would then throw.
            ArcGISProjectManagerBase projectManager = apManager.ProjectManager as ArcGISProjectManagerBase;

            // Raises the project manager's compacting flag before the work starts, so other code
            // can see that a compaction is in progress.
            projectManager.IsCompactingDatabase = true;

            // The finally block always clears the flag, even when the command throws; otherwise
            // the project would stay marked as compacting.
            try
            {
                //execute command
                base.ExecuteCommand((int)GisIdaho.Command.CompactDatabase);
            }
            finally
            {
                projectManager.IsCompactingDatabase = false;
            }
        }

        #endregion

    }
}
