/*
 * COM-registered menu command that runs CommandType.ProjectWiseSeedOpen through
 * ImportWithBeforeAndAfterEvents on a fresh IdahoProjectCommands.
 */
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ProjectWiseNewFromSeedCommand.
	/// </summary>
	[Guid("39F6FB06-8FF2-4343-8FEA-BCA36B1034AD")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ProjectWiseNewFromSeedCommand" )]
	[ComVisible(true)]
	public class ProjectWiseNewFromSeedCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		public ProjectWiseNewFromSeedCommand() : base()
		{
			SetCaptionKey( "FileNewFromSeed" );
		}
		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
            IdahoProjectCommands projectCommands = new IdahoProjectCommands();
            // Uses the same two-slot array (null, then false) and the same trailing false, true as
            // NewFromSeedCommand; only the command type differs, and the two share caption key
            // FileNewFromSeed.
            object[] AdditionalCommandParameters = new object[] { null, false };
            projectCommands.ImportWithBeforeAndAfterEvents( CommandType.ProjectWiseSeedOpen, AdditionalCommandParameters, false, true );
		}

		#endregion Event Handlers

	} // class ProjectWiseNewFromSeedCommand
}
