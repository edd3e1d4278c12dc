/*
 * COM-registered menu command, item 1 of ProjectWiseImportMenu, that runs CommandType.EpanetImport
 * through a new IdahoProjectCommands and shares its caption key with ImportEPANETCommand.
 */
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ProjectWiseImportEPANETCommand.
	/// </summary>
	[Guid("64DD9CB9-09DD-4343-A968-300F29792ABC")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ProjectWiseImportEPANETCommand" )]
	[ComVisible(true)]
	public class ProjectWiseImportEPANETCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		/// <summary>
		/// ProjectWiseImportEPANETCommand constructor.
		/// </summary>
		public ProjectWiseImportEPANETCommand() : base()
		{
			SetCaptionKey( "ImportEPANET" );
		}

		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
            IdahoProjectCommands projectCommands = new IdahoProjectCommands();

            // Passes false, true, true, while ImportEPANETCommand runs the same command type with
            // true as the first flag, so that one flag alone separates the two menu entries.
            projectCommands.ImportWithBeforeAndAfterEvents( CommandType.EpanetImport, false, true, true );
		}

		#endregion Event Handlers

	} // ProjectWiseImportEPANETCommand
}
