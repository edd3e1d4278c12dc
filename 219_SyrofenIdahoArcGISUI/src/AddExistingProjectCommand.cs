/*
 * COM-registered menu command whose click dispatches ArcGISCommandType.OpenExistingProject through
 * the inherited ExecuteArcGISCommand, not through the CommandType path that most sibling commands
 * use.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for AddExistingProjectCommand.
	/// </summary>
	[Guid("2E9399E4-7337-4110-BEC9-3F8A1655E797")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.AddExistingProjectCommand" )]
	[ComVisible(true)]
	public class AddExistingProjectCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		public AddExistingProjectCommand() : base()
		{
			// No RequiresProject flag is set here, unlike the export commands, so the base-class
			// default applies.
			SetBitmap( "open" );
			SetCaptionKey( "ProjectAddExistingProject" );
		}
		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
			ExecuteArcGISCommand( ArcGISCommandType.OpenExistingProject );
		}

		#endregion Event Handlers

	} // class AddExistingProjectCommand
}
