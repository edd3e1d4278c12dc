/*
 * A COM-visible ArcGIS command. On click, it takes the GraphicalActionFactory from the application
 * model, gets the action that opens the deleted GIS ID flex table form, and executes it. The
 * constructor sets only the bitmap key, the caption key and RequiresProject, and inherits the rest
 * of its command behaviour from ParentCommandBase.
 */
using System;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for GISIDControlCenterForDeletedElementsCommand.
	/// </summary>
	[System.Runtime.InteropServices.Guid("169C4232-225D-4b38-A9F0-A1606AD8E204")]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.GISIDControlCenterForDeletedElementsCommand")]

	public class GISIDControlCenterForDeletedElementsCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors ............................................................................

		public GISIDControlCenterForDeletedElementsCommand()
			:
			base()
		{
			this.SetBitmap("dgisidtable");
			this.SetCaptionKey("ToolsDeletedGISIDsTable");
			this.RequiresProject = true;
		} 

		#endregion
		#region Overrides ...............................................................................

		/// <summary>
		/// Called when the command is clicked from the ArcGIS tool bar or menu.
		/// </summary>
		public override void OnClick()
		{
			// The action is fetched from the factory on every click and executed at once. The
			// command object keeps no reference to it between clicks.
			ApplicationManagerBase.GetInstance().ApplicationModel.GetActionFactory<GraphicalActionFactory>()
                .GetOpenDeletedGISIDFlexTableForm().Execute();
		}	
        #endregion
    }
}
