/*
 * COM-registered menu command, item 2 of ImportMenu, that runs CommandType.SubmodelsImport through
 * ImportWithBeforeAndAfterEvents on a new IdahoProjectCommands per click.
 */
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ImportSubmodelsCommand.
	/// </summary>
	[Guid("5B23EADF-D5DC-4a3d-BA32-FA7A7F354162")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ImportSubmodelsCommand" )]
	[ComVisible(true)]
	public class ImportSubmodelsCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		public ImportSubmodelsCommand() : base()
		{
			// No RequiresProject flag here, though ExportSubmodelsCommand sets it.
			SetCaptionKey( "ImportSubmodels" );
		}

		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
            IdahoProjectCommands projectCommands = new IdahoProjectCommands();
            // Uses the same flags as ImportEPANETCommand (true, true, true), and
            // ProjectWiseImportSubmodelsCommand differs only by passing false first.
            projectCommands.ImportWithBeforeAndAfterEvents( CommandType.SubmodelsImport, true, true, true );
		}

		#endregion Event Handlers

	} // class ImportSubmodelsCommand

}
