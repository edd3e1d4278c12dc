/*
 * Toolbar command that opens the GIS-ID table form. Its click handler does not pass an identifier
 * to ExecuteCommand; it takes the application model from the shared application manager and runs
 * the open action from its graphical action factory.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.SystemUI;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.GISIDControlCenterCommand")]
	[Guid("4347A461-002D-4B9A-928C-3726BEC3F1F1")]
	public class GISIDControlCenterCommand : ParentCommandBase
	{
        #region Constructors

        /// <summary>This constructor sets the caption and toolbar bitmap for this tool.</summary>
        public GISIDControlCenterCommand()
		{
			SetBitmap("gisidtable");
            SetCaptionKey("ToolsGISIDsTable");
            RequiresProject = true;
		}
        #endregion

        #region Methods
        /// <summary>Opens the GIS-ID table.</summary>
        public override void OnClick()
		{
			// The as cast yields null if the model is not an IApplicationModel, and the next line
			// would then throw.
			IApplicationModel applicationModel = ApplicationManagerBase.GetInstance().ApplicationModel as IApplicationModel;
            applicationModel.GetActionFactory<GraphicalActionFactory>().GetOpenGISIDFlexTableForm().Execute();
		}
        #endregion
    }
}
