/*
 * A COM-visible ArcGIS command whose click issues the ShowUpdateCaches application command through
 * the inherited ExecuteCommand. The constructor sets the updatedatabasecache bitmap key, its
 * caption key and RequiresProject.
 */
using System;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for UpdateDatabaseCacheCommand.
	/// </summary>
	[System.Runtime.InteropServices.Guid("700FE739-D16C-4ba9-9522-E7C1B791B09D")]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.UpdateDatabaseCacheCommand")]

	public class UpdateDatabaseCacheCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors ............................................................................

		public UpdateDatabaseCacheCommand()
			:
			base()
		{
			this.SetBitmap("updatedatabasecache");
			this.SetCaptionKey("ToolsUpdateDatabaseCaches");
			this.RequiresProject = true;
		}
		#endregion
		#region Overrides ...............................................................................

		public override void OnClick()
		{
			// The command is sent with no argument, and the class keeps no state between clicks.
			this.ExecuteCommand( Support.ApplicationCommands.ShowUpdateCaches );
		}
		#endregion
	}
}
