/*
 * COM-registered menu command, item 2 of ProjectWiseImportMenu, that runs
 * CommandType.SubmodelsImport on a new IdahoProjectCommands each click.
 */
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ProjectWiseImportSubmodelsCommand.
	/// </summary>
	[Guid("0844C825-5559-453d-B9D8-657EC227F685")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ProjectWiseImportSubmodelsCommand" )]
	[ComVisible(true)]
	public class ProjectWiseImportSubmodelsCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		public ProjectWiseImportSubmodelsCommand() : base()
		{
			// Shares caption key ImportSubmodels with ImportSubmodelsCommand.
			SetCaptionKey( "ImportSubmodels" );
		}

		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
            IdahoProjectCommands projectCommands = new IdahoProjectCommands();
            // Only the first flag, false here, differs from ImportSubmodelsCommand, which passes
            // true, true, true for the same command type.
            projectCommands.ImportWithBeforeAndAfterEvents( CommandType.SubmodelsImport, false, true, true );
		}

		#endregion Event Handlers

	} // class ProjectWiseImportSubmodelsCommand
}
