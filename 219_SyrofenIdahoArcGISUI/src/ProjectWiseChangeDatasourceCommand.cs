/*
 * COM-registered menu command, item 2 of ProjectWiseMenu, whose click dispatches
 * ArcGISCommandType.ProjectwiseLogin through the inherited ExecuteArcGISCommand.
 */
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ProjectWiseChangeDatasourceCommand.
	/// </summary>
	[Guid("944CF659-8716-48ec-A53A-DAFC254A197F")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ProjectWiseChangeDatasourceCommand" )]
	[ComVisible(true)]
	public class ProjectWiseChangeDatasourceCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		public ProjectWiseChangeDatasourceCommand() : base()
		{
			SetCaptionKey( "ProjectWiseChangeDatasource" );
		}
		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
			// The value dispatched is the login command type, not one named for changing the data
			// source, so a click here follows that login path.
			ExecuteArcGISCommand( ArcGISCommandType.ProjectwiseLogin );
		}

		#endregion Event Handlers

	} // class ProjectWiseChangeDatasourceCommand
}
