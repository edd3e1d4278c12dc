/*
 * COM-registered menu command, item 1 of ProjectWiseMenu, whose click dispatches
 * ArcGISCommandType.SaveProjectWise through the inherited ExecuteArcGISCommand.
 */
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ProjectWiseSaveAsCommand.
	/// </summary>
	[Guid("BB8CFD62-B84D-45f5-A520-AF0C8FB11080")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ProjectWiseSaveAsCommand" )]
	[ComVisible(true)]
	public class ProjectWiseSaveAsCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		public ProjectWiseSaveAsCommand() : base()
		{
			SetCaptionKey( "ProjectWiseSaveAs" );
			// Needs an open project, whereas ProjectWiseOpenCommand and
			// ProjectWiseChangeDatasourceCommand in the same menu leave this flag unset.
			RequiresProject = true;
		}
		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
			ExecuteArcGISCommand( ArcGISCommandType.SaveProjectWise );
		}

		#endregion Event Handlers

	} // class ProjectWiseSaveAsCommand
}
