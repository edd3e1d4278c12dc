/*
 * COM-registered menu command, item 0 of ExportMenu, whose click runs CommandType.EpanetExport
 * through the inherited ExecuteCommand and discards the result.
 */
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ExportEPANETCommand.
	/// </summary>
	[Guid("61288F1E-D8FD-4593-AEAE-BD046C2F0ECB")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ExportEPANETCommand" )]
	[ComVisible(true)]
	public class ExportEPANETCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		public ExportEPANETCommand() : base()
		{
			SetCaptionKey( "FileExportEpanet" );
			// Needs an open project, unlike ImportEPANETCommand, which leaves this flag unset.
			RequiresProject = true;
		}

		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
			ExecuteCommand( CommandType.EpanetExport );
		}

		#endregion Event Handlers

	} // class ExportEPANETCommand

}
