/*
 * A COM-visible ArcGIS command that runs the ShowScadaConnectForm application command through the
 * inherited ExecuteCommand when clicked. Its bitmap key is controlroom and its caption key is
 * SCADAConnectWater. Like its siblings, it sets RequiresProject to true.
 */
using System;
using System.Windows.Forms;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for SCADAConnectCommand.
	/// </summary>
	[System.Runtime.InteropServices.Guid("86A2A376-06C5-4720-812F-D3F82C7C6F68")]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.SCADAConnectCommand")]

	public class SCADAConnectCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors ............................................................................

		public SCADAConnectCommand()
			:
			base()
		{
			this.SetBitmap("controlroom");
			this.SetCaptionKey("SCADAConnectWater");
			this.RequiresProject = true;
		}
		#endregion
		#region Overrides ...............................................................................

		/// <summary>
		/// Called when the command is clicked from the ArcGIS tool bar or menu.
		/// </summary>
		public override void OnClick()
		{
			// The command carries no argument and the class stores nothing, so repeated clicks
			// send the same request each time.
			this.ExecuteCommand(ApplicationCommands.ShowScadaConnectForm);
		}
		#endregion
	}
}
