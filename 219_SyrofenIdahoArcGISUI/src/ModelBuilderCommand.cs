using System;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ModelBuilderCommand.
	/// </summary>
	[System.Runtime.InteropServices.Guid("EC46E95B-7644-4911-A53A-318C7AA817E8")]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.ModelBuilderCommand")]

	public class ModelBuilderCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors ............................................................................

		/// <summary>
		/// Model builder command, first item of its group in ToolsMenu. It needs a project and sets
		/// RequiresNoEdit.
		/// </summary>
		public ModelBuilderCommand()
			:
			base()
		{
			this.SetBitmap("modelbuilder");
			this.SetCaptionKey("ToolsModelBuilder");
			this.RequiresProject = true;
		    this.RequiresNoEdit = true;
		}		

		#endregion
		#region Overrides ...............................................................................

		/// <summary>
		/// Called when the command is clicked from the ArcGIS tool bar or menu.
		/// </summary>
		public override void OnClick()
		{
			// Goes through ExecuteArcGISCommand rather than ExecuteCommand, like
			// SynchronizeDrawingCommand.
			this.ExecuteArcGISCommand(ArcGISCommandType.ModelBuilder);
		}	
		#endregion
	}
}
