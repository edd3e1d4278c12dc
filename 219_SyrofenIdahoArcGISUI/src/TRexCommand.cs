using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;


namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for TRexCommand.
	/// </summary>
	[System.Runtime.InteropServices.Guid("9A924D26-8214-467b-A88F-2B105EB3F761")]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.TRexCommand")]

	public class TRexCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors ............................................................................

		public TRexCommand()
            :
            base()
		{
			this.SetBitmap("trex");
			this.SetCaptionKey("ToolsTRex");
			this.RequiresProject = true;
		}
		#endregion
		#region Overrides ...............................................................................

		/// <summary>
		/// Called when the command is clicked from the ArcGIS tool bar or menu.
		/// </summary>
		public override void OnClick()
		{
			// A new TRexArcGISClient is built on every click and handed to ShowTRex. This command
			// keeps no reference to it.
			TRexArcGISClient arcGISClient = new TRexArcGISClient();
			this.ExecuteCommand( Support.ApplicationCommands.ShowTRex, arcGISClient );
		}	
		

		#endregion
	}
}
