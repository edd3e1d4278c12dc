/*
 * COM-registered menu command that runs CommandType.NewFromSeedFile through
 * ImportWithBeforeAndAfterEvents and passes a two-slot argument array where other imports pass a
 * single flag.
 */
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for NewFromSeedCommand.
	/// </summary>
	[Guid("3453375D-7BCD-436b-85AC-F832D41C0A99")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.NewFromSeedCommand" )]
	[ComVisible(true)]
	public class NewFromSeedCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		public NewFromSeedCommand() : base()
		{
			SetCaptionKey( "FileNewFromSeed" );
		}
		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
            IdahoProjectCommands projectCommands = new IdahoProjectCommands();
            // The array holds null, then false; ProjectWiseNewFromSeedCommand builds the same
            // array with the same trailing false, true and changes only the command type.
            object[] AdditionalCommandParameters = new object[] { null, false };
            projectCommands.ImportWithBeforeAndAfterEvents( CommandType.NewFromSeedFile, AdditionalCommandParameters, false, true );
		}

		#endregion Event Handlers

	} // class NewFromSeedCommand
}
