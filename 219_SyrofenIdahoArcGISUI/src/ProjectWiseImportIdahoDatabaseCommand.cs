/*
 * COM-registered menu command, item 0 of ProjectWiseImportMenu, that runs
 * CommandType.ImportDatabase through ImportWithBeforeAndAfterEvents and does not prompt for a file
 * itself.
 */
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ProjectWiseImportIdahoDatabaseCommand.
	/// </summary>
	[Guid("7B898128-0CC8-422a-9AB7-B0FD374558A4")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ProjectWiseImportIdahoDatabaseCommand" )]
	[ComVisible(true)]
	public class ProjectWiseImportIdahoDatabaseCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		/// <summary>
		/// ProjectWiseImportIdahoDatabaseCommand constructor.
		/// </summary>
		public ProjectWiseImportIdahoDatabaseCommand() : base()
		{
			SetCaptionKey( "FileImportWaterGEMS" );
		}

		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
            IdahoProjectCommands projectCommands = new IdahoProjectCommands();
            // ImportIdahoDatabaseCommand passes a chosen file path here after its own dialog and
            // extension checks; this variant passes an array whose first slot is null and second
            // is false, with the same trailing false, false.
            object[] AdditionalCommandParameters = new object[] { null, false };
            projectCommands.ImportWithBeforeAndAfterEvents( CommandType.ImportDatabase, AdditionalCommandParameters, false, false );
		}

		#endregion Event Handlers

	} // class ProjectWiseImportIdahoDatabaseCommand
}
