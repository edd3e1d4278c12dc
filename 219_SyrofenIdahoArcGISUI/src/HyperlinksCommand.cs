/*
 * A COM-visible ArcGIS command whose click forwards to the ShowHyperlinkForm application command
 * through the inherited ExecuteCommand. It holds no state of its own.
 */
using System;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for HyperlinksCommand.
	/// </summary>
	[System.Runtime.InteropServices.Guid("247EFA78-BC18-4d3e-839A-40011D2A5700")]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.HyperlinksCommand")]

	public class HyperlinksCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors ............................................................................

		public HyperlinksCommand()
			:
			base()
		{
			this.SetBitmap("hyperlink");
			this.SetCaptionKey("ToolsHyperlinks");
			this.RequiresProject = true;
		} 

		#endregion
		#region Overrides ...............................................................................

		public override void OnClick()
		{
			// No argument travels with the command, so every click issues exactly the same
			// request.
			this.ExecuteCommand( Support.ApplicationCommands.ShowHyperlinkForm );
		}	
		#endregion
	}
}
