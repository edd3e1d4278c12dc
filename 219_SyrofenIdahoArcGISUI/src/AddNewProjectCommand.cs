/*
 * COM-registered menu command that mirrors AddExistingProjectCommand: its click dispatches
 * ArcGISCommandType.NewProject through the inherited ExecuteArcGISCommand and shows the "new"
 * bitmap.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for AddNewProjectCommand.
	/// </summary>
	[Guid("04990B71-7E8B-46fe-807C-3632F585BFE6")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.AddNewProjectCommand" )]
	[ComVisible(true)]
	public class AddNewProjectCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		/// <summary>
		/// Listed first in ProjectMenu, at position 0, and RequiresProject stays at its base
		/// default here.
		/// </summary>
		public AddNewProjectCommand() : base()
		{
			SetBitmap( "new" );
			SetCaptionKey( "ProjectAddNewProject" );
		}
		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
			ExecuteArcGISCommand( ArcGISCommandType.NewProject );
		}

		#endregion Event Handlers

	} // class AddNewProjectCommand
}
