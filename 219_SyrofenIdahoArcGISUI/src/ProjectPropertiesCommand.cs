/*
 * COM-registered menu command, the last item of ProjectMenu at position 8, whose click runs
 * CommandType.ProjectProperties through the inherited ExecuteCommand.
 */
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ProjectPropertiesCommand.
	/// </summary>
	[Guid("3FD0A805-6763-4835-8D57-5AA6D5F49579")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ProjectPropertiesCommand" )]
	[ComVisible(true)]
	public class ProjectPropertiesCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		public ProjectPropertiesCommand() : base()
		{
			SetBitmap( "summary" );
			SetCaptionKey( "FileProperties" );
			// Needs an open project, unlike AddNewProjectCommand and AddExistingProjectCommand at
			// the top of the same menu.
			RequiresProject = true;
		}
		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
			ExecuteCommand( CommandType.ProjectProperties );
		}

		#endregion Event Handlers

	} // class ProjectPropertiesCommand
}
