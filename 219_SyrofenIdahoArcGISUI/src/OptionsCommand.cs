/*
 * A COM-visible ArcGIS command whose click issues the ShowOptionsForm application command through
 * the inherited ExecuteCommand. The constructor sets the options bitmap key, the ToolsOptions
 * caption key and RequiresProject.
 */
using System;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for OptionsCommand.
	/// </summary>
	[System.Runtime.InteropServices.Guid("05D7B109-475D-4e4e-B556-992046168AB1")]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.OptionsCommand")]

	public class OptionsCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors ............................................................................

		public OptionsCommand()
			:
			base()
		{
			this.SetBitmap("options");
			this.SetCaptionKey("ToolsOptions");
			this.RequiresProject = true;
		} 
		#endregion
		#region Overrides ...............................................................................

		public override void OnClick()
		{
			// Nothing is passed with the command, and the command object keeps no state between
			// clicks.
			this.ExecuteCommand( Support.ApplicationCommands.ShowOptionsForm );
		}	
		#endregion
	}
}
