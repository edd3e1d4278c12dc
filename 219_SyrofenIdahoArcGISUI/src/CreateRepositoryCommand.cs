/*
 * COM-registered menu command whose click runs CommandType.CreateRepository through the inherited
 * ExecuteCommand and ignores whatever that call returns.
 */
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for CreateRepositoryCommand.
	/// </summary>
	[Guid("DC79989B-BB1E-44EE-901D-623D6A24B49F")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.CreateRepositoryCommand" )]
	[ComVisible(true)]
	public class CreateRepositoryCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		public CreateRepositoryCommand() : base()
		{
			SetCaptionKey( "FileCreateRepository" );
			// Marks the command as needing an open project, as the export commands shown here also
			// do.
			RequiresProject = true;
		}

		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
			ExecuteCommand( CommandType.CreateRepository );
		}

		#endregion Event Handlers

	} // class CreateRepositoryCommand

}
