/*
 * A COM-visible ArcGIS command whose click issues the ShowUDEAttributes application command
 * through the inherited ExecuteCommand. It appears in ToolsMenu at position 12, and its
 * constructor sets the udx bitmap key, its caption key and RequiresProject.
 */
using System;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for UserDataExtensionsCommand.
	/// </summary>
	[System.Runtime.InteropServices.Guid("8D7C9D8D-1867-4947-8667-FD19C365D811")]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.UserDataExtensionsCommand")]

	public class UserDataExtensionsCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors ............................................................................

		public UserDataExtensionsCommand()
			:
			base()
		{
			this.SetBitmap("udx");
			this.SetCaptionKey("ToolsUserDataExtensions");
			this.RequiresProject = true;
		} 
		#endregion
		#region Overrides ...............................................................................

		public override void OnClick()
		{
			// Nothing is passed with the command, so every click makes the same request.
			this.ExecuteCommand( Support.ApplicationCommands.ShowUDEAttributes );
		}	
		#endregion
	}
}
