/*
 * COM-registered menu command, item 3 of ImportMenu, whose click runs CommandType.ResultsImport
 * through ImportWithBeforeAndAfterEvents on a fresh IdahoProjectCommands.
 */
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ImportResultsCommand.
	/// </summary>
	[Guid("8F91E08C-466C-4E80-B0F3-15D4FB0F16F5")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ImportResultsCommand" )]
	[ComVisible(true)]
	public class ImportResultsCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		public ImportResultsCommand() : base()
		{
			SetCaptionKey( "FileImportResults" );
			RequiresProject = true;
		}

		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
            IdahoProjectCommands projectCommands = new IdahoProjectCommands();
            // Passes true, false, false, unlike the EPANET and submodel imports, which pass true
            // for the last two flags as well.
            projectCommands.ImportWithBeforeAndAfterEvents( CommandType.ResultsImport, true, false, false );
		}

		#endregion Event Handlers

	} // class ImportResultsCommand

}
