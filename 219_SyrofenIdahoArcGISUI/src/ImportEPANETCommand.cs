/*
 * COM-registered menu command, item 1 of ImportMenu, that builds a fresh IdahoProjectCommands on
 * each click and runs CommandType.EpanetImport through ImportWithBeforeAndAfterEvents.
 */
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ImportEPANETCommand.
	/// </summary>
	[Guid("1D98D5F2-2DB9-4ef3-9667-5CBAA95B2459")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ImportEPANETCommand" )]
	[ComVisible(true)]
	public class ImportEPANETCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		/// <summary>
		/// ImportEPANETCommand constructor.
		/// </summary>
		public ImportEPANETCommand() : base()
		{
			SetCaptionKey( "ImportEPANET" );
		}

		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
            IdahoProjectCommands projectCommands = new IdahoProjectCommands();
            // Differs from ProjectWiseImportEPANETCommand only in the first flag, which is true
            // here and false there; the other two flags are true in both.
            projectCommands.ImportWithBeforeAndAfterEvents( CommandType.EpanetImport, true, true, true );
		}

		#endregion Event Handlers

	} // ImportEPANETCommand

}
