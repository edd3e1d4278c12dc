/*
 * COM-registered menu command, item 0 of ProjectWiseMenu, whose click dispatches
 * ArcGISCommandType.OpenProjectWise through the inherited ExecuteArcGISCommand.
 */
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ProjectWiseOpenCommand.
	/// </summary>
	[Guid("4FE3D54C-364E-4287-9638-AF6E1E104C32")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ProjectWiseOpenCommand" )]
	[ComVisible(true)]
	public class ProjectWiseOpenCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		public ProjectWiseOpenCommand() : base()
		{
			// No RequiresProject flag here, unlike ProjectWiseSaveAsCommand, which sits next to it
			// in the same menu.
			SetCaptionKey( "ProjectWiseOpen" );
		}
		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
			ExecuteArcGISCommand( ArcGISCommandType.OpenProjectWise );
		}

		#endregion Event Handlers

	} // class ProjectWiseOpenCommand
}
